/*
 * Runs the title screen: it spawns a head-bobbing player, may show a theater notification, and
 * then either plays the first-time intro or goes straight to the menu. The PlayerPrefs key
 * "TutorialFinished" picks the path, and Intro sets it once the opening text has finished and the
 * cutscene audio reaches 22.35 s or stops playing. Regular sets the static currentState to Home
 * and starts four coroutines that run side by side: music, random flats drifting across, the
 * fly-in panel dropping and rising, and a per-frame layout pass. That layout pass eases the
 * screen, return button and colour panels toward positions chosen by currentState, which
 * IntroManager also reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class TitleManager : MonoBehaviour
{
	[NonSerialized]
	public static TitleStatus currentState;

	[NonSerialized]
	public static bool playingOpening;

	[NonSerialized]
	public static bool started;

	public AudioClip[] intros;

	public AudioClip titleMusic;

	[HideInInspector]
	public GameObject loadedText;

	public GameObject openingText;

	public GameObject colors1;

	public GameObject colors2;

	public GameObject returnButton;

	public Sprite[] flyIns1Sprites;

	public Sprite[] flyIns2Sprites;

	public GameObject flyIn;

	public GameObject flyIn1;

	public GameObject flyIn2;

	[HideInInspector]
	public float flyInTop;

	[HideInInspector]
	public float flyInBottom;

	public GameObject playerPrefab;

	[HideInInspector]
	public GameObject player;

	public Transform playerParent;

	public SpriteRenderer startSign;

	public GameObject[] flats;

	[HideInInspector]
	public GameObject currentFlat;

	/// <summary>
	/// flyInTop is the hidden resting height of the fly-in panel and flyInBottom its shown height,
	/// both in local y.
	/// </summary>
	public TitleManager()
	{
		flyInTop = 22f;
		flyInBottom = 11.85f;
	}

	public virtual void Awake()
	{
		// The player spawns far below view at y -30, scaled 2.5, with a fixed speed of 1.4 and the
		// special head-bob state.
		player = (GameObject)Instantiate(playerPrefab);
		player.transform.position = new Vector3(-2f, -30f, -2.865f);
		player.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
		player.transform.parent = playerParent;
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).speedOverride = true;
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).thisSpeed = 1.4f;
		((PlayerManager)player.GetComponent(typeof(PlayerManager))).currentState = PlayerState.SpecialHeadBob;
		player.transform.name = "Player";
	}

	public virtual void Start()
	{
		started = false;
		// The fly-in panel starts hidden at flyInTop so FlyInMovement can drop it in later.
		Vector3 localPosition = flyIn.transform.localPosition;
		localPosition.y = flyInTop;
		flyIn.transform.localPosition = localPosition;
		StartCoroutine(StartScreen());
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && currentState == TitleStatus.Home)
		{
			Application.Quit();
		}
	}

	public virtual IEnumerator StartScreen()
	{
		if (Master.allowShow)
		{
			// The 1 s wait is skipped only on the first load; clearing initialLoad makes later
			// visits wait.
			if (!Master.initialLoad)
			{
				yield return new WaitForSeconds(1f);
			}
			Master.initialLoad = false;
			StartCoroutine(((Master)Camera.main.GetComponent(typeof(Master))).LaunchNotification("The show is on! You should head to the theater!", NotificationType.notEnoughCoins));
		}
		// The rest of the screen holds until the notification has finished.
		while (Master.notifying)
		{
			yield return null;
		}
		// A nonzero tutorial flag skips the intro, hides the start sign and goes directly to the
		// menu.
		if (PlayerPrefs.GetInt("TutorialFinished") != 0)
		{
			started = true;
			Color color = startSign.color;
			color.a = 0;
			startSign.color = color;
			Regular();
			yield break;
		}
		currentState = TitleStatus.Intro;
		while (true)
		{
			bool allowThisTime = false;
			// Any of the first five touch indices counts, as does holding the space key.
			for (int i = 0; i < 5; i++)
			{
				if (Finger.GetExists(i))
				{
					allowThisTime = true;
				}
			}
			if (allowThisTime || Input.GetKey("space"))
			{
				break;
			}
			yield return null;
		}
		StartCoroutine(Intro());
	}

	public virtual IEnumerator Intro()
	{
		started = true;
		AudioManager.Loop(false);
		loadedText = (GameObject)Instantiate(openingText);
		Vector3 position = loadedText.transform.position;
		position.z = loadedText.transform.position.z + 10f;
		loadedText.transform.position = position;
		while (!((TextManager)loadedText.GetComponent(typeof(TextManager))).finished)
		{
			yield return null;
		}
		// Stops waiting either when playback reaches 22.35 s or when the audio is no longer
		// playing.
		while (!(AudioManager.GetLocation() >= 22.35f) && AudioManager.GetPlaying())
		{
			yield return null;
		}
		PlayerPrefs.SetInt("TutorialFinished", 1);
		Regular();
	}

	public virtual void Regular()
	{
		StartCoroutine(PlaySong());
		currentState = TitleStatus.Home;
		StartCoroutine(FlatMovement());
		StartCoroutine(FlyInMovement());
		StartCoroutine(RegularUpdate());
	}

	public virtual IEnumerator RegularUpdate()
	{
		while (true)
		{
			// Used as a lerp factor: at 60 fps it is about 0.083, so each element closes roughly
			// 8% of its remaining distance per frame.
			float speed = Time.deltaTime * 5f;
			switch (currentState)
			{
			case TitleStatus.Home:
			{
				AudioManager.humCharacter = Person.None;
				// Assigning the Vector2 back to the position sets z to 0.
				base.transform.position = Vector2.Lerp(base.transform.position, new Vector2(0f, 0f), speed);
				Vector3 position = returnButton.transform.position;
				// A button y of 22 hides the return button; the customize states lower it to
				// 14.08.
				position.y = Mathf.Lerp(returnButton.transform.position.y, 22f, speed);
				returnButton.transform.position = position;
				colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0f, -20f), speed);
				colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(22f, -1f), speed);
				break;
			}
			case TitleStatus.CustomizeNoColor:
			{
				AudioManager.humCharacter = Person.Peter;
				base.transform.position = Vector2.Lerp(base.transform.position, new Vector2(0f, 29f), speed);
				Vector3 position = returnButton.transform.position;
				position.y = Mathf.Lerp(returnButton.transform.position.y, 14.08f, speed);
				returnButton.transform.position = position;
				colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0f, -20f), speed);
				colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(22f, -1f), speed);
				break;
			}
			case TitleStatus.Options:
			{
				AudioManager.humCharacter = Person.None;
				base.transform.position = Vector2.Lerp(base.transform.position, new Vector2(-30f, 0f), speed);
				Vector3 position = returnButton.transform.position;
				position.y = Mathf.Lerp(returnButton.transform.position.y, 22f, speed);
				returnButton.transform.position = position;
				colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0f, -20f), speed);
				colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(22f, -1f), speed);
				break;
			}
			case TitleStatus.CustomizeColor:
				AudioManager.humCharacter = Person.Peter;
				base.transform.position = Vector2.Lerp(base.transform.position, new Vector2(0f, 29f), speed);
				Vector3 buttonPosition = returnButton.transform.position;
				buttonPosition.y = Mathf.Lerp(returnButton.transform.position.y, 14.08f, speed);
				returnButton.transform.position = buttonPosition;
				// Only this state slides the two colour panels in, to (0, -14.15) and (12.4, -1);
				// every other state parks them at (0, -20) and (22, -1).
				colors1.transform.position = Vector2.Lerp(colors1.transform.position, new Vector2(0f, -14.15f), speed);
				colors2.transform.position = Vector2.Lerp(colors2.transform.position, new Vector2(12.4f, -1f), speed);
				break;
			}
			yield return null;
		}
	}

	public virtual IEnumerator FlatMovement()
	{
		float go = 0f;
		while (flats.Length != 0)
		{
			// No new flat is spawned while the colour customizer is open.
			while (currentFlat == null && currentState != TitleStatus.CustomizeColor)
			{
				// Integer Range(0, 2) yields 0 or 1, and 0 is turned into -1, giving the travel
				// direction.
				go = UnityEngine.Random.Range(0, 2);
				if (go == 0f)
				{
					go = -1f;
				}
				yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 8f));
				// With go = 1 the flat spawns 16.7 units left of this object and drifts right;
				// with go = -1 it spawns on the right and drifts left. Its height is 4.15 below
				// this object, plus 0.08 times an integer from -3 to 5.
				currentFlat = (GameObject)Instantiate(flats[UnityEngine.Random.Range(0, flats.Length)], new Vector3(base.transform.localPosition.x + -16.7f * go, base.transform.localPosition.y - 4.15f + 0.08f * (float)UnityEngine.Random.Range(-3, 6), 5.2f), Quaternion.identity);
				currentFlat.transform.parent = base.transform;
				yield return null;
			}
			while (currentFlat != null)
			{
				Vector3 position = currentFlat.transform.position;
				position.x = currentFlat.transform.position.x + Time.deltaTime * 4f * go;
				currentFlat.transform.position = position;
				// Leaving the ±16.7 band destroys the flat, and the destroyed object then compares
				// as null, which ends this loop and allows the next spawn.
				if (currentFlat.transform.localPosition.x > base.transform.localPosition.x + 16.7f || !(currentFlat.transform.localPosition.x >= base.transform.localPosition.x - 16.7f))
				{
					Destroy(currentFlat);
				}
				yield return null;
			}
			yield return null;
		}
		yield return null;
	}

	public virtual IEnumerator FlyInMovement()
	{
		// The first drop waits until the music has played 2.2 s.
		while (AudioManager.GetLocation() < 2.2f)
		{
			yield return null;
		}
		while (true)
		{
			// One index selects from both sprite arrays, so their entries are paired and
			// flyIns2Sprites needs at least as many entries as flyIns1Sprites.
			int num = UnityEngine.Random.Range(0, flyIns1Sprites.Length);
			((SpriteRenderer)flyIn1.GetComponent(typeof(SpriteRenderer))).sprite = flyIns1Sprites[num];
			((SpriteRenderer)flyIn2.GetComponent(typeof(SpriteRenderer))).sprite = flyIns2Sprites[num];
			while (flyIn.transform.localPosition.y != flyInBottom)
			{
				Vector3 localPosition = flyIn.transform.localPosition;
				localPosition.y = Mathf.MoveTowards(flyIn.transform.localPosition.y, flyInBottom, Time.deltaTime * 20f);
				flyIn.transform.localPosition = localPosition;
				yield return null;
			}
			StartCoroutine(Shake(flyIn, 10, new Vector3(0.1f, 0.1f, 0f)));
			// Integer Range(8, 13) keeps the panel down for 8 to 12 seconds.
			yield return new WaitForSeconds((float)UnityEngine.Random.Range(8, 13));
			// The climb back goes in 1-unit steps, each eased by MoveTowards plus Lerp, then
			// covers the last part under one unit at 5 per second. With the defaults, 22 - 11.85 =
			// 10.15 gives ten steps and a final 0.15.
			float stepSize = 1f;
			while (flyIn.transform.localPosition.y != flyInTop)
			{
				if (Mathf.Abs(flyIn.transform.localPosition.y - flyInTop) > stepSize)
				{
					float target = flyIn.transform.localPosition.y + stepSize;
					while (flyIn.transform.localPosition.y != target)
					{
						Vector3 localPosition3 = flyIn.transform.localPosition;
						localPosition3.y = Mathf.MoveTowards(flyIn.transform.localPosition.y, target, Time.deltaTime * 1f);
						flyIn.transform.localPosition = localPosition3;
						Vector3 localPosition4 = flyIn.transform.localPosition;
						localPosition4.y = Mathf.Lerp(flyIn.transform.localPosition.y, target, Time.deltaTime * 2f);
						flyIn.transform.localPosition = localPosition4;
						yield return null;
					}
				}
				else
				{
					Vector3 localPosition2 = flyIn.transform.localPosition;
					localPosition2.y = Mathf.MoveTowards(flyIn.transform.localPosition.y, flyInTop, Time.deltaTime * 5f);
					flyIn.transform.localPosition = localPosition2;
				}
				yield return null;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// The offset flips and shrinks by 0.85 each pass, with a 0.004 s wait and an extra frame
	/// between passes. At the end x and y return to their start while the current z is kept.
	/// </summary>
	public virtual IEnumerator Shake(GameObject @object, int numberShakes, Vector3 distance)
	{
		int count = 0;
		Vector3 origin = @object.transform.localPosition;
		@object.transform.localPosition = origin + distance;
		while (count < numberShakes)
		{
			distance *= -0.85f;
			@object.transform.localPosition = origin + distance;
			yield return new WaitForSeconds(0.004f);
			count++;
			yield return null;
		}
		@object.transform.localPosition = new Vector3(origin.x, origin.y, @object.transform.localPosition.z);
		yield return null;
	}

	public virtual IEnumerator PlaySong()
	{
		// A Museum value of 1 picks a random intro clip; otherwise the first clip always plays.
		if (PlayerPrefs.GetInt("Museum") == 1)
		{
			AudioManager.PlayCutscene(intros[UnityEngine.Random.Range(0, intros.Length)]);
		}
		else
		{
			AudioManager.PlayCutscene(intros[0]);
		}
		// The looping title music takes over once the intro clip passes 3.15 s.
		while (!(AudioManager.GetLocation() >= 3.15f))
		{
			yield return null;
		}
		AudioManager.Loop(true);
		AudioManager.PlaySong(titleMusic);
		yield return null;
	}

	public virtual void Main()
	{
	}
}
