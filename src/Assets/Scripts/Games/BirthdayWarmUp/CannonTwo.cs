/*
 * Runs a three-lane dodge minigame: each frame, finger positions choose where each lane's
 * character stands (left, center or right), and Update slides the characters toward the matching x
 * targets. Play fires volleys through Choice, which picks a cannon per lane. Each fire coroutine
 * checks, once its peanut reaches the character's height, whether that lane's playerLocation
 * matches the cannon's slot. A match calls Finish with failure; running out of timer calls it with
 * success. The shared finished flag makes only the first outcome count.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CannonTwo : MonoBehaviour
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

	/// <summary>
	/// Indexed by finger number and sized to five in Start, so Update assumes Finger.identity has
	/// no more than five entries.
	/// </summary>
	[HideInInspector]
	public bool[] clicked;

	public GameObject[] cannon1;

	public GameObject[] cannon2;

	public GameObject[] cannon3;

	public GameObject playerPrefab;

	public GameObject[] characters;

	public GameObject peanut;

	public Sprite cannonStep1;

	public Sprite cannonStep2;

	public Sprite cannonStep3;

	/// <summary>
	/// Per lane: 0 is left, 1 is center, 2 is right. Cannon N hits a lane whose value is N-1 when
	/// its peanut arrives.
	/// </summary>
	[HideInInspector]
	public int[] playerLocation;

	[HideInInspector]
	public float[] target;

	/// <summary>
	/// Last cannon chosen for each lane, or -1 before the first pick, so the first Choice accepts
	/// any roll.
	/// </summary>
	[HideInInspector]
	public int[] previous;

	/// <summary>
	/// These three arrays are indexed by lane and give the x positions that CharMove copies into
	/// target.
	/// </summary>
	public float[] leftLimit;

	public float[] center;

	public float[] rightLimit;

	public AudioClip peanutShot;

	public virtual void Start()
	{
		target = new float[3];
		previous = new int[3];
		playerLocation = new int[3];
		clicked = new bool[5];
		importantFinger = -1;
		clicked = new bool[5];
		playerLocation[0] = 1;
		playerLocation[1] = 1;
		playerLocation[2] = 1;
		previous[0] = -1;
		previous[1] = -1;
		previous[2] = -1;
		target[0] = 1f;
		target[1] = 1f;
		target[2] = 1f;
		// Only the middle character is spawned here; characters[0] and characters[2] must already
		// be set, because Update and the fire coroutines index all three.
		characters[1] = Object.Instantiate(playerPrefab, new Vector3(0, 0.4f, 0), Quaternion.identity);
		characters[1].transform.parent = transform;
		characters[1].transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		Vector3 vector = characters[1].transform.localPosition;
		vector.z = -0.1f;
		characters[1].transform.localPosition = vector;
		if (Application.loadedLevelName == "MicroTester")
		{
			// The int cast drops any fraction, so a multiplier of 1.5 gives speed 1.
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else
		{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		// With speed 1 and difficulty 1 this is 10 - 1 + 2 = 11 seconds. Every wait in Play and in
		// the fire coroutines is a fraction of this value.
		length = 10 - 1 * speed + 2 * difficulty;
		// Difficulty 3 gets half a second more on the clock than length, matching its denser
		// six-volley schedule.
		if (difficulty == 3)
		{
			UITimer.currentTarget = length + 0.5f;
			timer = length + 0.5f;
		}
		else
		{
			UITimer.currentTarget = length;
			timer = length;
		}
		UITimer.counter = 0;
		if (colorChange)
		{
			StartCoroutine(ColorChange());
		}
		StartCoroutine(Play());
		StartCoroutine(CharMove(0));
		StartCoroutine(CharMove(1));
		StartCoroutine(CharMove(2));
	}

	public virtual void Update()
	{
		timer -= Time.deltaTime;
		// The timer expiring counts as a win. The finished check keeps this from starting Finish
		// again on every later frame.
		if (!(timer >= 0f) && !finished)
		{
			StartCoroutine(Finish(true, 0f));
		}
		int finger = 0;
		while (finger < Finger.identity.Length)
		{
			if (!Master.paused && Finger.GetExists(finger) && Finger.GetInGame(finger) && !clicked[finger] && !finished)
			{
				// Here x below -3.22 is lane 0, above 3.22 is lane 2, and the rest is the center
				// lane. Inside each lane, thresholds pick the slot; for example, x = -6 in lane 0
				// is neither below -7.44 nor above -5.44, so it is center (1). A later finger in
				// the same lane overwrites an earlier one this frame.
				if (!(Finger.GetPosition(finger).x >= -3.22f))
				{
					if (!(Finger.GetPosition(finger).x >= -7.44f))
					{
						playerLocation[0] = 0;
					}
					else if (!(Finger.GetPosition(finger).x <= -5.44f))
					{
						playerLocation[0] = 2;
					}
					else
					{
						playerLocation[0] = 1;
					}
				}
				else if (!(Finger.GetPosition(finger).x <= 3.22f))
				{
					if (!(Finger.GetPosition(finger).x >= 5.44f))
					{
						playerLocation[2] = 0;
					}
					else if (!(Finger.GetPosition(finger).x <= 7.44f))
					{
						playerLocation[2] = 2;
					}
					else
					{
						playerLocation[2] = 1;
					}
				}
				else if (!(Finger.GetPosition(finger).x >= -1f))
				{
					playerLocation[1] = 0;
				}
				else if (!(Finger.GetPosition(finger).x <= 1f))
				{
					playerLocation[1] = 2;
				}
				else
				{
					playerLocation[1] = 1;
				}
			}
			else if (!Finger.GetExists(finger) || !Finger.GetInGame(finger))
			{
				// A finger that leaves the screen or game has its clicked flag cleared.
				clicked[finger] = false;
			}
			finger++;
		}
		int i = 0;
		while (i < 3)
		{
			Vector3 vector = characters[i].transform.position;
			// Mathf.Lerp clamps t to 1. At speed 2 and 60 fps, t is about 0.33, so each frame
			// covers a third of the remaining gap; at speed 0 the characters never move.
			vector.x = Mathf.Lerp(characters[i].transform.position.x, target[i], Time.deltaTime * speed * 10f);
			characters[i].transform.position = vector;
			i++;
		}
	}

	public virtual IEnumerator CharMove(int which)
	{
		while (true)
		{
			// Runs forever, one frame at a time. A location outside 0–2 leaves the previous target
			// in place.
			if (playerLocation[which] == 0)
			{
				target[which] = leftLimit[which];
			}
			else if (playerLocation[which] == 1)
			{
				target[which] = center[which];
			}
			else if (playerLocation[which] == 2)
			{
				target[which] = rightLimit[which];
			}
			yield return null;
		}
	}

	public virtual IEnumerator Play()
	{
		// Below difficulty 3 there are three volleys, at 0.1, 0.4 and 0.7 of length (1.1, 4.4 and
		// 7.7 s for length 11). Difficulty 3 fires six volleys, spaced 0.15 of length apart
		// starting at 0.1.
		if (difficulty < 3)
		{
			yield return new WaitForSeconds(length * 0.1f);
			Choice(0);
			Choice(1);
			Choice(2);
			yield return new WaitForSeconds(length * 0.3f);
			Choice(0);
			Choice(1);
			Choice(2);
			yield return new WaitForSeconds(length * 0.3f);
			Choice(0);
			Choice(1);
			Choice(2);
			yield break;
		}
		yield return new WaitForSeconds(length * 0.1f);
		Choice(0);
		Choice(1);
		Choice(2);
		yield return new WaitForSeconds(length * 0.15f);
		Choice(0);
		Choice(1);
		Choice(2);
		yield return new WaitForSeconds(length * 0.15f);
		Choice(0);
		Choice(1);
		Choice(2);
		yield return new WaitForSeconds(length * 0.15f);
		Choice(0);
		Choice(1);
		Choice(2);
		yield return new WaitForSeconds(length * 0.15f);
		Choice(0);
		Choice(1);
		Choice(2);
		yield return new WaitForSeconds(length * 0.15f);
		Choice(0);
		Choice(1);
		Choice(2);
	}

	public virtual void Choice(int which)
	{
		int tries = 0;
		int cannon = Random.Range(1, 4);
		// Rerolls until the pick differs from this lane's previous one. So a lane never gets the
		// same cannon twice in a row.
		for (; cannon == previous[which] && tries < 10; cannon = Random.Range(1, 4))
		{
		}
		previous[which] = cannon;
		if (cannon == 1)
		{
			StartCoroutine(fireCannon1(which));
		}
		else if (cannon == 2)
		{
			StartCoroutine(fireCannon2(which));
		}
		else if (cannon == 3)
		{
			StartCoroutine(fireCannon3(which));
		}
		// Difficulty 2 fires a second cannon in the same lane. It rerolls up to ten times to
		// differ from the first, leaving one safe slot unless all ten rolls repeat the first
		// cannon.
		if (difficulty == 2)
		{
			int firstCannon = cannon;
			tries = 0;
			for (; cannon == firstCannon && tries < 10; cannon = Random.Range(1, 4), tries++)
			{
			}
			if (cannon == 1)
			{
				StartCoroutine(fireCannon1(which));
			}
			else if (cannon == 2)
			{
				StartCoroutine(fireCannon2(which));
			}
			else if (cannon == 3)
			{
				StartCoroutine(fireCannon3(which));
			}
		}
	}

	public virtual IEnumerator fireCannon1(int which)
	{
		GameObject newNut = null;
		// The wind-up is two steps of 0.1 of length each, with shakes and sprite swaps. The peanut
		// spawns 1.8 units below the cannon, and the sprite resets.
		cannon1[which].SendMessage("ShakeSmall", length * 0.1f, SendMessageOptions.DontRequireReceiver);
		cannon1[which].GetComponent<SpriteRenderer>().sprite = cannonStep2;
		yield return new WaitForSeconds(length * 0.1f);
		cannon1[which].SendMessage("ShakeMedium", length * 0.05f, SendMessageOptions.DontRequireReceiver);
		cannon1[which].GetComponent<SpriteRenderer>().sprite = cannonStep3;
		yield return new WaitForSeconds(length * 0.1f);
		newNut = Object.Instantiate(peanut, cannon1[which].transform.position - new Vector3(0, 1.8f, 0), Quaternion.identity);
		newNut.transform.parent = transform;
		cannon1[which].GetComponent<SpriteRenderer>().sprite = cannonStep1;
		AudioManager.PlaySound(peanutShot, 0.9f, Random.Range(0.5f, 0.8f));
		// Polled each frame until the peanut is at or below the character's height. The hit test
		// then uses the lane's current playerLocation, not the character's drawn x.
		while (newNut.transform.position.y > characters[which].transform.position.y)
		{
			yield return null;
		}
		Debug.Log("Cannon 1 Player " + which + " location: " + playerLocation[which]);
		if (playerLocation[which] != 0)
		{
			yield break;
		}
		// On a hit, the character drops 15 units per second indefinitely while Finish reports
		// failure after 0.2 s. The other two cannons use 5 units per second.
		StartCoroutine(Finish(false, 0.2f));
		while (true)
		{
			Vector3 vector = characters[which].transform.position;
			vector.y = characters[which].transform.position.y - Time.deltaTime * 15f;
			characters[which].transform.position = vector;
			yield return null;
		}
	}

	public virtual IEnumerator fireCannon2(int which)
	{
		GameObject newNut = null;
		cannon2[which].SendMessage("ShakeSmall", length * 0.1f, SendMessageOptions.DontRequireReceiver);
		cannon2[which].GetComponent<SpriteRenderer>().sprite = cannonStep2;
		yield return new WaitForSeconds(length * 0.1f);
		cannon2[which].SendMessage("ShakeMedium", length * 0.05f, SendMessageOptions.DontRequireReceiver);
		cannon2[which].GetComponent<SpriteRenderer>().sprite = cannonStep3;
		yield return new WaitForSeconds(length * 0.1f);
		newNut = Object.Instantiate(peanut, cannon2[which].transform.position - new Vector3(0, 1.8f, 0), Quaternion.identity);
		newNut.transform.parent = transform;
		cannon2[which].GetComponent<SpriteRenderer>().sprite = cannonStep1;
		AudioManager.PlaySound(peanutShot, 0.9f, Random.Range(0.5f, 0.8f));
		while (newNut.transform.position.y > characters[which].transform.position.y)
		{
			yield return null;
		}
		Debug.Log("Cannon 2 Player " + which + " location: " + playerLocation[which]);
		if (playerLocation[which] != 1)
		{
			yield break;
		}
		StartCoroutine(Finish(false, 0.2f));
		while (true)
		{
			Vector3 vector = characters[which].transform.position;
			vector.y = characters[which].transform.position.y - Time.deltaTime * 5f;
			characters[which].transform.position = vector;
			yield return null;
		}
	}

	public virtual IEnumerator fireCannon3(int which)
	{
		GameObject newNut = null;
		cannon3[which].SendMessage("ShakeSmall", length * 0.1f, SendMessageOptions.DontRequireReceiver);
		cannon3[which].GetComponent<SpriteRenderer>().sprite = cannonStep2;
		yield return new WaitForSeconds(length * 0.1f);
		cannon3[which].SendMessage("ShakeMedium", length * 0.05f, SendMessageOptions.DontRequireReceiver);
		cannon3[which].GetComponent<SpriteRenderer>().sprite = cannonStep3;
		yield return new WaitForSeconds(length * 0.1f);
		newNut = Object.Instantiate(peanut, cannon3[which].transform.position - new Vector3(0, 1.8f, 0), Quaternion.identity);
		newNut.transform.parent = transform;
		cannon3[which].GetComponent<SpriteRenderer>().sprite = cannonStep1;
		AudioManager.PlaySound(peanutShot, 0.9f, Random.Range(0.5f, 0.8f));
		while (newNut.transform.position.y > characters[which].transform.position.y)
		{
			yield return null;
		}
		Debug.Log("Cannon 3 Player " + which + " location: " + playerLocation[which]);
		if (playerLocation[which] != 2)
		{
			yield break;
		}
		StartCoroutine(Finish(false, 0.2f));
		while (true)
		{
			Vector3 vector = characters[which].transform.position;
			vector.y = characters[which].transform.position.y - Time.deltaTime * 5f;
			characters[which].transform.position = vector;
			yield return null;
		}
	}

	public virtual IEnumerator Finish(bool completionStatus, float waitTime)
	{
		// Setting finished before the wait makes later calls, such as a second hit or timer expiry
		// during the 0.2 s delay, do nothing.
		if (!finished)
		{
			finished = true;
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if (colorChange)
			{
				// Sends a fully transparent color through ChangeBackgroundColor on finish.
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0f, 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual IEnumerator ColorChange()
	{
		// Waits until the timer has dropped half a second below length. That is 0.5 s after Start,
		// or 1 s at difficulty 3, where the timer begins at length + 0.5.
		while (timer > length - 0.5f)
		{
			yield return null;
		}
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
