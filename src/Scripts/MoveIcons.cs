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

	[HideInInspector]
	public float leftLimit;

	[HideInInspector]
	public float rightLimit;

	public Transform worldMapObject;

	public virtual void Start()
	{
		if (worldMapObject == null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		leftLimit = 100f;
		rightLimit = -210f;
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
		if (worldMapObject.position.x > leftLimit || PlayerPrefs.GetInt("PackingPeanutFactoryFirstOpeningPlayed") == 0 || WorldMapManager.currentState != MapStatus.Clear)
		{
			float a = Mathf.MoveTowards(((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color.a, 0f, Time.deltaTime);
			Color color = ((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color;
			color.a = a;
			((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color = color;
			float a3 = Mathf.MoveTowards(((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color.a, 0f, Time.deltaTime);
			Color color3 = ((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color;
			color3.a = a3;
			((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color = color3;
		}
		else
		{
			float a5 = Mathf.Abs(Mathf.Sin(Time.time) / 1.5f) + 0.1f;
			Color color5 = ((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color;
			color5.a = a5;
			((SpriteRenderer)leftNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color = color5;
			float a7 = Mathf.Abs(Mathf.Sin(Time.time) / 1.5f) + 0.1f;
			Color color7 = ((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color;
			color7.a = a7;
			((SpriteRenderer)leftNotifierVertical.GetComponent(typeof(SpriteRenderer))).color = color7;
		}
		if (worldMapObject.position.x < rightLimit || PlayerPrefs.GetInt("PackingPeanutFactoryFirstOpeningPlayed") == 0 || WorldMapManager.currentState != MapStatus.Clear)
		{
			float a9 = Mathf.MoveTowards(((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color.a, 0f, Time.deltaTime);
			Color color9 = ((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color;
			color9.a = a9;
			((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color = color9;
			float a11 = Mathf.MoveTowards(((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color.a, 0f, Time.deltaTime);
			Color color11 = ((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color;
			color11.a = a11;
			((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color = color11;
		}
		else
		{
			float a13 = Mathf.Abs(Mathf.Sin(Time.time) / 1.5f) + 0.1f;
			Color color13 = ((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color;
			color13.a = a13;
			((SpriteRenderer)rightNotifierHorizontal.GetComponent(typeof(SpriteRenderer))).color = color13;
			float a15 = Mathf.Abs(Mathf.Sin(Time.time) / 1.5f) + 0.1f;
			Color color15 = ((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color;
			color15.a = a15;
			((SpriteRenderer)rightNotifierVertical.GetComponent(typeof(SpriteRenderer))).color = color15;
		}
	}

	public virtual void Main()
	{
	}
}
