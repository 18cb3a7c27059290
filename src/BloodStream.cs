using UnityEngine;
using System.Collections;

[System.Serializable]
public class BloodStream : MonoBehaviour
{
	public bool colorChange;
	public Color colorForChange;			//Sprite color while minigame is running
	
	public AudioClip[] worldIntros;
	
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

	public Sprite[] virusSprites;			//Array with the different sprites for the viruses
	public GameObject virusPrefab;
	[HideInInspector]
	public float virusTop;				//Where the viruses spawn
	[HideInInspector]
	public float virusBottom;				//Where the viruses end up
	[HideInInspector]
	public float virusZ;					//Just where they sit, a few spaces in front of the player model
	[HideInInspector]
	public float topLimit;				//X-range in which viruses can spawn
	[HideInInspector]
	public float bottomMultiplier;

	[HideInInspector]
	public GameObject player;
	public GameObject playerPrefab;
	[HideInInspector]
	public float playerHeight;				//Where the player is on Y
	[HideInInspector]
	public float playerLimit;				//The limits to player movement on X
	[HideInInspector]
	public float target;					//The position the player wants to be in
	[HideInInspector]
	public float distanceFromPlayer;		//How close a virus needs to get to the player to trigger a game over
	[HideInInspector]
	public bool dead;

	[HideInInspector]
	public GameObject[] viruses;
	[HideInInspector]
	public float[] virusStartPositions;	//Where each virus's spawn position is (random on X)
	[HideInInspector]
	public int currentVirus;				//To manage the spawning of viruses
	[HideInInspector]
	public float virusSpeed;				//Multiplies with speed to get overall speed for this minigame
	[HideInInspector]
	public float virusWaitTime;			//How long the game waits between spawning viruses



	public void Awake()
	{
		// The player is made in Awake so it exists before Start sets its state.
		player = (GameObject)Instantiate(playerPrefab);
		player.transform.position = new Vector3(0, -4.497f, transform.position.z - 3.55f);
		player.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		player.transform.parent = transform;
		player.GetComponent<PlayerManager>().currentState = PlayerState.WalkingFront;
		player.GetComponent<PlayerManager>().speedOverride = true;
		player.GetComponent<PlayerManager>().thisSpeed = 0.2f;
	}


