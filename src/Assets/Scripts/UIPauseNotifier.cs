/*
 * Each frame, swaps this sprite between the on and off images according to GameManager.pausable.
 */
using UnityEngine;

[System.Serializable]
public class UIPauseNotifier : MonoBehaviour {
	
	public Sprite on;
	public Sprite off;
	
	public virtual void Update () {
		if (GameManager.pausable)
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = on;
		else
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = off;
	}
}
