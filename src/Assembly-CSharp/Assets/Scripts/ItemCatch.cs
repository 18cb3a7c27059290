/*
 * Runs a timed minigame in which the player drags a crate along the bottom to catch objects
 * falling from above. Start derives the round length from speed and starts Deployment, which
 * spawns objects at intervals into objectsOnScreen and grows objectsOnScreenTarget alongside it.
 * Update follows one finger to set the crate's target x, moves each object by its caught flag, and
 * tilts and places the crate. Surviving until the timer runs out wins; an uncaught object reaching
 * y -10 loses. Finish clears the objects and reports once.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ItemCatch : MonoBehaviour
{
	public GameObject fallingObject;

	public GameObject crate;

	public AudioClip catchSound;

	public GameObject[] objectsOnScreen;

	/// <summary>
	/// Caught flag for the object at the same index in objectsOnScreen.
	/// </summary>
	public bool[] objectsOnScreenTarget;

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

	/// <summary>
	/// Target crate x taken from the finger, clamped to ±7 every frame.
	/// </summary>
	[HideInInspector]
	public float newPosition;

	[HideInInspector]
	public ButtonSquare button;

	[HideInInspector]
	public int importantFinger;

	[HideInInspector]
	public bool clicked;

	/// <summary>
	/// Short hold after a noticeable crate move before the tilt eases back upright.
	/// </summary>
	[HideInInspector]
	public float moveTimer;

	public ItemCatch()
	{
	}

	public virtual void Start()
	{
		moveTimer = 0f;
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
		finished = false;
		// Integer division: speed 1 gives 3 + 5 = 8 seconds, speed 2 gives 5, speeds 3 to 5 give
		// 4, and speed 6 or more gives 3.
		length = 3 + 5 / speed;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		timer = length;
		newPosition = 0f;
		button = (ButtonSquare)GetComponent(typeof(ButtonSquare));
		StartCoroutine(Deployment());
	}

	public virtual void Update()
	{
		if (importantFinger == -1)
		{
			clicked = false;
			for (int i = 0; i < Finger.identity.Length; i = 1 + i)
			{
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}
		if (Finger.GetExists(importantFinger) && Finger.GetInGame(importantFinger) && !Master.paused)
		{
			// The crate only follows a finger within 5 units of it, so touches elsewhere leave the
			// target unchanged.
			if (!(Vector2.Distance(Finger.GetPosition(importantFinger), crate.transform.position) >= 5f))
			{
				newPosition = Finger.GetPosition(importantFinger).x;
			}
			clicked = true;
		}
		else if (!Finger.GetExists(importantFinger))
		{
			importantFinger = -1;
		}
		timer -= Time.deltaTime;
		// Surviving until the timer drops below zero wins the round.
		if (!(timer >= 0f) && !finished)
		{
			Finish(true);
		}
		for (int j = 0; j < objectsOnScreen.Length; j = 1 + j)
		{
			if (objectsOnScreen[j] == null)
			{
				continue;
			}
			// Every object is re-parented under this object each frame.
			objectsOnScreen[j].transform.parent = transform;
			if (!(objectsOnScreen[j].transform.position.y > -10f) && !finished)
			{
				Finish(false);
			}
			else if (!(objectsOnScreen[j].transform.position.y >= -2.5f) && !(objectsOnScreen[j].transform.position.y <= -4f) && !objectsOnScreenTarget[j] && !(Mathf.Abs(objectsOnScreen[j].transform.position.x - crate.transform.position.x) >= 4f))
			{
				// An object is caught while between y -4 and -2.5 and within 4 units of the crate
				// horizontally. The flag limits the particle burst to one per object.
				objectsOnScreenTarget[j] = true;
				objectsOnScreen[j].GetComponent<ParticleSystem>().Emit(15);
			}
			if (!objectsOnScreenTarget[j])
			{
				Vector3 position = objectsOnScreen[j].transform.position;
				// Uncaught objects fall at 5 units per second plus 5 per speed step, so 10 at
				// speed 1.
				position.y -= Time.deltaTime * (5f + (float)speed * 5f);
				objectsOnScreen[j].transform.position = position;
			}
			else
			{
				// Caught objects home on the crate at 10 units per second.
				objectsOnScreen[j].transform.position = Vector3.MoveTowards(objectsOnScreen[j].transform.position, new Vector3(crate.transform.position.x, crate.transform.position.y, objectsOnScreen[j].transform.position.z), Time.deltaTime * 10f);
				// Zero alpha marks an object whose catch sound already played, so the sound plays
				// once and the sprite hides.
				if (((SpriteRenderer)objectsOnScreen[j].GetComponent(typeof(SpriteRenderer))).color.a != 0)
				{
					Color color = ((SpriteRenderer)objectsOnScreen[j].GetComponent(typeof(SpriteRenderer))).color;
					color.a = 0;
					((SpriteRenderer)objectsOnScreen[j].GetComponent(typeof(SpriteRenderer))).color = color;
					AudioManager.PlaySound(catchSound, 0.17f, UnityEngine.Random.Range(0.5f, 0.7f));
				}
			}
		}
		if (!(newPosition <= 7f))
		{
			newPosition = 7f;
		}
		if (!(newPosition >= -7f))
		{
			newPosition = -7f;
		}
		// The crate jumps straight to newPosition below, so this measures this frame's jump per
		// second. Above 0.2 the crate tilts toward its travel, -10 degrees moving right and 10
		// moving left, and the 0.05-second hold restarts.
		if (!(Mathf.Abs(newPosition - crate.transform.position.x) / Time.deltaTime <= 0.2f))
		{
			moveTimer = 0.05f;
			if (!(newPosition <= crate.transform.position.x))
			{
				crate.transform.rotation = Quaternion.Lerp(crate.transform.rotation, Quaternion.Euler(0f, 0f, -10f), Time.deltaTime * 7f);
			}
			else
			{
				crate.transform.rotation = Quaternion.Lerp(crate.transform.rotation, Quaternion.Euler(0f, 0f, 10f), Time.deltaTime * 7f);
			}
		}
		else
		{
			moveTimer -= Time.deltaTime;
			// Once still longer than the hold, the crate eases back upright at a faster rate.
			if (!(moveTimer >= 0f))
			{
				crate.transform.rotation = Quaternion.Lerp(crate.transform.rotation, Quaternion.Euler(0f, 0f, 0f), Time.deltaTime * 30f);
			}
		}
		Vector3 cratePosition = crate.transform.position;
		cratePosition.x = newPosition;
		crate.transform.position = cratePosition;
	}

	public virtual IEnumerator Deployment()
	{
		// Spawning stops once a second or less remains.
		while (timer > 1f)
		{
			// At length 8 and difficulty 1, a new object comes every 8 / 5 = 1.6 seconds.
			yield return new WaitForSeconds(length / (float)(5 * difficulty));
			if (!(length <= 0.4f) && !finished)
			{
				objectsOnScreen = AddObject(objectsOnScreen, (GameObject)UnityEngine.Object.Instantiate(fallingObject, new Vector3(UnityEngine.Random.Range(-8.5f, 8.5f), 10f, 4.8f), Quaternion.identity));
			}
			// The flag array grows even when no object was spawned.
			objectsOnScreenTarget = AddBoolean(objectsOnScreenTarget, false);
		}
		yield return null;
	}

	/// <summary>
	/// Returns a new array one longer with addition at the end; callers must keep the returned
	/// array.
	/// </summary>
	public virtual GameObject[] AddObject(GameObject[] original, GameObject addition)
	{
		GameObject[] array = new GameObject[original.Length + 1];
		for (int i = 0; i < original.Length; i = 1 + i)
		{
			array[i] = original[i];
		}
		array[array.Length - 1] = addition;
		return array;
	}

	public virtual bool[] AddBoolean(bool[] original, bool addition)
	{
		bool[] array = new bool[original.Length + 1];
		for (int i = 0; i < original.Length; i = 1 + i)
		{
			array[i] = original[i];
		}
		array[array.Length - 1] = addition;
		return array;
	}

	public virtual void Finish(bool completionStatus)
	{
		// Spawned objects are destroyed before reporting, so nothing keeps falling after the
		// result.
		for (int i = 0; i < objectsOnScreen.Length; i = 1 + i)
		{
			UnityEngine.Object.Destroy(objectsOnScreen[i]);
		}
		if (!completionStatus)
		{
			SendTutorial();
		}
		if (Application.loadedLevelName == "MicroTester")
		{
			((MicroTester)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).GameComplete(completionStatus);
		}
		else
		{
			((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).GameComplete(completionStatus);
		}
		// finished latches so Update and Deployment stop acting on the round.
		finished = true;
	}

	public virtual void SendTutorial()
	{
		// Same saved failure count and hint rule as BoxFill, keyed by this object's name.
		if (PlayerPrefs.HasKey(RuntimeServices.op_Addition("TutorialFor:", transform.name)))
		{
			PlayerPrefs.SetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name), PlayerPrefs.GetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name)) + 1);
		}
		else
		{
			PlayerPrefs.SetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name), 1);
		}
		if (PlayerPrefs.GetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name)) > 1 && Application.loadedLevelName == "MicroGameLauncher" && PlayerPrefs.GetInt(RuntimeServices.op_Addition(Master.currentWorld.basic.worldNameVar, "BeatEndPlayed")) == 0 && !Master.hardMode)
		{
			((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).TurnOnNotification("Drag the box under the falling vases!");
			PlayerPrefs.SetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name), -1);
		}
	}

	public virtual void Main()
	{
	}
}
