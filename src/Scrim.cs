/*
 * Plays a one-shot sprite sequence. Start shows the plain sprite and launches Appear. Appear waits
 * for the audio and the title state, then steps through five frames and ends on finished.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Scrim : MonoBehaviour
{
	public  Sprite plain;
	
	public  Sprite sprite1;
	
	public  Sprite sprite2;
	
	public  Sprite sprite3;
	
	public  Sprite sprite4;
	
	public  Sprite sprite5;
	
	public  Sprite finished;
	
	public  Vector3 origin;
	
	public virtual void Start()
	{
		GetComponent<SpriteRenderer>().sprite = plain;
		StartCoroutine(Appear());
	}
	
	public virtual IEnumerator Appear()
	{
		// Waits until audio playback reaches 2.4 and the title has left Intro. Both conditions are
		// rechecked every frame.
		while (AudioManager.GetLocation() < 2.4F || TitleManager.currentState == TitleStatus.Intro)
		{
			yield return null;
		}

		GetComponent<SpriteRenderer>().sprite = sprite1;
		yield return new WaitForSeconds(0.15F);
		GetComponent<SpriteRenderer>().sprite = sprite2;
		// The second frame holds for a full second, so the sequence takes 1.6 seconds after the
		// wait ends.
		yield return new WaitForSeconds(1F);
		GetComponent<SpriteRenderer>().sprite = sprite3;
		yield return new WaitForSeconds(0.15F);
		GetComponent<SpriteRenderer>().sprite = sprite4;
		yield return new WaitForSeconds(0.15F);
		GetComponent<SpriteRenderer>().sprite = sprite5;
		yield return new WaitForSeconds(0.15F);
		GetComponent<SpriteRenderer>().sprite = finished;
		
		yield return null;
	}
}
