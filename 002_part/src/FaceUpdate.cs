/*
 * Shows a button per clip that switches to it instantly, and holds Animator layer 1 at full weight
 * while the left mouse button is down, easing it toward zero after release.
 */
using UnityEngine;


public class FaceUpdate : MonoBehaviour {
	
	public AnimationClip[] animations;
	private Animator anim;

	public float delayWeight;
	private float current;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
	}
	
	void OnGUI()
	{
		foreach(AnimationClip c in animations)
		{
			if (GUILayout.Button (c.name))
				anim.CrossFade(c.name,0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButton(0))
			current = 1;
		else
			current = Mathf.Lerp(current,0,delayWeight);
		anim.SetLayerWeight(1,current);
	}
}
