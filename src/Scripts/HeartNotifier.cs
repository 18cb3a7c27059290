/*
 * Plays a short life-lost animation. At Start it picks a group of heart frames from the current
 * lives. It then steps through the next three frames while shaking, and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HeartNotifier: MonoBehaviour {
	public Sprite[] heartSprites;
	public int spriteNumber;
	public void  Start (){
		// Each lives value owns three consecutive frames: lives 2 gives index 0 and frames 1–3,
		// and lives 1 gives index 3 and frames 4–6.
		spriteNumber = 6 - GameManager.lives * 3;
		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = heartSprites[spriteNumber];
		StartCoroutine(Display());
	}
	
	public IEnumerator  Display (){
		yield return new WaitForSeconds(0.4f);
																												StartCoroutine(Shake(10, new Vector2(0.1f, 0.1f)));
		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = heartSprites[spriteNumber + 1];
		yield return new WaitForSeconds(0.15f);
		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = heartSprites[spriteNumber + 2];
		yield return new WaitForSeconds(0.15f);
		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = heartSprites[spriteNumber + 3];
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
	
	public IEnumerator  Shake (int numberShakes, Vector2 distance){
		var count = 0;
		var origin = transform.localPosition;
		transform.localPosition = transform.localPosition + new Vector3(distance.x, distance.y, 0);
		while (count < numberShakes) {
			var shaken = transform.localPosition;
			// Each step mirrors the position about the parent's origin and scales it by 0.85; from
			// local zero plus 0.1, x goes -0.085, then about 0.072.
			shaken.x = -shaken.x * 0.85f;
			shaken.y = -shaken.y * 0.85f;
			transform.localPosition = shaken;
			yield return new WaitForSeconds(0.004f);
			count++;
			yield return null;
		}
		transform.localPosition = origin;
		yield return null;
	}
}
