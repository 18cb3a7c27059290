/*
 * Swaps in the alternate sprite at Start once the HighSchoolBeatEndPlayed preference is saved as
 * 1.
 */
using UnityEngine;
public class ReplaceIfEvil: MonoBehaviour {
	public Sprite evilSprite;
	public void  Start (){
		if (PlayerPrefs.GetInt("HighSchoolBeatEndPlayed") == 1 && (gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer) != null)		(gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = evilSprite;
	}
}
