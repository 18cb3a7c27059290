/*
 * Runs a tracing game in which a grid of pixel sprites shows a goal shape and the first in-game
 * finger lights the pixels within detectDistance. Once the finger has been gone for more than 0.3
 * seconds, the drawing is checked against the goal. A close enough match adds to the score, writes
 * it to ShowManager and picks a new goal with a letter-throw animation. Talk and DestroyWhenDone
 * run on the music clock alongside this, swapping mouth and face sprites at listed times and
 * removing the object at destroyTime. With record set, strokes go into goal4 and are not scored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class PPF : MonoBehaviour{
	public SpriteRenderer[] pixels;
	public bool[] goal;
	
	[HideInInspector]
	public bool[] active;
	
	public float detectDistance;
	public Color goalColor, drawnColor;
	
	public SpriteRenderer letter;
	[HideInInspector]
	public Vector3 letterOrigin;
	
	[HideInInspector]
	public float counter, goalTotal;
	[HideInInspector]
	public int badCorrect;
	
	[HideInInspector]
	public bool started;
	[HideInInspector]
	public int importantFinger;
	[HideInInspector]
	public int numberOfLettersSent;
	[HideInInspector]
	public float totalBad, totalGood, score;
	
	public bool record;
	public bool[] goal0, goal1,goal2,goal3,goal4,goal5,goal6,goal7,goal8,goal9;
	public bool[] tempSave;
	
	[HideInInspector]
	public bool letterMovement;
	
	public SpriteRenderer[] CEOs, mouths;
	
	public Sprite mouthClosed, mouthOpen;
	
	public float[] times;
	
	public int[] timeNumber;
	
	public Sprite normalCEO, eyesCEO;
	
	public AudioClip letterSound;
	
	public float destroyTime;
	
	public virtual void  Start (){
		letterMovement = false;
		numberOfLettersSent = 0;
		totalBad = 0;
		totalGood = 0;
		score = 0f;
		started = false;
		letterOrigin = letter.transform.localPosition;
		letter.color = new Color(letter.color.r, letter.color.g, letter.color.b, 0);
		badCorrect = 20;
		counter = 0;
		started = false;
		active =  new bool[goal.Length];
		// started is still false here, so the first goal appears without a letter throw.
		UpdatePixels();
		StartCoroutine(Talk());
		StartCoroutine(DestroyWhenDone());
	}
	
	/// <summary>
	/// Picks a goal, clears the drawing and counts the goal's pixels into goalTotal, which the
	/// check in Update divides by. Goal pixels show in goalColor and the rest are hidden.
	/// </summary>
	public virtual void  UpdatePixels (){
		goalTotal = 0;
		PickGoal();        //sets a random goal out of 5
		if (started){
			StartCoroutine(LetterMove());
		}
		else
			started = true;
		for (var i = 0; i < goal.Length; i ++){     //sets the color accordingly
			active[i] = false;
			if (goal[i]){
				goalTotal ++;
				pixels[i].color = goalColor;
			}
			else
				pixels[i].color = new Color(pixels[i].color.r, pixels[i].color.g, pixels[i].color.b, 0);
		}
	}
	
	/// <summary>
	/// letterMovement stays true for 1 second in total, and drawing is ignored during that time;
	/// the throw starts 0.6 seconds in.
	/// </summary>
	public virtual IEnumerator  LetterMove (){
		letter.color = new Color(letter.color.r, letter.color.g, letter.color.b, 1);
		letterMovement = true;
		yield return new WaitForSeconds(0.6f);
		StartCoroutine(Throw());
		yield return new WaitForSeconds(0.4f);
		letterMovement = false;
	}
	
	public virtual IEnumerator  DestroyWhenDone (){
		while(ShowManager.currentMusicLocation < destroyTime)
			yield return null;
		Destroy(this.gameObject);
	}
	
	public virtual IEnumerator  Talk (){
		// Each entry in times is a point on the music clock, and timeNumber must be at least as
		// long as times. A matching entry of 0 closes both mouths; any other value opens them.
		for (var i = 0; i < times.Length; i ++){
			while(ShowManager.currentMusicLocation < times[i])
				yield return null;
			if (timeNumber[i] == 0){
				mouths[0].sprite = mouthClosed;
				mouths[1].sprite = mouthClosed;
			}
			else{
				mouths[0].sprite = mouthOpen;
				mouths[1].sprite = mouthOpen;
			}
			// At these fixed steps both faces switch to the eyes sprite, and at the steps below
			// they switch back.
			if (i == 17 || i == 39 || i == 152){
				CEOs[0].sprite = eyesCEO;
				CEOs[1].sprite = eyesCEO;
			}
			if (i == 22 || i == 47 || i == 157){
				CEOs[0].sprite = normalCEO;
				CEOs[1].sprite = normalCEO;
			}
		}
		yield break;
	}
	
	public virtual IEnumerator  Throw (){
		AudioManager.PlaySound(letterSound);
		// Moves the letter right at 15 units per second until MoveTowards lands exactly on x = 25,
		// then hides it and returns it to letterOrigin.
		while(letter.transform.localPosition.x != 25){
			letter.transform.localPosition = new Vector3(Mathf.MoveTowards(letter.transform.localPosition.x, 25, Time.deltaTime * 15), letter.transform.localPosition.y, letter.transform.localPosition.z);
			yield return null;
		}
		letter.color = new Color(letter.color.r, letter.color.g, letter.color.b, 0);
		letter.transform.localPosition = letterOrigin;
	}
	
	public virtual void  Update (){
		// -1 means no finger is tracked, and only then does the idle counter run and the drawing
		// get checked. A failed match leaves the drawing in place, so the player can keep adding
		// to it.
		if (importantFinger == -1){
			counter += Time.deltaTime;
			if (counter > 0.3f){
				var currentGood = 0f;
				var currentBad = 0f;
				for (var i = 0; i < pixels.Length; i ++){
					if (active[i]){
						if (goal[i])
						currentGood ++;
						else
						currentBad ++;
					}
				}
				// The first badCorrect stray pixels (20, set in Start) are forgiven, so 27 bad
				// pixels count as 7.
				currentBad = Mathf.Max(0, currentBad - badCorrect);
				// More than 70% of the goal pixels must be lit: with goalTotal 30, 22 lit gives
				// 0.733 and passes, while 20 gives 0.667 and fails.
				if (currentGood / goalTotal > 0.7f){
					if (!record){
						numberOfLettersSent ++;
						totalBad += currentBad;
						totalGood += currentGood / goalTotal;
						// Each letter adds between 25 and 100, so 7 bad pixels add 93. score / 4
						// is clamped to 0–100 for scores[0], so four perfect letters reach 100.
						score += Mathf.Max(25, 100 - currentBad);
						
						if (score > 60)
							ShowManager.good = true;
						else
							ShowManager.good = false;
						(GameObject.FindGameObjectWithTag("ShowManager").GetComponent(typeof (ShowManager)) as ShowManager).scores[0] = Mathf.Clamp(score / 4f, 0, 100);
						UpdatePixels();
					}
				}
			}
			// Tracks the lowest-indexed finger that exists and is in game.
			for (var i = 0; i < Finger.identity.Length; i ++){
				if (Finger.GetExists(i) && Finger.GetInGame(i)){
					importantFinger = i;
					break;
				}
					
			}
		}
		// While the tracked finger is present and the game is not paused, counter is held at 0. If
		// the finger is gone, importantFinger goes back to -1 so the search runs again.
		if (Finger.GetExists(importantFinger) && !Master.paused){
			counter = 0;
			for (var i = 0; i < pixels.Length; i ++){
				if (Vector2.Distance(Finger.GetPosition(importantFinger), pixels[i].transform.position) < detectDistance){
					if (record){
						goal4[i] = true;
						pixels[i].color = drawnColor;
					}
					else{
						if (letterMovement == false){
							pixels[i].color = drawnColor;
							active[i] = true;
						}
					}
				}
			}
		}
		else if (!Finger.GetExists(importantFinger))
			importantFinger = -1;
		// Restores goal4 from tempSave and hides the pixels not in it, undoing recorded strokes.
		if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete)){
			for (var i = 0; i < goal4.Length; i ++){
				goal4[i] = tempSave[i];
				if (!tempSave[i])
					pixels[i].color = new Color(pixels[i].color.r, pixels[i].color.g, pixels[i].color.b, 0);
			}
		}
		// Pressing and releasing a appends paired 1 and 0 entries, the format Talk reads.
		if (Input.GetKeyDown("a")){
			times = AddNumber(times, ShowManager.currentMusicLocation);
			timeNumber = AddNumber(timeNumber, 1);
		}
		if (Input.GetKeyUp("a")){
			times = AddNumber(times, ShowManager.currentMusicLocation);
			timeNumber = AddNumber(timeNumber, 0);
		}
	}
	
	public virtual void  PickGoal (){
		// Random.value lies in [0, 1], so each of goal0 to goal4 is picked with about a 20%
		// chance.
		var number = UnityEngine.Random.value;
		if (number < 0.2f)
			goal = goal0;
		else if (number < 0.4f)
			goal = goal1;
		else if (number < 0.6f)
			goal = goal2;
		else if (number < 0.8f)
			goal = goal3;
		else
			goal = goal4;
	}
	
	/// <summary>
	/// Returns a new array one longer than original with addition at the end, and original is left
	/// as it was.
	/// </summary>
	public virtual int[]  AddNumber (int[] original, int addition){
		var returnable = new int[original.Length+1];
		for (var i = 0; i < original.Length; i ++){
			returnable[i] = original[i];
		}
		returnable[returnable.Length-1] = addition;
		return returnable;
	}
	
	public virtual float[]  AddNumber (float[] original, float addition){
		var returnable = new float[original.Length+1];
		for (float i = 0; i < original.Length; i ++){
			returnable[(int)i] = original[(int)i];
		}
		returnable[returnable.Length-1] = addition;
		return returnable;
	}

	public virtual void Main (){}
} 
