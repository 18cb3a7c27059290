/*
 * Moves an object between a show position and a hide position and fades its sprite color, with
 * each coroutine taking one step per frame. The showing, hiding and changingColor flags let a
 * newer call stop an older loop: Show clears hiding, Hide clears showing, and ChangeColor clears
 * changingColor for one frame before claiming it.
 */
using System.Collections;
using UnityEngine;

public class ShowObjectManager : MonoBehaviour 
{
	public Vector3 show;
	public Vector3 hide;
	public float movementSpeed;
	public float colorChangeSpeed;
	[HideInInspector]
	public bool showing;
	[HideInInspector]
	public bool hiding;
	[HideInInspector]
	public bool changingColor;
	
	public void Start ()
	{
		showing = false;
		hiding = false;
		changingColor = false;
		
		// Zero speeds fall back to defaults: 1 color unit per second, so a channel going from 0 to
		// 1 takes one second, and 3 units per second for movement.
		if (colorChangeSpeed == 0)
			colorChangeSpeed = 1;
		if (movementSpeed == 0)
			movementSpeed = 3;
	}
	
	public void Update () 
	{
	}
	
	public IEnumerator Show()
	{
		showing = true;
		hiding = false;
		
		// The loop ends on arrival or when Hide clears showing. MoveTowards lands exactly on the
		// target, so the inequality test does become false.
		while (transform.position != show && showing == true)
		{
			transform.position = Vector3.MoveTowards(transform.position, show, Time.deltaTime * movementSpeed);
			
			yield return null;
		}
	}
	
	public IEnumerator Hide()
	{
		showing = false;
		hiding = true;
		
		while (transform.position != hide && hiding == true)
		{
			transform.position = Vector3.MoveTowards(transform.position, hide, Time.deltaTime * movementSpeed);
			
			yield return null;
		}
	}
	
	public IEnumerator ChangeColor(Color newColor)
	{
		changingColor = false;
		yield return null;
		changingColor = true;
		
		// The color is read again on every pass, so another script's changes to the sprite are
		// blended from rather than overwritten all at once.
		while (newColor != GetComponent<SpriteRenderer>().color && changingColor == true)
		{
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			Color color = spriteRenderer.color;
			color.r = Mathf.MoveTowards(color.r, newColor.r, Time.deltaTime * colorChangeSpeed);
			color.g = Mathf.MoveTowards(color.g, newColor.g, Time.deltaTime * colorChangeSpeed);
			color.b = Mathf.MoveTowards(color.b, newColor.b, Time.deltaTime * colorChangeSpeed);
			color.a = Mathf.MoveTowards(color.a, newColor.a, Time.deltaTime * colorChangeSpeed);
			spriteRenderer.color = color;
			
			yield return null;
		}
		
		changingColor = false;
	}
}
