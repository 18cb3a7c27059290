using UnityEngine;
using System.Collections;

[System.Serializable]
public class FILightMovement : MonoBehaviour {
	
	[HideInInspector]
	public SpriteRenderer sprite;
	public Sprite[] lights;
	
	public virtual void Start ()  {
		sprite = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
	}
	
	public virtual void Update ()  {
	
	}
	
	public virtual IEnumerator StartEvent(int which)  {

		if (Master.allowShow)  {
			int mimic = 1;
			Color mimicColor = sprite.color;
			mimicColor.a = mimic;
			sprite.color = mimicColor;
		}

		if (lights.Length > which)  {
			sprite.sprite = lights[which];
		}
		
		if (which == 16)  {
			while (sprite.color.a != 0)  {
				float mimic = Mathf.MoveTowards(sprite.color.a, 0, Time.deltaTime * 0.4f);
				Color mimicColor = sprite.color;
				mimicColor.a = mimic;
				sprite.color = mimicColor;
				
				yield return null;
			}
		}
	}
}
