/*
 * Runs an endless dodging minigame in which textures scroll and spawned boulders slide left toward
 * a player set to walking, and a touch or the space key makes the player jump. Awake spawns the
 * player, Start resets counters and launches the Play coroutine, which keeps filling the boulders
 * array at randomized intervals taken from waitTime. Update raises speed over time, moves boulders
 * near the latest spawn index, ends the game on contact and drives the jump arc. Finish reports
 * the score once, and the finished flag then freezes score and speed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mu : MonoBehaviour
{
	public bool colorChange;
	public Color colorForChange;
	public AudioClip[] worldIntros;
	[HideInInspector]
	public int importantFinger;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public int difficulty;
	[HideInInspector]
	public bool finished;
	[HideInInspector]
	public float length;
	[HideInInspector]
	public float timer;

	public Renderer lava;
	public Renderer floor;
	public Renderer front;

	public GameObject boulderPrefab;
	public GameObject playerPrefab;
	[HideInInspector]
	public GameObject player;
	[HideInInspector]
	public float playerOrigin;
	[HideInInspector]
	public float playerDistance;
	[HideInInspector]
	public bool dead;


	[HideInInspector]
	public Vector3 boulderEntrance;
	[HideInInspector]
	public float boulderCenter;

	[HideInInspector]
	public float lavaOffset;
	[HideInInspector]
	public float floorOffset;
	[HideInInspector]
	public float frontOffset;

	[HideInInspector]
	public float numberOfBoulders;
	[HideInInspector]
	public int bouldersSent;

	[HideInInspector]
	public GameObject[] boulders;
	[HideInInspector]
	public int[] boulderType;

	[HideInInspector]
	public float gameSpeed;
	[HideInInspector]
	public float waitTime;
	[HideInInspector]
	public float jumpCounter;
	[HideInInspector]
	public bool clicked;
	
	[HideInInspector]
	public float score;

	public void Awake ()
	{
		//Initialize player as a PlayerManager
		player = Object.Instantiate (playerPrefab);
		player.transform.position = new Vector3 (-5.624f, -4.6257f, transform.position.z - 2.9f);
		player.transform.localScale = new Vector3 (1.406f, 1.406f, 1.406f);
		player.transform.parent = transform;

		//Start player walking
		((PlayerManager)player.GetComponent (typeof(PlayerManager))).currentState = PlayerState.WalkingFront;
		((PlayerManager)player.GetComponent (typeof(PlayerManager))).speedOverride = true;
		((PlayerManager)player.GetComponent (typeof(PlayerManager))).thisSpeed = 0.2f;
	}
	
	public void Start ()
	{
		//Initialize variables
		importantFinger = -1;

		lavaOffset = 0;
		floorOffset = 0;
		frontOffset = 0;

		boulderEntrance = new Vector3 (12, -5.5f, 1);
		boulderCenter = 1;
		// PI means idle, since sin(PI) is 0 and the player rests at playerOrigin. A jump resets
		// the counter to 0, and MoveTowards carries it back to PI, tracing a half sine arc.
		jumpCounter = Mathf.PI;

		// This reads the height that Awake gave the player, so Awake must run first.
		playerOrigin = player.transform.position.y;
		playerDistance = 2.3f;
		dead = false;
		clicked = false;

		score = 0;

		speed = 1;
		// Starts at 2 + 1 × 0.6 = 2.6.
		gameSpeed = 2 + speed * 0.6f;

		//Initialize obstacles based on speed and initialize speed
		numberOfBoulders = 100000;
		boulders = new GameObject[(int)numberOfBoulders];
		boulderType = new int[(int)numberOfBoulders];
		waitTime = 1;
		// The loop runs ceil(speed) times, and each pass moves waitTime 0.15 toward 0.5. At speed
		// 1 it gives 0.85, at speed 2.5 it gives 0.7, and above 3 it stays clamped at 0.5.
		for(int i = 0; i < speed; i++)
			waitTime = Mathf.MoveTowards(waitTime, 0.5f, 0.15f);
		
		StartCoroutine(Play());
	}

	public void Update ()
	{
		// After finishing, scrolling and boulder motion continue at the last gameSpeed.
		if(!finished)
		{
			//Increment score
			score += Time.deltaTime;
			
			// Publishes the running score as the arcade timer value.
			ArcadeTimer.currentTime = score;

			//Increment speed and speed based variables
			speed += Time.deltaTime * 0.2f;
			gameSpeed = 2 + speed * 0.6f;

			waitTime = 1;
			for(int i = 0; i < speed; i++)
				waitTime = Mathf.MoveTowards(waitTime, 0.5f, 0.15f);
		}

		//Move the offset of each object to give the illusion of movement
		lavaOffset += gameSpeed * Time.deltaTime * 0.25f;
		// The layers scroll at different fractions of gameSpeed (0.25, 0.5 and 0.1) to give
		// parallax.
		floorOffset += gameSpeed * Time.deltaTime * 0.5f;
		frontOffset += gameSpeed * Time.deltaTime * 0.1f;

		lava.material.SetTextureOffset ("_MainTex", new Vector2(lavaOffset, 0));
		floor.material.SetTextureOffset ("_MainTex", new Vector2(floorOffset, 0));
		front.material.SetTextureOffset ("_MainTex", new Vector2(frontOffset, 0));

		// Boulders spawned more than 10 places before bouldersSent are no longer moved or checked.
		// Destroyed boulders compare equal to null through Unity's equality overload, so they are
		// skipped.
		for(int i = Mathf.Max(0, bouldersSent - 10); i < bouldersSent + 10; i++) //Move each boulder. Optimized to run only when needed
		{
			if(boulders[i] != null)
			{
				//Move boulders
				float newX = boulders[i].transform.position.x - gameSpeed * 5 * Time.deltaTime;
				boulders[i].transform.position = new Vector3(newX, boulders[i].transform.position.y, boulders[i].transform.position.z);

				// Type 1 boulders bounce, with y = -5.5 + |sin((x - 3) / 7)| × 6. They touch the
				// floor at x = 3 and reach a peak of 0.5 near x ≈ 14.
				if(boulderType[i] == 1)
				{
					float x = (boulders[i].transform.position.x - 3) / 7;
					float newerY = boulderEntrance.y + Mathf.Abs(Mathf.Sin(x)) * 6;
					boulders[i].transform.position = new Vector3(boulders[i].transform.position.x, newerY, boulders[i].transform.position.z);
				}


				//End game if touched by player
				if(Vector3.Distance(boulders[i].transform.position, player.transform.position) < playerDistance)
				{
					// Finish guards itself, so a second hit does not report again.
					Finish();
					dead = true;
				}

				//Destroy boulder
				if(boulders[i].transform.position.x < -11)
					Destroy(boulders[i]);
			}
		}


		//Determine the important finger if needed
		if(importantFinger == -1)
		{
			// While no finger is chosen, clicked is cleared so that the next chosen finger can
			// trigger a jump.
			clicked = false;
			
			//Determine a valid finger
			for(int i = 0; i < Finger.identity.Length; i++)
			{
				if(Finger.GetExists (i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}

		//If that finger exists and there is no other blocking issue, make the player jump
		if(Finger.GetExists (importantFinger) && Finger.GetInGame(importantFinger) && !Master.paused && !clicked)
		{
			// A jump starts only when the previous one has nearly ended. Because clicked stays
			// true until the finger is gone, holding the finger down gives a single attempt.
			if(Mathf.Abs (jumpCounter - Mathf.PI) < 0.1f)
				jumpCounter = 0;
			
			clicked = true;
		}
		else if(!Finger.GetExists(importantFinger)) //Reset important finger if removed
		{
			// On the next frame the search picks a new finger and clears clicked.
			importantFinger = -1;
		}
		

		if(Input.GetKeyDown ("space"))
		{
			if(Mathf.Abs (jumpCounter - Mathf.PI) < 0.1f)
				jumpCounter = 0;
		}


		//Move player during jump
		jumpCounter = Mathf.MoveTowards (jumpCounter, Mathf.PI, Time.deltaTime * gameSpeed * 1.8f);
		// The peak is 4.5 above the origin. At gameSpeed 2.6 the counter advances 4.68 rad/s, so a
		// full jump lasts about 0.67 s.
		float newY = playerOrigin + Mathf.Sin (jumpCounter) * 4.5f;
		player.transform.position = new Vector3(player.transform.position.x, newY, player.transform.position.z);

		//Move player on death
		if(dead)
		{
			// A dead player slides left at 7 × gameSpeed.
			float newX = player.transform.position.x - gameSpeed * 7 * Time.deltaTime;
			player.transform.position = new Vector3(newX, player.transform.position.y, player.transform.position.z);
		}
			
	}
	
	public IEnumerator Play ()
	{
		while(bouldersSent < numberOfBoulders) //Send as many boulders as there are indicies
		{
			// The delay varies ±20% around waitTime, for example 0.4–0.6 s once waitTime is 0.5.
			yield return new WaitForSeconds(Random.Range (waitTime * 0.8f, waitTime * 1.2f));

			//Send a boulder
			boulders[bouldersSent] = (GameObject)Object.Instantiate(boulderPrefab, boulderEntrance, Quaternion.identity);
			boulders[bouldersSent].transform.parent = transform;
			boulders[bouldersSent].transform.localScale = new Vector3(1, 1, 1);

			//Assign boulder a type
			boulderType[bouldersSent] = Random.Range(0, 3);

			//progress
			bouldersSent++;

			yield return null;
		}

		while(boulders[boulders.Length - 1].transform.position.x > player.transform.position.x - 2) //After last boulder is gone, finish
		{
			yield return null;
		}

		//Finish
		yield break;
	}
	
	public void Finish () //Nice Finish
	{
		if(!finished)
		{
			// The flag is set before reporting, so that FinishGame is called only once.
			finished = true;

			//Finish minigame
			((ArcadeManager)(GameObject.FindGameObjectWithTag ("ArcadeManager").GetComponent (typeof(ArcadeManager)))).FinishGame(score);
		}
	}

	public void Main ()
	{
	}
}
