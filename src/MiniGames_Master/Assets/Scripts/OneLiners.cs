/*
 * Runs a timed pick-the-punchline minigame: a setup line appears, three endings fade in one by
 * one, and the player answers with keys 1–3 or by touching a band on the right of the screen.
 * Start hides every visual, picks a random pun and a random slot for its correct ending, then
 * launches the scripted Play sequence, the mouth-flap Talking loop and, if enabled, ColorChange.
 * Update accepts answers only after Play sets allowAnswer, and routes them to Correct or Wrong,
 * which both end in Finish. The shared finished flag lets only the first result, answer or
 * ten-second timeout, reach the GameController.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]public class OneLiners : MonoBehaviour 
{
	public bool colorChange;
	public Color colorForChange;
	[HideInInspector]public int importantFinger, speed, difficulty;
	[HideInInspector]public bool finished;
	[HideInInspector]public float length;
	[HideInInspector]public float timer;
	[HideInInspector]public bool clicked;
	public SpriteRenderer leftFace, rightFace;
	public Sprite[] leftSprites, rightSprites;
	public string[] setups, correctEnds, wrongEnds1, wrongEnds2;
	public TextMesh openText;
	public TextMesh[] answerTexts;
	public SpriteRenderer front;
	public Sprite[] fronts;
	[HideInInspector]public int correctSpot;
	[HideInInspector]public bool leftTalking, rightTalking, allowAnswer;
	[HideInInspector]public int whatPun;
	public SpriteRenderer yea;
	[HideInInspector]public int talkNumber;
	public TextMesh questPart1, questPart3;
	public SpriteRenderer[] buttons;
	/// <summary>
	/// Drawn once in Start; it decides which wrong ending goes into which of the two slots left
	/// over after the correct one is placed.
	/// </summary>
	public float galacticRandomNumber;
	public AudioClip sound;
	
	public virtual void Start () 
	{
		importantFinger = -1;
		clicked = false;
		galacticRandomNumber = Random.value;
		talkNumber = 0;
		front.sprite = fronts[0];
		allowAnswer = false;
		// The integer Random.Range excludes its upper bound, so this is 0, 1 or 2. whatPun indexes
		// setups, so correctEnds, wrongEnds1 and wrongEnds2 must be at least as long as setups.
		correctSpot = Random.Range(0,3);
		whatPun = Random.Range(0,setups.Length);
		// The yes badge, the front card and all three buttons start fully transparent and are
		// revealed later by alpha alone.
		Color colorFade = yea.color;
		colorFade.a = 0;
		yea.color = colorFade;
		Color colorFront = front.color;
		colorFront.a = 0;
		front.color = colorFront;
		openText.text = string.Empty;
		answerTexts[0].text = string.Empty;
		answerTexts[1].text = string.Empty;
		answerTexts[2].text = string.Empty;		
		questPart1.text = string.Empty;
		questPart3.text = string.Empty;
		Color button0 = buttons[0].color;
		button0.a = 0;
		buttons[0].color = button0;
		Color button1 = buttons[1].color;
		button1.a = 0;
		buttons[1].color = button1;
		Color button2 = buttons[2].color;
		button2.a = 0;
		buttons[2].color = button2;
		if(Application.loadedLevelName == "MicroTester")
		{
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else
		{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		// The round always lasts ten seconds, whatever speed was read above.
		length = 10;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		if(colorChange) StartCoroutine(ColorChange());
		StartCoroutine(Play());		
		StartCoroutine(Talking());
	}
	
	public virtual void Update () 
	{
		// talkNumber only toggles between 0 and 1, so each sprite array needs at least two frames.
		if(leftTalking) leftFace.sprite = leftSprites[talkNumber];
		else leftFace.sprite = leftSprites[0];
		if(rightTalking) rightFace.sprite = rightSprites[talkNumber];
		else rightFace.sprite = rightSprites[0];
		if(allowAnswer)
		{
			// Each else binds to the inner if: a wrong key still counts as an answer and starts
			// Wrong.
			if(Input.GetKeyDown("1")) if(correctSpot == 0) StartCoroutine(Correct()); else StartCoroutine(Wrong());
			if(Input.GetKeyDown("2")) if(correctSpot == 1) StartCoroutine(Correct()); else StartCoroutine(Wrong());
			if(Input.GetKeyDown("3")) if(correctSpot == 2) StartCoroutine(Correct()); else StartCoroutine(Wrong());
		}
		timer -= Time.deltaTime;
		if(timer < 0 && !finished) StartCoroutine(Finish(false,0));
		// Locks onto the first finger that both exists and is in the game, and keeps it until that
		// finger disappears.
		if(importantFinger == -1)
		{
			for(int i = 0; i < Finger.identity.Length; i++)
			{
				if(Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}
		if(Finger.GetExists(importantFinger) && !Master.paused)
		{
			if(!clicked)
			{
				// A touch is judged only on the first frame the finger is seen. It must land right
				// of x = 2 and below y = 2. Above y = -1.4 it picks slot 0, down to -4.2 slot 1,
				// and lower slot 2. For example, y = -3 selects slot 1 and blanks the other two
				// texts.
				if(allowAnswer && Finger.GetPosition(importantFinger).x > 2 && Finger.GetPosition(importantFinger).y < 2)
				{
					if(Finger.GetPosition(importantFinger).y > -1.4f)
					{
						answerTexts[1].text = string.Empty;
						answerTexts[2].text = string.Empty;
						if(correctSpot == 0) StartCoroutine(Correct()); else StartCoroutine(Wrong());
					}
					else if(Finger.GetPosition(importantFinger).y > -4.2f)
					{
						answerTexts[0].text = string.Empty;
						answerTexts[2].text = string.Empty;
						if(correctSpot == 1) StartCoroutine(Correct()); else StartCoroutine(Wrong());
					}
					else
					{
						answerTexts[1].text = string.Empty;
						answerTexts[0].text = string.Empty;
						if(correctSpot == 2) StartCoroutine(Correct()); else StartCoroutine(Wrong());
					}
				}
				// This is set even when the touch missed or answers were not open yet, so the
				// player must lift the finger before trying again.
				clicked = true;
			}
		}
		else if(!Finger.GetExists(importantFinger))
		{
			clicked = false;
			importantFinger = -1;
		}
	}
	
	public virtual IEnumerator Talking()
	{
		// Flips the mouth frame about every 0.1 s plus one frame, and runs for the object's whole
		// life.
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			if(talkNumber == 0) talkNumber = 1;
			else talkNumber = 0;
			yield return null;
		}
	}
	
	/// <summary>
	/// Answers open about 4.4 s in: 1 s, then the intro and 2 s of talking, then three options 0.7
	/// s apart, then 0.3 s.
	/// </summary>
	public virtual IEnumerator Play()
	{
		yield return new WaitForSeconds(1);
		ShowIntro();
		leftTalking = true;
		yield return new WaitForSeconds(2);
		leftTalking = false;
		front.sprite = fronts[1];
		yield return new WaitForSeconds(0.7f);
		ShowOption(0);
		yield return new WaitForSeconds(0.7f);
		ShowOption(1);
		yield return new WaitForSeconds(0.7f);
		ShowOption(2);
		yield return new WaitForSeconds(0.3f);
		allowAnswer = true;
	}
	
	/// <summary>
	/// Reports a win after 1.9 s. The badge first moves toward unit scale at 8 per second, then
	/// grows by 1 per second in a loop with no exit.
	/// </summary>
	public virtual IEnumerator Correct()
	{
		if(!finished)
		{
			StartCoroutine(SoundStuff());
			rightTalking = true;
			Color colorFade = yea.color;
			colorFade.a = 1;
			yea.color = colorFade;
			StartCoroutine(Finish(true,1.9f));
			while(true)
			{
				while(yea.transform.localScale != Vector3.one)
				{
					yea.transform.localScale = Vector3.MoveTowards(yea.transform.localScale, Vector3.one, Time.deltaTime * 8);
					yield return null;
				}
				yea.transform.localScale = yea.transform.localScale + Vector3.one * Time.deltaTime;
				yield return null;
			}
		}
	}
	
	public virtual IEnumerator SoundStuff()
	{
		AudioManager.PlaySound(sound);
		// Stops the sound at 1.8 s, just before Finish reports the win.
		yield return new WaitForSeconds(1.8f);
		AudioManager.StopSound();
	}
	
	/// <summary>
	/// Reports a loss after 2 s while the left face slides left at 2 units per second in a loop
	/// with no exit.
	/// </summary>
	public virtual IEnumerator Wrong()
	{
		if(!finished)
		{
			rightTalking = true;
			StartCoroutine(Finish(false,2));
			while(true)
			{
				Vector3 temp = leftFace.transform.position;
				temp.x = leftFace.transform.position.x - 1 * Time.deltaTime * 2;
				leftFace.transform.position = temp;
				yield return null;
			}
		}
	}
	
	public virtual void ShowIntro()
	{
		Color frontColor = front.color;
		frontColor.a = 1;
		front.color = frontColor;
		openText.text = setups[whatPun];
		questPart1.text = "Looks like";
		questPart3.text = "...";
	}
	
	/// <summary>
	/// Each call makes that slot's button opaque and fills in only that slot's text. The other
	/// branches run but skip, because they test a different spot.
	/// </summary>
	public virtual void ShowOption(int spot)
	{
		if(spot == 0)
		{
			Color buttonColors = buttons[0].color;
			buttonColors.a = 1;
			buttons[0].color = buttonColors;
		}
		if(spot == 1)
		{
			Color buttonColors = buttons[1].color;
			buttonColors.a = 1;
			buttons[1].color = buttonColors;
		}
		if(spot == 2)
		{
			Color buttonColors = buttons[2].color;
			buttonColors.a = 1;
			buttons[2].color = buttonColors;
		}
		if(correctSpot == 0)
		{
			if(spot == 0) answerTexts[0].text = correctEnds[whatPun];
			if(galacticRandomNumber < 0.5f)
			{
				if(spot == 1) answerTexts[1].text = wrongEnds1[whatPun];
				if(spot == 2) answerTexts[2].text = wrongEnds2[whatPun];
			}
			else
			{
				if(spot == 2) answerTexts[2].text = wrongEnds1[whatPun];
				if(spot == 1) answerTexts[1].text = wrongEnds2[whatPun];
			}
		}
		else if(correctSpot == 1)
		{
			if(spot == 1) answerTexts[1].text = correctEnds[whatPun];
			if(galacticRandomNumber < 0.5f)
			{
				if(spot == 0) answerTexts[0].text = wrongEnds1[whatPun];
				if(spot == 2) answerTexts[2].text = wrongEnds2[whatPun];
			}
			else
			{
				if(spot == 2) answerTexts[2].text = wrongEnds1[whatPun];
				if(spot == 0) answerTexts[0].text = wrongEnds2[whatPun];
			}
		}
		else
		{
			if(spot == 2) answerTexts[2].text = correctEnds[whatPun];
			if(galacticRandomNumber < 0.5f)
			{
				if(spot == 1) answerTexts[1].text = wrongEnds1[whatPun];
				if(spot == 0) answerTexts[0].text = wrongEnds2[whatPun];
			}
			else
			{
				if(spot == 0) answerTexts[0].text = wrongEnds1[whatPun];
				if(spot == 1) answerTexts[1].text = wrongEnds2[whatPun];	
			}
		}
		
	}
	
	public virtual IEnumerator Finish(bool completionStatus, float waitTime)
	{
		// finished is set before the wait, so a timeout or a second answer during the delay does
		// nothing. The timeout path passes a wait of zero.
		if(!finished)
		{
			finished = true;
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			// Resets the background to transparent black only if ColorChange could have tinted it.
			if(colorChange) GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual IEnumerator ColorChange()
	{
		while(timer > length - 0.5f) yield return null;
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
	
	public virtual void Main () {}
}
