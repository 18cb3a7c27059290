/*
 * Serializable data record with no methods, holding a name, time, objects and flags.
 */
using UnityEngine;

[System.Serializable]
public class SceneEvent {
	public string name;
	public float time;
	public GameObject[] objects;
	public bool necessary;
	/// <summary>
	/// Still serialized, being public, but not shown in the Inspector.
	/// </summary>
	[HideInInspector]
	public bool success;
	
	
}
