/*
 * Animates a timer sprite sequence from a shared static counter. The object named Vertical also
 * plays ticking clicks near the end and a bell when the sequence completes.
 */
using UnityEngine;

[System.Serializable]
public class UITimer : MonoBehaviour {
	
	public Sprite[] sprites;
	
	[HideInInspector]
	public int currentSprite;
	[HideInInspector]
	public bool finished;
	public AudioClip clickSound;
	public AudioClip bellSound;
	
	static public float currentTarget;
	static public float clickCounter;
	static public float clickWait;
	static public float counter;
	static public bool active;
	static public bool soundsOn;
	
	// Use this for initialization
	public virtual void Start () {
		active = true;
		counter = 0;
		currentSprite = 0;
		finished = false;
		clickCounter = -1;
		clickWait = 0.5f;
		soundsOn = false;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		counter += Time.deltaTime;
		// The sequence spans 2 × currentTarget seconds: with 10 sprites and currentTarget 5, a
		// counter of 4 gives floor(40 / 5 / 2) = 4.
		currentSprite = (int)Mathf.Floor ((counter * sprites.Length) / currentTarget / 2);
		
		
		if (Mathf.Floor ((counter * sprites.Length) / currentTarget / 2) < sprites.Length && active)
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprites [currentSprite];
		else if (!active)
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprites [0];
		
		// Clicks start after three fifths of the sequence. The gap between clicks shrinks from 0.5
		// s toward 0.1 s as counter / 2 moves from two thirds of currentTarget to all of it.
		if ((currentSprite > (sprites.Length * 3 / 5)) && ((currentSprite < sprites.Length)) && transform.name == "Vertical" && active && soundsOn) {
			clickCounter -= Time.deltaTime;
			if (clickCounter < 0) {
				float total = ((currentTarget) / 3);
				float current = counter / 2 - (2 * currentTarget / 3);
				clickCounter = Mathf.Lerp (0.5f, 0.1f, current / total);
				AudioManager.PlaySound (clickSound, 0.3f);
			}
		}
		
		// The bell plays once, on the frame currentSprite equals sprites.Length; finished blocks
		// repeats until TimerPause clears it.
		if (currentSprite == (sprites.Length) && !finished && active && soundsOn) {
			AudioManager.PlaySound (bellSound, 0.25f);
			finished = true;
		}
	}
	
	public virtual void TimerPause () {
		//TimerPaused
		finished = false;
		active = false;
	}
	
	public virtual void TimerStart () {
		//TimerStarted
		active = true;
		counter = 0;
	}
}
