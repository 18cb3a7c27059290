/*
 * When the title screen is in its Intro state, this object's sprite alpha is set to initialAmount
 * and any ButtonRectangle on it is disabled. When the intro ends, the button is re-enabled and the
 * alpha fades to endIntroAmount at one unit per second. If the object starts after the intro has
 * ended, nothing is changed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HideDuringIntro : MonoBehaviour
{
	public float initialAmount;
	public float endIntroAmount;
	
	public virtual IEnumerator Start()
	{
		yield return typeof(WaitForEndOfFrame);
		if (TitleManager.currentState == TitleStatus.Intro)
		{
			StartCoroutine(Intro());
		}
	}
	
	public virtual IEnumerator Intro()
	{
		if (((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))) != null)
		{
			((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).enabled = false;
		}
		Color startColor = ((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).color;
		startColor.a = initialAmount;
		((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).color = startColor;
		while (TitleManager.currentState == TitleStatus.Intro)
		{
			yield return null;
		}
		if (((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))) != null)
		{
			((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).enabled = true;
		}
		// This exact comparison still ends the loop, because MoveTowards returns the target itself
		// once the remaining gap is no more than one step.
		while (((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).color.a != endIntroAmount)
		{
			float alpha = Mathf.MoveTowards(((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).color.a, endIntroAmount, Time.deltaTime * 1);
			Color fadeColor = ((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).color;
			fadeColor.a = alpha;
			((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).color = fadeColor;
			yield return null;
		}
	}
}
