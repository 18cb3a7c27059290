/*
 * Tints an array of sprite boxes with colors picked at random from a palette, and eases each box
 * toward its target color every frame. SetSongSprite picks new targets: value 1 flashes the boxes
 * white before they ease to the new colors, value 3 swaps them instantly, and any other value is
 * ignored.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RandomColors : MonoBehaviour
{
	public SpriteRenderer[] boxes;
	public Color[] colors;
	public float alphaValue;

	[HideInInspector]
	public Color[] currentColors;

	public virtual void  Start ()
	{
		// The target array is allocated here, so both randomize methods and Update rely on Start
		// having run first.
		currentColors = new Color[Extensions.get_length(boxes)];
		RandomizeColors();
	}

	public virtual void  Update ()
	{
		for(int i= 0; i < Extensions.get_length(boxes); i++)
			boxes[i].color = Color.Lerp(boxes[i].color, currentColors[i], Time.deltaTime * 1.8f);
	}

	public virtual void  SetSongSprite ( int spriteNumber  )
	{
		if(spriteNumber == 1)
			RandomizeColorsFlash();

		if(spriteNumber == 3)
			RandomizeColors();
	}

	public virtual void  RandomizeColors (  )
	{
		for(int i= 0; i < Extensions.get_length(boxes); i++)
		{
			currentColors[i] = colors[UnityEngine.Random.Range(0,Extensions.get_length(colors))];
			currentColors[i].a = alphaValue;
			boxes[i].color = currentColors[i];
		}
	}

	public virtual void  RandomizeColorsFlash (  )
	{
		for(int i= 0; i < Extensions.get_length(boxes); i++)
		{
			currentColors[i] = colors[UnityEngine.Random.Range(0,Extensions.get_length(colors))];
			currentColors[i].a = alphaValue;
			boxes[i].color = Color.white;
			Color flashColor = boxes[i].color;
			// With alphaValue 0.5 the flash alpha is 0.65, and Update then lerps each box back
			// toward its new target.
			flashColor.a = alphaValue * 1.3f;
			boxes[i].color = flashColor;
		}
	}

	public virtual void  Main (){}
}
