/*
 * Cycles two sprite renderers through a shared sprite list on a timer, with the second one kept
 * two entries ahead of the first. It can also grow the object from zero scale to its starting
 * scale.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Spinning : MonoBehaviour
{
	public Sprite[] sprites;
	public SpriteRenderer object1;
	public SpriteRenderer object2;
	public float waitTime;
	public Color color1;
	public Color color2;
	public bool grow;

	[HideInInspector]
	public Vector3 initialSize;
	[HideInInspector]
	public int placeHolder1;
	[HideInInspector]
	public int placeHolder2;

	public virtual void  Start ()
	{
		initialSize = transform.localScale;
		if(grow)
			transform.localScale = Vector3.zero;
		object1.color = color1;
		object2.color = color2;
		placeHolder1 = 0;
		// With four sprites the pairs shown are 0/2, 1/3, 2/0 and 3/1, and then the cycle repeats.
		placeHolder2 = 2;
		StartCoroutine(Rotate());
	}

	/// <summary>
	/// The scale moves 50 units per second toward the scale recorded in Start, so the grow effect
	/// finishes within a few frames.
	/// </summary>
	public virtual void  Update (){transform.localScale = Vector3.MoveTowards(transform.localScale, initialSize, Time.deltaTime * 50);}

	public virtual IEnumerator  Rotate (){
		while(true){
			object1.sprite = sprites[placeHolder1];
			object2.sprite = sprites[placeHolder2];
			placeHolder1++;
			placeHolder2++;
			if(placeHolder1 >= sprites.Length)
				placeHolder1 = 0;
			if(placeHolder2 >= sprites.Length)
				placeHolder2 = 0;
			// Each pair stays on screen for waitTime seconds plus one more frame.
			yield return new WaitForSeconds(waitTime);
			yield return null;
		}
	}

	public virtual void  Main (){}
}
