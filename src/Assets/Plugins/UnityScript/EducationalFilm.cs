/*
 * Runs a timed tap minigame in which each tap makes one randomly chosen seated person get up and
 * walk off screen, and the round is won once everyone has left. Start derives the round length and
 * speeds from the speed and difficulty settings, then launches coroutines for the background
 * darkening, the countdown sprites and the walk animation. Update reads one finger or the space
 * key, moves each person toward a goal chosen by their entry in peopleWalkValue, and ends the
 * round on timeout or when everyone has left. Finish reports the result to the active
 * GameController and resets the background colour.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class EducationalFilm : MonoBehaviour {

	/// <summary>
	/// Read from MicroTester when that scene is loaded, otherwise from GameManager.
	/// </summary>
	int speed;
	int difficulty;
	/// <summary>
	/// Set once the round has ended, so only one Finish call takes effect and RemoveHit stops
	/// changing people.
	/// </summary>
	bool finished = false;

	//time and timing
	float length;
	float timer;

	object darknessObject;
	public Color darknessAmount;
		
	//people specifications
	public GameObject[] people;
	[HideInInspector] public int[] peopleSpriteValue;
	[HideInInspector] public int[] peopleWalkValue;
	[HideInInspector] public int[] peopleCurrentSprite;
	[HideInInspector] public float[] peopleStart;
	[HideInInspector] public float[] peopleWalk1;
	[HideInInspector] public float[] peopleEnd;
	[HideInInspector] public float[] goal;
	[HideInInspector] public float movementSpeed;
	public Sprite[] peopleSittingSprites;
	public Sprite[] peopleWalkSprites1;
	public Sprite[] peopleWalkSprites2;
	public Sprite[] peopleStandSprites;
	public Sprite[] countDownSprites;
	public SpriteRenderer countDownObject;

	//credits
	public GameObject creditsObject;
	[HideInInspector] public float creditsSpeed;
	[HideInInspector] public float lengthOfCountdown;

	//click check
	[HideInInspector] public bool clicked = false;
	[HideInInspector] public int importantFinger = -1;

	//sound
	public AudioClip walkSound;

	/// <summary>
	/// Example with speed 2 and difficulty 1: timeDecrease is 0.43 - 0.07 - 0.03 = 0.33, so length
	/// is 0.3 + 8 * 0.33 = 2.94 s. The countdown then starts at 1.47 s, credits scroll at about
	/// 16.3 units/s and people walk at 25 units/s.
	/// </summary>
	public void Start () {
		//setting initial variables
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
		
		float timeDecrease = 0.43f;
		// Above speed 6 the reduction is capped at 0.21, the value speed 6 itself gives.
		if(speed <= 6) timeDecrease -= speed * 0.035f; else timeDecrease -= 0.21f;
		timeDecrease -= difficulty * 0.03f;
		length = 0.3f + difficulty * 8 * timeDecrease;
		timer = length;
		lengthOfCountdown = length / 2;
		creditsSpeed = 48 / length;
		movementSpeed = 15 + 5 * speed;
		
		//creating arrays
		peopleSpriteValue = new int[this.people.Length];
		peopleWalkValue = new int[this.people.Length];
		peopleCurrentSprite = new int[this.people.Length];
		peopleStart = new float[this.people.Length];
		peopleWalk1 = new float[this.people.Length];
		peopleEnd = new float[this.people.Length];
		goal = new float[this.people.Length];
		//setting people variables
		for(int i = 0; i < this.people.Length; i++)
		{
			// One random index per person, shared by the sitting sprites and both walking-frame
			// arrays, so those arrays need at least as many entries as peopleSittingSprites.
			peopleSpriteValue[i] = UnityEngine.Random.Range(0, peopleSittingSprites.Length);
			peopleWalkValue[i] = 1;
			peopleCurrentSprite[i] = 0;
			peopleStart[i] = people[i].transform.position.x;
			goal[i] = peopleStart[i];
			//this section assigns where the people will walk to and from depending on the side of the screen they start on.
			if(people[i].transform.position.x > 0)
			{
				peopleWalk1[i] = people[i].transform.position.x + 2;
				peopleEnd[i] = (17);
			}
			else
			{
				peopleWalk1[i] = people[i].transform.position.x - 2;
				peopleEnd[i] = (-17);
			}
			// Only the first difficulty*8 people take part. The rest are placed at their exit with
			// value 0, so they already count as gone when Update checks whether everyone has left.
			if(i > (difficulty*8 - 1))
			{
				peopleWalkValue[i] = 0;
				Vector3 position = people[i].transform.position;
				position.x = peopleEnd[i];
				people[i].transform.position = position;
			}
		}
		
		//broadcast to UITimer
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		//starting background coroutines
		StartCoroutine(ColorChange());
		StartCoroutine(Play());
		StartCoroutine(Walking ());
	}

	/// <summary>
	/// A finger is adopted when it exists and is in game. clicked allows one tap per touch and is
	/// cleared only after that finger disappears.
	/// </summary>
	public void Update () {
		if(importantFinger == -1)
		{
			clicked = false;
			for(int i = 0; i < Finger.identity.Length; i++)
			{
				if(Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}
		if(Finger.GetExists(importantFinger)&&Finger.GetInGame(importantFinger)&&!Master.paused&&!clicked)
		{
			Clicked();
			clicked = true;
		}
		else if(!Finger.GetExists(importantFinger))
		{
			importantFinger = -1;
		}

		//credit movement
		Vector3 creditsPosition = creditsObject.transform.position;
		creditsPosition.y += Time.deltaTime * creditsSpeed;
		creditsObject.transform.position = creditsPosition;
		
		if(Input.GetKeyDown("space")) Clicked();
		
		//timer counts down
		timer -= Time.deltaTime;
		if(timer < 0 && !finished)
		{
			finished = true;
			Finish(false);
		}

		float walkMetricTotal;
		int walkingMetric;
		//make people walk
		walkMetricTotal = 0;
		// A value of 1 keeps a person at their seat, and 0 sends them to the exit. Only people at
		// 0 count toward the win check.
		for(int i = 0; i < people.Length; i++)
		{
			walkingMetric = peopleWalkValue[i];
			if(walkingMetric == 1)
			{
				goal[i] = peopleStart[i];
			}
			else if(walkingMetric == 0)
			{
				goal[i] = peopleEnd[i];
				walkMetricTotal++;
			}
			else
			{
				//do nothing
			}
			
			Vector3 personPosition = people[i].transform.position;
			personPosition.x = Mathf.MoveTowards(people[i].transform.position.x, goal[i], Time.deltaTime * movementSpeed);
			people[i].transform.position = personPosition;
		}
		//if schools out, end game
		if(walkMetricTotal >= people.Length && !finished)
		{
			finished = true;
			// The one-second delay lets the last person walk off before the result is reported.
			StartCoroutine(Finish(true, 1));
		}
	}
	
	/// <summary>
	/// Waits until half the round is left, then maps the remaining fraction onto sprite indices 11
	/// down to 0. For example, a remaining fraction of 0.5 rounds to 6 and shows index 5. Below a
	/// fraction of about 0.04 the index would be -1, so the sprite is left unchanged.
	/// </summary>
	public System.Collections.IEnumerator Play ()
	{
		while(timer >= lengthOfCountdown)
		{
			yield return null;
		}
		while (timer >= 0)
		{
			if(Mathf.RoundToInt((timer/lengthOfCountdown) * 12) - 1 >= 0) countDownObject.sprite = countDownSprites[Mathf.RoundToInt((timer/lengthOfCountdown) * 12) - 1];
			yield return null;
		}
	}

	/// <summary>
	/// Every 0.2 s, anyone whose value has dropped below 1 switches between the two walking frames,
	/// while everyone else shows the sitting sprite.
	/// </summary>
	public System.Collections.IEnumerator Walking ()
	{
		bool walkingStatus = true;
		while (true)
		{
			for(int i = 0; i < people.Length; i++)
			{
				if(peopleWalkValue[i] < 1 && walkingStatus)
				{
					((SpriteRenderer)people[i].GetComponent(typeof(SpriteRenderer))).sprite = peopleWalkSprites1[peopleSpriteValue[i]];
				}
				else if(peopleWalkValue[i] < 1 && !walkingStatus)
				{
					((SpriteRenderer)people[i].GetComponent(typeof(SpriteRenderer))).sprite = peopleWalkSprites2[peopleSpriteValue[i]];
				}
				else
				{
					((SpriteRenderer)people[i].GetComponent(typeof(SpriteRenderer))).sprite = peopleSittingSprites[peopleSpriteValue[i]];
				}
			}
			yield return new WaitForSeconds(0.2f);
			walkingStatus = !walkingStatus;
		}
	}
	

	public void Finish (bool completionStatus) {
		StartCoroutine(Finish(completionStatus, 0));
	}
	
	/// <summary>
	/// A successful round mutes the UITimer sounds before the delay. Afterwards the result goes to
	/// whichever controller matches the loaded scene, and the background returns to white.
	/// </summary>
	public System.Collections.IEnumerator Finish (bool completionStatus, object waitTime)
	{
		UITimer.soundsOn = !completionStatus;
		yield return new WaitForSeconds (Convert.ToSingle(waitTime));
		if(Application.loadedLevelName == "MicroTester") 
			((MicroTester)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).GameComplete(completionStatus);
		else
			((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).GameComplete(completionStatus);

		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(1, 1, 1, 1), SendMessageOptions.DontRequireReceiver);
		finished = true;
	}
	
	/// <summary>
	/// Darkens the background once the first 0.5 s of the round has elapsed.
	/// </summary>
	public System.Collections.IEnumerator ColorChange ()
	{
		while(timer > length - 0.5f)
		{
			yield return null;
		}
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", darknessAmount, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}

	public void Clicked ()
	{
		RemoveHit();
	}
	public void RemoveHit ()
	{
		if(UnityEngine.Random.value < 0.4f) AudioManager.PlaySound(walkSound);
		// Up to 10 random picks look for someone still seated. If all 10 miss, the scan below
		// stands up the first seated person in order, without the jump animation.
		int timesTried = 10;
		while(timesTried > 0)
		{
			//select a random initial person
			int random = UnityEngine.Random.Range(0, people.Length);
			if(peopleWalkValue[random] > 0 && !finished)
			{
				//jump their butt
				StartCoroutine(Jump(people[random]));
				//make person stand up
				peopleWalkValue[random] -= 1;
				//exit loop
				break;
			}
			timesTried--;
		}
		if(timesTried <= 0)
		{
			for(int i = 0; i < people.Length; i++)
			{
				if(peopleWalkValue[i] > 0 && !finished)
				{
					//make person stand up
					peopleWalkValue[i] -= 1;
					//exit loop
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the object along a sine arc of height 1. Because counter advances by 20 per second,
	/// it passes π after about 0.16 s.
	/// </summary>
	public System.Collections.IEnumerator Jump (GameObject obj)
	{
		float start = obj.transform.position.y;
		float counter = 0;
		while(counter < Math.PI)
		{
				Vector3 position = obj.transform.position;
				position.y = start + Mathf.Sin(counter);
				obj.transform.position = position;
				counter += Time.deltaTime*20;
				yield return null;
		}
	}
}
