/*
 * Pulses the object's scale between its first size and 1.2 times that size. Each half of the pulse
 * takes half a second, and the direction flips whenever ScaleTimer reaches 1.
 */
using UnityEngine;

public class MovingText : MonoBehaviour
{
	Vector3 SmallScale;
	Vector3 BigScale;
	float ScaleTimer;
	bool m_bGrow = true;
	void Start()
	{
		SmallScale = transform.localScale;
		BigScale = SmallScale * 1.2f;
	}
	void Update()
	{
		if(m_bGrow)
		{
			transform.localScale = Vector3.Lerp(SmallScale, BigScale, ScaleTimer);
		}
		else
		{
			transform.localScale = Vector3.Lerp(BigScale, SmallScale, ScaleTimer);
		}
		
		ScaleTimer += Time.deltaTime * 2.0f;
		
		if(ScaleTimer >= 1.0f)
		{
			ScaleTimer = 0.0f;
			
			m_bGrow = !m_bGrow;
		}
	}
}
