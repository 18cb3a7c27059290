/*
 * Drives the title logo's entrance and its idle flicker through its SpriteRenderer. Start hides
 * the panic overlay, records the resting position and lifts the logo one unit. HoldForIntro then
 * fades the initial cover for as long as TitleManager reports the intro state. After that, Show
 * fades the logo from black to white while Appear slides it back to rest, shakes it, waits for the
 * audio clock to reach 2.2, swaps in the logo sprite and starts the endless Lights loop. These
 * coroutines all share the transform, the sprite and the normal flag.
 */
using System;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

[Serializable]
public class Logo : MonoBehaviour
{
	public  Sprite plain;
	
	public  Sprite logo;
	
	public  GameObject panic;
	
	public  Sprite lightsOut;
	
	[HideInInspector]
	public  Vector3 origin;
	
	public  ParticleSystem particles;
	
	public  GameObject initialCover;
	
	[HideInInspector]
	public  bool normal;
	
	public virtual void Start()
	{
		// The panic overlay starts fully transparent at 1.5 scale; Appear later makes it opaque
		// and ShrinkPanic brings it back to 1.
		var panicColor = panic.GetComponent<SpriteRenderer>().color;
		panicColor.a = 0;
		panic.GetComponent<SpriteRenderer>().color = panicColor;
		panic.transform.localScale = new Vector3(1.5F, 1.5F, 1.5F);
		normal = true;
		GetComponent<SpriteRenderer>().sprite = plain;
		// origin is the resting spot that Appear returns to, so it must be recorded before the
		// one-unit lift below.
		origin = transform.localPosition;
		var pos = transform.localPosition;
		pos.y = transform.localPosition.y + 1;
		transform.localPosition = pos;
		StartCoroutine(HoldForIntro());
	}
	
	public virtual IEnumerator HoldForIntro()
	{
		yield return typeof(WaitForEndOfFrame);

		// Fades the cover at 0.1 alpha per second, so a full fade from 1 takes ten seconds; it
		// stops wherever it is once the intro state ends.
		while (TitleManager.currentState == TitleStatus.Intro)
		{
			var coverColor = initialCover.GetComponent<SpriteRenderer>().color;
			coverColor.a = Mathf.MoveTowards(initialCover.GetComponent<SpriteRenderer>().color.a, 0F, (Time.deltaTime * 0.1F));
			initialCover.GetComponent<SpriteRenderer>().color = coverColor;
			
			yield return null;
		}

		// Show and Appear run side by side, so the color fade and the slide happen together.
		StartCoroutine(Show());
		StartCoroutine(Appear());
	}
	
	public virtual IEnumerator Show()
	{
		// Starts from opaque black, and each channel climbs 0.5 per second, so white is reached
		// after about two seconds; MoveTowards lands exactly on 1, which lets the equality test
		// end the loop.
		GetComponent<SpriteRenderer>().color = new Color(0F, 0F, 0F, 1F);

		while (GetComponent<SpriteRenderer>().color != new Color(1F, 1F, 1F, 1F))
		{
			var redColor = GetComponent<SpriteRenderer>().color;
			redColor.r = Mathf.MoveTowards(GetComponent<SpriteRenderer>().color.r, 1F, (Time.deltaTime * 0.5F));
			GetComponent<SpriteRenderer>().color = redColor;
			var greenColor = GetComponent<SpriteRenderer>().color;
			greenColor.g = Mathf.MoveTowards(GetComponent<SpriteRenderer>().color.g, 1F, (Time.deltaTime * 0.5F));
			GetComponent<SpriteRenderer>().color = greenColor;
			var blueColor = GetComponent<SpriteRenderer>().color;
			blueColor.b = Mathf.MoveTowards(GetComponent<SpriteRenderer>().color.b, 1F, (Time.deltaTime * 0.5F));
			GetComponent<SpriteRenderer>().color = blueColor;
			yield return null;
		}
	}
	
	public virtual IEnumerator Appear()
	{
		// At 1.4 units per second, the one-unit lift from Start is undone in about 0.7 seconds;
		// MoveTowards lands exactly on origin, so the inequality test ends.
		while (transform.localPosition != origin)
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, origin, (Time.deltaTime * 1.4F));
			
