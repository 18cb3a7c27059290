/*
 * Runs a tracking minigame. Between startTime and endTime, one finger drags joel horizontally, and
 * the score drains from 100 while joel is away from a spotlight drifting toward random targets.
 * The first in-game finger found is followed until it disappears. Joel's x is clamped to leftLimit
 * to rightLimit and moves at most 10 units per second. GamePlay fades the spotlight in, writes the
 * score into ShowManager.scores[6] at endTime, then fades it out.
 */
using UnityEngine;
using System.Collections;

public class MO : MonoBehaviour {
	
	[HideInInspector]
	public float score;
	public float startTime;
	public float endTime;
	[HideInInspector]
	public float leftLimit;
	[HideInInspector]
	public float rightLimit;
	[HideInInspector]
	public int importantFinger;
	
	public GameObject spotLight;
	public GameObject joel;
	[HideInInspector]
	public float goalLocation;
	[HideInInspector]
	public float failAmount;

	public virtual void Start () {
		leftLimit = -8.25f;
		rightLimit = 6;
		score = 100;
		
		// Sets the full drain rate: 100 over the span times 1.4, so sitting at maximum distance
		// for about 71% of the span empties the score. For example, a 10 s span gives 14 points
		// per second.
		failAmount = 100 / (endTime - startTime) * 1.4f;
		
		StartCoroutine(GamePlay());
		
		StartCoroutine(PickRandomLocation());
	}

	public virtual void Update () {
		if((ShowManager.currentMusicLocation > startTime) && (ShowManager.currentMusicLocation < endTime)) {
			if(importantFinger == -1)
				for(var i = 0; i < Finger.identity.Length; i++)
					if(Finger.GetExists(i) && Finger.GetInGame(i)) {
						importantFinger = i;
						break;
					}
			if(Finger.GetExists(importantFinger) && !Master.paused) {
				Vector3 joelPosition = joel.transform.position;
				joelPosition.x = Mathf.MoveTowards(joel.transform.position.x, Mathf.Clamp(Finger.GetPosition(importantFinger).x, leftLimit, rightLimit), Time.deltaTime * 10);
				joel.transform.position = joelPosition;
			}
			else if(!Finger.GetExists(importantFinger))
				importantFinger = -1;
			
			// Half the gap, minus a 0.35 dead zone and capped at 1, sets the share of failAmount
			// drained. A gap of 1 gives 0.15, gaps of 0.7 or less drain nothing, and gaps of 2.7
			// or more drain the full rate.
			var distance = Mathf.Abs(joel.transform.position.x - spotLight.transform.position.x) * 0.5f;
			distance = Mathf.MoveTowards(distance, 0, 0.35f);
			if(distance > 1) distance = 1;
			var failMultiplier = Mathf.Lerp(0, failAmount, distance);
			score = Mathf.MoveTowards(score, 0, failMultiplier * Time.deltaTime);
		}
	}

	public virtual IEnumerator PickRandomLocation () {
		for(;;) {
			// Picks a new target within the same limits every 1.5 to 3.5 s, for as long as the
			// component runs.
			goalLocation = Random.Range(leftLimit, rightLimit);
			yield return new WaitForSeconds(Random.Range(1.5f, 3.5f));
		}
	}

	public virtual IEnumerator GamePlay () {
		while(ShowManager.currentMusicLocation < startTime) yield return null;
		while(ShowManager.currentMusicLocation < endTime) {
	        Color color = ((SpriteRenderer)spotLight.GetComponent (typeof(SpriteRenderer))).color;
	        color.a = Mathf.MoveTowards(((SpriteRenderer)spotLight.GetComponent (typeof(SpriteRenderer))).color.a, 1, Time.deltaTime);
	        ((SpriteRenderer)spotLight.GetComponent (typeof(SpriteRenderer))).color = color;
			Vector3 position = spotLight.transform.position;
			position.x = Mathf.MoveTowards(spotLight.transform.position.x, goalLocation, Time.deltaTime * 7);
			spotLight.transform.position = position;
			position = spotLight.transform.position;
			position.x = Mathf.Lerp(spotLight.transform.position.x, goalLocation, Time.deltaTime * 0.13f);
			spotLight.transform.position = position;
			yield return null;
		}
		((ShowManager)GameObject.FindGameObjectWithTag("ShowManager").GetComponent(typeof(ShowManager))).scores[6] = score;
		while(((SpriteRenderer)spotLight.GetComponent (typeof(SpriteRenderer))).color.a != 0) {
	        Color fadeColor = ((SpriteRenderer)spotLight.GetComponent (typeof(SpriteRenderer))).color;
	        fadeColor.a = Mathf.MoveTowards(((SpriteRenderer)spotLight.GetComponent (typeof(SpriteRenderer))).color.a, 0, Time.deltaTime);
	        ((SpriteRenderer)spotLight.GetComponent (typeof(SpriteRenderer))).color = fadeColor;
			yield return null;
		}
	}
}
