/*
 * Runs one timed tap target that fades in before its tapTime, measured against
 * ShowManager.currentMusicLocation, and can be hit for a short window after that time. It then
 * reports a good or bad hit to manager, fades out and destroys itself. Update sets visibility and
 * hittability each frame and starts Bad once the window has passed. Clicked starts Good, the only
 * path to a good hit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class FITextObject : MonoBehaviour {
	public TextMesh textObject;
	
	public SpriteRenderer glow, sprite;
	
	public Color[] colors;
	
	[HideInInspector]
	public PS manager;
	
	[HideInInspector]
	public string text;
	
	[HideInInspector]
	public float tapTime, currentBrightness, leadUp, window, maxBrightness;
	[HideInInspector]
	public int thisOneNumber;
	
	[HideInInspector]
	public bool glowed, hittable, done, finished;
	
	// Use this for initialization
	public virtual void  Start (){
		finished = false;
		leadUp = 1;
		window = 0.7f;
		glow.color = new Color(glow.color.r, glow.color.g, glow.color.b, 0);
		textObject.color = new Color(textObject.color.r, textObject.color.g, textObject.color.b, 0);
		sprite.color = colors[0];
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
		currentBrightness = 0;
		maxBrightness = 0.4f;
		glowed = false;
		hittable = false;
		done = false;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// Seconds until this target's tap time; this goes negative once that time has passed.
		var time = tapTime - ShowManager.currentMusicLocation;
		textObject.text = text;
		if (!done){
			if (time < leadUp){
				if (time <= 0){
					// The glow fades after the tap time: at time -0.25 its alpha is 1 + (-0.25 ×
					// 2) = 0.5, and it reaches 0 at -0.5.
					var glowable = 1 + time * 2;
					glow.color = new Color(glow.color.r, glow.color.g, glow.color.b, glowable);
					if (time < -window){
						done = true;
						hittable = false;
						StartCoroutine(Bad());
					}
					else{
						hittable = true;
						currentBrightness = 1;
					}
				}
				else{
					hittable = false;
					// Brightness ramps up during the lead-up: with leadUp 1 and maxBrightness 0.4,
					// time 0.5 gives (1 - 0.5) × 0.4 = 0.2.
					currentBrightness = (1 - time / leadUp) * maxBrightness;
				}
			}
			else{
				hittable = false;
				currentBrightness = 0;
			}
		}
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, currentBrightness);
		textObject.color = new Color(textObject.color.r, textObject.color.g, textObject.color.b, currentBrightness);
	}
	
	public virtual void  Clicked (){
		if (hittable && !finished)
			StartCoroutine(Good());
	}
	
	public virtual IEnumerator  Good (){
		if (hittable && !HS.currentHit){
			// Setting done stops Update from overriding the fade below or starting Bad.
			done = true;
			HS.currentHit = true;
			manager.GoodHit();
			sprite.color = colors[2];
			currentBrightness = 1;
			finished = true;
			// At 4 per second the fade from 1 to 0 takes about 0.25 seconds.
			while (currentBrightness != 0){
				currentBrightness = Mathf.MoveTowards(currentBrightness, 0, Time.deltaTime * 4);
				yield return null;
			}
			Destroy(this.gameObject);
		}
		else
			done = false;
	}
	
	public virtual IEnumerator  Bad (){
		manager.BadHit();
		sprite.color = colors[1];
		currentBrightness = 1;
		yield return new WaitForSeconds(0.2f);
		while (currentBrightness != 0){
			currentBrightness = Mathf.MoveTowards(currentBrightness, 0, Time.deltaTime * 4);
			yield return null;
		}
		Destroy(this.gameObject);
	}

	public virtual void Main (){}
}
