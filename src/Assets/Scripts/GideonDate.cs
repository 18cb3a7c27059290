using UnityEngine;
using System.Collections;

[System.Serializable]
public class GideonDate : MonoBehaviour
{
	//For ColorChange
	public bool colorChange;			//Is the background supposed to change at the start?
	public Color colorForChange;		//To what color?
	[HideInInspector]
	public int importantFinger;

	//Temporary Variables
	[HideInInspector]
	public int speed;					//How fast should the buttons appear, ie sleeper than the answer input
	[HideInInspector]
	public int difficulty;				//How hard is your GideonDate going to be?
	[HideInInspector]
	public bool finished;				//Are you finished? And therefore is the character supposed to switch places with the one on the outside?
	[HideInInspector]
	public float length;				//How long should the minigame be?
	[HideInInspector]
	public float timer;
	[HideInInspector]
	public bool clicked;

	//Character
	public SpriteRenderer character;	//The main character
	public Sprite defaultSprite;		//His full face
	public Sprite kissSprite;			//It's the kiss in the sprite, when the character just switched
	public Sprite handSprite;			//Same, but just the hand
	public Sprite failSprite;			//What happens when you made a mistake
	public GameObject[] otherCharacters;//The array with all the people who may date in there
	[HideInInspector]
	public GameObject currentDate;		//The currentDate who's submitting your clumsy attempt at rhthmn
	[HideInInspector]
	public float charFlyHeight;
	[HideInInspector]
	public float charGoalHeight;
	[HideInInspector]
	public float charXLocation;			//Relocates your character, that it's not floating in it's death
	[HideInInspector]
	public Vector3 charScale;

	//Game Mechanics
	[HideInInspector]
	public int progress;				//How hard are we going to make it?
	[HideInInspector]
	public int goal;					//How hard did we actually make it?
	[HideInInspector]
	public int[] answer;				//The place where you enter your beeps and boops
	[HideInInspector]
	public float waitTime;				//How long area we waiting between the Gideon and the character
	[HideInInspector]
	public int placeHolder;				//A Int to save your progress

	//Buttons
	public SpriteRenderer[] buttons;	//The buttons to show your back what to copy
	public Sprite[] button1Sprites;		//The sprites for Gid's mouths and ballons
	public Sprite[] button2Sprites;		//The sprites for Idd's mouths and ballons
	[HideInInspector]
	public bool allowed;				//May you already sumbit beeps and boops?
	[HideInInspector]
	public Sprite currentSprite;		//Buffer for the current sprite of the character
	public SpriteRenderer sign;			//Here appears the <- or -> symbol
	public Sprite leftSprite;			//The <-
	public Sprite rightSprite;			//The ->
	public AudioClip beepSound;			//One Sound for both citys, tiny sounds are better than one sunday

	public virtual void Start ()
	{
		importantFinger = -1;
		clicked = false;
		charFlyHeight = 15;
		charGoalHeight = -1.3f;
		charXLocation = -2.5f;
		charScale = new Vector3 (-0.1f, 0.1f, 0.1f);

		placeHolder = 0;
		allowed = false;
		currentSprite = defaultSprite;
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
		length = 24;
		// Three rounds of rising length, e.g. difficulty 1 gives goal 5 and progress 3, so rounds
		// of 3, 4 and 5 beeps.
		goal = 4 + difficulty;
		progress = goal - 2;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		// Speed is truncated to an int first, so a multiplier of 1.5 counts as 1. At speed 2 the
		// wait is 1 second; at 12 or more it is zero or less.
		waitTime = 1.2f - (speed * 0.1f);
		// The array needs at least one entry, or indexing it throws.
		currentDate = Instantiate (otherCharacters [Random.Range (0, otherCharacters.Length)]) as GameObject;
		currentDate.transform.parent = transform;
		currentDate.transform.position = new Vector3(charXLocation, currentDate.transform.position.y, currentDate.transform.position.z);
		// The date starts at fly height and Update lowers it to the goal height at 15 units per
		// second.
		currentDate.transform.position = new Vector3(currentDate.transform.position.x, charFlyHeight, currentDate.transform.position.z);
		currentDate.transform.localScale = charScale;
		if(colorChange) StartCoroutine (ColorChange ());
		StartCoroutine (Play ());
	}

