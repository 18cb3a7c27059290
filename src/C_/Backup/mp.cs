/*
 * Runs a dodging game: viruses spawn at the top on a timer, fall while spreading outward, and the
 * player slides along the bottom following a touch. Start sets the constants, creates virus 0,
 * then starts Play, which spawns one virus per virusWaitTime into the preallocated arrays and
 * advances currentVirus. Update moves only viruses with an index below currentVirus, so the newest
 * one waits at the top until the next spawns. A virus landing within 2.5 of the player ends the
 * run through Finish, which reports score to the ArcadeManager once after 0.35 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class mp : MonoBehaviour
{
	public bool colorChange;

	public Color colorForChange;

	public AudioClip[] worldIntros;

	/// <summary>
	/// Index of the finger that steers the player. -1 means no finger is tracked, and Update
	/// searches for one.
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

	public Sprite[] virusSprites;

	public GameObject virusPrefab;

	/// <summary>
	/// Spawn y, and the y at which a falling virus switches to its fast drop and can hit the
	/// player.
	/// </summary>
	[HideInInspector]
	public float virusTop;

	[HideInInspector]
	public float virusBottom;

	[HideInInspector]
	public float virusZ;

	/// <summary>
	/// Spawn x is random within ±topLimit, and bottomMultiplier scales it to the landing x. A virus
	/// spawned at 1.5 lands at 4.5.
	/// </summary>
	[HideInInspector]
	public float topLimit;

	[HideInInspector]
	public float bottomMultiplier;

	[HideInInspector]
	public GameObject player;

	public GameObject playerPrefab;

	[HideInInspector]
	public float playerHeight;

	/// <summary>
	/// Player x is clamped to ±playerLimit.
	/// </summary>
	[HideInInspector]
	public float playerLimit;

	/// <summary>
	/// x the player is placed at each frame, changed only by an accepted touch.
	/// </summary>
	[HideInInspector]
	public float target;

	/// <summary>
	/// Horizontal distance under which a landed virus hits the player.
	/// </summary>
	[HideInInspector]
	public float distanceFromPlayer;

	/// <summary>
	/// Set on a hit, and makes the player sink each frame.
	/// </summary>
	[HideInInspector]
	public bool dead;

	[HideInInspector]
	public GameObject[] viruses;

	/// <summary>
	/// Spawn x for each virus, at the same index as viruses.
	/// </summary>
	[HideInInspector]
	public float[] virusStartPositions;

	/// <summary>
	/// Index of the newest spawned virus.
	/// </summary>
	[HideInInspector]
	public int currentVirus;

	[HideInInspector]
	public float virusSpeed;

	[HideInInspector]
	public float virusWaitTime;

	[HideInInspector]
	public float score;

	public virtual void Awake()
	{
		player = UnityEngine.Object.Instantiate<GameObject>(playerPrefab);
		player.transform.position = new Vector3(0f, -4.4970000f, transform.position.z - 3.5500000f);
		player.transform.localScale = new Vector3(1.5000000f, 1.5000000f, 1.5000000f);
		player.transform.parent = transform;
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingFront;
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).speedOverride = true;
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).thisSpeed = 0.2000000f;
	}

	public virtual void Start()
	{
		importantFinger = -1;
		virusTop = 2f;
		virusBottom = -6f;
		topLimit = 2.0100000f;
		bottomMultiplier = 3f;
		currentVirus = 0;
		playerHeight = -5.5000000f;
		playerLimit = 6f;
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).currentState = PlayerState.StandingBack;
		target = 0f;
		virusZ = 5f;
		distanceFromPlayer = 2.5000000f;
		dead = false;
		score = 0;
		speed = 1;
		// Fixed capacity of 100000 viruses. Play stops spawning at the last slot.
		viruses = new GameObject[100000];
		virusStartPositions = new float[viruses.Length];
		// At speed 1, viruses move 5 units per second and spawn every 0.6 seconds.
		virusSpeed = 4 + 1 * speed;
		virusWaitTime = 0.7000000f - 0.1000000f * speed;
		if (!(virusWaitTime >= 0.3000000f))
		{
			virusWaitTime = 0.2000000f;
		}
		for (int i = 0; i < 1; i++)
		{
			virusStartPositions[i] = UnityEngine.Random.Range(0f - topLimit, topLimit);
			viruses[i] = (GameObject)UnityEngine.Object.Instantiate(virusPrefab, new Vector3(virusStartPositions[i], virusTop, virusZ), Quaternion.identity);
			viruses[i].transform.parent = transform;
			viruses[i].transform.localScale = new Vector3(1f, 1f, 1f);
			// New viruses start with no sprite and particles off until Update first moves them.
			viruses[i].AddComponent(typeof(SpriteRenderer));
			((SpriteRenderer)viruses[i].GetComponent(typeof(SpriteRenderer))).sprite = null;
			((ParticleSystem)viruses[i].GetComponentInChildren(typeof(ParticleSystem))).emissionRate = 0f;
		}
		// Spawning runs as a coroutine alongside Update.
		StartCoroutine_Auto(Play());
	}

	public virtual void Update()
	{
		// Speed grows by 0.1 per second, so the spawn wait of 0.7 - 0.1 × speed hits its 0.2 floor
		// at speed 5, about 40 seconds in.
		if (!finished)
		{
			score += Time.deltaTime;
			ArcadeTimer.currentTime = score;
			speed += Time.deltaTime * 0.1000000f;
			virusSpeed = 4 + 1 * speed;
			virusWaitTime = 0.7000000f - 0.1000000f * speed;
			if (!(virusWaitTime >= 0.2000000f))
			{
				virusWaitTime = 0.2000000f;
			}
		}
		int i = 0;
		while (i < viruses.Length)
		{
			// Under Unity's object equality a destroyed virus compares equal to null, so its slot
			// is skipped in later frames.
			if (i < currentVirus && viruses[i] != null)
			{
				if (!(viruses[i].transform.position.y <= -20f))
				{
					((ParticleSystem)viruses[i].GetComponentInChildren(typeof(ParticleSystem))).emissionRate = 50f;
					// Above virusBottom, the virus moves toward its landing point (start x × 3,
					// -6) at virusSpeed.
					if (!(viruses[i].transform.position.y <= virusBottom))
					{
						viruses[i].transform.position = Vector3.MoveTowards(viruses[i].transform.position, new Vector3(virusStartPositions[i] * bottomMultiplier, virusBottom, virusZ), Time.deltaTime * virusSpeed);
						// Sprite follows height. Above y 0 it is sprite 0, then index floor(|y /
						// -6| × 6), so y = -3 gives 3, and the last sprite once that index reaches
						// 6.
						if (!(viruses[i].transform.position.y <= 0f))
						{
							((SpriteRenderer)viruses[i].GetComponent(typeof(SpriteRenderer))).sprite = virusSprites[0];
						}
						else if (!(Mathf.Floor(Mathf.Abs(viruses[i].transform.position.y / virusBottom) * 6f) >= 6f))
						{
							((SpriteRenderer)viruses[i].GetComponent(typeof(SpriteRenderer))).sprite = virusSprites[(int)Mathf.Floor(Mathf.Abs(viruses[i].transform.position.y / virusBottom) * 6f)];
						}
						else
						{
							((SpriteRenderer)viruses[i].GetComponent(typeof(SpriteRenderer))).sprite = virusSprites[virusSprites.Length - 1];
						}
					}
					else
					{
						// At the bottom, being within 0.5 of virusBottom and within 2.5 of the
						// player in x is a hit. The virus keeps falling at three times virusSpeed
						// until y -20, where it is destroyed.
						if (!(Mathf.Abs(viruses[i].transform.position.y - virusBottom) >= 0.5000000f) && !(Mathf.Abs(viruses[i].transform.position.x - player.transform.position.x) >= distanceFromPlayer))
						{
							dead = true;
							StartCoroutine_Auto(Finish());
						}
						Vector3 position = viruses[i].transform.position;
						position.y = viruses[i].transform.position.y - Time.deltaTime * virusSpeed * 3f;
						viruses[i].transform.position = position;
					}
				}
				else
				{
					UnityEngine.Object.Destroy(viruses[i]);
				}
			}
			i++;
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
		if (Finger.GetExists(importantFinger) && !Master.paused)
		{
			// A touch moves the target only if it is within 3 of the player in x and inside ±9 on
			// both axes, so the player can only be dragged from near where it stands.
			if (!(Mathf.Abs(Finger.GetPosition(importantFinger).x - player.transform.position.x) >= 3f) && !(Mathf.Abs(Finger.GetPosition(importantFinger).x) >= 9f) && !(Mathf.Abs(Finger.GetPosition(importantFinger).y) >= 9f))
			{
				target = Finger.GetPosition(importantFinger).x;
			}
		}
		else if (!Finger.GetExists(importantFinger))
		{
			importantFinger = -1;
		}
		// The walk animation faces right (flipped 1) or left (-1) when the target is more than 0.1
		// away, and the player stands otherwise.
		if (!(target <= player.transform.position.x) && !(Mathf.Abs(target - player.transform.position.x) <= 0.1000000f))
		{
			((PlayerManager)player.GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingBack;
			((AnimationManager)player.transform.GetComponent(typeof(AnimationManager))).flipped = 1;
		}
		else if (!(target >= player.transform.position.x) && !(Mathf.Abs(target - player.transform.position.x) <= 0.1000000f))
		{
			((PlayerManager)player.GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingBack;
			((AnimationManager)player.transform.GetComponent(typeof(AnimationManager))).flipped = -1;
		}
		else
		{
			((PlayerManager)player.GetComponent(typeof(PlayerManager))).currentState = PlayerState.StandingBack;
		}
		// The player jumps straight to target, clamped to ±6.
		if (!(target <= 0f))
		{
			Vector3 position2 = player.transform.position;
			position2.x = Mathf.Min(target, playerLimit);
			player.transform.position = position2;
		}
		else
		{
			Vector3 position3 = player.transform.position;
			position3.x = Mathf.Max(target, -playerLimit);
			player.transform.position = position3;
		}
		// After a hit, the player sinks at five times virusSpeed per second.
		if (dead)
		{
			Vector3 position4 = player.transform.position;
			position4.y = player.transform.position.y - Time.deltaTime * virusSpeed * 5f;
			player.transform.position = position4;
		}
	}

	/// <summary>
	/// Each spawn waits the current virusWaitTime, so spawning speeds up as Update raises speed.
	/// The tiny z step per index gives each sprite its own depth.
	/// </summary>
	public virtual IEnumerator Play()
	{
		while (currentVirus < viruses.Length - 1)
		{
			yield return new WaitForSeconds(virusWaitTime);
			currentVirus++;
			virusStartPositions[currentVirus] = UnityEngine.Random.Range(0f - topLimit, topLimit);
			viruses[currentVirus] = (GameObject)UnityEngine.Object.Instantiate(virusPrefab, new Vector3(virusStartPositions[currentVirus], virusTop, virusZ + 1e-05f * (float)currentVirus), Quaternion.identity);
			viruses[currentVirus].transform.parent = transform;
			viruses[currentVirus].transform.localScale = new Vector3(1f, 1f, 1f);
			viruses[currentVirus].AddComponent(typeof(SpriteRenderer));
			((SpriteRenderer)viruses[currentVirus].GetComponent(typeof(SpriteRenderer))).sprite = null;
			((ParticleSystem)viruses[currentVirus].GetComponentInChildren(typeof(ParticleSystem))).emissionRate = 0f;
		}
	}

	/// <summary>
	/// The finished check makes repeated hits report the score only once.
	/// </summary>
	public virtual IEnumerator Finish()
	{
		if (!finished)
		{
			finished = true;
			yield return new WaitForSeconds(0.3500000f);
			((ArcadeManager)GameObject.FindGameObjectWithTag("ArcadeManager").GetComponent(typeof(ArcadeManager))).FinishGame(score);
		}
	}
}
