/*
 * Moves the shared material's main texture offset by elapsed time times scrollSpeed, scaled per
 * axis. It also runs in edit mode, and because it uses sharedMaterial it changes every renderer
 * that shares that material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Scroller : MonoBehaviour 
{
	public float scrollSpeed;
	 public float MainoffsetX;
	 public float MainoffsetY;
	
	// Update is called once per frame
	void Update () 
	{
       float offset = Time.time * scrollSpeed;
      	renderer.sharedMaterial.SetTextureOffset ("_MainTex", new Vector2(MainoffsetX * offset,MainoffsetY * offset));

	}
}