	public virtual void Update ()
	{
		if (Input.GetKeyDown ("0"))
			GidHit (0);
		if (Input.GetKeyDown ("1"))
			GidHit (1);
		if (!finished)
		{
			currentDate.transform.position = new Vector3(currentDate.transform.position.x, Mathf.MoveTowards(currentDate.transform.position.y, charGoalHeight, Time.deltaTime * 15), currentDate.transform.position.z);
		}
		else
		{
			currentDate.transform.position = new Vector3(currentDate.transform.position.x, Mathf.MoveTowards(currentDate.transform.position.y, charFlyHeight, Time.deltaTime * 15), currentDate.transform.position.z);
		
		}
		timer -= Time.deltaTime;
		if(timer < 0 && !finished) StartCoroutine (Finish (false, 0));//What... Time's up?

		// Tracks the first finger that exists and is in game.
		if (importantFinger == -1) {
			for (int i = 0; i < Finger.identity.Length; i++) {
				if (Finger.GetExists (i) && Finger.GetInGame (i)) {
					importantFinger = i;
					break;
				}
			}
		}
		if (Finger.GetExists (importantFinger) == true && !Master.paused) {
			if (clicked == false) {
				// The else binds to the innermost if: lower right taps above y -5 count as 0 and
				// below it as 1. Other touches send nothing but still count as the click.
				if (Finger.GetPosition (importantFinger).y < 0)
					if (Finger.GetPosition (importantFinger).x > 0)
						if (Finger.GetPosition (importantFinger).y > -5)
							GidHit (0);
						else
							GidHit (1);
				// One hit per touch; the flag clears only once the finger is gone.
				clicked = true;
			}
		} else if (Finger.GetExists (importantFinger) == false) {
			clicked = false;
			importantFinger = -1;
		}
		
		
		//Update GUI
		character.sprite = currentSprite;
		if (allowed)
			sign.sprite = rightSprite;
		else
			sign.sprite = leftSprite;
	}

	public virtual IEnumerator Play()
	{//What, DO YOU WANT MORE COMMENTS? The comments have left the building. Seriously, look at MicroTester.cs
		yield return new WaitForSeconds (1f);
		// The loop runs from the starting progress to goal, while progress++ grows each round's
		// arrays, so the last round has goal entries.
		for (int i = progress; i <= goal; i++)
		{//Important is, that nothing is set with the ++i in a second method, since the buttons in the beginning hold false positives
			currentSprite = defaultSprite;
			// Taps while the sequence plays are dropped, because GidHit only stores input while
			// allowed is true.
			allowed = false;
			int[] rightAnswers = new int[progress];
			answer = new int[progress];
			for (int j = 0; j < answer.Length; j++)
			{
				// -1 marks an unfilled slot; the wait loop below spins until GidHit overwrites it.
				answer [j] = -1;//It's set here, since this is the first moment after a new sequence started
				rightAnswers[j] = Random.Range (0,2);
			}
			for (int j = 0; j < rightAnswers.Length; j++)
			{
				yield return new WaitForSeconds (waitTime * 0.4f);
				// Only the first two beeps of a round play a sound.
				if(j==0)AudioManager.PlaySound(beepSound, 1f, 0.6f);
				else if(j==1)AudioManager.PlaySound(beepSound, 1f, 1f);
				// Not awaited: the flash lasts waitTime*0.2 and the next beep waits waitTime*0.4,
				// so flashes never overlap.
				StartCoroutine(DateHit(rightAnswers[j]));
			}
			allowed = true;
			// Input fills the answer from slot 0 again for each new round.
			placeHolder = 0;
			for (int j = 0; j < answer.Length; j++)
			{
				while (answer [j] == -1)
				{
					yield return null;
				}
				if (answer [j] == rightAnswers [j])
				{
					if (answer [j] == 0)
						currentSprite = handSprite;
					else
						currentSprite = kissSprite;
				}
				else
				{
					// The loop keeps running after a miss; Finish's guard makes later Finish calls
					// do nothing.
					BadEnd ();//DEATH, HANG HIM!
				}
			}
			progress++;
		}
		StartCoroutine (Finish (true, 0.2f));
	}

	public virtual IEnumerator DateHit(int which)
	{//Gid's time aka sequentialcopycat's main attractions
		if (which == 0)
		{
			// Index 1 is shown during the flash, then index 0 is restored.
			buttons [0].sprite = button1Sprites [1];
			yield return new WaitForSeconds (waitTime * 0.2f);
			buttons [0].sprite = button1Sprites [0];
		}
		else
		{
			buttons [1].sprite = button2Sprites [1];
			yield return new WaitForSeconds (waitTime * 0.2f);
			buttons [1].sprite = button2Sprites [0];
		}
	}

	public virtual void GidHit(int which)
	{//This is the input coming in. It gets saved into the answer-array and checked later
		if (allowed && answer != null && placeHolder < answer.Length)
		{
			answer [placeHolder] = which;
			placeHolder++;
		}
	}
	public virtual void BadEnd()
	{//What happens when you do not catch, for instance, the beeps on the way beep? Exactly, Gids range can cover more than 180, RIP in pieces, big boy.
		character.sprite = failSprite;
		StartCoroutine (Finish (false, 1f));
	}
	public virtual IEnumerator Finish(bool completionStatus, float waitTime)
	{
		if (!finished)
		{
			// Set before the wait, so a second call during the delay is ignored, and Update starts
			// flying the date back up.
			finished = true;
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag ("GameController").BroadcastMessage ("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if(colorChange)
				GameObject.FindGameObjectWithTag ("WorldUI").BroadcastMessage ("ChangeBackgroundColor", new Color (0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
		}
	}
	public virtual IEnumerator ColorChange()
	{
		// Waits until half a second of the timer has run.
		while (timer > length-0.5f)
			yield return null;
		GameObject.FindGameObjectWithTag ("WorldUI").BroadcastMessage ("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
	public virtual void Main ()
	{

	}
}
