/*
 * Runs an arcade menu that lays out one cabinet per game plus a main screen on a horizontal
 * carousel, lets the player scroll through them, and drives a game from launch to its results
 * screen. Start builds the displays and faces arrays, FindPositions gives each display a wrapped
 * slot offset from the centre, and Update slides every display towards its slot and animates scale
 * and face colour from the static currentState. StartGame, FinishGame and Results are run in that
 * order for one play, moving the state from Playing to Results and back to Selecting.
 * LaunchNotification pauses input by switching the state to Notification until Master finishes its
 * own notification.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Extensions=UnityScript.Lang.Extensions;

[Serializable]
public class ArcadeManager : MonoBehaviour
{
	/// <summary>
	/// Instantiated once in Start into the last slot of displays.
	/// </summary>
	public GameObject mainScreen;

	public GameObject cabinetPrefab;

	public GameObject buttons;

	public GameObject resultsScreen;

	/// <summary>
	/// Horizontal spacing between neighbouring slots, in world units; Update multiplies it by a
	/// slot offset to get a target x.
	/// </summary>
	[HideInInspector]
	public float distance;

	[HideInInspector]
	public float speed;

	/// <summary>
	/// Static, so the state is shared by every instance and readable without a reference to this
	/// component.
	/// </summary>
	[NonSerialized]
	public static ArcadeState currentState;

	[HideInInspector]
	public ArcadeGame[] games;

	[HideInInspector]
	public Master master;

	[HideInInspector]
	public int currentSelection;

	[HideInInspector]
	public GameObject currentNotification;

	[HideInInspector]
	public GameObject currentGame;

	[HideInInspector]
	public GameObject currentResults;

	[HideInInspector]
	public bool left;

	[HideInInspector]
	public GameObject[] displays;

	/// <summary>
	/// Signed slot offset of each display from the centre, where 0 is the selected one;
	/// FindPositions fills it.
	/// </summary>
	[HideInInspector]
	public int[] displayPosition;

	/// <summary>
	/// Face renderer of each cabinet; the last slot, the main screen, is left null.
	/// </summary>
	[HideInInspector]
	public SpriteRenderer[] faces;

	[HideInInspector]
	public Vector3 normalScale;

	[HideInInspector]
	public Vector3 doubleScale;

	public AudioClip frontMusic;

	public AudioClip gameMusic;

	public AudioClip startGameSound;

	public AudioClip shutDownSound;

	public AudioClip[] helloSounds;

	public AudioClip[] goodbyeSounds;

	public AudioClip[] gameStartGeneralSounds;

	[HideInInspector]
	public AudioClip[] currentGameSounds;

	/// <summary>
	/// Static results of the last play and selection, set by FinishGame and Scroll.
	/// </summary>
	[NonSerialized]
	public static float lastScore;

	[NonSerialized]
	public static string lastGameVariable;

	[NonSerialized]
	public static string unlockGameVariable;

	[NonSerialized]
	public static string lastGameDisplayName;

	public virtual void Start()
	{
		left = false;
		currentSelection = 0;
		master = (Master)Camera.main.GetComponent(typeof(Master));
		games = master.arcadeGames;
		distance = 23f;
		speed = 10f;
		normalScale = new Vector3(14.06f, 14.06f, 1f);
		doubleScale = new Vector3(28.12f, 28.12f, 1f);
		// Arrays hold one entry per game plus one extra final slot for the main screen, so index
		// games.length always means the main screen.
		displays = new GameObject[Extensions.get_length(games) + 1];
		displayPosition = new int[Extensions.get_length(games) + 1];
		faces = new SpriteRenderer[Extensions.get_length(games) + 1];
		displays[Extensions.get_length(games)] = (GameObject)Instantiate(mainScreen);
		int i = 0;
		// The main screen is pushed 10 units back in z and each cabinet 1 unit back.
		Vector3 position = displays[Extensions.get_length(games)].transform.position;
		position.z = displays[Extensions.get_length(games)].transform.position.z + 10f;
		displays[Extensions.get_length(games)].transform.position = position;
		for (i = 0; i < Extensions.get_length(displays) - 1; i++)
		{
			displays[i] = (GameObject)Instantiate(cabinetPrefab);
			Vector3 cabinetPosition = displays[i].transform.position;
			cabinetPosition.z = displays[i].transform.position.z + 1f;
			displays[i].transform.position = cabinetPosition;
			int j = 0;
			Component[] componentsInChildren = displays[i].GetComponentsInChildren(typeof(SpriteRenderer));
			for (int length = componentsInChildren.Length; j < length; j++)
			{
				// Only a child renderer named Face gets the game's cabinet sprite and is recorded
				// in faces.
				if (((SpriteRenderer)componentsInChildren[j]).transform.name == "Face")
				{
					((SpriteRenderer)componentsInChildren[j]).sprite = games[i].cabinet;
					faces[i] = (SpriteRenderer)componentsInChildren[j];
				}
			}
		}
		// Selection starts on the main screen, so it is centred before the first Scroll.
		currentSelection = Extensions.get_length(games);
		FindPositions();
		currentState = ArcadeState.Selecting;
		int soundIndex = UnityEngine.Random.Range(0, Extensions.get_length(helloSounds));
		AudioManager.PlaySound(helloSounds[soundIndex], 1f);
		AudioManager.PlaySong(frontMusic, 0.5f);
		// The greeting's length is stored in TalkButton.talkWait; StartGame plays a spoken cue
		// only while it is negative.
		TalkButton.talkWait = helloSounds[soundIndex].length;
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			((AudioSource)GetComponent(typeof(AudioSource))).enabled = false;
		}
	}

	public virtual void Update()
	{
		int num = 0;
		for (; num < Extensions.get_length(displays); num++)
		{
			// A display farther than distance times half the slot count from its target has
			// wrapped round and is snapped there instead of sliding across. With 5 slots and
			// distance 23 the limit is 46, so a jump from +2 to -2, 92 units, snaps.
			if (!(Mathf.Abs(displays[num].transform.position.x - distance * (float)displayPosition[num]) <= distance * (float)(displayPosition.Length / 2)))
			{
				float num2 = distance * (float)displayPosition[num];
				Vector3 position = displays[num].transform.position;
				position.x = num2;
				displays[num].transform.position = position;
			}
			// MoveTowards gives a steady 10 units per second, then Lerp adds an easing step in the
			// same frame.
			float x = Mathf.MoveTowards(displays[num].transform.position.x, distance * (float)displayPosition[num], Time.deltaTime * speed);
			Vector3 position2 = displays[num].transform.position;
			position2.x = x;
			displays[num].transform.position = position2;
			float x2 = Mathf.Lerp(displays[num].transform.position.x, distance * (float)displayPosition[num], Time.deltaTime * speed);
			Vector3 position3 = displays[num].transform.position;
			position3.x = x2;
			displays[num].transform.position = position3;
		}
		// Only the selected display grows to double scale and darkens while playing; Notification
		// has no case, so scale and colour hold.
		switch (currentState)
		{
		case ArcadeState.Selecting:
			num = 0;
			for (; num < Extensions.get_length(displays) - 1; num++)
			{
				displays[num].transform.localScale = Vector3.MoveTowards(displays[num].transform.localScale, normalScale, Time.deltaTime * 50f);
				faces[num].color = Color.Lerp(faces[num].color, Color.white, Time.deltaTime * 4f);
			}
			break;
		case ArcadeState.Playing:
			displays[currentSelection].transform.localScale = Vector3.MoveTowards(displays[currentSelection].transform.localScale, doubleScale, Time.deltaTime * 50f);
			faces[currentSelection].color = Color.Lerp(faces[currentSelection].color, Color.black, Time.deltaTime * 4f);
			break;
		case ArcadeState.Results:
			displays[currentSelection].transform.localScale = Vector3.MoveTowards(displays[currentSelection].transform.localScale, normalScale, Time.deltaTime * 50f);
			faces[currentSelection].color = Color.Lerp(faces[currentSelection].color, Color.white, Time.deltaTime * 4f);
			break;
		case ArcadeState.Leaving:
			if (!left)
			{
				left = true;
				AudioManager.PlayCutscene(goodbyeSounds[UnityEngine.Random.Range(0, Extensions.get_length(goodbyeSounds))]);
			}
			break;
		}
		if (Input.GetKeyDown("left"))
		{
			Scroll(-1);
		}
		if (Input.GetKeyDown("right"))
		{
			Scroll(1);
		}
	}

	/// <summary>
	/// The parameter is a step of -1 or 1, not the field of the same name.
	/// </summary>
	public virtual void Scroll(int distance)
	{
		if (currentState == ArcadeState.Selecting)
		{
			currentSelection += distance;
			// Selection wraps at both ends across all slots, main screen included.
			if (currentSelection >= Extensions.get_length(displays))
			{
				currentSelection = 0;
			}
			else if (currentSelection < 0)
			{
				currentSelection = Extensions.get_length(displays) - 1;
			}
			// On the main screen the static game names keep the previously selected game's values.
			if (currentSelection < Extensions.get_length(displays) - 1)
			{
				lastGameVariable = games[currentSelection].androidKey;
				unlockGameVariable = games[currentSelection].name;
				lastGameDisplayName = games[currentSelection].displayName;
			}
			bool flag = false;
			if (currentSelection == Extensions.get_length(games))
			{
				flag = true;
			}
			int num = 0;
			Component[] componentsInChildren = buttons.GetComponentsInChildren(typeof(ArcadeButton));
			for (int length = componentsInChildren.Length; num < length; num++)
			{
				bool locked = false;
				// On the main screen every button is switched with false and the first game's
				// costs and text.
				if (flag)
				{
					((ArcadeButton)componentsInChildren[num]).Switch(false, games[0].paidUnlockCost > 0, games[0].paidUnlockCost, games[0].playCost, false, games[0].unlockText);
					continue;
				}
				// A stored value of 1 under Arcade plus the game name is passed to Switch as the
				// locked argument.
				if (PlayerPrefs.GetInt(RuntimeServices.op_Addition("Arcade", games[currentSelection].name)) == 1)
				{
					locked = true;
				}
				((ArcadeButton)componentsInChildren[num]).Switch(true, games[currentSelection].paidUnlockCost > 0, games[currentSelection].paidUnlockCost, games[currentSelection].playCost, locked, games[currentSelection].unlockText);
			}
			FindPositions();
		}
	}

	public virtual void FindPositions()
	{
		ArcadeObject arcadeObject = default(ArcadeObject);
		for (int i = 0; i < Extensions.get_length(displays); i++)
		{
			if ((ArcadeObject)displays[i].GetComponent(typeof(ArcadeObject)) != null)
			{
				arcadeObject = (ArcadeObject)displays[i].GetComponent(typeof(ArcadeObject));
			}
			// Offset is index minus selection, wrapped into about -n/2..n/2. With 5 slots and
			// selection 4, index 0 gives -4, plus 5 is 1, and index 2 stays -2.
			displayPosition[i] = i - currentSelection;
			// Integer division runs before Ceil, so Ceil has nothing to round.
			if (displayPosition[i] > Mathf.Ceil((float)(displayPosition.Length / 2)))
			{
				displayPosition[i] -= displayPosition.Length;
			}
			else if (displayPosition[i] < -Mathf.Ceil((float)(displayPosition.Length / 2)))
			{
				displayPosition[i] += displayPosition.Length;
			}
			if ((ArcadeObject)displays[i].GetComponent(typeof(ArcadeObject)) != null)
			{
				if (displayPosition[i] == 0)
				{
					arcadeObject.centered = true;
				}
				else
				{
					arcadeObject.centered = false;
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator StartGame()
	{
		currentState = ArcadeState.Playing;
		// Only when talkWait is negative, and then 70% of the time, a start line is spoken: a
		// game-specific cue 20% of the time if the game has any, otherwise a general one.
		if (TalkButton.talkWait < 0 && !(UnityEngine.Random.value <= 0.3f))
		{
			if (!(UnityEngine.Random.value <= 0.8f) && Extensions.get_length(games[currentSelection].audioCues) > 0)
			{
				AudioManager.PlaySound(games[currentSelection].audioCues[UnityEngine.Random.Range(0, Extensions.get_length(games[currentSelection].audioCues))]);
			}
			else
			{
				AudioManager.PlaySound(gameStartGeneralSounds[UnityEngine.Random.Range(0, Extensions.get_length(gameStartGeneralSounds))]);
			}
			yield return new WaitForSeconds(2.2f);
		}
		else
		{
			yield return new WaitForSeconds(1f);
		}
		// After the first wait, the game spawns 1.4 seconds later: start sound, 0.5 s, music
		// stops, 0.9 s, game music.
		AudioManager.PlaySound(startGameSound);
		yield return new WaitForSeconds(0.5f);
		AudioManager.StopSong();
		yield return new WaitForSeconds(0.9f);
		AudioManager.PlaySong(gameMusic);
		currentGame = (GameObject)Instantiate(games[currentSelection].game);
	}

	public virtual void FinishGame(float score)
	{
		AudioManager.StopSong();
		AudioManager.PlaySound(shutDownSound);
		// Destroys the running game before the score is stored and the results coroutine starts.
		UnityEngine.Object.Destroy(currentGame);
		lastScore = score;
		StartCoroutine_Auto(Results());
	}

	public virtual System.Collections.IEnumerator Results()
	{
		currentResults = (GameObject)Instantiate(resultsScreen);
		yield return new WaitForSeconds(0.6f);
		AudioManager.PlaySong(frontMusic, 0.5f);
		// Polls every frame until the results screen is destroyed, since a destroyed Unity object
		// compares equal to null.
		while (currentResults != null)
		{
			yield return null;
		}
		currentState = ArcadeState.Selecting;
	}

	public virtual System.Collections.IEnumerator LaunchNotification(string notificationText, NotificationType type)
	{
		ArcadeState oldState = default(ArcadeState);
		oldState = currentState;
		// Leaving Selecting makes Scroll ignore input until the saved state is restored.
		currentState = ArcadeState.Notification;
		StartCoroutine_Auto(((Master)Camera.main.GetComponent(typeof(Master))).LaunchNotification(notificationText, type));
		while (Master.notifying)
		{
			yield return null;
		}
		currentState = oldState;
	}
}
