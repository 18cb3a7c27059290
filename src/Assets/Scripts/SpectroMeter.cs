/*
 * Runs a timed minigame in which a touch drags a meter to stand under a ghost that hops between
 * preset positions. Start reads speed and difficulty, sets the goal and time limit, places the
 * ghost and launches the Play coroutine. Each frame, Update ticks the timer, moves the meter with
 * the tracked finger and updates the ghost's fade and the distance display. Play scores a hit each
 * time the meter's tip stays on the settled ghost long enough, and Finish reports the win or the
 * timeout to the GameController only once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpectroMeter : MonoBehaviour
{
	public bool colorChange;
	public Color colorForChange;

	[HideInInspector]public int importantFinger;
	[HideInInspector]public int speed;
	[HideInInspector]public int difficulty;
	[HideInInspector]public bool finished;
	[HideInInspector]public float length;
	[HideInInspector]public float timer;
	
	[HideInInspector]public bool clicked;
	[HideInInspector]public int currentLocation;
	
	public Vector3[] locations;
	public GameObject ghost;
	public SpriteRenderer display;
	public Sprite[] displaySprites;
	public GameObject meter;
	public SpriteRenderer onGlow;
	
	[HideInInspector]public int goal;
	[HideInInspector]public int progress;
		
	public void Start ()
	{
		importantFinger = -1;
		clicked = false;
		progress = 0;
		currentLocation = -1;
		
		if(Application.loadedLevelName == "MicroTester") {
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		} else {
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		// For example, difficulty 1 and speed 2 give goal 4 and length 4*3 + 8/2 = 16 seconds;
		// 8/speed is integer division, so speed 3 adds only 2.
		goal = 3 + difficulty;
		
		length = goal*3 + 8/speed;
		timer = length;
		
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		if(colorChange) {
			StartCoroutine(ColorChange());
		}
		
		currentLocation = Random.Range(0, locations.Length);
		ghost.transform.position = locations[currentLocation];
	
		StartCoroutine(Play());
	}
	
	public void Update () 
	{
		timer -= Time.deltaTime;
		if(timer < 0 && !finished) {
			Finish(false, 0);
		}
		
		// Takes the first finger that exists and is in game, and keeps it until that finger
		// disappears.
		if(importantFinger == -1) {
			for(var i = 0; i < Finger.identity.Length; i++) {
				if(Finger.GetExists(i) && Finger.GetInGame(i)) {
					importantFinger = i;
					break;
				}		
			}
		}
		
		if(Finger.GetExists(importantFinger) &&!Master.paused) 
		{
			// The meter only follows a finger within 4 units of it, sitting 1 unit above the touch
			// point.
			if(Vector2.Distance(Finger.GetPosition(importantFinger), meter.transform.position) < 4 && Finger.GetInGame(importantFinger)) 
			{
				Vector3 meterPosition = meter.transform.position;
				meterPosition.x = Finger.GetPosition(importantFinger).x;
				meter.transform.position = meterPosition;
				meterPosition = meter.transform.position;
				meterPosition.y = Finger.GetPosition(importantFinger).y + 1;
				meter.transform.position = meterPosition;
				Color glowColor = onGlow.color;
				glowColor.a = Mathf.MoveTowards(onGlow.color.a, 1, Time.deltaTime*4);
				onGlow.color = glowColor;
			}
			if(!clicked) {
				clicked = true;
			}
			
			// The meter's tip is 2 units above its origin; the ghost is opaque when the tip is on
			// it and invisible once the tip is about 3 units away.
			float alphaAmount = 1-(Vector2.Distance(meter.transform.position + (Vector3)new Vector2(0, 2), ghost.transform.position))*.33f;
			Color ghostColor = ghost.GetComponent<SpriteRenderer>().color;
			ghostColor.a = alphaAmount;
			ghost.GetComponent<SpriteRenderer>().color = ghostColor;
		}
		else if(!Finger.GetExists(importantFinger))
		{
			Color glowColor = onGlow.color;
			glowColor.a = Mathf.MoveTowards(onGlow.color.a, 0, Time.deltaTime*4);
			onGlow.color = glowColor;
			
			Color ghostColor = ghost.GetComponent<SpriteRenderer>().color;
			ghostColor.a = 
				Mathf.MoveTowards(ghost.GetComponent<SpriteRenderer>().color.a, 0,Time.deltaTime);
			ghost.GetComponent<SpriteRenderer>().color = ghostColor;
	
			clicked = false;
			
			importantFinger = -1;
		}

		// The rounded tip-to-ghost distance picks the sprite, so 2.6 units shows sprite 3, clamped
		// to the last sprite when farther.
		display.sprite = 
			displaySprites[
			    (int)Mathf.Clamp(
				    Mathf.Round(Vector2.Distance(ghost.transform.position, meter.transform.position + (Vector3)new Vector2(0, 2))), 0, (displaySprites.Length-1))];
	}
	
	
	public IEnumerator Play()
	{
		float extraTimer = 0.25f;
		
		while(progress < goal) 
		{
			float distance = 0.5f;
			ghost.transform.position = Vector3.MoveTowards(ghost.transform.position, locations[currentLocation], Time.deltaTime*15);
			// Hold time is counted only while the ghost has fully arrived and the tip is within
			// 0.5 units. extraTimer is not reset when the tip leaves, so separate touches add up.
			if(Vector2.Distance(meter.transform.position + (Vector3)new Vector2(0, 2), ghost.transform.position) < distance && 
			   ghost.transform.position == locations[currentLocation]) 
			{
				extraTimer -= Time.deltaTime;
				ghost.transform.localScale += Time.deltaTime * new Vector3(3,3,3);
			}
			if(extraTimer < 0) 
			{
				extraTimer = 0.25f;
				int index = currentLocation;
				// Redraws the location, one frame at a time, until it differs from the one just
				// scored.
				while(currentLocation == index) 
				{
					currentLocation = Random.Range(0, locations.Length);
					yield return null;
				}
				progress++;
				// After the final hit the grown scale is kept so GhostDie continues from it.
				if(progress < goal)
				ghost.transform.localScale = Vector3.one;
			}
		
			yield return null;
		}
		
		Finish(true, 1);
		
		StartCoroutine(GhostDie());
		
		yield return null;
	}
			
	public IEnumerator GhostDie()
	{
		while(true) 
		{
			// Alpha stays at or above 1 until scale.x passes about 16.7 and reaches 0 at scale 20.
			float alphaAmount = 6-(ghost.transform.localScale.x*.3f);
			Color ghostColor = ghost.GetComponent<SpriteRenderer>().color;
			ghostColor.a = alphaAmount;
			ghost.GetComponent<SpriteRenderer>().color = ghostColor;

			ghost.transform.localScale += Time.deltaTime * new Vector3(3,3,3);
			yield return null;
		}
	}
		
	public void Finish(bool completionStatus, float waitTime) 
	{
		// The flag ensures that a timeout in Update and completion in Play cannot both report.
		if(!finished) 
		{
			finished = true;
			
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

			if(colorChange) {
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public IEnumerator ColorChange() 
	{
		// Waits until half a second of the time limit has run before tinting the background.
		while(timer > length-0.5f) {
			yield return null;
		}
		
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
