/*
 * Runs a timed drag-and-drop minigame: Start spawns goal pairs of crystal and target highlight at
 * random spots, and Update lets each tracked finger grab the nearest crystal and scores a match
 * once a crystal comes within distanceAllowed of its own highlight. Only the first currentNumber +
 * 3 pairs are placed on screen, and SuccessAdd raises currentNumber as soon as a match is made,
 * which brings the next pair into play. The game ends through Finish, either when timer runs out
 * (a loss) or when currentNumber reaches goal (a win); after that, finger handling stops and later
 * Finish calls do nothing.
 */
using System;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;

[Serializable]
public class CrystalGaze : MonoBehaviour
{
	/// <summary>
	/// When set, Start launches ColorChange to tint the background, and Finish resets the
	/// background to transparent black.
	/// </summary>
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

	/// <summary>
	/// Total seconds allowed, fixed in Start; timer counts down from it and ColorChange compares
	/// against it.
	/// </summary>
	[HideInInspector]
	public float length;

	[HideInInspector]
	public float timer;

	[HideInInspector]
	public bool[] clicked;

	public GameObject[] highlightPrefabs;

	public GameObject[] crystalPrefabs;

	public Color[] colors;

	public GameObject glow;

	[HideInInspector]
	public float highlightXLimit;

	[HideInInspector]
	public float highlightYLimit;

	[HideInInspector]
	public float distanceAllowed;

	[HideInInspector]
	public float grabDistance;

	/// <summary>
	/// One slot per finger index, holding the index of the crystal that finger carries, or -1 when
	/// it carries none.
	/// </summary>
	[HideInInspector]
	public int[] attachedCrystals;

	[HideInInspector]
	public int goal;

	/// <summary>
	/// Count of matched crystals; it also sets how many pairs are active, because pairs with index
	/// below currentNumber + 3 are shown.
	/// </summary>
	[HideInInspector]
	public int currentNumber;

	[HideInInspector]
	public GameObject[] crystals;

	[HideInInspector]
	public GameObject[] highlights;

	[HideInInspector]
	public GameObject[] glows;

	[HideInInspector]
	public Vector3[] crystalPositions;

	[HideInInspector]
	public Vector3[] highlightPositions;

	/// <summary>
	/// Per-crystal phase in [0, 1] fed to the sine offset, so untouched crystals do not sit at
	/// identical offsets.
	/// </summary>
	[HideInInspector]
	public float[] delays;

	/// <summary>
	/// Set the first time a finger grabs a crystal and never cleared, so a released crystal stays
	/// where it was dropped instead of returning to its float spot.
	/// </summary>
	[HideInInspector]
	public bool[] touched;

	[HideInInspector]
	public bool[] success;