			yield return null;
		}

		StartCoroutine(Shake(8, new Vector2(0F, 0.02F)));

		// Holds the reveal until the playback position reported by AudioManager passes 2.2.
		while (AudioManager.GetLocation() < 2.2F)
		{
			yield return null;
		}

		StartCoroutine(ShrinkPanic());
		// The cover is destroyed only here, after HoldForIntro has stopped reading it.
		Destroy(initialCover);
		StartCoroutine(Shake(10, new Vector2(0.01F, 0.01F)));
		GetComponent<SpriteRenderer>().sprite = logo;
		var panicColor = panic.GetComponent<SpriteRenderer>().color;
		panicColor.a = 1;
		panic.GetComponent<SpriteRenderer>().color = panicColor;
		StartCoroutine(Lights());
		
		yield return null;
	}
	
	public virtual IEnumerator ShrinkPanic()
	{
		// At 13 units per second along the scale vector, the 0.5 gap on each axis (about 0.87 in
		// length) closes in under a tenth of a second, and then the overlay is removed.
		while (panic.transform.localScale != new Vector3(1F, 1F, 1F))
		{
			panic.transform.localScale = Vector3.MoveTowards(panic.transform.localScale, new Vector3(1F, 1F, 1F), (Time.deltaTime * 13));
			
			yield return null;
		}

		Destroy(panic);
	}
	
	public virtual IEnumerator Shake(int numberShakes, Vector2 distance)
	{
		int count = 0;
		// Offsets the logo by distance first; each pass then negates x and y and scales them by
		// 0.85, swinging about the parent's zero point, so x goes 0.01, -0.0085, 0.0072 and so on.
		// The last offset is left in place.
		var startPosX = transform.localPosition;
		startPosX.x = transform.localPosition.x + distance.x;
		transform.localPosition = startPosX;
		var startPosY = transform.localPosition;
		startPosY.y = transform.localPosition.y + distance.y;
		transform.localPosition = startPosY;

		while (count < numberShakes)
		{
			var posX = transform.localPosition;
			posX.x = -transform.localPosition.x * 0.85F;
			transform.localPosition = posX;
			var posY = transform.localPosition;
			posY.y = -transform.localPosition.y * 0.85F;
			transform.localPosition = posY;
			
			yield return new WaitForSeconds(0.004F);
			
			count++;
			yield return null;
		}
		
		yield return null;
	}
	
	public virtual IEnumerator Lights()
	{
		while (true)
		{
			// Each cycle waits 14 to 21.5 seconds and then flickers; the int overload of
			// Random.Range gives 3 to 7 toggles, each 0.02 to 0.08 seconds apart.
			yield return new WaitForSeconds(Random.Range(14F, 21.5F));
			var numberOfTimes = Random.Range(3, 8);

			// Particles are emitted only while the title is in the Home state.
			if (TitleManager.currentState == TitleStatus.Home)
			{
				particles.Emit(15);
			}

			for (var i = 0; i < numberOfTimes; ++i)
			{
				if (normal)
				{
					normal = false;
					GetComponent<SpriteRenderer>().sprite = lightsOut;
				}
				else
				{
					normal = true;
					GetComponent<SpriteRenderer>().sprite = logo;
				}

				yield return new WaitForSeconds(Random.Range(0.02F, 0.08F));
			}

			if (TitleManager.currentState == TitleStatus.Home)
			{
				particles.Emit(5);
			}

			// Holds the dark sprite for 1 to 3.2 seconds between the two flicker bursts; the cycle
			// always ends on the lit logo sprite.
			GetComponent<SpriteRenderer>().sprite = lightsOut;
			yield return new WaitForSeconds(Random.Range(1F, 3.2F));
			numberOfTimes = Random.Range(3, 8);

			for (var i = 0; i < numberOfTimes; ++i)
			{
				if (normal)
				{
					normal = false;
					GetComponent<SpriteRenderer>().sprite = lightsOut;
				}
				else
				{
					normal = true;
					GetComponent<SpriteRenderer>().sprite = logo;
				}
				
				yield return new WaitForSeconds(Random.Range(0.02F, 0.08F));
			}

			GetComponent<SpriteRenderer>().sprite = logo;
			yield return null;
		}
	}
}
