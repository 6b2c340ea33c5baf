/*
 * Keeps this game object alive across scene loads; Main does nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class JukeBox : MonoBehaviour 
{	
	/// <summary>
	/// Subclasses overriding Start must call base to keep persistence.
	/// </summary>
	public virtual void Start() => DontDestroyOnLoad(gameObject);
	
	public virtual void Main() {}
}
