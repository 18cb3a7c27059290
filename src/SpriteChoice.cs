/*
 * Changes this object's sprite renderer in one of three ways chosen by type, in response to
 * SetSongSprite. Switch shows the sprite at the given index. Fade sets an alpha goal that Update
 * approaches at fadeOptions.speed. Progression steps through sprites on each value 1 and clears
 * the sprite after the last one. Start sets the starting alpha or the first sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteChoice : MonoBehaviour
{
	public Sprite[] sprites;
	public Type type;
	public bool fade;
	public float min;
	public float max;
	public float speed;
	public FadeOptions fadeOptions;

	[HideInInspector]
	public int progressMarker;
	[HideInInspector]
	public float goal;

	public SpriteChoice()
	{
		goal = min;
	}

	public virtual void  Start ()
	{
		progressMarker = 0;
		if(type == Type.Fade)
		{
			Color startColor = (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
			startColor.a = fadeOptions.minimum;
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = startColor;
		}
		if(type == Type.Progression)
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = sprites[progressMarker];
	}

	public virtual void  Update ()
	{
		if(type == Type.Fade)
		{
			// With speed 2, alpha moves from 0.2 to a goal of 1 in 0.4 s.
			float alpha = Mathf.MoveTowards((GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color.a, goal, Time.deltaTime * fadeOptions.speed);
			Color fadeColor = (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
			fadeColor.a = alpha;
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = fadeColor;
		}
	}

	public virtual void  SetSongSprite ( int spriteNumber  )
	{
		switch(type)
		{
			case Type.Switch:
				// An index at or past the end of the array leaves the sprite unchanged.
				if(spriteNumber < sprites.Length)
					(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = sprites[spriteNumber];
				break;
			case Type.Fade:
				if(spriteNumber == 1)
					goal = fadeOptions.maximum;
				else
					goal = fadeOptions.minimum;
				break;
			case Type.Progression:
				if(spriteNumber == 1)
				{
					progressMarker++;
					// With three sprites, the third call with value 1 moves the marker to 3 and
					// clears the sprite, and later calls keep it cleared.
					if(progressMarker < sprites.Length)
						(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = sprites[progressMarker];
					else
						(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = null;
				}
				break;
			default:
				break;
		}
	}

	public virtual void  Main (){}
}
