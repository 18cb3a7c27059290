/*
 * Holds a start and end position and swaps the shown sprite by status name. With randomize set,
 * Awake takes the current position as origin and sets the destination to ±20 on one randomly
 * chosen axis, keeping z.
 */
using UnityEngine;
public class GameCover: MonoBehaviour {
	public Vector3 origin;
	public Vector3 destination;
	public Sprite clearSprite;
	public Sprite successSprite;
	public Sprite failureSprite;
	public SpriteRenderer displayObject;
	public bool randomize;
	public void  Awake (){
		if (randomize) {
																												origin = transform.position;
			destination.z = transform.position.z;
			if (Random.value < 0.5f) {
				// The int overload of Random.Range excludes its maximum, so this yields -9 through
				// 8.
				destination.x = Random.Range(-9, 9);
				if (Random.value < 0.5f)				destination.y = 20f;
				else 				destination.y = -20f;
			}
			else 			{
				destination.y = Random.Range(-9, 9);
				if (Random.value < 0.5f)				destination.x = 20f;
				else 				destination.x = -20f;
			}
		}
	}
	
	public void  DisplayChange (string status){
		if ((displayObject != null)) {
			switch (status) {
			case "Clear":
				displayObject.sprite = clearSprite;
				break;
			case "Success":
				displayObject.sprite = successSprite;
				break;
			case "Failure":
				displayObject.sprite = failureSprite;
				break;
			case "Controls":
				displayObject.sprite = GameManager.instructionType;
				break;
			} 
		}
	}
}
