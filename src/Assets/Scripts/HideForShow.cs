/*
 * Each frame during the theater's Show state, sets this sprite's alpha to 0; nothing here restores
 * it when the state changes.
 */
using UnityEngine;

[System.Serializable]
public class HideForShow : MonoBehaviour {
	
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (TheaterController.currentState == TheaterStatus.Show) {
			Color color = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
			color.a = 0;
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = color;
		}
	}
}
