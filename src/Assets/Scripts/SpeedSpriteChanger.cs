/*
 * Fades a row of speed indicator sprites so the first currentSpeed of them become opaque and the
 * rest transparent. SpeedChange only stores the new count. A coroutine started in Start reads that
 * count every frame and moves each sprite's alpha toward its target, so changes appear as fades
 * rather than jumps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SpeedSpriteChanger: MonoBehaviour {
	public GameObject[] speedSprites;
	public int currentSpeed;
	public void  Start (){
		currentSpeed = 0;
		StartCoroutine(Brightness());
	}
	
	public void  SpeedChange (int speed){
		currentSpeed = speed;
	}
	
	public IEnumerator  Brightness (){
		var i = 0;
		var currentBrightness = 0f;
		var currentColor = new Color(0, 0, 0, 0);
		var lowBrightness = 0f;
		var lowColor = new Color(0, 0, 0, 0);
		while (true) {
			for (i = 0; i < speedSprites.Length; i++) {
				// With currentSpeed 2, elements 0 and 1 brighten and every later one dims.
				if (i < currentSpeed) {
																												// At 5 alpha units per second, a full fade from 0 to
																												// 1 takes about 0.2 seconds.
																												currentBrightness = Mathf.MoveTowards((speedSprites[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color.a, 1f, Time.deltaTime * 5);
																																currentColor = (speedSprites[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
																																currentColor.a = currentBrightness;
																																(speedSprites[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = currentColor;
				}
				else 				{
																												lowBrightness = Mathf.MoveTowards((speedSprites[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color.a, 0f, Time.deltaTime * 5);
																																lowColor = (speedSprites[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
																																lowColor.a = lowBrightness;
																																(speedSprites[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = lowColor;
				}
			}
			// Yielding null resumes the loop next frame, so the fade advances once per frame.
			yield return null;
		}
	}
}
