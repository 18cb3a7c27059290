/*
 * Once the title has started, fades the sprite's alpha to zero at 0.5 per second, then destroys
 * the object.
 */
using System;
using UnityEngine;

[Serializable]
public class OpenSpot : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if (TitleManager.started)
		{
			var alpha = Mathf.MoveTowards(GetComponent<SpriteRenderer>().color.a, 0F, (Time.deltaTime * 0.5F));
			var color = GetComponent<SpriteRenderer>().color;
			color.a = alpha;
			GetComponent<SpriteRenderer>().color = color;
			
			// MoveTowards stops exactly at 0, so this equality does fire.
			if (GetComponent<SpriteRenderer>().color.a == 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
