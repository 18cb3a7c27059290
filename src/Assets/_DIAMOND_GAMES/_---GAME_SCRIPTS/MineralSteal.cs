/*
 * Runs a short minigame in which a robot steps rightward through fixed stops toward a diamond
 * while lasers fire in turn: reaching the diamond wins, and a laser hit or the timer running out
 * loses. Start derives the timing from the speed setting, records the stops and launches the Play
 * and ColorChange coroutines. Update advances the robot while a finger is held inside the play
 * area. Play starts LaserFire for each laser in order, and every ending path goes through Finish,
 * whose finished flag lets only the first call report a result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MineralSteal : MonoBehaviour
{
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
	public object darknessObject;

	public GameObject failBack;

	public bool failBackMove;

	public Color darknessAmount;

	public GameObject diamond;

	public GameObject robot;

	public GameObject[] lasers;

	public Sprite[] laserSprites;

	public Sprite gotDiamondSprite;

	public SpriteRenderer robotNot;

	[HideInInspector]
	public float leftRobotLimit;

	[HideInInspector]
	public float rightRobotLimit;

	[HideInInspector]
	public float killDistance;

	[HideInInspector]
	public float grabDiamondDistance;

	[HideInInspector]
	public int[] order1;

	[HideInInspector]
	public int[] order2;

	[HideInInspector]
	public int[] order3;

	/// <summary>
	/// Indices into lasers, chosen by difficulty in Start; Play walks it with a counter that wraps
	/// at lasers.Length, so it needs at least that many entries.
	/// </summary>
	[HideInInspector]
	public int[] thisOrder;

	[HideInInspector]
	public float laserSpeed;

	/// <summary>
	/// Index of the finger steering the robot; -1 means none, which makes Update search for one.
	/// </summary>
	[HideInInspector]
	public int importantFinger;

	[HideInInspector]
	public float fingerDistance;

	/// <summary>
	/// Stops the robot moves through: its start x, the x of the first three lasers, then
	/// rightRobotLimit; goal indexes this array.
	/// </summary>
	[HideInInspector]
	public float[] positions;

	[HideInInspector]
	public int goal;

	public AudioClip diamondSound;

	public virtual void Start()
	{
		failBackMove = false;
		failBack.transform.position = new Vector3(failBack.transform.position.x, 12f, failBack.transform.position.z);
		positions = new float[5];
		goal = 0;
		killDistance = 1f;
		grabDiamondDistance = 2.5f;
		fingerDistance = 6f;
		leftRobotLimit = -5.5f;
		rightRobotLimit = 2.96f;
		order1 = new int[4]
		{
			0,
			1,
			2,
			3
		};
		order2 = new int[4]
		{
			0,
			1,
			2,
			3
		};
		order3 = new int[4]
		{
			0,
			2,
			1,
			3
		};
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
		if (difficulty == 1)
		{
			thisOrder = order1;
		}
		else if (difficulty == 2)
		{
			thisOrder = order2;
		}
		else
		{
			thisOrder = order3;
		}
		int i = 0;
		while (true)
		{
			if (i >= lasers.Length)
			{
				break;
			}
			((SpriteRenderer)lasers[i].GetComponent(typeof(SpriteRenderer))).sprite = laserSprites[0];
			i++;
		}
		// Laser timing shrinks as speed grows: speed 1 gives 0.3 s and a 7.2 s round, speed 2
		// gives 0.2 s and 4.8 s.
		laserSpeed = 0.1f + 0.2f / (float)speed;
		length = laserSpeed * 24f;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		// Reads lasers[0] to lasers[2], so at least three lasers must be assigned.
		positions[0] = robot.transform.position.x;
		positions[1] = lasers[0].transform.position.x;
		positions[2] = lasers[1].transform.position.x;
		positions[3] = lasers[2].transform.position.x;
		positions[4] = rightRobotLimit;
		StartCoroutine(ColorChange());
		StartCoroutine(Play());
	}

	public virtual void Update()
	{
		if (failBackMove)
		{
			// After a laser hit, slides the fail backdrop from y 12 (set in Start) down to y 0 at
			// 10 units per second.
			failBack.transform.position = new Vector3(failBack.transform.position.x, Mathf.MoveTowards(failBack.transform.position.y, 0f, Time.deltaTime * 10f), failBack.transform.position.z);
		}
		timer -= Time.deltaTime;
		if (timer < 0f)
		{
			// Runs every frame once time is up; Finish's guard keeps all but the first call from
			// reporting.
			StartCoroutine(Finish(false));
		}
		if (importantFinger == -1)
		{
			int i = 0;
			while (true)
			{
				if (i >= Finger.identity.Length)
				{
					break;
				}
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
				i++;
			}
		}
		if (Finger.GetExists(importantFinger) && !Master.paused)
		{
			if (Mathf.Abs(Finger.GetPosition(importantFinger).x) < 9.5f && Mathf.Abs(Finger.GetPosition(importantFinger).y) < 9.5f)
			{
				// Moves goal one stop on once the robot is within 0.1 of the current stop, capped
				// at the last index; releasing the finger stops this, leaving the robot at its
				// current stop.
				if (robot.transform.position.x >= positions[goal] - 0.1f)
				{
					goal = (int)Mathf.MoveTowards((float)goal, (float)(positions.Length - 1), 1f);
				}
				Color color = robotNot.color;
				color.a = 1f;
				robotNot.color = color;
			}
			else
			{
				Color color = robotNot.color;
				color.a = 0f;
				robotNot.color = color;
			}
		}
		else if (!Finger.GetExists(importantFinger))
		{
			Color color = robotNot.color;
			color.a = 0f;
			robotNot.color = color;
			importantFinger = -1;
		}
		if (!finished)
		{
			// Robot speed is 3 + 2 × speed units per second, so 5 at speed 1.
			robot.transform.position = new Vector3(Mathf.MoveTowards(robot.transform.position.x, positions[goal], Time.deltaTime * (float)(3 + speed * 2)), robot.transform.position.y, robot.transform.position.z);
		}
		// Within 2.5 units the diamond is attached to the robot; the sound and win report happen
		// only before the game has finished.
		if (Mathf.Abs(robot.transform.position.x - diamond.transform.position.x) < grabDiamondDistance)
		{
			diamond.transform.parent = robot.transform;
			if (!finished)
			{
				AudioManager.PlaySound(diamondSound);
				StartCoroutine(Finish(true));
				((SpriteRenderer)diamond.GetComponent(typeof(SpriteRenderer))).sprite = gotDiamondSprite;
			}
		}
	}

	public virtual IEnumerator Play()
	{
		int laserMarker = 0;
		while (true)
		{
			if (!finished)
			{
				// Shots are spaced laserSpeed × 1.7 apart, e.g. 0.51 s at speed 1.
				yield return new WaitForSeconds(laserSpeed * 1.7f);
				StartCoroutine(LaserFire((SpriteRenderer)lasers[thisOrder[laserMarker]].GetComponent(typeof(SpriteRenderer))));
				laserMarker++;
				if (laserMarker >= lasers.Length)
				{
					laserMarker = 0;
				}
				yield return null;
				continue;
			}
			break;
		}
		yield return null;
	}

	public virtual IEnumerator LaserFire(SpriteRenderer laser)
	{
		// Sprites 1 and 2 are a warning lasting laserSpeed in all; sprite 3 is the live beam,
		// which fails the robot if it comes within killDistance during the next laserSpeed
		// seconds.
		laser.sprite = laserSprites[1];
		yield return new WaitForSeconds(laserSpeed / 2f);
		laser.sprite = laserSprites[2];
		yield return new WaitForSeconds(laserSpeed / 2f);
		laser.sprite = laserSprites[3];
		float tempCounter = laserSpeed;
		if (!finished)
		{
			while (tempCounter > 0f)
			{
				tempCounter -= Time.deltaTime;
				if (Mathf.Abs(robot.transform.position.x - laser.transform.position.x) < killDistance && !finished)
				{
					((ParticleSystem)robot.GetComponent(typeof(ParticleSystem))).emissionRate = 200;
					failBackMove = true;
					StartCoroutine(Finish(false));
				}
				yield return null;
			}
		}
		laser.sprite = laserSprites[0];
	}

	public virtual IEnumerator Finish(bool completionStatus)
	{
		// Set on every call, even when the game has already finished.
		UITimer.soundsOn = !completionStatus;
		if (!finished)
		{
			finished = true;
			if (completionStatus)
			{
				// Waits 0.5 s after a win or 0.8 s after a loss before reporting to whichever
				// controller matches the scene.
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				yield return new WaitForSeconds(0.8f);
			}
			if (Application.loadedLevelName == "MicroTester")
			{
				((MicroTester)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).GameComplete(completionStatus);
			}
			else
			{
				((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).GameComplete(completionStatus);
			}
			GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(1f, 1f, 1f, 1f), SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual IEnumerator ColorChange()
	{
		// Waits until half a second of the round has passed, then darkens the background; Finish
		// later resets it to white.
		while (timer > length - 0.5f)
		{
			yield return null;
		}
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", darknessAmount, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
