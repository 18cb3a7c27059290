/*
 * Steps this object's SpriteRenderer through sprites, advancing once at each entry in times on the
 * music clock and wrapping back to the first sprite. Pressing a appends the current music time to
 * times.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class PPFWallFun : MonoBehaviour {
	public float[] times;
	
	[HideInInspector]
	public int which;
	
	public Sprite[] sprites;
	
	public virtual void  Start (){
		// Starting at the last index makes the first step show the final sprite, after which which
		// wraps to 0.
		which = sprites.Length - 1;
		// Without Master.allowShow the sprite never changes.
		if (Master.allowShow)
			StartCoroutine(GamePlay());
	}
	
	public virtual void  Update (){
		if (Input.GetKeyDown("a"))
			times = AddNumber(times, ShowManager.currentMusicLocation);
	}
	
	public virtual IEnumerator  GamePlay (){
		for (var i = 0; i < times.Length; i ++){
			while(ShowManager.currentMusicLocation < times[i])
				yield return null;
			(GetComponent(typeof (SpriteRenderer)) as SpriteRenderer).sprite = sprites[which];
			which ++;
			if (which >= sprites.Length)
				which = 0;
		}
		yield break;
	}
	
	/// <summary>
	/// Copies original into an array one longer and puts addition in the last slot.
	/// </summary>
	public virtual float[]  AddNumber (float[] original, float addition){
		var returnable = new float[original.Length+1];
		for (float i = 0; i < original.Length; i ++){
			returnable[(int)i] = original[(int)i];
		}
		returnable[returnable.Length-1] = addition;
		return returnable;
	}

	public virtual void Main (){}
} 
