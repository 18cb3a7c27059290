/*
 * Fades a spotlight sprite's alpha toward a goal each frame, and after the intro flips that goal
 * between 0.6 and 1 at random intervals.
 */
using System;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

[Serializable]
public class Spotlight : MonoBehaviour
{
	public  float goal;
	
	public virtual void Start()
	{
		goal = 1;
		var color = GetComponent<SpriteRenderer>().color;
		color.a = 1;
		GetComponent<SpriteRenderer>().color = color;
		StartCoroutine(Turn());
	}
	
	public virtual void Update()
	{
		// At 0.3 per second, a change from 0.6 to 1 takes about 1.3 seconds.
		var alpha = Mathf.MoveTowards(GetComponent<SpriteRenderer>().color.a, goal, (Time.deltaTime * 0.3F));
		var color = GetComponent<SpriteRenderer>().color;
		color.a = alpha;
		GetComponent<SpriteRenderer>().color = color;
	}
	
	public virtual IEnumerator Turn()
	{
		// Until the audio passes 2.2 and the intro ends, the light is pinned at world position (0,
		// 12.5) at full alpha.
		while (AudioManager.GetLocation() < 2.2F || TitleManager.currentState == TitleStatus.Intro)
		{
			var posX = transform.position;
			posX.x = 0;
			transform.position = posX;
			var posY = transform.position;
			posY.y = 12.5F;
			transform.position = posY;
			yield return null;
		}

		goal = 0.6F;
		var color = GetComponent<SpriteRenderer>().color;
		color.a = 0.6F;
		GetComponent<SpriteRenderer>().color = color;

		while (true)
		{
			yield return new WaitForSeconds(Random.Range(5F, 13.4F));

			// Every 5 to 13.4 seconds, a bright light (alpha 0.8 or more) is sent to 0.6, and a
			// dim one to 1.
			if (GetComponent<SpriteRenderer>().color.a >= 0.8F)
			{
				goal = 0.6F;
			}
			else
			{
				goal = 1;
			}

			yield return null;
		}
	}
}
