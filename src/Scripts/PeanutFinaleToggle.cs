/*
 * Turns this object into a button for jumping between the Finale and PackingPeanutFactory worlds
 * once the Finale PlayerPrefs flag is 1. Check copies that flag into worldOpen every frame. Update
 * shows the other world's sprite and enables ButtonSquare only while one of those two worlds is
 * current. Clicked switches Master.currentWorld and asks for confirmation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class PeanutFinaleToggle : MonoBehaviour
{
	[HideInInspector]
	public bool worldOpen;

	public Sprite peanutSprite;

	public Sprite finaleSprite;

	[HideInInspector]
	public Master controller;

	public virtual void Start()
	{
		controller = (Master)Camera.main.GetComponent(typeof(Master));
		worldOpen = false;
		StartCoroutine_Auto(Check());
	}

	public virtual void Update()
	{
		// Any other current world, or a closed flag, leaves no sprite and a disabled button.
		if (Master.currentWorld.basic.worldNameVar == "Finale" && worldOpen)
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = peanutSprite;
			((ButtonSquare)GetComponent(typeof(ButtonSquare))).enabled = true;
		}
		else if (Master.currentWorld.basic.worldNameVar == "PackingPeanutFactory" && worldOpen)
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = finaleSprite;
			((ButtonSquare)GetComponent(typeof(ButtonSquare))).enabled = true;
		}
		else
		{
			((ButtonSquare)GetComponent(typeof(ButtonSquare))).enabled = false;
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = null;
		}
	}

	public virtual IEnumerator Check()
	{
		while (true)
		{
			if (PlayerPrefs.GetInt("Finale") == 1)
			{
				worldOpen = true;
			}
			else
			{
				worldOpen = false;
			}
			yield return null;
		}
	}

	public virtual void Clicked()
	{
		// The state is set to Clear before the world changes and to Confirmation afterwards. The
		// scan keeps the last world with a matching name; if none matches, currentWorld is left
		// unchanged but Confirmation is still set.
		if (Master.currentWorld.basic.worldNameVar == "Finale" && worldOpen)
		{
			WorldMapManager.currentState = MapStatus.Clear;
			World[] worlds = controller.worlds;
			int i = 0;
			int length = worlds.Length;
			while (i < length)
			{
				if (worlds[i].basic.worldNameVar == "PackingPeanutFactory")
				{
					Master.currentWorld = worlds[i];
				}
				i++;
			}
			WorldMapManager.currentState = MapStatus.Confirmation;
		}
		else if (Master.currentWorld.basic.worldNameVar == "PackingPeanutFactory" && worldOpen)
		{
			WorldMapManager.currentState = MapStatus.Clear;
			World[] worlds2 = controller.worlds;
			int j = 0;
			int length2 = worlds2.Length;
			while (j < length2)
			{
				if (worlds2[j].basic.worldNameVar == "Finale")
				{
					Master.currentWorld = worlds2[j];
				}
				j++;
			}
			WorldMapManager.currentState = MapStatus.Confirmation;
		}
	}

	public virtual void Main()
	{
	}
}