	public void Start()
	{
		if (Random.Range(0f, 10f) < 2.5f)
			AudioManager.PlayCutscene(worldIntros[Random.Range(0, worldIntros.Length)]);
		
		
		importantFinger = -1;
		virusTop = 2;
		virusBottom = -6;
		topLimit = 2.01f;
		bottomMultiplier = 3;
		currentVirus = 0;
		playerHeight = -5.5f;
		playerLimit = 6;
		player.GetComponent<PlayerManager>().currentState = PlayerState.StandingBack;
		target = 0;
		virusZ = 5;
		distanceFromPlayer = 2.5f;
		dead = false;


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

		// Difficulty 1 gives 6 viruses and difficulty 4 gives 12.
		viruses = new GameObject[4 + difficulty * 2];
		virusStartPositions = new float[viruses.Length];
		virusSpeed = 4 + 1 * speed;
		virusWaitTime = 0.7f - 0.1f * speed;
		// At speed 1 and difficulty 1 this is 2 + 6 * 0.6 + 8 / 5 = 7.2 s.
		length = 2 + viruses.Length * virusWaitTime + (virusTop - virusBottom) / virusSpeed;
		// The win is declared 0.4 s before the UI timer target.
		timer = length - 0.4f;

		UITimer.currentTarget = length;
		UITimer.counter = 0;

		// From speed 5 up this floor keeps releases at least 0.3 s apart.
		if (virusWaitTime < 0.3f)
			virusWaitTime = 0.3f;

		for (int i = 0; i < viruses.Length; i++)		//Instantiate viruses
		{
			// Start x lies in [-2.01, 2.01], and the goal x is three times that, so viruses fan
			// out to about ±6 at the bottom.
			virusStartPositions[i] = Random.Range(-topLimit, topLimit);
			viruses[i] = (GameObject)Instantiate(virusPrefab, new Vector3(virusStartPositions[i], virusTop, virusZ), Quaternion.identity);
			viruses[i].transform.parent = transform;
			viruses[i].transform.localScale = new Vector3(1, 1, 1);
			// Viruses stay invisible and emit no particles until Update releases them.
			viruses[i].AddComponent(typeof(SpriteRenderer));
			viruses[i].GetComponent<SpriteRenderer>().sprite = null;
			(viruses[i].GetComponentInChildren(typeof(ParticleSystem)) as ParticleSystem).emissionRate = 0;
		}


		if (colorChange)
			StartCoroutine(ColorChange());
		StartCoroutine(Play());
	}

	
	public void Update()
	{
		//For viruses that have been instantiated, run toward the player
		for (int i = 0; i < viruses.Length; i++)
		{
			//Skin - just checks y
			if (i < currentVirus)
			{
				(viruses[i].GetComponentInChildren(typeof(ParticleSystem)) as ParticleSystem).emissionRate = 50;
				// The 0.05 margin lets a virus that has landed exactly on virusBottom switch to
				// the branch below.
				if (viruses[i].transform.position.y > virusBottom + 0.05f)
				{
					viruses[i].transform.position = Vector3.MoveTowards(viruses[i].transform.position, new Vector3(virusStartPositions[i] * bottomMultiplier, virusBottom, virusZ), Time.deltaTime * virusSpeed);
					// Below y = 0 the sprite index is floor(|y| / 6 * 6), so y = -2.5 picks sprite
					// 2. This needs at least 6 sprites.
					if (viruses[i].transform.position.y > 0)
						viruses[i].GetComponent<SpriteRenderer>().sprite = virusSprites[0];
					else if (Mathf.Floor(Mathf.Abs(viruses[i].transform.position.y / virusBottom) * 6) < 6)
						viruses[i].GetComponent<SpriteRenderer>().sprite = virusSprites[(int)Mathf.Floor(Mathf.Abs(viruses[i].transform.position.y / virusBottom) * 6)];
					else
						viruses[i].GetComponent<SpriteRenderer>().sprite = virusSprites[virusSprites.Length - 1];
				}

				//Bad - height between y and bottom, and x-difference from player
				else
				{
					// A virus that has reached the bottom kills the player only while within 0.5
					// of it and within 2.5 of the player's x. After that it drops out of reach at
					// three times its speed.
					if (Mathf.Abs(viruses[i].transform.position.y - virusBottom) < 0.5f && Mathf.Abs(viruses[i].transform.position.x - player.transform.position.x) < distanceFromPlayer)
					{
						dead = true;
						StartCoroutine(Finish(false, 1));
					}
					Vector3 virusPosition = viruses[i].transform.position;
					virusPosition.y = virusPosition.y - Time.deltaTime * virusSpeed * 3;
					viruses[i].transform.position = virusPosition;
				}
			}
		}

		timer -= Time.deltaTime;
		if (timer < 0 && !finished)
			StartCoroutine(Finish(true, 0));

		if (importantFinger == -1)
		{
			for (int i = 0; i < Finger.identity.Length; i++)
			{
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}
		if (Finger.GetExists(importantFinger) && !Master.paused)
		{
			// The finger only steers when it is within 3 units of the player, so the player can't
			// jump across the screen.
			if (Mathf.Abs(Finger.GetPosition(importantFinger).x - player.transform.position.x) < 3 && Mathf.Abs(Finger.GetPosition(importantFinger).x) < 9 && Mathf.Abs(Finger.GetPosition(importantFinger).y) < 9)
				target = Finger.GetPosition(importantFinger).x;
		}
		else
		{
			if (!Finger.GetExists(importantFinger))
				importantFinger = -1;
		}

		// The animation uses this frame's gap before the position snaps below, with a 0.1 dead
		// zone; flipped sets the facing.
		if (target > player.transform.position.x)
		{
			if (Mathf.Abs(target - player.transform.position.x) > 0.1f)
			{
				player.GetComponent<PlayerManager>().currentState = PlayerState.WalkingBack;
				player.transform.GetComponent<AnimationManager>().flipped = 1;
			}
			else
				player.GetComponent<PlayerManager>().currentState = PlayerState.StandingBack;
		}
		else if (target < player.transform.position.x)
		{
			if (Mathf.Abs(target - player.transform.position.x) > 0.1f)
			{
				player.GetComponent<PlayerManager>().currentState = PlayerState.WalkingBack;
				player.transform.GetComponent<AnimationManager>().flipped = -1;
			}
			else
				player.GetComponent<PlayerManager>().currentState = PlayerState.StandingBack;
		}
		else
			player.GetComponent<PlayerManager>().currentState = PlayerState.StandingBack;

		// This clamps x to [-6, 6], the same value as playerLimit.
		if (target > 0)
		{
			Vector3 playerPosition = player.transform.position;
			playerPosition.x = Mathf.Min(target, 6f);
			player.transform.position = playerPosition;
		}
		else
		{
			Vector3 playerPosition = player.transform.position;
			playerPosition.x = Mathf.Max(target, -6f);
			player.transform.position = playerPosition;
		}

		if (dead)
		{
			Vector3 deadPosition = player.transform.position;
			// A dead player sinks at five times virusSpeed.
			deadPosition.y = deadPosition.y - Time.deltaTime * virusSpeed * 5;
			player.transform.position = deadPosition;
		}
	}


	//For each virus in the array, pause for a wait time then increase currentVirus per tick
	public IEnumerator Play()
	{
		while (currentVirus < viruses.Length)
		{
			// The first virus is released only after one full wait.
			yield return new WaitForSeconds(virusWaitTime);
			currentVirus++;
		}
	}


	public IEnumerator Finish(bool completionStatus, float waitTime)
	{
		if (!finished)
		{
			// The flag is set before the wait, so the first result stands.
			finished = true;
			yield return new WaitForSeconds(waitTime);

			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if (colorChange)
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
		}
	}


	//Start to alter sprite color if colorChange is true
	public IEnumerator ColorChange()
	{
		// Timer starts 0.4 below length, so this goes through on the first resume.
		while (timer > length)
			yield return null;
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
