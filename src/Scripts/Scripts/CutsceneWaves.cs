/*
 * Scrolls each wave material's texture sideways every frame, fades every wave in from transparent,
 * and then lets its alpha sway. Start tints the materials, picks a fade speed for each and starts
 * one Transparency coroutine per wave. The waves, colors and speeds arrays are read by the same
 * index, so colors and speeds need at least as many entries as waves. When dizzy is set, a further
 * coroutine pulses the object's scale.
 */
using System;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;

[Serializable]
public class CutsceneWaves : MonoBehaviour
{
	public Material[] waves;

	public Color[] colors;

	public float[] speeds;

	public bool dizzy;

	public float speedToShow;

	public float showRandomness;

	[HideInInspector]
	public float[] showSpeeds;

	[HideInInspector]
	public Vector3 originScale;

	public virtual void Start()
	{
		originScale = new Vector3(14.06f, 14.06f, 14.06f);
		transform.localScale = originScale;
		showSpeeds = new float[waves.Length];
		for (int i = 0; i < waves.Length; i++)
		{
			waves[i].color = colors[i];
			Color color = waves[i].color;
			color.a = 0;
			waves[i].color = color;
			// Jitters the fade speed around speedToShow, so for example 2 with randomness 0.25
			// gives a value between 1.5 and 2.5.
			showSpeeds[i] = speedToShow * UnityEngine.Random.Range(1 - showRandomness, 1 + showRandomness);
			StartCoroutine(Transparency(i));
		}
		if (dizzy)
		{
			StartCoroutine(Dizzy());
		}
	}

	public virtual void Update()
	{
		for (int i = 0; i < waves.Length; i++)
		{
			float x = waves[i].mainTextureOffset.x + Time.deltaTime * speeds[i];
			Vector2 mainTextureOffset = waves[i].mainTextureOffset;
			mainTextureOffset.x = x;
			waves[i].mainTextureOffset = mainTextureOffset;
		}
	}

	public virtual IEnumerator Transparency(int which)
	{
		// MoveTowards lands exactly on 1, so this exact comparison ends the loop.
		while (waves[which].color.a != 1)
		{
			float num = Mathf.MoveTowards(waves[which].color.a, 1, Time.deltaTime * showSpeeds[which]);
			Color fadeColor = waves[which].color;
			fadeColor.a = num;
			waves[which].color = fadeColor;
			yield return null;
		}
		float timeNow = Time.time;
		while (true)
		{
			// Summed over frames, alpha follows about 1 - 0.3(1 - cos t), swaying between 0.4 and
			// 1.
			float num2 = waves[which].color.a - Mathf.Sin(Time.time - timeNow) * 0.3f * Time.deltaTime;
			Color color = waves[which].color;
			color.a = num2;
			waves[which].color = color;
			yield return null;
		}
	}

	public virtual IEnumerator Dizzy()
	{
		transform.localScale = 1.5f * originScale;
		while (true)
		{
			float num = Mathf.Sin(Time.time * 0.2f) * 0.5f;
			// The factor runs from 1.0 to 2.0 times originScale, taking about 31 seconds per
			// cycle.
			transform.localScale = originScale * (1.5f - num);
			yield return null;
		}
	}
}
