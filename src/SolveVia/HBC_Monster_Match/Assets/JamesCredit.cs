/*
 * This TextMesh stays fully transparent until the intro has ended and AudioManager.GetLocation()
 * reaches 2.2, and then it is shown at full alpha. While the title is in its Leaving state, Update
 * fades it out at six alpha units per second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JamesCredit : MonoBehaviour
{
	public virtual void Start()
	{
		Color hiddenColor = ((TextMesh) this.GetComponent(typeof(TextMesh))).color;
		hiddenColor.a = 0;
		((TextMesh) this.GetComponent(typeof(TextMesh))).color = hiddenColor;
		StartCoroutine(Opening());
	}
	
	public virtual void Update()
	{
		if (TitleManager.currentState == TitleStatus.Leaving)
		{
			float alpha = Mathf.MoveTowards(((TextMesh) this.GetComponent(typeof(TextMesh))).color.a, 0, Time.deltaTime * 6);
			Color fadeColor = ((TextMesh) this.GetComponent(typeof(TextMesh))).color;
			fadeColor.a = alpha;
			((TextMesh) this.GetComponent(typeof(TextMesh))).color = fadeColor;
		}
	}
	
	public virtual IEnumerator Opening()
	{
		while ((AudioManager.GetLocation() < 2.2f || TitleManager.currentState == TitleStatus.Intro))
		{
			yield return null;
		}
		// If leaving began during the wait, the text is not shown, so it does not undo the fade
		// that Update is running.
		if (TitleManager.currentState != TitleStatus.Leaving)
		{
			Color shownColor = ((TextMesh) this.GetComponent(typeof(TextMesh))).color;
			shownColor.a = 1;
			((TextMesh) this.GetComponent(typeof(TextMesh))).color = shownColor;
		}
	}
}
