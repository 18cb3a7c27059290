/*
 * Makes the sprite blink by switching its alpha between 0 and 1 about every 0.6 seconds, in an
 * endless coroutine that Start launches.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Venmo : MonoBehaviour
{
	public SpriteRenderer sprite;

	public virtual void Start()
	{
		StartCoroutine(SpriteStuff());
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator SpriteStuff()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.6f);
			Color hidden = sprite.color;
			hidden.a = 0;
			sprite.color = hidden;
			yield return new WaitForSeconds(0.6f);
			Color shown = sprite.color;
			shown.a = 1;
			sprite.color = shown;
			// Waits one extra frame while the sprite is shown.
			yield return null;
		}
	}
}
