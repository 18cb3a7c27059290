/*
 * Outside hard mode, eases a sprite's color toward a target color each frame, and
 * ChangeBackgroundColor sets that target. Particle objects skip both the initial capture and the
 * easing.
 */
using UnityEngine;
public class DarknessChange: MonoBehaviour {
	public bool special;
	[HideInInspector]
	public Color objectColor;
	public bool particle;
	public ParticleSystem system;
	public void  Start (){
		if (!Master.hardMode) {
			if (particle)			return;
																												objectColor = (GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
		}
	}
	
	public void  Update (){
		if (!Master.hardMode) {
			if (particle)			return;
																												(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.Lerp((GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color, objectColor, Time.deltaTime * 6);
		}
	}
	
	public void  ChangeBackgroundColor (Color newColor){
		if (special)		objectColor = newColor;
		else 		{
																												// Non-special objects keep full opacity whatever
																												// alpha newColor carries.
																												objectColor = newColor;
			objectColor.a = 1f;
		}
	}
}