	public virtual void Start()
	{
		importantFinger = -1;
		clicked = new bool[5];
		clicked = new bool[5];
		highlightXLimit = 3.2f;
		highlightYLimit = 4.5f;
		distanceAllowed = 1.5f;
		grabDistance = 3;
		// Sized from clicked, so five finger slots exist; Update indexes this array by finger
		// number.
		attachedCrystals = new int[clicked.Length];
		for (int f = 0; f < attachedCrystals.Length; f++)
		{
			attachedCrystals[f] = -1;
		}
		currentNumber = 0;
		// The MicroTester scene takes speed and difficulty from MicroTester; every other scene
		// uses GameManager.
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
		// Example: difficulty 1 gives 5 + 3 = 8 crystals.
		goal = 5 + difficulty * 3;
		// The per-crystal time factor falls by 0.18 per speed step and bottoms out at 1.1. With
		// goal 8: speed 1 gives 8 × 1.82 = 14.56 s, and speed 5 or more gives 8 × 1.1 = 8.8 s.
		length = goal * (2 - Mathf.Min(0.9f, speed * 0.18f));
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		crystals = new GameObject[goal];
		highlights = new GameObject[goal];
		glows = new GameObject[goal];
		crystalPositions = new Vector3[goal];
		highlightPositions = new Vector3[goal];
		delays = new float[goal];
		touched = new bool[goal];
		success = new bool[goal];
		for (int i = 0; i < goal; i++)
		{
			// The same kind indexes crystalPrefabs, so a crystal always matches its highlight's
			// shape, and crystalPrefabs needs at least as many entries as highlightPrefabs.
			int kind = UnityEngine.Random.Range(0, highlightPrefabs.Length);
			crystals[i] = Instantiate(crystalPrefabs[kind]);
			highlights[i] = Instantiate(highlightPrefabs[kind]);
			glows[i] = Instantiate(glow);
			crystals[i].transform.parent = transform;
			highlights[i].transform.parent = transform;
			// The glow is parented to the highlight and starts fully transparent; SuccessAdd fades
			// it in and out when the pair is matched.
			glows[i].transform.parent = highlights[i].transform;
			glows[i].transform.localPosition = new Vector3(0, 0, 0.01f);
			glows[i].transform.localScale = new Vector3(1, 1, 1);
			Color glowColor = ((SpriteRenderer)glows[i].GetComponent(typeof(SpriteRenderer))).color;
			glowColor.a = 0;
			((SpriteRenderer)glows[i].GetComponent(typeof(SpriteRenderer))).color = glowColor;
			// Parks both objects far off screen. A pair only moves to its real spots once Update
			// counts it among the active pairs.
			crystals[i].transform.position = new Vector3(-100, 0, 0);
			highlights[i].transform.position = new Vector3(100, 0, 0);
			// The integer Range gives 4 to 7 on each axis, and the highlight gets 0 to 3.2 by 0 to
			// 4.5. After the sign flips below, crystals sit in an outer band and highlights near
			// the centre, in any quadrant.
			crystalPositions[i] = new Vector3(UnityEngine.Random.Range(4, 8), UnityEngine.Random.Range(4, 8), 0);
			highlightPositions[i] = new Vector3(UnityEngine.Random.Range(0, highlightXLimit), UnityEngine.Random.Range(0, highlightYLimit), 0);
			((SpriteRenderer)crystals[i].GetComponent(typeof(SpriteRenderer))).color = colors[i];
			((SpriteRenderer)highlights[i].GetComponent(typeof(SpriteRenderer))).color = colors[i];
			crystals[i].transform.localScale = new Vector3(1, 1, 1);
			highlights[i].transform.localScale = new Vector3(1, 1, 1);
			if (!(UnityEngine.Random.value >= 0.5f))
			{
				(crystalPositions[i].x) = (crystalPositions[i].x) * -1;
			}
			if (!(UnityEngine.Random.value >= 0.5f))
			{
				(crystalPositions[i].y) = (crystalPositions[i].y) * -1;
			}
			if (!(UnityEngine.Random.value >= 0.5f))
			{
				(highlightPositions[i].x) = (highlightPositions[i].x) * -1;
			}
			if (!(UnityEngine.Random.value >= 0.5f))
			{
				(highlightPositions[i].y) = (highlightPositions[i].y) * -1;
			}
			delays[i] = UnityEngine.Random.value;
			touched[i] = false;
			success[i] = false;
		}
		if (colorChange)
		{
			StartCoroutine(ColorChange());
		}
	}

