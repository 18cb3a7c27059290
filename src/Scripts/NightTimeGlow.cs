/*
 * Makes this object's sprite glow unevenly by easing its alpha toward a random target between 0.8
 * and 1, which Randomize replaces every 0.2 to 1 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class NightTimeGlow : MonoBehaviour
{
	[HideInInspector]
	public float currentBrightness;

	public virtual void Start()
	{
		StartCoroutine_Auto(Randomize());
	}

	public virtual void Update()
	{
		if ((SpriteRenderer)GetComponent(typeof(SpriteRenderer)) != null)
		{
			// At 0.3 alpha per second, crossing the whole 0.8 to 1 range takes about 0.67 s, so
			// the alpha often never reaches one target before the next arrives.
			float a = Mathf.MoveTowards(((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color.a, currentBrightness, Time.deltaTime * 0.3f);
			Color color = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
			color.a = a;
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = color;
		}
	}

	public virtual IEnumerator Randomize()
	{
		while (true)
		{
			currentBrightness = UnityEngine.Random.Range(0.8f, 1f);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 1f));
		}
	}

	public virtual void Main()
	{
	}
}
