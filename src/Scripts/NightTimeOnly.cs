/*
 * Hides this object's sprite once at Start unless TimeManager reports a night state. It also hides
 * the sprite when worldVar names a PlayerPrefs key whose value is not 1.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class NightTimeOnly : MonoBehaviour
{
	[HideInInspector]
	public SpriteRenderer sprite;

	public string worldVar;

	public virtual void Start()
	{
		sprite = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
		if (TimeManager.state == TimeState.NightNormal || TimeManager.state == TimeState.NightEvil)
		{
		}
		else
		{
			sprite.enabled = false;
		}
		if (worldVar != string.Empty && PlayerPrefs.GetInt(worldVar) != 1)
		{
			sprite.enabled = false;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
