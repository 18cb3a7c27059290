/*
 * Shows a speed value as a sprite, as text, or both, depending on whether a SpriteRenderer or
 * TextMesh was found at Start.
 */
using UnityEngine;
public class SpeedObject: MonoBehaviour {
	public bool words;
	public bool sprites;
	public Sprite[] sprite;
	public void  Start (){
		words = false;
		sprites = false;
		if ((gameObject.GetComponent(typeof(TextMesh)) as TextMesh) != null)		words = true;
		if ((gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer) != null)		sprites = true;
	}
	
	public void  SpeedChange (int speed){
		// Speed is 1-based: speed 3 shows sprite[2].
		if (sprites)		(gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = sprite[speed - 1];
		if (words)		(gameObject.GetComponent(typeof(TextMesh)) as TextMesh).text = speed.ToString();
	}
}
