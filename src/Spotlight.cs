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
		var alpha = 1;
		var color = GetComponent<SpriteRenderer>().color;
		color.a = alpha;
		GetComponent<SpriteRenderer>().color = color;
		StartCoroutine(Turn());
	}
	
	public virtual void Update()
	{
		var alpha = Mathf.MoveTowards(GetComponent<SpriteRenderer>().color.a, goal, (Time.deltaTime * 0.3F));
		var color = GetComponent<SpriteRenderer>().color;
		color.a = alpha;
		GetComponent<SpriteRenderer>().color = color;
	}
	
	public virtual IEnumerator Turn()
	{
		while (AudioManager.GetLocation() < 2.2F || TitleManager.currentState == TitleStatus.Intro)
		{
			var x = 0;
			var posX = transform.position;
			posX.x = x;
			transform.position = posX;
			var y = 12.5F;
			var posY = transform.position;
			posY.y = y;
			transform.position = posY;
			yield return null;
		}

		goal = 0.6F;
		var alpha = 0.6F;
		var color = GetComponent<SpriteRenderer>().color;
		color.a = alpha;
		GetComponent<SpriteRenderer>().color = color;

		while (true)
		{
			yield return new WaitForSeconds(Random.Range(5F, 13.4F));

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
