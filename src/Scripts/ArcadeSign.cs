/*
 * Animates a six-letter sign built from sprite renderers, lighting the letters in sequence,
 * blinking them and adding a slight flicker. SignStuff runs a fixed looping timeline that writes
 * the on flags. Brightness refreshes each letter's target alpha every 0.05 seconds. Update eases
 * every renderer's alpha toward that target or toward zero each frame. Lit letters stay invisible
 * until StartRotation sets max.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class ArcadeSign : MonoBehaviour
{
	public SpriteRenderer letter0A;

	public SpriteRenderer letter1R;

	public SpriteRenderer letter2C;

	public SpriteRenderer letter3A;

	public SpriteRenderer letter4D;

	public SpriteRenderer letter5E;

	/// <summary>
	/// Brightness reads this only as zero or non-zero; it does not scale anything.
	/// </summary>
	[HideInInspector]
	public float max;

	[HideInInspector]
	public bool[] on;

	/// <summary>
	/// Target alpha per letter, indexed 0 to 5 in the order of the six renderer fields, and used
	/// only while that letter's on flag is set.
	/// </summary>
	[HideInInspector]
	public float[] brightness;

	[HideInInspector]
	public float speed;

	public virtual void Start()
	{
		speed = 10f;
		on = new bool[6];
		brightness = new float[6];
		brightness[0] = 0f;
		brightness[1] = 0f;
		brightness[2] = 0f;
		brightness[3] = 0f;
		brightness[4] = 0f;
		brightness[5] = 0f;
		on = new bool[6];
		// Both coroutines loop for the component's whole life and index the arrays, so the arrays
		// have to exist before the coroutines start.
		StartCoroutine_Auto(SignStuff());
		StartCoroutine_Auto(Brightness());
	}

	/// <summary>
	/// MoveTowards never overshoots, so each alpha settles exactly on its target or on 0; at speed
	/// 10 a full fade takes 0.1 seconds.
	/// </summary>
	public virtual void Update()
	{
		if (on[0])
		{
			Color color = letter0A.color;
			color.a = Mathf.MoveTowards(letter0A.color.a, brightness[0], speed * Time.deltaTime);
			letter0A.color = color;
		}
		else
		{
			Color color3 = letter0A.color;
			color3.a = Mathf.MoveTowards(letter0A.color.a, 0f, speed * Time.deltaTime);
			letter0A.color = color3;
		}
		if (on[1])
		{
			Color color5 = letter1R.color;
			color5.a = Mathf.MoveTowards(letter1R.color.a, brightness[1], speed * Time.deltaTime);
			letter1R.color = color5;
		}
		else
		{
			Color color7 = letter1R.color;
			color7.a = Mathf.MoveTowards(letter1R.color.a, 0f, speed * Time.deltaTime);
			letter1R.color = color7;
		}
		if (on[2])
		{
			Color color9 = letter2C.color;
			color9.a = Mathf.MoveTowards(letter2C.color.a, brightness[2], speed * Time.deltaTime);
			letter2C.color = color9;
		}
		else
		{
			Color color11 = letter2C.color;
			color11.a = Mathf.MoveTowards(letter2C.color.a, 0f, speed * Time.deltaTime);
			letter2C.color = color11;
		}
		if (on[3])
		{
			Color color13 = letter3A.color;
			color13.a = Mathf.MoveTowards(letter3A.color.a, brightness[3], speed * Time.deltaTime);
			letter3A.color = color13;
		}
		else
		{
			Color color15 = letter3A.color;
			color15.a = Mathf.MoveTowards(letter3A.color.a, 0f, speed * Time.deltaTime);
			letter3A.color = color15;
		}
		if (on[4])
		{
			Color color17 = letter4D.color;
			color17.a = Mathf.MoveTowards(letter4D.color.a, brightness[4], speed * Time.deltaTime);
			letter4D.color = color17;
		}
		else
		{
			Color color19 = letter4D.color;
			color19.a = Mathf.MoveTowards(letter4D.color.a, 0f, speed * Time.deltaTime);
			letter4D.color = color19;
		}
		if (on[5])
		{
			Color color21 = letter5E.color;
			color21.a = Mathf.MoveTowards(letter5E.color.a, brightness[5], speed * Time.deltaTime);
			letter5E.color = color21;
		}
		else
		{
			Color color23 = letter5E.color;
			color23.a = Mathf.MoveTowards(letter5E.color.a, 0f, speed * Time.deltaTime);
			letter5E.color = color23;
		}
	}

	/// <summary>
	/// One pass takes about 14.8 seconds plus a frame. The letters light left to right in five 0.8
	/// s steps, hold for 1.5 s, switch off and on across five 0.5 s phases, stay lit for 6 s, then
	/// go dark for 0.8 s.
	/// </summary>
	public virtual IEnumerator SignStuff()
	{
		while (true)
		{
			on[0] = true;
			yield return new WaitForSeconds(0.8f);
			on[1] = true;
			yield return new WaitForSeconds(0.8f);
			on[2] = true;
			yield return new WaitForSeconds(0.8f);
			on[3] = true;
			yield return new WaitForSeconds(0.8f);
			on[4] = true;
			yield return new WaitForSeconds(0.8f);
			on[5] = true;
			yield return new WaitForSeconds(1.5f);
			on[0] = false;
			on[1] = false;
			on[2] = false;
			on[3] = false;
			on[4] = false;
			on[5] = false;
			yield return new WaitForSeconds(0.5f);
			on[0] = true;
			on[1] = true;
			on[2] = true;
			on[3] = true;
			on[4] = true;
			on[5] = true;
			yield return new WaitForSeconds(0.5f);
			on[0] = false;
			on[1] = false;
			on[2] = false;
			on[3] = false;
			on[4] = false;
			on[5] = false;
			yield return new WaitForSeconds(0.5f);
			on[0] = true;
			on[1] = true;
			on[2] = true;
			on[3] = true;
			on[4] = true;
			on[5] = true;
			yield return new WaitForSeconds(0.5f);
			on[0] = false;
			on[1] = false;
			on[2] = false;
			on[3] = false;
			on[4] = false;
			on[5] = false;
			yield return new WaitForSeconds(0.5f);
			on[0] = true;
			on[1] = true;
			on[2] = true;
			on[3] = true;
			on[4] = true;
			on[5] = true;
			yield return new WaitForSeconds(6f);
			on[0] = false;
			on[1] = false;
			on[2] = false;
			on[3] = false;
			on[4] = false;
			on[5] = false;
			yield return new WaitForSeconds(0.8f);
			yield return null;
		}
	}

	public virtual IEnumerator Brightness()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.05f);
			for (int i = 0; i < brightness.Length; i++)
			{
				// While max is zero every target is 0, so the timeline runs unseen. Otherwise each
				// letter gets its own random dip, which reads as flicker because Update covers the
				// 0.07 span in under 0.01 s.
				if (max == 0f)
				{
					brightness[i] = 0f;
				}
				else
				{
					brightness[i] = UnityEngine.Random.Range(0.93f, 1f);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Takes effect at the next Brightness tick; the on/off timeline keeps running either way.
	/// </summary>
	public virtual void StartRotation()
	{
		max = 1f;
	}

	public virtual void StopRotation()
	{
		max = 0f;
	}

	public virtual void Main()
	{
	}
}
