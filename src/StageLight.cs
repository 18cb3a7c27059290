/*
 * Pulses a stage light's alpha while it is switched on, adds a small random jitter, and ties its
 * particles' start alpha to the same brightness.
 */
using System;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

[Serializable]
public class StageLight : MonoBehaviour
{
	[HideInInspector]
	public  SpriteRenderer sprite;
	
	[HideInInspector]
	public  bool on;
	
	[HideInInspector]
	public  float goal;
	
	[HideInInspector]
	public  float numberToSubtract;
	
	[HideInInspector]
	public  float currentBrightness;
	
	public  ParticleSystem particles;
	
	public virtual void Start()
	{
		sprite = GetComponent<SpriteRenderer>();
		var color = sprite.color;
		color.a = 0;
		sprite.color = color;
		on = false;
		goal = 0;
		currentBrightness = 0;
		StartCoroutine(StageSpots());
		StartCoroutine(RandomSubtraction());
	}
	
	public virtual void Update()
	{
		// Particles get any alpha only above brightness 0.6; at full brightness 1 their alpha is
		// 0.4.
		var particleAlpha = currentBrightness - 0.6F;
		var particleColor = particles.startColor;
		particleColor.a = particleAlpha;
		particles.startColor = particleColor;

		if (on)
		{
			// While on, the goal swings between 0.5 and 1 as |sin(0.3t)| varies; while off, it is
			// 0, and brightness follows it at 2 per second.
			goal = Mathf.Abs(Mathf.Sin(Time.time * 0.3F)) / 2 + .5F;
		}
		else
		{
			goal = 0;
		}

		currentBrightness = Mathf.MoveTowards(currentBrightness, goal, (Time.deltaTime * 2));
		// Eases the sprite alpha toward the brightness minus the current jitter, so the light
		// shimmers by up to 0.1.
		var spriteAlpha = Mathf.Lerp(sprite.color.a, currentBrightness - numberToSubtract, (Time.deltaTime * 15));
		var spriteColor = sprite.color;
		spriteColor.a = spriteAlpha;
		sprite.color = spriteColor;
	}
	
	public virtual IEnumerator StageSpots()
	{
		// Once the audio passes 2.2 and the intro ends, the light stays on for 10.5 to 15.5
		// seconds and off for 10.5 to 25.5 seconds, repeating.
		while (AudioManager.GetLocation() < 2.2F || TitleManager.currentState == TitleStatus.Intro)
		{
			yield return null;
		}

		while (true)
		{
			on = true;
			yield return new WaitForSeconds(Random.Range(10.5F, 15.5F));
			
			on = false;
			yield return new WaitForSeconds(Random.Range(10.5F, 25.5F));
		}
	}
	
	public virtual IEnumerator RandomSubtraction()
	{
		while (true)
		{
			// Picks a new jitter between 0 and 0.1 every 0.07 to 0.12 seconds.
			yield return new WaitForSeconds(Random.Range(0.07F, 0.12F));
			numberToSubtract = Random.Range(0, 0.1F);
		}
	}
}
