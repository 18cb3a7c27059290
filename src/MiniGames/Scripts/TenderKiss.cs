/*
 * Runs a tapping minigame where each tap or space press pushes a shared progress value toward 1,
 * drawing two randomly chosen faces together and pulsing a heart. Meanwhile progress leaks back
 * toward 0 over time. Update does all the work each frame: timer countdown, input, decay, face
 * placement and the win check. Reaching exactly 1 wins and running out of time loses, both through
 * Finish.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TenderKiss : MonoBehaviour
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
	public bool[] clicked;
	
	public GameObject leftFace;
	public GameObject rightFace;
	public Sprite[] leftSprites;
	public Sprite[] rightSprites;
	public Transform heart;
	
	[HideInInspector]
	public float moveSpeed;
	[HideInInspector]
	public float returnSpeed;
	[HideInInspector]
	public float goal;
	[HideInInspector]
	public float start;
	
	[HideInInspector]
	public float progress;
	[HideInInspector]
	public float recedeSpeed;
	[HideInInspector]
	public float changeAmount;
	
	public void Start()
	{
		importantFinger = -1;
		clicked = new bool[5];
		
		clicked = new bool[5];
		
		goal = 0.55f;
		start = 1.1f;
		
		leftFace.GetComponent<SpriteRenderer>().sprite = leftSprites[Random.Range(0, leftSprites.Length)];
		rightFace.GetComponent<SpriteRenderer>().sprite = rightSprites[Random.Range(0, rightSprites.Length)];
		
		progress = 0;
	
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
		
		// This is integer division: speed 1 gives 8 seconds, speed 2 gives 5, and speed 3 gives 4.
		length = 3 + 5 / speed;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		// Difficulty 1 adds 0.08 per tap, so about 13 taps reach 1 if decay is ignored; higher
		// difficulty needs more.
		changeAmount = 0.09f - difficulty * 0.01f;
		recedeSpeed = 0.1f + 0.03f * speed;
		
		if (colorChange) StartCoroutine(ColorChange());
		Play();
	}
	
	public void Update()
	{
		timer -= Time.deltaTime;
		if (timer < 0 && !finished) StartCoroutine(Finish(false, 0));
		
		if (Input.GetKeyDown("space"))
		{
			progress = Mathf.MoveTowards(progress, 1, changeAmount);
			heart.localScale = Vector3.one * (1 + progress);
		}
		// Decay stops once progress hits 1, so a win cannot slip back. MoveTowards lands exactly
		// on its target, which makes these equality checks reachable.
		if(progress != 1) progress = Mathf.MoveTowards(progress, 0, Time.deltaTime * recedeSpeed);
		
		var leftPosition = leftFace.transform.localPosition;
		// Progress 0 puts the faces at ±1.1 and progress 1 puts them at ±0.55.
		leftPosition.x = Mathf.Lerp(-start, -goal, progress);
		leftFace.transform.localPosition = leftPosition;
		var rightPosition = rightFace.transform.localPosition;
		rightPosition.x = Mathf.Lerp(start, goal, progress);
		rightFace.transform.localPosition = rightPosition;
		
		if(progress == 1) 
		{
			// This runs every frame after a win; the finished flag inside Finish keeps only the
			// first call effective.
			StartCoroutine(Finish(true, 1));
			heart.localScale = Vector3.MoveTowards(heart.localScale, Vector3.one * 10, Time.deltaTime * 5);
		}
		else heart.localScale = Vector3.MoveTowards(heart.localScale, Vector3.one, Time.deltaTime * 3);
		
		// Each finger counts once per touch: its clicked entry stays set until that finger lifts
		// or leaves play.
		for (var i = 0; i < Finger.identity.Length; i++)
			if ((!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished)) 
			{
				progress = Mathf.MoveTowards(progress, 1, changeAmount);
				heart.localScale = Vector3.one * (1 + progress);
				clicked[i] = true; 
			}	
			else if (!Finger.GetExists(i) || !Finger.GetInGame(i)) clicked[i] = false;
	}
	
	public void Play ()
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
