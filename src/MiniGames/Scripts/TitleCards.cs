/*
 * Runs a scrolling minigame where the player flicks one of several credit texts upward past a
 * finish height. Start picks the text and start height by difficulty and blanks the rest. Update
 * latches the first finger and turns its vertical drag into momentum that decays over time, then
 * moves the credits by that momentum. The round is won once the credits pass endHeight and lost
 * when the timer runs out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TitleCards : MonoBehaviour
{
	public bool colorChange;
	public Color colorForChange;
	
	[HideInInspector]
	public int importantFinger;
	[HideInInspector]
	public int speed;
	[HideInInspector]
	public int difficulty;
	[HideInInspector]
	public bool finished;
	[HideInInspector]
	public float length;
	[HideInInspector]
	public float timer;
	[HideInInspector]
	public bool clicked;

	public TextMesh[] possibleCredits;
	public float[] startHeights;
	public GameObject credits;
	[HideInInspector]
	public float endHeight;
	[HideInInspector]
	public float scrollSpeed;
	
	[HideInInspector]
	public float momentum; 
	[HideInInspector]
	public float lastPosition;
	
	public void Start()
	{
		importantFinger = -1;
		
		clicked = false;
		endHeight = 3.2f;
		momentum = 0;
		// -100 means there is no previous finger sample, so the first frame of a touch only
		// records a position.
		lastPosition = -100;
		
		if (Application.loadedLevelName == "MicroTester")
		{
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else
		{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		// Difficulty 1 gives 5 seconds, 2 gives 5.8, and 3 gives 6.6.
		length = 4 * (0.8f + 0.2f * difficulty) + 1;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		// Speed 1 gives 1.7; speed 4 and above is held at 1.4.
		scrollSpeed = Mathf.Max(1.4f, 1.8f - 0.1f * speed);

		var creditsPosition = credits.transform.localPosition;
		// difficulty is treated as 1-based here, indexing startHeights and possibleCredits from 0.
		creditsPosition.y = startHeights[difficulty - 1];
		credits.transform.localPosition = creditsPosition;
		
		for (var i = 0; i < possibleCredits.Length; i++)
			if (i != difficulty - 1) possibleCredits[i].text = string.Empty;
		
		if (colorChange) StartCoroutine(ColorChange());
		Play();
	}
	
	public void Update()
	{
		timer -= Time.deltaTime;
		if (timer < 0 && !finished) StartCoroutine(Finish(false, 0));
		
		if (importantFinger == -1)
		{
			for (var i = 0; i < Finger.identity.Length; i++)
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
		}
		
		if ((Finger.GetExists(importantFinger) && !Master.paused))
		{	
			if (!clicked)
			{
				clicked = true; 
			}
			if(lastPosition != -100)
			{
				// Momentum is replaced only when this frame's scaled drag beats 80% of the current
				// value, so a slower drag doesn't cut a flick short. Because momentum starts at 0,
				// this also keeps it from going negative, so downward drags never move the
				// credits.
				if((Finger.GetPosition(importantFinger).y - lastPosition) * scrollSpeed > momentum * 0.8f)
					momentum = (Finger.GetPosition(importantFinger).y - lastPosition) * scrollSpeed; 
			}
			lastPosition = Finger.GetPosition(importantFinger).y;
		}
		else if (!Finger.GetExists(importantFinger))
		{
			clicked = false;
			lastPosition = -100;
			importantFinger = -1;
		}
		
		// Momentum bleeds off at 10 units per second, and the credits then move by momentum times
		// deltaTime.
		momentum = Mathf.MoveTowards(momentum, 0, Time.deltaTime * 10);
		
		var creditsPosition = credits.transform.localPosition;
		creditsPosition.y += momentum * Time.deltaTime;
		credits.transform.localPosition = creditsPosition;
		
		// Finish is called every frame past endHeight; its finished flag keeps only the first call
		// effective.
		if(credits.transform.localPosition.y > endHeight)
		{
			StartCoroutine(Finish(true, 0));
		}
	}
	
	public void Play()
	{
	}
	
	public IEnumerator Finish(bool completionStatus, float waitTime)
	{
		if(finished == false)
		{
			finished = true;
			
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			
			if (colorChange) GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public IEnumerator ColorChange()
	{
		while (timer > length - 0.5f)
			yield return null;

		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		
		yield return null;
	}
}
