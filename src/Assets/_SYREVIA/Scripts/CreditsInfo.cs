using UnityEngine;
using System.Collections;

// The credits shown during a cutscene: their names, when they start and where they slide.
[System.Serializable]
public class CreditsInfo
{
	public string[] credits = new string[0];

	public float waitTime;

	[HideInInspector]
	public GameObject creditObject;

	[HideInInspector]
	public TextMesh text;

	[HideInInspector]
	public Vector3 topVertical;

	[HideInInspector]
	public Vector3 bottomVertical;

	[HideInInspector]
	public Vector3 topHorizontal;

	[HideInInspector]
	public Vector3 bottomHorizontal;

	[HideInInspector]
	public Vector3 currentTop;

	[HideInInspector]
	public Vector3 currentBottom;

	[HideInInspector]
	public float distanceProgress;
}
