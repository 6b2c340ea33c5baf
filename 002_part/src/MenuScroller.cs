/*
 * Slides the object in from 400 units left of where it was placed. A negative m_Timer set in the
 * inspector counts up to zero as a delay, then the slide takes half a second.
 */
using UnityEngine;

public class MenuScroller : MonoBehaviour 
{
	Vector3 m_TargetPos;
	Vector3 m_FirstPos;
	public float m_Timer;
	void Awake()
	{
		m_TargetPos = transform.position;
		m_FirstPos = m_TargetPos - new Vector3(400,0,0);
		transform.position = m_FirstPos;
	}
	void Update()
	{
		if(m_Timer >= 0.0f)
		{
			if(m_Timer < 1.0f)
			{
				m_Timer += Time.deltaTime * 2.0f;
				transform.position = Vector3.Lerp(m_FirstPos, m_TargetPos, Mathf.Clamp(m_Timer, 0.0f, 1.0f));
			}
		}
		else
		{
			m_Timer += Time.deltaTime;
		}
	}
}
