/*
 * Shows a success or failure sprite for one second, then clears it. NotifySuccess must be run with
 * StartCoroutine, since calling it directly does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SuccessNotificationSpriteChanger: MonoBehaviour {
	public Sprite successSprite;
	public Sprite failSprite;
	public IEnumerator  NotifySuccess (bool success){
		if (success)		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = successSprite;
		else 		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = failSprite;
		yield return new WaitForSeconds(1f);
		(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = null;
	}
}
