/*
 * Runs a side-scrolling jump game: Awake spawns and sets up the player, Start lays out 700 evenly
 * spaced block slots, and Update scrolls them left and moves the player up and down each frame.
 * Each slot is a marker object that owns the ground, cloud, enemy or platform rolled for it, so
 * moving the marker moves them all. The floors, clouds, enemies and platforms arrays share indices
 * with markers. Update reads them through nearestBlock, the block under the player. Collisions and
 * falls start Finish, which sets finished once, waits 0.35 seconds and reports score to the
 * ArcadeManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class mm : MonoBehaviour
{
	public bool colorChange;

	public Color colorForChange;

	/// <summary>
	/// Index of the finger whose touch triggers jumps. -1 means no finger is tracked, and Update
	/// searches for one each frame.
	/// </summary>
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

	public GameObject brickPrefab;

	public GameObject cloudPrefab;

	public GameObject groundPrefab;

	public GameObject badGuyPrefab;

	public GameObject markerPrefab;

	[HideInInspector]
	public GameObject player;

	public GameObject playerPrefab;

	/// <summary>
	/// Upward speed of the losing animation. It starts at 30 and Update lowers it by 80 per second,
	/// so the player rises for about 0.375 seconds and then falls.
	/// </summary>
	[HideInInspector]
	public float deathMovement;

	[HideInInspector]
	public float distanceBetweenBlocks;

	[HideInInspector]
	public float groundHeight;

	[HideInInspector]
	public float enemyHeight;

	[HideInInspector]
	public float platformHeight;

	[HideInInspector]
	public float cloudHeightMinimum;

	[HideInInspector]
	public float cloudHeightMaximum;

	[HideInInspector]
	public float firstBlock;

	[HideInInspector]
	public int numberOfBlocks;

	[HideInInspector]
	public GameObject[] floors;

	[HideInInspector]
	public GameObject[] clouds;

	[HideInInspector]
	public GameObject[] enemies;

	[HideInInspector]
	public GameObject[] platforms;

	[HideInInspector]
	public GameObject[] markers;

	/// <summary>
	/// Index of the marker under the player. Update recomputes it each frame, and it keeps its old
	/// value if no marker is close enough.
	/// </summary>
	[HideInInspector]
	public int nearestBlock;

	/// <summary>
	/// Lowest y the player can rest at this frame. It sits 4.376 above the ground or platform
	/// height, or is -30 over a gap so the player falls through.
	/// </summary>
	[HideInInspector]
	public float bottom;

	/// <summary>
	/// Vertical speed in units per second, with positive meaning up.
	/// </summary>
	[HideInInspector]
	public float velocity;

	[HideInInspector]
	public bool canJump;

	/// <summary>
	/// Selects which finished branch runs in Update: the spinning fall-away when true, or holding
	/// the player at endLocation when false.
	/// </summary>
	[HideInInspector]
	public bool badEnd;

	/// <summary>
	/// Set once a touch has made a jump, so a held finger jumps only once. It is cleared when that
	/// finger lifts.
	/// </summary>
	[HideInInspector]
	public bool clicked;

	[HideInInspector]
	public float movementSpeed;

	[HideInInspector]
	public float score;

	public Material customMaterial;

	/// <summary>
	/// Player y recorded when Finish first runs.
	/// </summary>
	[HideInInspector]
	public float endLocation;

	public AudioClip jump;

	public AudioClip squish;

	public virtual void Awake()
	{
		// Creates the player as a child of this object, slightly in front in z, and sets it
		// walking at a fixed animation speed.
		player = UnityEngine.Object.Instantiate<GameObject>(playerPrefab);
		player.transform.position = new Vector3(-5.6240000f, -5.6389999f, transform.position.z - 1.4060000f);
		player.transform.localScale = new Vector3(1.4060000f, 1.4060000f, 1.4060000f);
		player.transform.parent = transform;
		// Adds eh to the player and sets its fields before starting its Instant coroutine. Each
		// field assignment does its own GetComponent lookup.
		player.AddComponent(typeof(eh));
		((eh)player.GetComponent(typeof(eh))).hueMaterial = customMaterial;
		((eh)player.GetComponent(typeof(eh))).hue = 0.6000000f;
		((eh)player.GetComponent(typeof(eh))).saturation = 0.9000000f;
		((eh)player.GetComponent(typeof(eh))).doToChildren = true;
		StartCoroutine_Auto(((eh)player.GetComponent(typeof(eh))).Instant());
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingFront;
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).speedOverride = true;
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).thisSpeed = 0.2000000f;
	}

	public virtual void Start()
	{
		importantFinger = -1;
		score = 0;
		// With firstBlock -9 and spacing 4.5, block i sits at x = -9 + 4.5i, so block 2 is at x 0.
		distanceBetweenBlocks = 4.5000000f;
		groundHeight = -10;
		enemyHeight = -6.2000000f;
		platformHeight = -5.5000000f;
		cloudHeightMinimum = 4;
		cloudHeightMaximum = 7.6000000f;
		firstBlock = -9;
		numberOfBlocks = 700;
		nearestBlock = 0;
		// The player starts resting on the ground: -10 + 4.376 = -5.624.
		bottom = groundHeight + 4.3760000f;
		velocity = 0;
		deathMovement = 30;
		canJump = true;
		badEnd = true;
		// All five arrays are sized to numberOfBlocks and indexed by block, and a null entry means
		// that block has no such piece.
		floors = new GameObject[numberOfBlocks];
		clouds = new GameObject[numberOfBlocks];
		enemies = new GameObject[numberOfBlocks];
		platforms = new GameObject[numberOfBlocks];
		markers = new GameObject[numberOfBlocks];
		clicked = false;
		endLocation = 0;
		difficulty = 3;
		speed = 1;
		// The last two rolled types feed the layout rules below.
		int previousType = 0;
		int typeBeforePrevious = 0;
		for (int i = 0; i < numberOfBlocks; i++)
		{
			float blockX = firstBlock + (float)i * distanceBetweenBlocks;
			markers[i] = (GameObject)UnityEngine.Object.Instantiate(markerPrefab, new Vector3(blockX, 0f, transform.position.z), Quaternion.identity);
			markers[i].transform.parent = transform;
			markers[i].transform.name = RuntimeServices.op_Addition("Space: ", i);
			// Random int from 0 to difficulty, which is 0 to 3 with difficulty 3, because the int
			// overload excludes the upper bound.
			int type = UnityEngine.Random.Range(0, difficulty + 1);
			// The rules override the roll. After block 5 with difficulty 3, a platform (3) is
			// followed by a gap (4), since the integer Random.Range(0, 1) returns 0. With
			// difficulty 1, two plain grounds in a row force an enemy (1). Otherwise the roll is
			// kept only from block 4 on and right after plain ground. So blocks 0 to 3 are plain
			// ground, and every hazard except a platform is followed by plain ground. Example: i =
			// 10 after a 3 gives 4, then i = 11 after that 4 gives 0.
			type = ((i <= 5 || previousType != 3 || !(UnityEngine.Random.Range(0, 1) == 0) || difficulty != 3) ? ((i <= 5 || difficulty != 1 || previousType != 0 || typeBeforePrevious != 0) ? ((i >= 4 && previousType == 0) ? type : 0) : 1) : 4);
			switch (type)
			{
			// Type 0 is plain ground. Every type has a 50% chance of a cloud at a random height
			// between 4 and 7.6.
			case 0:
				floors[i] = (GameObject)UnityEngine.Object.Instantiate(groundPrefab, new Vector3(blockX, groundHeight, transform.position.z), Quaternion.identity);
				clouds[i] = (GameObject)((UnityEngine.Random.value <= 0.5f) ? null : UnityEngine.Object.Instantiate(cloudPrefab, new Vector3(blockX, UnityEngine.Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity));
				enemies[i] = null;
				platforms[i] = null;
				break;
			// Type 1 is ground with an enemy standing on it.
			case 1:
				floors[i] = (GameObject)UnityEngine.Object.Instantiate(groundPrefab, new Vector3(blockX, groundHeight, transform.position.z), Quaternion.identity);
				clouds[i] = (GameObject)((UnityEngine.Random.value <= 0.5f) ? null : UnityEngine.Object.Instantiate(cloudPrefab, new Vector3(blockX, UnityEngine.Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity));
				enemies[i] = (GameObject)UnityEngine.Object.Instantiate(badGuyPrefab, new Vector3(blockX, enemyHeight, transform.position.z), Quaternion.identity);
				platforms[i] = null;
				break;
			// Type 2 is a gap with no floor.
			case 2:
				floors[i] = null;
				clouds[i] = (GameObject)((UnityEngine.Random.value <= 0.5f) ? null : UnityEngine.Object.Instantiate(cloudPrefab, new Vector3(blockX, UnityEngine.Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity));
				enemies[i] = null;
				platforms[i] = null;
				break;
			// Type 3 has no floor but a raised brick platform, and Update ends the run if the
			// player reaches it too low.
			case 3:
				floors[i] = null;
				clouds[i] = (GameObject)((UnityEngine.Random.value <= 0.5f) ? null : UnityEngine.Object.Instantiate(cloudPrefab, new Vector3(blockX, UnityEngine.Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity));
				enemies[i] = null;
				platforms[i] = (GameObject)UnityEngine.Object.Instantiate(brickPrefab, new Vector3(blockX, platformHeight, transform.position.z), Quaternion.identity);
				break;
			// Type 4 is a gap like type 2, produced only after a platform.
			case 4:
				floors[i] = null;
				clouds[i] = (GameObject)((UnityEngine.Random.value <= 0.5f) ? null : UnityEngine.Object.Instantiate(cloudPrefab, new Vector3(blockX, UnityEngine.Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity));
				enemies[i] = null;
				platforms[i] = null;
				break;
			}
			// Parenting each piece to its marker lets Update scroll the whole block by moving the
			// marker alone.
			if (floors[i] != null)
			{
				floors[i].transform.parent = markers[i].transform;
			}
			if (clouds[i] != null)
			{
				clouds[i].transform.parent = markers[i].transform;
			}
			if (enemies[i] != null)
			{
				enemies[i].transform.parent = markers[i].transform;
			}
			if (platforms[i] != null)
			{
				platforms[i].transform.parent = markers[i].transform;
			}
			typeBeforePrevious = previousType;
			previousType = type;
		}
		// Horizontal scroll rate, 13 at the starting speed of 1.
		movementSpeed = 12 + speed * 1f;
		Play();
	}

	public virtual void Update()
	{
		// Speed grows by 0.17 per second, so after 10 seconds speed is 2.7 and movementSpeed is
		// 13.7. Score counts seconds survived.
		if (!finished)
		{
			score += Time.deltaTime;
			ArcadeTimer.currentTime = score;
			speed += Time.deltaTime * 0.1700000f;
			movementSpeed = 12 + speed * 1f;
		}
		// Every marker moves left while the run lasts. The last marker whose x lies within 2.25
		// (half the spacing) of the player's x minus 0.5 becomes nearestBlock.
		int i = 0;
		while (i < markers.Length)
		{
			if (!finished)
			{
				Vector3 position = markers[i].transform.position;
				position.x = markers[i].transform.position.x - movementSpeed * Time.deltaTime;
				markers[i].transform.position = position;
			}
			if (!(Mathf.Abs(markers[i].transform.position.x - player.transform.position.x + 0.5000000f) >= distanceBetweenBlocks / 2f))
			{
				nearestBlock = i;
			}
			i++;
		}
		// Over a platform, the player lands on it if at least 3 above platformHeight while rising,
		// or 4 above while not rising, giving bottom -1.124. Lower than that, the player has hit
		// the platform's side and Finish starts.
		if ((!(player.transform.position.y < platformHeight + 3f) && velocity > 0f || !(player.transform.position.y < platformHeight + 4f) && !(velocity > 0f)) && platforms[nearestBlock] != null)
		{
			bottom = platformHeight + 4.3760000f;
		}
		else if (platforms[nearestBlock] != null)
		{
			StartCoroutine_Auto(Finish());
		}
		else if (floors[nearestBlock] != null || !(Mathf.Abs(player.transform.position.x - markers[nearestBlock].transform.position.x) <= 1.5000000f))
		{
			// Reached when the block has a floor or the player is more than 1.5 from the block's
			// center, so the edges of a gap still hold the player up.
			bottom = groundHeight + 4.3760000f;
		}
		else
		{
			// Within 1.5 of a gap's center the floor drops to -30, below the fall limit checked
			// later, so the player falls and the run ends.
			bottom = -30f;
		}
		// Enemy contact means within 1.5 in x. Being less than 1 above the enemy while not falling
		// faster than 5 is a loss. Otherwise, up to 3.5 above, the enemy is stomped and removed
		// from its slot, and a falling player bounces up at 30 + 2.5 × speed.
		if (enemies[nearestBlock] != null && !(Mathf.Abs(player.transform.position.x - enemies[nearestBlock].transform.position.x) >= 1.5000000f))
		{
			if (!(player.transform.position.y >= enemies[nearestBlock].transform.position.y + 1f) && !(velocity <= -5f))
			{
				StartCoroutine_Auto(Finish());
			}
			else if (!(player.transform.position.y >= enemies[nearestBlock].transform.position.y + 3.5000000f))
			{
				UnityEngine.Object.Destroy(enemies[nearestBlock]);
				enemies[nearestBlock] = null;
				AudioManager.PlaySound(squish, 0.6000000f);
				if (!(velocity >= 0f))
				{
					velocity = 30 + speed * 2.5000000f;
				}
			}
		}
		// Gravity pulls velocity toward -4 × movementSpeed at 22 × movementSpeed per second. At
		// movementSpeed 13 that limit is -52, reached from 0 in about 0.18 seconds.
		velocity = Mathf.MoveTowards(velocity, (0f - movementSpeed) * 4f, movementSpeed * 22f * Time.deltaTime);
		// Releasing both space and touch while rising brakes the climb by the same rate again, so
		// short presses give shorter hops.
		if (!Input.GetKey("space") && !Finger.GetExists(0) && !(velocity <= 0f))
		{
			velocity = Mathf.MoveTowards(velocity, 0f, movementSpeed * 22f * Time.deltaTime);
		}
		// Keyboard jump gives 61 at speed 1, only while canJump holds.
		if (Input.GetKeyDown("space") && canJump && !finished)
		{
			velocity = 59.5000000f + 1.5000000f * speed;
		}
		// Losing animation: the player rises and falls under deathMovement while spinning 50
		// degrees per second. Velocity is zeroed, so the move step below adds nothing.
		if (finished && badEnd)
		{
			velocity = 0f;
			((PlayerManager)player.GetComponent(typeof(PlayerManager))).currentState = PlayerState.Cutscene;
			((PlayerManager)player.GetComponent(typeof(PlayerManager))).SetSongSprite(3);
			Vector3 position2 = player.transform.position;
			position2.y = player.transform.position.y + deathMovement * Time.deltaTime;
			player.transform.position = position2;
			player.transform.Rotate(0f, 0f, 50 * Time.deltaTime);
			deathMovement -= Time.deltaTime * 80f;
		}
		// Move freely if the step stays at or above bottom, or at any step once finished.
		// Otherwise snap onto bottom and stop.
		if (player.transform.position.y + velocity * Time.deltaTime >= bottom || finished)
		{
			canJump = false;
			Vector3 position3 = player.transform.position;
			position3.y = player.transform.position.y + velocity * Time.deltaTime;
			player.transform.position = position3;
		}
		else
		{
			Vector3 position4 = player.transform.position;
			position4.y = bottom;
			player.transform.position = position4;
			velocity = 0f;
		}
		// Jumping is allowed only within 0.6 of bottom, so presses in mid-air do nothing.
		canJump = !(Mathf.Abs(player.transform.position.y - bottom) >= 0.6000000f);
		// Below -6.5 the player has fallen into a gap. Finish starts on each such frame but acts
		// only once because of its finished check.
		if (!(player.transform.position.y >= groundHeight + 3.5000000f))
		{
			StartCoroutine_Auto(Finish());
		}
		// With no tracked finger, adopt the first existing finger that reports being in game.
		if (importantFinger == -1)
		{
			int finger = 0;
			while (finger < Finger.identity.Length)
			{
				if (Finger.GetExists(finger) && Finger.GetInGame(finger))
				{
					importantFinger = finger;
					break;
				}
				finger++;
			}
		}
		// A touch jumps once at 59.5 + 1.5 × speed and plays a sound. Clicked blocks further jumps
		// until that finger lifts, which also resets tracking.
		if (Finger.GetExists(importantFinger) && !Master.paused && !clicked && canJump && !finished)
		{
			AudioManager.PlaySound(jump, 0.2500000f);
			clicked = true;
			velocity = 59.5000000f + 1.5000000f * speed;
		}
		else if (!Finger.GetExists(importantFinger))
		{
			clicked = false;
			importantFinger = -1;
		}
		// When badEnd is false, hold the player at the height recorded by Finish.
		if (finished && !badEnd)
		{
			Vector3 position5 = player.transform.position;
			position5.y = endLocation;
			player.transform.position = position5;
		}
	}

	public virtual void Play()
	{
	}

	/// <summary>
	/// Setting endLocation and finished before the wait stops scrolling and score at once. The
	/// finished check makes repeated calls from Update report the score only once.
	/// </summary>
	public virtual IEnumerator Finish()
	{
		if (!finished)
		{
			endLocation = player.transform.position.y;
			finished = true;
			yield return new WaitForSeconds(0.3500000f);
			((ArcadeManager)GameObject.FindGameObjectWithTag("ArcadeManager").GetComponent(typeof(ArcadeManager))).FinishGame(score);
		}
	}
}
