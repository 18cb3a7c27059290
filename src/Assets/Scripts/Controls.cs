/*
 * Shows a control-type hint sprite that drops in from above and then rises away. Start places the
 * object at height 20, records that as origin, picks the sprite matching gameControl, may tint it,
 * and launches MoveTo, which descends to target, pauses, then chains into MoveBack, which climbs
 * back to origin and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Controls: MonoBehaviour {
	public string text;
	public MiniGameControlType gameControl;
	public Sprite tap;
	public Sprite tilt;
	public Sprite leftRight;
	public Sprite drag;
	public float origin;
	public float target;
	public GameObject[] children;
	public void  Start (){
		var position = transform.position;
		position.y = 20;
		transform.position = position;
		// origin is read after the move, so it is 20 here and is the height MoveBack returns to.
		origin = transform.position.y;
		switch (gameControl) {
		case MiniGameControlType.Tap:
																		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = tap;
			break;
		case MiniGameControlType.Tilt:
																		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = tilt;
			break;
		case MiniGameControlType.LeftRight:
																		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = leftRight;
			break;
		case MiniGameControlType.Drag:
																		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = drag;
			break;
		}
		// Tinting needs a Master on the main camera; without one the sprite keeps its own color.
		if ((Camera.main.GetComponent(typeof(Master)) as Master) != null)		{
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Master.currentWorld.basic.colors[Random.Range(0, Master.currentWorld.basic.colors.Length)];
		}
																												StartCoroutine(MoveTo());
	}
	
	public IEnumerator  MoveTo (){
		yield return new WaitForSeconds(0.3f);
		// Each frame Lerp covers a Time.deltaTime*8 share of the remaining gap (about 12.8% at
		// 0.016 s), so target is never reached exactly and the 0.1 margin ends the loop.
		while (transform.position.y > target + 0.1f) {
			var position = transform.position;
			position.y = Mathf.Lerp(transform.position.y, target, Time.deltaTime * 8);
			transform.position = position;
			yield return null;
		}
		yield return new WaitForSeconds(0.6f);
		StartCoroutine(MoveBack());
		yield return null;
	}
	
	public IEnumerator  MoveBack (){
		while (transform.position.y < origin - 0.1f) {
			var position = transform.position;
			position.y = Mathf.Lerp(transform.position.y, origin, Time.deltaTime * 3);
			transform.position = position;
			yield return null;
		}
																												Destroy(gameObject);
	}
}
