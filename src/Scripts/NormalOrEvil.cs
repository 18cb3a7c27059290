/*
 * At Start, hides the sprite and stops particle emission on objects that don't match the stored
 * WorldMapState. Objects with normal set are hidden when the state is 1, and the others when it is
 * anything else.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class NormalOrEvil : MonoBehaviour
{
	public bool normal;

	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("WorldMapState") == 1 && normal || (PlayerPrefs.GetInt("WorldMapState") != 1 && !normal))
		{
			if ((SpriteRenderer)GetComponent(typeof(SpriteRenderer)) != null)
			{
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).enabled = false;
			}
			if ((ParticleSystem)GetComponent(typeof(ParticleSystem)) != null)
			{
				((ParticleSystem)GetComponent(typeof(ParticleSystem))).enableEmission = false;
			}
		}
		// Particles also stop whenever IgnoreTimeOfDay is 1, whatever the map state.
		if (PlayerPrefs.GetInt("IgnoreTimeOfDay") == 1 && (ParticleSystem)GetComponent(typeof(ParticleSystem)) != null)
		{
			((ParticleSystem)GetComponent(typeof(ParticleSystem))).enableEmission = false;
		}
	}

	public virtual void Main()
	{
	}
}
