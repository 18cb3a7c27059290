/*
 * This is a two-click skip button. The first click swaps to the armed sprites and opens a
 * 1.5-second window. A second click in that window starts ReturnToWorld, and if the window runs
 * out, skipProgress drops back by one. The static returning flag keeps the transition from
 * starting twice.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SkipButton : MonoBehaviour
{
	public int skipProgress;
	public float skipCounter;
	[System.NonSerialized]
	public static bool returning;
	public GameObject transition;
	public AudioClip transitionToTitle;
	
	/// <summary>
	/// Entries 0 and 1 are the idle up/down sprites, and entries 2 and 3 the armed ones, so at
	/// least four are needed.
	/// </summary>
	public Sprite[] sprites;
	
	public virtual void Start()
	{
		skipProgress = 0;
		skipCounter = 1.5f;
		returning = false;
	}
	
	public virtual void Update()
	{
		switch (skipProgress)
		{
			case 0:
				((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).up = sprites[0];
				((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).down = sprites[1];
				skipCounter = 1.5f;
				break;
			case 1:
				((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).up = sprites[2];
				((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).down = sprites[3];
				skipCounter -= Time.deltaTime;
				break;
			case 2:
				((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).up = sprites[2];
				((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).down = sprites[3];
				
				if (!returning)
				{
					returning = true;
					StartCoroutine(ReturnToWorld());
				}
				break;
		}
		// Only case 1 counts down. When the counter falls below 0, skipProgress drops to 0, and on
		// the next frame case 0 refills the counter to 1.5.
		if (!(skipCounter >= 0))
		{
			skipProgress--;
			((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).up = sprites[0];
			((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).down = sprites[1];
			((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = sprites[0];
		}
	}
	
	public virtual IEnumerator ReturnToWorld()
	{
		Instantiate(transition, new Vector3(0, 0, -5), Quaternion.identity);
		StartCoroutine(AudioManager.StopAll(0.0f));
		AudioManager.PlaySoundTransition(transitionToTitle);
		// This gives the transition object and sound 1.7 seconds before the title scene replaces
		// this one.
		yield return new WaitForSeconds(1.7f);
		Application.LoadLevel("TitleScreen");
	}
	
	public virtual void Clicked()
	{
		skipProgress++;
		if (skipProgress > 0)
		{
			((ButtonRectangle) this.GetComponent(typeof(ButtonRectangle))).up = sprites[2];
			((SpriteRenderer) this.GetComponent(typeof(SpriteRenderer))).sprite = sprites[2];
		}
	}
}
