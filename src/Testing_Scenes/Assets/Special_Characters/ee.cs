/*
 * Flashes this object's sprite into view at random moments: Start launches an endless coroutine
 * that waits, makes the sprite fully opaque briefly, then makes it fully transparent again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ee : MonoBehaviour {
	
	// Use this for initialization
	public new virtual void Start () {
		
		StartCoroutine(Blink());
	}
	
	// Update is called once per frame
	public new virtual void Update () {
		
	}
	
	public virtual IEnumerator Blink(){
		
		while(true){
			
			yield return new WaitForSeconds(Random.Range(.6f, 7.5f));
			
			Color blinkColor = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
			blinkColor.a = 1;
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = blinkColor;
	
			yield return new WaitForSeconds(Random.Range(.07f, .3f));
			
			// The color is read again rather than reused, so a tint change made while the sprite
			// was visible is kept and only alpha is reset.
			blinkColor = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
			blinkColor.a = 0;
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = blinkColor;
			
			yield return null;
		}
		
	}
	
	
    public virtual void Main(){}
	
}