	public virtual void Update()
	{
		timer -= Time.deltaTime;
		// Only the first expiry calls Finish, as a loss with no wait.
		if (!(timer >= 0) && !finished)
		{
			Finish(false, 0);
		}
		for (int i = 0; i < Finger.identity.Length; i++)
		{
			if (!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !finished)
			{
				int closest = -1;
				float closestDistance = 100;
				// An empty hand searches for the nearest unmatched crystal. If none is found,
				// closestDistance stays at 100, which fails the grabDistance test, so closest = -1
				// is never used as an index.
				if (attachedCrystals[i] == -1)
				{
					for (int j = 0; j < goal; j++)
					{
						if (!(Vector3.Distance(Finger.GetPosition(i), crystals[j].transform.position) >= closestDistance) && !success[j])
						{
							closest = j;
							closestDistance = Vector3.Distance(Finger.GetPosition(i), crystals[j].transform.position);
						}
					}
					if (!(closestDistance >= grabDistance))
					{
						touched[closest] = true;
						attachedCrystals[i] = closest;
					}
				}
				else
				{
					// A carried crystal follows the finger exactly each frame.
					crystals[attachedCrystals[i]].transform.position = Finger.GetPosition(i);
				}
			}
			else
			{
				// A missing or out-of-game finger, a pause or a finished game releases whatever
				// that finger held.
				attachedCrystals[i] = -1;
			}
		}
		for (int k = 0; k < goal; k++)
		{
			// This limits play to the first currentNumber + 3 pairs; later pairs stay parked off
			// screen until earlier ones are matched.
			if (k < currentNumber + 3 && !success[k])
			{
				highlights[k].transform.position = highlightPositions[k];
				if (!touched[k])
				{
					// Untouched crystals are held at their home spot plus a small sine offset, up
					// to 0.5 on x and 0.25 on y.
					Vector3 position = crystals[k].transform.position;
					position.x = crystalPositions[k].x + Mathf.Sin(Time.deltaTime + delays[k]) * 0.5f;
					crystals[k].transform.position = position;
					Vector3 position2 = crystals[k].transform.position;
					position2.y = crystalPositions[k].y + Mathf.Sin(Time.deltaTime + delays[k]) * 0.25f;
					crystals[k].transform.position = position2;
				}
				// Reaching within 1.5 units of its own highlight counts a match, whether the
				// crystal was carried there or was already close. The success flag makes it count
				// once.
				if (!(Vector3.Distance(crystals[k].transform.position, highlights[k].transform.position) >= distanceAllowed) && !success[k])
				{
					success[k] = true;
					StartCoroutine(SuccessAdd(k));
				}
			}
			// A matched crystal slides toward its highlight at 1 unit per second, while both
			// sprites fade out at 1 alpha per second.
			if (success[k])
			{
				crystals[k].transform.position = Vector3.MoveTowards(crystals[k].transform.position, highlights[k].transform.position, Time.deltaTime);
				Color highlightColor = ((SpriteRenderer)highlights[k].GetComponent(typeof(SpriteRenderer))).color;
				highlightColor.a = Mathf.MoveTowards(((SpriteRenderer)highlights[k].GetComponent(typeof(SpriteRenderer))).color.a, 0, Time.deltaTime);
				((SpriteRenderer)highlights[k].GetComponent(typeof(SpriteRenderer))).color = highlightColor;
				Color crystalColor = ((SpriteRenderer)crystals[k].GetComponent(typeof(SpriteRenderer))).color;
				crystalColor.a = Mathf.MoveTowards(((SpriteRenderer)crystals[k].GetComponent(typeof(SpriteRenderer))).color.a, 0, Time.deltaTime);
				((SpriteRenderer)crystals[k].GetComponent(typeof(SpriteRenderer))).color = crystalColor;
			}
			else
			{
				Color pulseColor = ((SpriteRenderer)highlights[k].GetComponent(typeof(SpriteRenderer))).color;
				// Unmatched highlights pulse between about 0.27 and 0.93 alpha.
				pulseColor.a = 0.6f + Mathf.Sin(Time.time) / 3;
				((SpriteRenderer)highlights[k].GetComponent(typeof(SpriteRenderer))).color = pulseColor;
			}
		}
		// Example: with goal 8, the eighth SuccessAdd makes currentNumber 8 and ends the game as a
		// win.
		if (currentNumber >= goal)
		{
			Finish(true, 0.3f);
		}
	}

	/// <summary>
	/// Plays the glow flash for one matched pair; Update starts it once per crystal.
	/// </summary>
	public virtual IEnumerator SuccessAdd(int number)
	{
		// Incremented before any fade, so the next pair becomes active on the very next frame.
		currentNumber++;
		// Mathf.MoveTowards lands exactly on its target, so these exact alpha comparisons end. At
		// 1.3 per second, each half of the flash takes about 0.77 s from 0.
		while (((SpriteRenderer)glows[number].GetComponent(typeof(SpriteRenderer))).color.a != 1)
		{
			Color color = ((SpriteRenderer)glows[number].GetComponent(typeof(SpriteRenderer))).color;
			color.a = Mathf.MoveTowards(((SpriteRenderer)glows[number].GetComponent(typeof(SpriteRenderer))).color.a, 1, Time.deltaTime * 1.3f);
			((SpriteRenderer)glows[number].GetComponent(typeof(SpriteRenderer))).color = color;
			yield return null;
		}
		while (((SpriteRenderer)glows[number].GetComponent(typeof(SpriteRenderer))).color.a != 0)
		{
			Color color2 = ((SpriteRenderer)glows[number].GetComponent(typeof(SpriteRenderer))).color;
			color2.a = Mathf.MoveTowards(((SpriteRenderer)glows[number].GetComponent(typeof(SpriteRenderer))).color.a, 0, Time.deltaTime * 1.3f);
			((SpriteRenderer)glows[number].GetComponent(typeof(SpriteRenderer))).color = color2;
			yield return null;
		}
	}

	public virtual void Finish(bool completionStatus, float waitTime)
	{
		// The finished flag makes only the first call report a result, so a win and a timeout
		// cannot both be sent.
		if (!finished)
		{
			finished = true;
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if (colorChange)
			{
				// Clears the tint that ColorChange applied.
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual IEnumerator ColorChange()
	{
		// Waits until half a second of the timer has passed, then tints the background once.
		while (timer > length - 0.5f)
		{
			yield return null;
		}
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
