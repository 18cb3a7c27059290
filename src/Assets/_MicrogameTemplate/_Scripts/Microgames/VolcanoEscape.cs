/*
 * Runs a runner microgame in which the player jumps over boulders rolling in from the right while
 * three background layers scroll. Awake spawns the player, and Start derives speed, boulder count,
 * spawn interval and time limit from the game settings. The Play coroutine then spawns the
 * boulders and declares a win once the last one has passed. Update moves the boulders, tests each
 * against the player, and drives the jump from a touch or the space key. Outlasting the timer or
 * the boulder wave is a win; touching a boulder is a loss.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VolcanoEscape : MonoBehaviour {
	
	// Fields
	public bool colorChange;
	public Color colorForChange;
	public AudioClip[] worldIntros;
	[HideInInspector] public int importantFinger;
	[HideInInspector] public int speed;
	[HideInInspector] public int difficulty;
	[HideInInspector] public bool finished;
	[HideInInspector] public float length;
	[HideInInspector] public float timer;
	public Renderer lava;
	public Renderer floor;
	public Renderer front;
	public GameObject boulderPrefab;
	public GameObject playerPrefab;
	[HideInInspector] public GameObject player;
	/// <summary>
	/// Resting height of the player; jumps add to this y value.
	/// </summary>
	[HideInInspector] public float playerOrigin;
	/// <summary>
	/// A boulder closer than this to the player counts as a hit.
	/// </summary>
	[HideInInspector] public float playerDistance;
	[HideInInspector] public bool dead;
	[HideInInspector] public Vector3 boulderEntrance;
	[HideInInspector] public float boulderCenter;
	[HideInInspector] public float lavaOffset;
	[HideInInspector] public float floorOffset;
	[HideInInspector] public float frontOffset;
	[HideInInspector] public float numberOfBoulders;
	[HideInInspector] public int bouldersSent;
	[HideInInspector] public GameObject[] boulders;
	/// <summary>
	/// 0 for a boulder that rolls along the ground, 1 for one that bounces; only difficulty above 2
	/// picks 1.
	/// </summary>
	[HideInInspector] public int[] boulderType;
	[HideInInspector] public float gameSpeed;
	[HideInInspector] public float waitTime;
	/// <summary>
	/// Jump phase in radians: π means on the ground, and a jump runs it from 0 back up to π.
	/// </summary>
	[HideInInspector] public float jumpCounter;
	[HideInInspector] public bool clicked;

	
	// Methods
	public virtual void Awake () 
	{
		// Done in Awake so that player exists before Start reads its position for playerOrigin.
		player = Instantiate(playerPrefab)as GameObject;
		player.transform.position = new Vector3(-5.624f, -4.6257f, transform.position.z-2.9f);
		player.transform.localScale = new Vector3(1.406f, 1.406f, 1.406f);
		player.transform.parent = transform;
		(player.GetComponent(typeof(PlayerManager)) as PlayerManager).currentState = PlayerState.WalkingFront;
		(player.GetComponent(typeof(PlayerManager)) as PlayerManager).speedOverride = true;
		(player.GetComponent(typeof(PlayerManager)) as PlayerManager).thisSpeed = 0.2f;
	}
	
	public virtual void Start () 
	{
		// Plays one of the intro clips about a quarter of the time.
		if(Random.Range(0.0f, 10.0f) < 2.5f)
		{
			AudioManager.PlayCutscene(worldIntros[Random.Range(0, worldIntros.Length)]);
		}
		
		
		importantFinger = -1;
		lavaOffset = 0;
		floorOffset = 0;
		frontOffset = 0;
		boulderEntrance = new Vector3(14.0f, -5.5f, 1.0f);
		boulderCenter = 1;
		jumpCounter = Mathf.PI;
		playerOrigin = player.transform.position.y;
		playerDistance = 2.3f;
		dead = false;
		clicked = false;
	
		if(Application.loadedLevelName == "MicroTester") {
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		} else {
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		// Set up game variables
		gameSpeed = 2.0f + (float)speed * 0.6f;
		// gameSpeed is 2.6 at speed 1 and scales scrolling, boulder travel and jump speed
		// together; difficulty only adds boulders, e.g. 6 at difficulty 2.
		numberOfBoulders = 4 + (float)difficulty;
		boulders = new GameObject[(int)numberOfBoulders];
		boulderType = new int[ (int)numberOfBoulders ];

		waitTime = 1.0f;
		// Each speed step cuts the interval by 0.15, down to a floor of 0.5: speed 1 gives 0.85,
		// speed 3 gives 0.55, and speed 4 and up gives 0.5.
		for(int i = 0; i < speed; i++)
		{
			waitTime = Mathf.MoveTowards(waitTime, 0.5f, 0.15f);
		}
		// At difficulty 2 and speed 1, six boulders at 0.85 seconds give 3 + 5.1 = 8.1 seconds.
		length = 3 + numberOfBoulders * waitTime;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		if(colorChange) { StartCoroutine(ColorChange()); }
		StartCoroutine(Play());
	}
	
	public virtual void Update () 
	{	
		//Scroll background
		lavaOffset += gameSpeed * Time.deltaTime * 0.25f;
		// The floor scrolls at twice the lava's rate and the front layer slowest, giving a
		// parallax effect.
		floorOffset += gameSpeed * Time.deltaTime * 0.5f;
		frontOffset += gameSpeed * Time.deltaTime * 0.1f;
		
		lava.material.SetTextureOffset("_MainTex", new Vector2(lavaOffset, 0));
        floor.material.SetTextureOffset("_MainTex", new Vector2(floorOffset, 0));
        front.material.SetTextureOffset("_MainTex", new Vector2(frontOffset, 0));
		
		// Timer
		timer -= Time.deltaTime;
		// Outlasting the timer counts as a win.
		if(timer < 0 && !finished) { Finish(true, 0); }
		
		// Boulder movement
		for(int i = 0; i < boulders.Length; i++)
		{
			if(boulders[i] != null)
			{
				// Horizontal
				boulders[i].transform.position = new Vector3(boulders[i].transform.position.x - gameSpeed*5*Time.deltaTime, boulders[i].transform.position.y, boulders[i].transform.position.z);
				
				// Vertical
				if(boulderType[i] == 1)
				{
					// Height follows |sin((x - 3) / 7)| * 6 above the ground, so the boulder
					// touches down at x 3 and bounces once every 7π (about 22) units of travel.
					float vertical = (boulders[i].transform.position.x - 3)/7;
					boulders[i].transform.position = new Vector3(boulders[i].transform.position.x, boulderEntrance.y + Mathf.Abs(Mathf.Sin(vertical))*6, boulders[i].transform.position.z);
				}
				
				// Check for collision
				if(Vector3.Distance(boulders[i].transform.position, player.transform.position) < playerDistance) 
				{ 
					// Finish ignores later calls, but dead keeps the player sliding off to the
					// left.
					Finish(false, 1);
					dead = true;
				}
			}
		}
		
		// Check for tap
		if(importantFinger == -1)
		{
			// A new touch re-enables jumping only after the previous finger has been released.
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
		
		if(Finger.GetExists(importantFinger) && Finger.GetInGame(importantFinger) && !Master.paused && !clicked)
		{
			// A jump starts only when the player is back on the ground, within 0.1 of π.
			if(Mathf.Abs(jumpCounter - Mathf.PI) < 0.1f) { jumpCounter = 0; }
			clicked = true;
		} else { if(!Finger.GetExists(importantFinger)) { importantFinger = -1; } }
		
		if(Input.GetKeyDown("space")) { if(Mathf.Abs(jumpCounter - Mathf.PI) < 0.1f) { jumpCounter = 0; } }
		
		// Move player
		jumpCounter = Mathf.MoveTowards(jumpCounter, Mathf.PI, Time.deltaTime*gameSpeed*1.8f);
		// At speed 1 the phase advances 4.68 radians a second, so a jump lasts about 0.67 seconds
		// and peaks 4.5 units up.
		player.transform.position = new Vector3(player.transform.position.x, playerOrigin + Mathf.Sin(jumpCounter)*4.5f, player.transform.position.z);
		
		// After a hit the player slides left at 7 times gameSpeed per second.
		if(dead) { player.transform.position = new Vector3(player.transform.position.x - gameSpeed*7*Time.deltaTime, player.transform.position.y, player.transform.position.z); }
	}
	
	public virtual IEnumerator Play () 
	{
		// Make boulders
		while(bouldersSent < numberOfBoulders)
		{
			// Each gap is random, within ±20 percent of waitTime.
			yield return new WaitForSeconds(Random.Range(waitTime*.8f, waitTime*1.2f));
			
			boulders[bouldersSent] = Instantiate(boulderPrefab, boulderEntrance, Quaternion.identity)as GameObject;
			boulders[bouldersSent].transform.parent = transform;
			boulders[bouldersSent].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			// Lower difficulties leave boulderType at its default 0, so every boulder rolls.
			if(difficulty > 2) { boulderType[bouldersSent] = Random.Range(0, 2); }
			bouldersSent++;
			
			yield return null;
		}
		
		// Wait for the last boulder to pass the player
		while(boulders[boulders.Length-1].transform.position.x > player.transform.position.x - 2) { yield return null; }
		
		// Reached only once the loop above sees the last boulder 2 units left of the player.
		Finish(true, 0);
	}
	
	public virtual void Finish (bool completionStatus, float waitTime) 
	{
		// Only the first call reports a result.
		if(!finished)
		{
			finished = true;
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if(colorChange) { GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver); }
		}
	}
	
	public virtual IEnumerator ColorChange () 
	{
		// Waits for half a second of play before recoloring the background.
		while(timer > length-0.5f) { yield return null; }
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null; //wait one extra frame, do not delete
	}
}
