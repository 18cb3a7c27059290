/*
 * Runs a shooting microgame in which three target faces, hidden among a grid of heads, must be
 * shot before the timer runs out. Start reads speed and difficulty, picks the face spots, people
 * sprites and three target indices, then spawns a head at every spot. On higher difficulties it
 * also places shielding balloons in front of some heads. Update fires one shot per touch at the
 * nearest head, sinks heads that are shot, and reports success once every target is down. The
 * arrays balloons, shot, gameFaces and balloonObjects are all indexed by face spot and are sized
 * together in Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BalloonPop : MonoBehaviour {
	
	// Fields
	public bool colorChange;
	public Color colorForChange;
	[HideInInspector] public int importantFinger;
	[HideInInspector] public int speed;
	[HideInInspector] public int difficulty;
	[HideInInspector] public bool finished;
	[HideInInspector] public float length;
	[HideInInspector] public float timer;
	public Sprite[] frontSprites;
	public Sprite[] balloonSprites;
	public GameObject headPrefab;
	public Vector3[] difficulty1Spots;
	public Vector3[] difficulty2Spots;
	public Vector3[] difficulty3Spots;
	public Sprite[] difficulty1People;
	public Sprite[] difficulty2People;
	public Sprite[] difficulty3People;
	/// <summary>
	/// Indexed directly by shotsLeft, which starts at 9, so this needs at least ten entries.
	/// </summary>
	public Sprite[] shotSprites;
	public SpriteRenderer CEO;
	[HideInInspector] public bool success;
	[HideInInspector] public bool clicked;
	[HideInInspector] public Vector3[] faceSpots;
	[HideInInspector] public Sprite[] faceSprites;
	/// <summary>
	/// True where a balloon still shields the head at the same index; a shot at such a head pops
	/// the balloon instead of hitting the head.
	/// </summary>
	[HideInInspector] public bool[] balloons;
	[HideInInspector] public GameObject[] balloonObjects;
	public SpriteRenderer front;
	public SpriteRenderer shots;
	public SpriteRenderer doneness;
	/// <summary>
	/// Indexed by the number of targets already shot, 0 through 3.
	/// </summary>
	public Sprite[] doneSprites;
	[HideInInspector] public int shotsLeft;
	/// <summary>
	/// A tap farther than this from every face spot hits nothing but still uses up a shot.
	/// </summary>
	[HideInInspector] public float shotDistance;
	[HideInInspector] public bool[] shot;
	/// <summary>
	/// Indices into faceSpots of the three target heads; they are -1 until PickCeoLocations fills
	/// them.
	/// </summary>
	[HideInInspector] public int[] CEOLocations;
	[HideInInspector] public GameObject[] gameFaces;
	public AudioClip popSound;

	
	// Methods
	public virtual void Start () 
	{
		importantFinger = -1;
		CEOLocations = new int[3];
		CEOLocations = new int[] { -1, -1, -1 };
		clicked = false;
		shotDistance = 9.0f;
		success = false;
		
		if(Application.loadedLevelName == "MicroTester") {
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		} else {
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		// Integer division: speed 1 gives 3 + 5 = 8 seconds, speed 2 gives 5, speed 3 gives 4, and
		// any speed above 5 gives 3.
		length = 3 + 5/speed;
		timer = length;
		
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		// difficulty is used as a 1-based index here and in balloonSprites, so it is expected to
		// be 1, 2 or 3.
		front.sprite = frontSprites[difficulty - 1];
		switch(difficulty)
		{
		case 1:
			faceSpots = difficulty1Spots;
			faceSprites = difficulty1People;
			break;
		case 2:
			faceSpots = difficulty2Spots;
			faceSprites = difficulty2People;
			break;
		case 3:
			faceSpots = difficulty3Spots;
			faceSprites = difficulty3People;
			break;
		default:
			break;
		}
		
		// Must run after the switch above sets faceSpots, because the targets are drawn from its
		// indices.
		PickCeoLocations();
		
		balloons = new bool[faceSpots.Length];
		gameFaces = new GameObject[faceSpots.Length];
		balloonObjects = new GameObject[faceSpots.Length];
		shot = new bool[faceSpots.Length];
		
		// No balloons to start
		for(int i = 0; i < balloons.Length; i++)
		{
			balloons[i] = false;
			shot[i] = false;
		}
		
		// Add balloons
		switch(difficulty)
		{
		case 1:
			break;
		case 2:
			// Difficulty 2 always shields the first target; AddBalloons may land on an index
			// already set, so its 5 calls add at most 5 more balloons.
			balloons[CEOLocations[0]] = true;
			AddBalloons(5);
			break;
		case 3:
			// Difficulty 3 shields every target, so each balloon must be popped before its target
			// can be shot.
			balloons[CEOLocations[0]] = true;
			balloons[CEOLocations[1]] = true;
			balloons[CEOLocations[2]] = true;
			AddBalloons(10);
			break;
		default:
			break;
		}
		
		// Make faces
		for(int i = 0; i < faceSpots.Length; i++)
		{
			gameFaces[i] = Instantiate(headPrefab, faceSpots[i], Quaternion.identity)as GameObject;
			
			// Target heads get the first people sprite and all others draw from the rest, so
			// faceSprites[0] marks a target.
			if(i == CEOLocations[0] || i == CEOLocations[1] || i == CEOLocations[2])
			{ (gameFaces[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = faceSprites[0]; }
			else
			{ (gameFaces[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = faceSprites[Random.Range(1, faceSprites.Length)]; }
			
			if(balloons[i])
			{
				// Placed 1.5 units lower in z than its head and parented to this object, like the
				// heads.
				balloonObjects[i] = Instantiate(headPrefab, faceSpots[i] - new Vector3(0, 0, 1.5f), Quaternion.identity)as GameObject;
				(balloonObjects[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = balloonSprites[difficulty - 1];
				balloonObjects[i].transform.parent = transform;
			}
			
			gameFaces[i].transform.parent = transform;
		}
		
		shotsLeft = 9;
		
		if(colorChange) { StartCoroutine(ColorChange()); }
		Play();
	}
	
	/// <summary>
	/// Each frame fades the front tint back toward white, so the red and green flashes set below
	/// last only briefly.
	/// </summary>
	public virtual void Update () 
	{
		(front.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.Lerp((front.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color, Color.white, Time.deltaTime*4);
		// Once all targets are down, the CEO renderer is made opaque and slides toward x 7.5 at 11
		// units per second.
		if(success) 
		{
			Color temp = CEO.color;
			temp.a = 1;
			CEO.color = temp; 
			CEO.transform.position = new Vector3(Mathf.MoveTowards(CEO.transform.position.x, 7.5f, Time.deltaTime*11), CEO.transform.position.y, CEO.transform.position.z);
		}
		
		shots.sprite = shotSprites[shotsLeft];
		
		// Tick down timer
		timer -= Time.deltaTime;
		// Time running out counts as a loss; Finish sets finished, so this starts only once.
		if(timer < 0 && !finished) { StartCoroutine(Finish(false, 0)); }
		
		// Check for tap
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

		// clicked stays true while the finger is held, so each touch fires at most one shot; it is
		// cleared only after the finger lifts.
		if(Finger.GetExists(importantFinger) && !Master.paused)
		{
			if(!clicked && shotsLeft == 0) { (front.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.red; }
			if(!clicked && shotsLeft > 0) 
			{
				shotsLeft--;
				clicked = true;
				
				// Find the nearest head
				int target = -1;
				for(int i = 0; i < faceSpots.Length; i++)
				{
					// Keeps the closest spot within shotDistance; with spots 2 and 5 units from
					// the tap, the one at 2 wins.
					if(Vector3.Distance(Finger.GetPosition(importantFinger), faceSpots[i]) < shotDistance)
					{
						if(target == -1) { target = i; }
						else if(Vector3.Distance(Finger.GetPosition(importantFinger), faceSpots[i]) < Vector3.Distance(Finger.GetPosition(importantFinger), faceSpots[target])) 
						{ 
							target = i; 
						}
					}
				}
				
				// Shoot that head
				if(target != -1)
				{
					// A balloon absorbs the shot, so the head beneath stays unshot and needs
					// another shot.
					if(balloons[target])
					{
						AudioManager.PlaySound(popSound);
						balloons[target] = false;
						Destroy(balloonObjects[target]);
					}
					else if(!shot[target] && !finished) 
					{
						// Hitting a target flashes the front pale green; any other unshielded head
						// is also marked shot, which only costs ammunition.
						if(target == CEOLocations[0] || target == CEOLocations[1] || target == CEOLocations[2])
						{
							(front.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = new Color(0.8f, 1.0f, 0.8f, 1.0f);
						}
						shot[target] = true; 
					}
				}
			}
			
		} 
		else if(!Finger.GetExists(importantFinger)) 
		{
			clicked = false;
			importantFinger = -1;
		}
		
		// Check for success
		int faceCounter = 0;
		bool isCEO;
		for(int i = 0; i < faceSpots.Length; i++)
		{
			isCEO = false;
			if(i == CEOLocations[0] || i == CEOLocations[1] || i == CEOLocations[2]) { isCEO = true; }
			
			if(!shot[i])
			{
				// faceCounter ends as the number of targets still standing.
				if(isCEO) { faceCounter++; }
			}
				
			// Shot heads tip toward 90 degrees on x, faster at higher difficulty, and sink 4.5
			// units per second; on success every head does this.
			if(shot[i] || success)
			{	
				Vector3 faceAngles = gameFaces[i].transform.rotation.eulerAngles;
				faceAngles.x = Mathf.MoveTowards(faceAngles.x, 90.0f, Time.deltaTime * (200 + 100*difficulty));
				gameFaces[i].transform.rotation = Quaternion.Euler(faceAngles);
				gameFaces[i].transform.position = new Vector3(gameFaces[i].transform.position.x, gameFaces[i].transform.position.y - Time.deltaTime * 4.5f, gameFaces[i].transform.position.z);
			}
		}
		
		// With two targets left this shows doneSprites[1].
		doneness.sprite = doneSprites[3 - faceCounter];
		
		if(faceCounter <= 0) 
		{ 
			success = true;
			// Starts again every frame while success holds, but Finish broadcasts only on the
			// first call because it checks finished.
			StartCoroutine(Finish(true, 1));
		}
	}
	
	public virtual void PickCeoLocations () 
	{
		int count = 0;
		int location1 = -1;
		int location2 = -1;
		// The loop redraws all three together until no two match; after 100 tries the last draw is
		// kept as it is.
		int location3 = -1;
		
		// Pick until they are different... or 100 times
		while((location1 == location2 || location1 == location3 || location2 == location3) && count < 100)
		{
			location1 = Random.Range(0, faceSpots.Length);
			location2 = Random.Range(0, faceSpots.Length);
			location3 = Random.Range(0, faceSpots.Length);
			
			count++;
		}
		
		// Use the vars as temporary holders to prevent the checks from triggering infinitely
		CEOLocations[0] = location1;
		CEOLocations[1] = location2;
		CEOLocations[2] = location3;
	}
	
	public virtual void AddBalloons (int howMany) 
	{
		// Random indices may repeat, so howMany is an upper bound on the balloons added.
		for(int i = 0; i < howMany; i++) { balloons[Random.Range(0, balloons.Length)] = true; }
	}
	
	/// <summary>
	/// Empty; called at the end of Start.
	/// </summary>
	public virtual void Play () 
	{
	}
	
	public virtual void Finish (bool completionStatus) 
	{
		// Runs the coroutine version with no delay.
		StartCoroutine(Finish(completionStatus, 0));
	}
	
	public virtual IEnumerator Finish (bool completionStatus, float waitTime) 
	{
		// Set on every call, even after finished, so the timer sounds are turned off whenever the
		// result is a success.
		UITimer.soundsOn = !completionStatus;
		if(!finished)
		{
			finished = true;
			// The flag is set before the wait, so calls made during the delay do nothing.
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			// Clears the background color that ColorChange applied.
			if(colorChange) { GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver); }
		}
	}
	
	public virtual IEnumerator ColorChange () 
	{
		// Waits until half a second of play has passed before recoloring the background.
		while(timer > length-0.5f) { yield return null; }
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null; //wait one extra frame, do not delete
	}
}
