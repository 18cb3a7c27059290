/*
 * Shows icons[step] and counts clicks toward erasing the game: each click moves one step forward,
 * and more than 3 seconds without a click drops back to step 0.
 */
using UnityEngine;

[System.Serializable]
public class EraseAll : MonoBehaviour
{
	public Sprite[] icons;
	[HideInInspector]
	public int step;
	[HideInInspector]
	public float counter;
	
	public virtual void Start()
	{
		step = 0;
		counter = 0;
	}
	
	public virtual void Update()
	{
		((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = icons[step];
		counter += Time.deltaTime;
		if (counter > 3)
		{
			step = 0;
		}
	}
	
	public virtual void Clicked()
	{
		if (!Master.notifying)
		{
			counter = 0;
			// At step 4 the next click calls EraseGameButton, so it takes five clicks in a row,
			// each within 3 seconds of the last.
			if (step < 4)
			{
				step++;
			}
			else
			{
				((Master) ((Camera.main).GetComponent(typeof(Master)))).EraseGameButton();
			}
		}
	}
}
