/*
 * Swaps a light sprite per event and fades it out on event 16. StartEvent is an iterator, so its
 * body runs only when started as a coroutine. It also needs sprite to have been set by Start
 * first.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FILightMovement : MonoBehaviour {
	
	[HideInInspector]
	public SpriteRenderer sprite;
	public Sprite[] lights;
	
	public virtual void Start ()  {
		sprite = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
	}
	
	public virtual void Update ()  {
	
	}
	
	public virtual IEnumerator StartEvent(int which)  {

		if (Master.allowShow)  {
			Color color = sprite.color;
			color.a = 1;
			sprite.color = color;
		}

		if (lights.Length > which)  {
			sprite.sprite = lights[which];
		}
		
		if (which == 16)  {
			while (sprite.color.a != 0)  {
				Color color = sprite.color;
				// At 0.4 alpha per second, a fully opaque light fades out in 2.5 seconds.
				color.a = Mathf.MoveTowards(sprite.color.a, 0, Time.deltaTime * 0.4f);
				sprite.color = color;
				
				yield return null;
			}
		}
	}
}
