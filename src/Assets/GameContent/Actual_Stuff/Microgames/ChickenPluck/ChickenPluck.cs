/*
 * Runs a timed microgame in which two spinning razors sweep up and down until a press sets the
 * shared flag sent. The Play coroutine then stops the sweep and closes the razors in on the
 * chicken. A close made while the razors are within chickenAllowableRange of y=0 advances
 * chickenProgress, which Update turns into the next chicken sprite; any other close plays
 * particles and a fail sound. Update also counts down the timer and starts Finish, which reports
 * the result once to the object tagged GameController.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChickenPluck : MonoBehaviour
{
	public bool colorChange;
	public Color colorForChange;
	[HideInInspector]public int importantFinger;
	[HideInInspector]public int speed;
	[HideInInspector]public int difficulty;
	[HideInInspector]public bool finished = false;
	[HideInInspector]public float length;
	[HideInInspector]public float timer;
	[HideInInspector]public bool clicked;
	
	public SpriteRenderer chicken;
	public Sprite[] chickenSprites;
	[HideInInspector]public int chickenProgress;
	[HideInInspector]public float chickenDoneGoal;
	[HideInInspector]public float chickenAllowableRange;
	
	public GameObject[] razors;
	[HideInInspector]public float razorLimit;
	[HideInInspector]public float razorNormalX;
	[HideInInspector]public float razorHittingX;
	[HideInInspector]public float razorBadHittingX;
	
	
	[HideInInspector]public float gameSpeed;
	
	[HideInInspector]public bool sent;
	
	public AudioClip buzzsaw;
	public AudioClip failSound;
	
	//START
	public virtual void Start ()
	{
		importantFinger = -1;
		clicked = false;
		chickenProgress = 0;
		chickenDoneGoal = -6;
		chickenAllowableRange = 2.4f;
		razorLimit = 7.25f;
		razorNormalX = 8;
		razorHittingX = 3;
		razorBadHittingX = 1.75f;
		sent = false;
		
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
		
		// Round length in seconds; for example, difficulty 1 gives 10 and difficulty 3 gives 8.
		length = 11-difficulty;
		
		// Units per second for every razor MoveTowards step; for example, speed 1 gives 38. The
		// cast to int drops any fractional time multiplier.
		gameSpeed = 31+(7*speed);
		
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		if(colorChange) StartCoroutine(ColorChange());
		
		StartCoroutine(Play());
	}
	//UPDATE
	public virtual void Update ()
	{
		timer -= Time.deltaTime;
		// This can start Finish on every frame after time runs out, but Finish sets finished
		// before its first yield, so later starts do nothing.
		if(timer < 0 && !finished) StartCoroutine(Finish(false,0));
		if(Input.GetKeyDown("space")) sent = true;
		
		
		
		if(importantFinger == -1)
		{
			// Tracks the lowest-index finger that exists and is in the game; the search only runs
			// while no finger is tracked.
			for (int i = 0; i < Finger.identity.Length; i++)
			{
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					
					break;
				}
			}
		}
		
		
		
		// clicked limits each touch to one press: sent is raised only on the first frame the
		// finger exists. Releasing the finger clears the tracking so the next touch can count.
		if (Finger.GetExists(importantFinger) && !Master.paused)
		{
			if(!clicked)
			{
				sent = true;
				
				clicked = true;
			}
		}
		else if(!Finger.GetExists(importantFinger))
		{
			clicked = false;
			importantFinger = -1;
		}
		
		// Mathf.Min keeps the sprite index in range even if chickenProgress passes the last
		// sprite.
		if(!finished) chicken.sprite = chickenSprites[Mathf.Min(chickenSprites.Length-1,chickenProgress)];
		// Reaching the last sprite counts as success; the 0.4 second wait lets ChickenDrop start
		// moving the chicken before the result is reported.
		if(chickenProgress == chickenSprites.Length-1) StartCoroutine(Finish(true,0.4f));
		
		// The two razors spin in opposite directions at 500 degrees per second.
		razors[0].transform.Rotate(new Vector3(0,0,-500)*Time.deltaTime);
		razors[1].transform.Rotate(new Vector3(0,0,500)*Time.deltaTime);
	}
	//MINIGAME
	public virtual IEnumerator Play ()
	{
		bool goingUp = true;
		
		while(true)
		{
			while(!sent)
			{
				if(goingUp)
				{
					// Sweeps toward +razorLimit until both razors are within 0.1 of it, then
					// switches direction.
					if(Mathf.Abs(razors[0].transform.position.y - razorLimit) > 0.1f || Mathf.Abs(razors[1].transform.position.y - razorLimit) > 0.1f)
					{
						for(int i = 0; i < razors.Length; i++)
						{
							Vector3 position = razors[i].transform.position;
							position.y = Mathf.MoveTowards(position.y,razorLimit,Time.deltaTime*gameSpeed);
							razors[i].transform.position = position;
						}
					}
					else goingUp = false;
				}
				else
				{
					if(Mathf.Abs(razors[0].transform.position.y + razorLimit) > 0.1f || Mathf.Abs(razors[1].transform.position.y + razorLimit) > 0.1f)
					{
						for(int i = 0; i < razors.Length; i++)
						{
							Vector3 position = razors[i].transform.position;
							position.y = Mathf.MoveTowards(position.y,-razorLimit,Time.deltaTime*gameSpeed);
							razors[i].transform.position = position;
						}
					}
					else goingUp = true;
				}
				
				yield return null;
			}
			
			// Only razors[0] is tested: a strike counts when it is within 2.4 of y=0.
			if(Mathf.Abs(razors[0].transform.position.y) < chickenAllowableRange)
			{
				// A good hit closes the razors to x = -3 and 3.
				while(Mathf.Abs(razors[0].transform.position.x + razorHittingX) > 0.1f || Mathf.Abs(razors[1].transform.position.x - razorHittingX) > 0.1f)
				{
					MoveRazorsX(-razorHittingX,razorHittingX);
					
					yield return null;
				}
				
				AudioManager.PlaySound(buzzsaw,1);
				
				yield return new WaitForSeconds(0.3f);
				
				chickenProgress++;
			}
			else
			{
				// A miss stops short at x = -1.75 and 1.75.
				while(Mathf.Abs(razors[0].transform.position.x + razorBadHittingX) > 0.1f || Mathf.Abs(razors[1].transform.position.x - razorBadHittingX) > 0.1f)
				{
					MoveRazorsX(-razorBadHittingX,razorBadHittingX);
					
					yield return null;
				}
				
				((ParticleSystem)razors[0].GetComponent(typeof(ParticleSystem))).emissionRate = 100;
				((ParticleSystem)razors[1].GetComponent(typeof(ParticleSystem))).emissionRate = 100;
				
				AudioManager.PlaySound(failSound,1);
				
				yield return new WaitForSeconds(1);
				
				((ParticleSystem)razors[0].GetComponent(typeof(ParticleSystem))).emissionRate = 0;
				((ParticleSystem)razors[1].GetComponent(typeof(ParticleSystem))).emissionRate = 0;
			}
			
			// The razors return to x = -8 and 8 before sent is cleared. Presses made during a
			// strike set sent again, so the following line discards them.
			while(Mathf.Abs(razors[0].transform.position.x + razorNormalX) > 0.1f || Mathf.Abs(razors[1].transform.position.x - razorNormalX) > 0.1f)
			{
				MoveRazorsX(-razorNormalX,razorNormalX);
				
				yield return null;
			}
			
			sent = false;
			
			yield return null;
		}
	}
	//RAZOR-MOVE
	private void MoveRazorsX (float leftTarget, float rightTarget)
	{
		// Each razor moves on its own toward its target, so the strike loops above run until both
		// razors arrive.
		Vector3 leftPosition = razors[0].transform.position;
		leftPosition.x = Mathf.MoveTowards(leftPosition.x,leftTarget,Time.deltaTime*gameSpeed);
		razors[0].transform.position = leftPosition;
		
		Vector3 rightPosition = razors[1].transform.position;
		rightPosition.x = Mathf.MoveTowards(rightPosition.x,rightTarget,Time.deltaTime*gameSpeed);
		razors[1].transform.position = rightPosition;
	}
	//CHICKEN-DROP
	public virtual IEnumerator ChickenDrop ()
	{
		// This loop never ends. It lowers the chicken toward y = -6 at 15 units per second and
		// keeps it there.
		while(true)
		{
			Vector3 position = chicken.transform.position;
			position.y = Mathf.MoveTowards(position.y, chickenDoneGoal, Time.deltaTime*15);
			chicken.transform.position = position;
			
			yield return null;
		}
	}
	//FINISH
	public virtual IEnumerator Finish (bool completionStatus, float waitTime)
	{
		if(!finished)
		{
			finished = true;
			
			if(completionStatus) StartCoroutine(ChickenDrop());
			
			yield return new WaitForSeconds(waitTime);
			
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete",completionStatus,SendMessageOptions.DontRequireReceiver);
			
			// Restores the background to transparent black, undoing the change made by
			// ColorChange.
			if(colorChange) GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",new Color(0,0,0,0),SendMessageOptions.DontRequireReceiver);
		}
	}
	//COLOR-CHANGE
	public virtual IEnumerator ColorChange ()
	{
		while(timer > length-0.5f) yield return null;
		
		// Sent once, after the first half second of the round has passed.
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",colorForChange,SendMessageOptions.DontRequireReceiver);
		
		yield return null;
	}
}
