/*
 * Shows a game number as a sprite, as text, or both, depending on which of SpriteRenderer and
 * TextMesh the object had at Start. The string overload only updates text.
 */
using UnityEngine;
public class GameNumberChanger: MonoBehaviour {
	public bool words;
	public bool sprites;
	public Sprite[] sprite;
	public void  Start (){
		words = false;
		sprites = false;
		if ((gameObject.GetComponent(typeof(TextMesh)) as TextMesh) != null)		words = true;
		if ((gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer) != null)		sprites = true;
	}
	
	public void  GameNumberChange (int gameNumber){
		// Numbers are 1-based: game 1 shows sprite[0].
		if (sprites)		(gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = sprite[gameNumber - 1];
		if (words)		(gameObject.GetComponent(typeof(TextMesh)) as TextMesh).text = gameNumber.ToString();
	}
	
	public void  GameNumberChange (string gameNumber){
		if (words)		(gameObject.GetComponent(typeof(TextMesh)) as TextMesh).text = gameNumber.ToString();
	}
}
