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
			if ((SpriteRenderer)((Component)this).GetComponent(typeof(SpriteRenderer)) != null)
			{
				((Renderer)(SpriteRenderer)((Component)this).GetComponent(typeof(SpriteRenderer))).enabled = false;
			}
			if ((ParticleSystem)((Component)this).GetComponent(typeof(ParticleSystem)) != null)
			{
				((ParticleSystem)((Component)this).GetComponent(typeof(ParticleSystem))).enableEmission = false;
			}
		}
		if (PlayerPrefs.GetInt("IgnoreTimeOfDay") == 1 && (ParticleSystem)((Component)this).GetComponent(typeof(ParticleSystem)) != null)
		{
			((ParticleSystem)((Component)this).GetComponent(typeof(ParticleSystem))).enableEmission = false;
		}
	}

	public virtual void Main()
	{
	}
}
