/*
 * Shows this object at the position it started at when a cutscene cover is shown, and moves it to
 * a distant fixed point otherwise.
 */
using UnityEngine;

[System.Serializable]
public class DeleteFrontOfFinale : MonoBehaviour
{
	[HideInInspector]
	public Vector3 origin;

	[HideInInspector]
	public Vector3 hide;

	public virtual void Start()
	{
		// Start records the shown position before any move.
		origin = transform.position;
		hide = new Vector3(1000f, 1000f, 1000f);
	}

	public virtual void Update()
	{
	}

	public virtual void GameNumberChange()
	{
		// A game number change has the same effect as HideCutsceneCover.
		transform.position = hide;
	}

	public virtual void ShowCutsceneCover()
	{
		transform.position = origin;
	}

	public virtual void HideCutsceneCover()
	{
		transform.position = hide;
	}
}
