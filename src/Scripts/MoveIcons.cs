/*
 * Shows left and right edge indicators on the world map that pulse while the map can scroll
 * further that way and fade out otherwise. Start finds four child transforms by name. Each frame,
 * Update compares the map object's x position with two fixed limits. It also hides every indicator
 * while the stored PackingPeanutFactoryFirstOpeningPlayed flag is 0 or
 * WorldMapManager.currentState is not Clear.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class MoveIcons : MonoBehaviour
{
	[HideInInspector]
	public Transform leftNotifierHorizontal;

	[HideInInspector]
	public Transform rightNotifierHorizontal;

	[HideInInspector]
	public Transform leftNotifierVertical;

	[HideInInspector]
	public Transform rightNotifierVertical;

	/// <summary>
	/// A map x above leftLimit (100) hides the left pair, and a map x below rightLimit (-210) hides
	/// the right pair; Start sets both values.
	/// </summary>
	[HideInInspector]
	public float leftLimit;

	[HideInInspector]
	public float rightLimit;

	public Transform worldMapObject;

	public virtual void Start()
	{
		// Destroy takes effect at the end of the frame, so the rest of Start still runs.
		if (worldMapObject == null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		leftLimit = 100f;
		rightLimit = -210f;
		// The result includes this object's own Transform as well as its descendants; if two share
		// a matching name, the later one in the array wins.
		Component[] array = gameObject.GetComponentsInChildren(typeof(Transform));
		int index = 0;
		int to = array.Length - 1;
		while (index <= to)
		{
			Transform child = (Transform)array[index];
			if (child.name == "RightHorizontal")
			{
				rightNotifierHorizontal = child;
			}
			if (child.name == "LeftHorizontal")
			{
				leftNotifierHorizontal = child;
			}
			if (child.name == "RightVertical")
			{
				rightNotifierVertical = child;
			}
			if (child.name == "LeftVertical")
			{
				leftNotifierVertical = child;
			}
			index++;
		}
	}

	public virtual void Update()
	{
		// In the hidden case alpha falls toward 0 by 1 per second, so a fully shown indicator
		// fades within a second.
		if (worldMapObject.position.x > leftLimit || PlayerPrefs.GetInt("PackingPeanutFactoryFirstOpeningPlayed") == 0 || WorldMapManager.currentState != MapStatus.Clear)
		{
			Color color = ((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color;
			color.a = Mathf.MoveTowards(((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color.a, 0f, Time.deltaTime);
			((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color = color;
			Color color3 = ((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color;
			color3.a = Mathf.MoveTowards(((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color.a, 0f, Time.deltaTime);
			((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color = color3;
		}
		else
		{
			// In the shown case alpha = |sin(time)|/1.5 + 0.1, pulsing between 0.1 and about 0.77
			// with a period of π seconds; at time 1.57, for example, it gives 0.767. The value is
			// assigned directly, so a faded indicator jumps straight into the pulse.
			Color color5 = ((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color;
			color5.a = Mathf.Abs(Mathf.Sin(Time.time) / 1.5f) + 0.1f;
			((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color = color5;
			Color color7 = ((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color;
			color7.a = Mathf.Abs(Mathf.Sin(Time.time) / 1.5f) + 0.1f;
			((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color = color7;
		}
		// The same rule mirrored for the right pair, which hides once the map has moved left past
		// -210.
		if (worldMapObject.position.x < rightLimit || PlayerPrefs.GetInt("PackingPeanutFactoryFirstOpeningPlayed") == 0 || WorldMapManager.currentState != MapStatus.Clear)
		{
			Color color9 = ((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color;
			color9.a = Mathf.MoveTowards(((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color.a, 0f, Time.deltaTime);
			((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color = color9;
			Color color11 = ((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color;
			color11.a = Mathf.MoveTowards(((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color.a, 0f, Time.deltaTime);
			((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color = color11;
		}
		else
		{
			Color color13 = ((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color;
			color13.a = Mathf.Abs(Mathf.Sin(Time.time) / 1.5f) + 0.1f;
			((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color = color13;
			Color color15 = ((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color;
			color15.a = Mathf.Abs(Mathf.Sin(Time.time) / 1.5f) + 0.1f;
			((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color = color15;
		}
	}

	public virtual void Main()
	{
	}
}
