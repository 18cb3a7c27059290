/*
 * Shows the lives count as a sprite, text, or both, by which renderers existed at Start.
 */
using UnityEngine;
using System.Linq;
public class LifeSpriteChanger: MonoBehaviour {
	public bool words;
	public bool sprites;
	public Sprite[] sprite;
	public void  Start (){
		words = false;
		sprites = false;
		if ((gameObject.GetComponent(typeof(TextMesh)) as TextMesh) != null)		words = true;
		if ((gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer) != null)		sprites = true;
	}
	
	public void  LifeChange (int lives){
		// The index is the count itself, clamped so negative lives show sprite[0].
		if (sprites)		(gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = sprite[Mathf.Max(lives, 0)];
		if (words)		(gameObject.GetComponent(typeof(TextMesh)) as TextMesh).text = lives.ToString();
	}
}
