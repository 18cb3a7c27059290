using UnityEngine;
using System.Collections;

// The background object of a cutscene line, and the message it is sent.
[System.Serializable]
public class Background
{
	public GameObject @object;

	public Vector3 position;

	public Vector3 scaleMultiplier;

	public float backgroundChangeMultiplier;

	public string specialDirection = "";

	public MouthState[] mouth = new MouthState[0];
}
