/*
 * Scrolls the material's texture sideways. Counter drops 4 per second and resets to 1 once below
 * -20, so each sweep from 1 to -20 takes 5.25 seconds; the first, from 0, takes 5.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class Shine : MonoBehaviour
{
	[HideInInspector]
	public Material material;

	[HideInInspector]
	public float counter;

	public virtual void Start()
	{
		material = ((Renderer)GetComponent(typeof(Renderer))).material;
		counter = 0f;
	}

	public virtual void Update()
	{
		counter -= Time.deltaTime * 4f;
		if (!(counter >= -20f))
		{
			counter = 1f;
		}
		float x = counter;
		Vector2 mainTextureOffset = material.mainTextureOffset;
		mainTextureOffset.x = x;
		material.mainTextureOffset = mainTextureOffset;
	}

	public virtual void Main()
	{
	}
}
