/*
 * Runs one session of a world's microgame rotation. Start builds the covers and UI from
 * Master.currentWorld, then BeforeGames sets speed, difficulty and lives for the play mode and
 * launches the first game. Each round, LaunchLevel shows instructions and spawns either a random
 * microgame or the boss game; GameComplete records the outcome and starts BetweenGame, which
 * closes the covers, shows success or failure, and then either launches the next level or calls
 * GameOver. Static fields hold speed, difficulty, lives and the chosen game index, and the
 * quitting flag is rechecked after each wait so that Quit can cut a pending coroutine short.
 * GameOver saves scores and ending flags to PlayerPrefs, then replays, rolls the credits or
 * returns to world select.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class GameManager : MonoBehaviour
{
	public GameObject transition;

	public GameObject notification;

	public GameObject results;

	[HideInInspector]
	public GameObject currentResults;

	private GameObject curNotify;

	[HideInInspector]
	public bool notified;

	[HideInInspector]
	public string notificationText;

	[HideInInspector]
	public float timeBeforeSuccessNotification;

	[HideInInspector]
	public float timeBeforeSpeedChange;

	[HideInInspector]
	public float timeIfSpeedChange;

	[HideInInspector]
	public float timeBeforeLevelLoad;

	[HideInInspector]
	public string settings;

	[NonSerialized]
	public static float speed;

	[NonSerialized]
	public static int speedProgress;

	[NonSerialized]
	public static int difficultyProgress;

	[NonSerialized]
	public static int difficulty;

	[NonSerialized]
	public static int bossDifficulty;

	[NonSerialized]
	public static bool failure;

	[NonSerialized]
	public static GameObject currentGame;

	[NonSerialized]
	public static int lives;

	[NonSerialized]
	public static int gameNumber;

	[HideInInspector]
	public GameObject[] gameCovers;

	[HideInInspector]
	public GameObject UI;

	public GameObject instructions;

	public GameObject heartPrefab;

	[NonSerialized]
	public static string instructionText;

	[NonSerialized]
	public static Sprite instructionType;

	[HideInInspector]
	public GameObject loadedNotification;

	[HideInInspector]
	public GameObject[] currentGames;

	[HideInInspector]
	public GameObject bossGame;

	[HideInInspector]
	public GameObject currentlyLoaded;

	[HideInInspector]
	public int numberAvoid;

	[HideInInspector]
	public int[] previousGames;

	[NonSerialized]
	public static int gameToLoad;

	[HideInInspector]
	public bool shuffled;

	[HideInInspector]
	public int shuffleCount;

	[NonSerialized]
	public static bool movingBack;

	[HideInInspector]
	public bool quitting;

	[NonSerialized]
	public static bool replay;

	[HideInInspector]
	public bool tutorialize;

	[HideInInspector]
	public string tutorialText;

	[HideInInspector]
	public int difficultyChangeAmount;

	[HideInInspector]
	public int speedChangeAmount;

	[NonSerialized]
	public static string[] gameNames;

	[NonSerialized]
	public static bool[] firstTimeValues;

	[NonSerialized]
	public static bool pausable;

	[HideInInspector]
	public bool paused;

	public GameObject menu;

	[HideInInspector]
	public GameObject currentMenu;

	[HideInInspector]
	public Renderer fade;

	[HideInInspector]
	public GameObject loadedText;

	[NonSerialized]
	public static bool showCredits;

	
	public virtual void Start()
	{
		// Cleared on each scene start; only OpenNextWorlds sets it, when the Finale is beaten.
		showCredits = false;
		// LoadWorld must run first, because ChangeUIColor below tints the covers it creates.
		this.LoadWorld();
		this.currentGames = Master.currentWorld.basic.games;
		this.bossGame = Master.currentWorld.basic.bossGame;
		this.UI = UnityEngine.Object.Instantiate(Master.currentWorld.basic.UI);
		// Hard mode tints the UI and covers red; the cheat colours applied in CheckCheats
		// afterwards take precedence.
		if (Master.hardMode)
		{
			this.ChangeUIColor(new Color(1f, 0.4f, 0.4f, 1f), 0f, 1.3f);
		}
		this.CheckCheats();
		this.StartCoroutine(this.BeforeGames());
	}

	public virtual void Update()
	{
		// Copied every frame so that Master.paused always follows this component's pause state.
		Master.paused = this.paused;
	}

	public virtual IEnumerator BeforeGames()
	{
		this.shuffled = false;
		this.shuffleCount = 0;
		GameManager.speed = 2f;
		GameManager.lives = Master.lives;
		this.difficultyChangeAmount = 3;
		this.speedChangeAmount = 10;
		// The later checks overwrite earlier ones, so the priority is Easy cheat, then Super Hard
		// cheat, then hard mode, then whether the world has been beaten.
		if (PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "Beaten") == 0)
		{
			this.settings = "First Time";
		}
		else
		{
			this.settings = "Return Visit";
		}
		if (Master.hardMode)
		{
			this.settings = "Hard Mode";
		}
		if (PlayerPrefs.GetInt("CHEAT:SCHADENFREUDE") == 1)
		{
			this.settings = "Super Hard Mode";
		}
		if (PlayerPrefs.GetInt("CHEAT:EASYSTREET") == 1)
		{
			this.settings = "Easy Mode";
		}
		this.timeBeforeSuccessNotification = 0.45f;
		this.timeBeforeSpeedChange = 0.7f;
		this.timeIfSpeedChange = 1.5f;
		this.timeBeforeLevelLoad = 1f;
		GameManager.speedProgress = 0;
		GameManager.difficultyProgress = 0;
		GameManager.gameNumber = 0;
		this.notified = false;
		GameManager.movingBack = false;
		this.quitting = false;
		GameManager.replay = false;
		this.tutorialize = false;
		// Also runs on replay, so every field and static counter here is reset before a new run.
		this.BroadcastArray(this.gameCovers, "DisplayChange", "Clear");
		GameManager.gameNames = new string[this.currentGames.Length];
		GameManager.firstTimeValues = new bool[this.currentGames.Length];
		// gameNames and firstTimeValues are rebuilt to match currentGames, so their indices line
		// up with gameToLoad.
		for (int i = 0; i < this.currentGames.Length; i++)
		{
			GameManager.gameNames[i] = this.currentGames[i].transform.name;
			GameManager.firstTimeValues[i] = false;
		}
		string text = this.settings;
		// Presets, for example Return Visit: speed 2, difficulty 1, a speed-up every 10 wins and a
		// difficulty step every 3 wins.
		if (text == "First Time")
		{
			this.difficultyChangeAmount = 3;
			this.speedChangeAmount = 5;
			GameManager.speed = 1f;
			GameManager.difficulty = 1;
			GameManager.bossDifficulty = 0;
		}
		else if (text == "Return Visit")
		{
			this.difficultyChangeAmount = 3;
			this.speedChangeAmount = 10;
			GameManager.speed = 2f;
			GameManager.difficulty = 1;
			GameManager.bossDifficulty = 0;
		}
		else if (text == "Hard Mode")
		{
			this.difficultyChangeAmount = 5;
			this.speedChangeAmount = 10;
			GameManager.speed = 5f;
			GameManager.difficulty = 2;
			GameManager.bossDifficulty = 2;
		}
		else if (text == "Super Hard Mode")
		{
			this.difficultyChangeAmount = 1000;
			this.speedChangeAmount = 10;
			GameManager.speed = 7f;
			GameManager.difficulty = 3;
			GameManager.bossDifficulty = 3;
		}
		else if (text == "Easy Mode")
		{
			this.difficultyChangeAmount = 1000;
			this.speedChangeAmount = 1000;
			GameManager.speed = 1f;
			GameManager.difficulty = 1;
			GameManager.bossDifficulty = 0;
		}
		else
		{
			this.difficultyChangeAmount = 3;
			this.speedChangeAmount = 10;
			GameManager.speed = 2f;
			GameManager.difficulty = 1;
			GameManager.bossDifficulty = 0;
		}
		GameManager.pausable = false;
		this.paused = false;
		// Looked up here rather than in Start, so that Clicked, TutorialNotification and GameOver
		// all use the renderer found at the start of the latest run.
		this.fade = Camera.main.GetComponentInChildren<Renderer>();
		this.UI.BroadcastMessage("GameNumberChange", GameManager.gameNumber, SendMessageOptions.DontRequireReceiver);
		this.UI.BroadcastMessage("SpeedChange", Mathf.Floor(GameManager.speed), SendMessageOptions.DontRequireReceiver);
		this.UI.BroadcastMessage("LifeChange", GameManager.lives, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.55f);
		this.UI.BroadcastMessage("TimerPause", GameManager.gameNumber, SendMessageOptions.DontRequireReceiver);
		if (!Master.hardMode)
		{
			// PlayedOnce is only written by GameOver, so the first opening keeps playing until one
			// run has ended in this world.
			if (PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "PlayedOnce") == 0)
			{
				PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "FirstOpeningPlayed", 1);
				this.loadedText = Object.Instantiate(Master.currentWorld.text.firstOpening);
			}
			else
			{
				PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "RegularOpeningPlayed", 1);
				this.loadedText = Object.Instantiate(Master.currentWorld.text.regularOpening);
			}
			// Blocks the launch until the opening text object reports that it has finished.
			while (!this.loadedText.GetComponent<TextManager>().finished)
			{
				yield return null;
			}
		}
		this.UI.BroadcastMessage("GamesStart", GameManager.gameNumber, SendMessageOptions.DontRequireReceiver);
		this.PlayCurrentMusic();
		// Picks the first game before LaunchLevel, which reads gameToLoad for its instructions.
		this.GetRandomGame();
		yield return new WaitForSeconds(1f);
		GameManager.pausable = true;
		this.StartCoroutine(this.LaunchLevel(0f));
	}

	//game ended
	public virtual IEnumerator BetweenGame()
	{
		// Quit may be called during any of the waits in this coroutine, so quitting is checked
		// again after each yield.
		if (this.quitting)
		{
			yield break;
		}
		this.BroadcastArray(this.gameCovers, "DisplayChange", "Clear");
		// Closes the covers over the finished game while the result is shown; the pick for the
		// next round happens meanwhile.
		this.StartCoroutine(this.MoveBack());
		this.GetRandomGame();
		yield return new WaitForSeconds(this.timeBeforeSuccessNotification);
		if (this.quitting)
		{
			yield break;
		}
		this.UI.BroadcastMessage("GameNumberChange", GameManager.gameNumber, SendMessageOptions.DontRequireReceiver);
		this.UI.BroadcastMessage("TimerPause", GameManager.gameNumber, SendMessageOptions.DontRequireReceiver);
		if (GameManager.failure)
		{
			this.UI.BroadcastMessage("NotifySuccess", false, SendMessageOptions.DontRequireReceiver);
			this.UI.BroadcastMessage("NotifySuccess", false, SendMessageOptions.DontRequireReceiver);
			this.BroadcastArray(this.gameCovers, "DisplayChange", "Failure");
			AudioManager.PlaySound(Master.currentWorld.audio.failure, 0.5f);
			// Lives drop only here; GameComplete leaves gameNumber and both progress counters
			// unchanged on failure, so a lost game does not raise the score.
			GameManager.lives--;
			Object.Instantiate(this.heartPrefab);
			this.UI.BroadcastMessage("LifeChange", GameManager.lives, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Object.Instantiate(Master.currentWorld.basic.successObject, new Vector3(0f, 0f, -2.9f), Quaternion.identity);
			this.UI.BroadcastMessage("NotifySuccess", true, SendMessageOptions.DontRequireReceiver);
			this.BroadcastArray(this.gameCovers, "DisplayChange", "Success");
			AudioManager.PlaySound(Master.currentWorld.audio.success, 0.5f);
		}
		yield return new WaitForSeconds(this.timeBeforeSpeedChange);
		if (this.quitting)
		{
			yield break;
		}
		// Because && binds tighter than ||, running out of lives ends the run in any world, while
		// passing unlockLevels[1] on an unbeaten world ends it in every world except VRTraining.
		if (GameManager.lives <= 0 || (PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "Beaten") == 0 && GameManager.gameNumber > Master.unlockLevels[1]) && Master.currentWorld.basic.worldNameVar != "VRTraining")
		{
			this.StartCoroutine(this.GameOver());
		}
		else
		{
			this.StartCoroutine_Auto(this.LaunchLevel(0f));
		}
	}

	public virtual void Quit()
	{
		// Set before anything else so that coroutines already waiting stop at their next check,
		// and GameComplete ignores later results.
		this.quitting = true;
		this.StartCoroutine_Auto(this.MoveBack());
		// Zero lives also makes Clicked refuse to open the pause menu from here on.
		GameManager.lives = 0;
		this.BroadcastArray(this.gameCovers, "DisplayChange", "Clear");
		this.UI.BroadcastMessage("TimerPause", GameManager.gameNumber, SendMessageOptions.DontRequireReceiver);
		AudioManager.StopSong();
		this.StartCoroutine_Auto(this.GameOver());
	}
	
	public virtual void GameComplete(bool success)
	{
		// Ignored after Quit, so a game that finishes during the quit sequence cannot start
		// another round.
		if (this.quitting)
		{
			return;
		}
		if (success)
		{
			GameManager.failure = false;
			GameManager.speedProgress++;
			GameManager.difficultyProgress++;
			GameManager.gameNumber++;
			// Indexed by gameToLoad, so it must still hold the index of the game that was
			// launched.
			GameManager.firstTimeValues[GameManager.gameToLoad] = true;
		}
		else
		{
			GameManager.failure = true;
		}
		this.StartCoroutine(this.BetweenGame());
	}

	public virtual IEnumerator GameOver()
	{
		yield return new WaitForSeconds(0.5f);
		GameManager.pausable = false;
		// Written on every run end, which switches later sessions to the regular opening in
		// BeforeGames.
		PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "PlayedOnce", 1);
		this.UI.BroadcastMessage("GamesEnd", GameManager.gameNumber, SendMessageOptions.DontRequireReceiver);
		// Ending text is skipped in hard mode, on quit and in VRTraining; otherwise FindEnding
		// also records which ending was seen.
		if (!Master.hardMode && !this.quitting && Master.currentWorld.basic.worldNameVar != "VRTraining")
		{
			this.loadedText = Object.Instantiate(this.FindEnding());
			yield return new WaitForSeconds(0.2f);
			// The old game objects are destroyed only after the ending text has appeared over
			// them.
			Object.Destroy(this.currentlyLoaded);
			Object.Destroy(GameManager.currentGame);
			while (!this.loadedText.GetComponent<TextManager>().finished)
			{
				yield return null;
			}
		}
		Master.lastScore = GameManager.gameNumber;
		this.UI.BroadcastMessage("GameNumberChange", string.Empty, SendMessageOptions.DontRequireReceiver);
		this.currentResults = Object.Instantiate(this.results, new Vector3(this.results.transform.position.x, 20f, this.results.transform.position.z), Quaternion.identity);
		float sinCounter = 0f;
		float sinMultiplier = 20f;
		if (Master.hardMode)
		{
			// Hard and normal runs keep separate high scores; the <= test rewrites the stored
			// value when it is equalled.
			if (PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "HighScoreHard") <= GameManager.gameNumber)
			{
				PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "HighScoreHard", GameManager.gameNumber);
			}
		}
		else if (PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "HighScore") <= GameManager.gameNumber)
		{
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "HighScore", GameManager.gameNumber);
		}
		// Until the results screen finishes, the dim fades toward 0.5 at 1 alpha per second and
		// the panel bounces: height is |cos(t) * m| with t rising 6 radians per second and m
		// decaying from 20, so the first frame places it at 20 and the bounces shrink toward 0.
		while (!this.currentResults.GetComponent<ResultsScreen>().finished)
		{
			float alpha = Mathf.MoveTowards(this.fade.material.color.a, 0.5f, Time.deltaTime);
			Color color = this.fade.material.color;
			color.a = alpha;
			this.fade.material.color = color;
			float height = Mathf.Abs(Mathf.Cos(sinCounter) * sinMultiplier);
			Vector3 position = this.currentResults.transform.position;
			position.y = height;
			this.currentResults.transform.position = position;
			sinCounter += Time.deltaTime * 6f;
			sinMultiplier = Mathf.Lerp(sinMultiplier, 0f, Time.deltaTime * 3.5f);
			yield return null;
		}
		Color color2 = this.fade.material.color;
		color2.a = 0f;
		this.fade.material.color = color2;
		// Credits take priority over replay; both exit paths play the transition and wait 2
		// seconds in total before loading a scene.
		if (GameManager.showCredits)
		{
			AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionOut);
			Object.Instantiate(this.transition, new Vector3(0f, 0f, -9.5f), Quaternion.identity);
			yield return new WaitForSeconds(0.7f);
			AudioManager.StopSong();
			yield return new WaitForSeconds(1.3f);
			Application.LoadLevel("Credits");
			Master.hardMode = false;
		}
		else if (GameManager.replay)
		{
			if (this.currentlyLoaded != null)
			{
				Object.Destroy(this.currentlyLoaded);
			}
			if (GameManager.currentGame != null)
			{
				Object.Destroy(GameManager.currentGame);
			}
			// A replay reuses this component and the spawned covers and UI; only the game objects
			// and sounds are cleared before BeforeGames resets state.
			this.StartCoroutine_Auto(AudioManager.StopAll(0.5f));
			this.StartCoroutine_Auto(this.BeforeGames());
		}
		else
		{
			AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionOut);
			Object.Instantiate(this.transition, new Vector3(0f, 0f, -9.5f), Quaternion.identity);
			yield return new WaitForSeconds(0.7f);
			AudioManager.StopSong();
			yield return new WaitForSeconds(1.3f);
			Application.LoadLevel("WorldSelect");
			Master.hardMode = false;
		}
	}

	public virtual GameObject FindEnding()
	{
		GameObject result;
		// The checks run in order, so an unbeaten world past unlockLevels[1] always gets beatEnd,
		// even on a higher score; afterwards Beaten is 1 and later runs reach end2 to end4.
		if (PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "Beaten") == 0 && GameManager.gameNumber > Master.unlockLevels[1])
		{
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "Beaten", 1);
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "BeatEndPlayed", 1);
			result = Master.currentWorld.text.beatEnd;
			this.OpenNextWorlds();
		}
		else if (GameManager.gameNumber > Master.unlockLevels[3])
		{
			// A higher ending also marks every lower ending from end2 up as played.
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "End4Played", 1);
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "End3Played", 1);
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "End2Played", 1);
			result = Master.currentWorld.text.end4;
		}
		else if (GameManager.gameNumber > Master.unlockLevels[2])
		{
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "End3Played", 1);
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "End2Played", 1);
			result = Master.currentWorld.text.end3;
		}
		else if (PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "Beaten") == 1 && GameManager.gameNumber > Master.unlockLevels[1])
		{
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "End2Played", 1);
			result = Master.currentWorld.text.end2;
		}
		else
		{
			// Fallback for scores at or below unlockLevels[1], or for an unbeaten world that did
			// not pass it.
			PlayerPrefs.SetInt(Master.currentWorld.basic.worldNameVar + "End1Played", 1);
			result = Master.currentWorld.text.end1;
		}
		return result;
	}

	// a world beaten for the first time opens the worlds after it, up to the next world of microgames, for the map to announce; the Finale's leads to the credits
	public virtual void OpenNextWorlds()
	{
		World[] worlds = Camera.main.GetComponent<Master>().worlds;
		// Starts just past the current world; each locked world is unlocked and queued in
		// mapNotifyWorlds, and the loop stops after the first MicroGames world, including that
		// world.
		for (int i = System.Array.IndexOf(worlds, Master.currentWorld) + 1; i < worlds.Length; i++)
		{
			if (PlayerPrefs.GetInt(worlds[i].basic.worldNameVar) == 0)
			{
				PlayerPrefs.SetInt(worlds[i].basic.worldNameVar, 1);
				System.Array.Resize(ref Master.mapNotifyWorlds, Master.mapNotifyWorlds.Length + 1);
				Master.mapNotifyWorlds[Master.mapNotifyWorlds.Length - 1] = worlds[i].basic.worldNameVar;
			}
			if (worlds[i].basic.world == WorldSelect.MicroGames)
			{
				break;
			}
		}
		// Checked after the loop, so the Finale sets showCredits and GameFinished in addition to
		// any unlocks.
		if (Master.currentWorld.basic.worldNameVar == "Finale")
		{
			GameManager.showCredits = true;
			PlayerPrefs.SetInt("GameFinished", 1);
		}
	}

	public virtual IEnumerator MoveAway()
	{
		int arrived = 0;
		// Clearing the shared flag cancels a MoveBack still in progress, and a later MoveBack ends
		// this loop the same way.
		GameManager.movingBack = false;
		while (arrived < this.gameCovers.Length && !GameManager.movingBack)
		{
			arrived = 0;
			for (int i = 0; i < this.gameCovers.Length; i++)
			{
				if (this.gameCovers[i].transform.position == this.gameCovers[i].GetComponent<GameCover>().destination)
				{
					arrived++;
				}
				else
				{
					// Each cover moves at 70 units per second, scaled by frame time; a cover
					// counts as arrived once MoveTowards lands exactly on its destination.
					this.gameCovers[i].transform.position = Vector3.MoveTowards(this.gameCovers[i].transform.position, this.gameCovers[i].GetComponent<GameCover>().destination, Time.deltaTime * 70f);
				}
			}
			yield return null;
		}
		yield return null;
	}

	public virtual IEnumerator MoveBack()
	{
		int arrived = 0;
		GameManager.movingBack = true;
		while (arrived < this.gameCovers.Length && GameManager.movingBack)
		{
			arrived = 0;
			for (int i = 0; i < this.gameCovers.Length; i++)
			{
				if (this.gameCovers[i].transform.position == this.gameCovers[i].GetComponent<GameCover>().origin)
				{
					arrived++;
				}
				else
				{
					this.gameCovers[i].transform.position = Vector3.MoveTowards(this.gameCovers[i].transform.position, this.gameCovers[i].GetComponent<GameCover>().origin, Time.deltaTime * 70f);
				}
			}
			yield return null;
		}
		// Reset on arrival so that a MoveAway started after this finishes is not stopped at once.
		GameManager.movingBack = false;
		yield return null;
	}

	public virtual void LoadWorld()
	{
		this.gameCovers = new GameObject[Master.currentWorld.basic.covers.Length];
		for (int i = 0; i < Master.currentWorld.basic.covers.Length; i++)
		{
			this.gameCovers[i] = Object.Instantiate(Master.currentWorld.basic.covers[i]);
			// Covers start at origin, the closed position that MoveBack returns them to.
			this.gameCovers[i].transform.position = this.gameCovers[i].GetComponent<GameCover>().origin;
		}
		this.numberAvoid = 3;
		this.previousGames = new int[this.numberAvoid];
		// All history slots start at -1, which matches no game index, so the first picks are never
		// rejected.
		for (int i = 0; i < this.numberAvoid; i++)
		{
			this.previousGames[i] = -1;
		}
	}

	public virtual IEnumerator LaunchLevel(float wait)
	{
		if (this.quitting)
		{
			yield break;
		}
		// Destroy takes effect at the end of the frame; after the waits below the reference
		// compares equal to null, so a new game is created further down.
		if (this.currentlyLoaded != null)
		{
			Object.Destroy(this.currentlyLoaded);
		}
		// Waits out the pause menu or a tutorial before changing speed or launching.
		while (this.paused)
		{
			yield return null;
		}
		this.DifficultSpeedCheck();
		if (this.notified)
		{
			yield return new WaitForSeconds(this.timeIfSpeedChange);
			// After a speed-up the track changes only while there is a track for the new speed;
			// for example, with 3 tracks the music switches at speeds 2 and 3 and then stays on
			// the last one.
			if (Master.currentWorld.audio.music.Length >= GameManager.speed)
			{
				AudioManager.StopSong();
				this.PlayCurrentMusic();
			}
		}
		this.notified = false;
		int number = GameManager.gameNumber;
		// A game number equal to any of unlockLevels[1] to [5] is a boss round; the instructions
		// come from bossGame instead of the random pick.
		if (number == Master.unlockLevels[1] || number == Master.unlockLevels[2] || number == Master.unlockLevels[3] || number == Master.unlockLevels[4] || number == Master.unlockLevels[5])
		{
			GameManager.instructionText = this.bossGame.GetComponent<MicroGameManager>().instruction;
			GameManager.instructionType = this.bossGame.GetComponent<MicroGameManager>().controls;
		}
		else
		{
			GameManager.instructionText = this.currentGames[GameManager.gameToLoad].GetComponent<MicroGameManager>().instruction;
			GameManager.instructionType = this.currentGames[GameManager.gameToLoad].GetComponent<MicroGameManager>().controls;
		}
		if (this.quitting)
		{
			yield break;
		}
		this.BroadcastArray(this.gameCovers, "DisplayChange", "Controls");
		if (this.quitting)
		{
			yield break;
		}
		if (this.tutorialize)
		{
			// The tutorial coroutine pauses time, so the wait below does not run down while the
			// notification is shown.
			this.StartCoroutine_Auto(this.TutorialNotification(this.tutorialText));
		}
		Object.Instantiate(this.instructions);
		// With the defaults (wait 0, timeBeforeLevelLoad 1) this waits 1 second before the timer
		// starts.
		yield return new WaitForSeconds(wait + 3f * this.timeBeforeLevelLoad / 3f);
		if (this.quitting)
		{
			yield break;
		}
		this.UI.BroadcastMessage("TimerStart", GameManager.gameNumber, SendMessageOptions.DontRequireReceiver);
		this.StartCoroutine(this.MoveAway());
		if (this.currentlyLoaded == null)
		{
			int current = GameManager.gameNumber;
			if (current == Master.unlockLevels[1] || current == Master.unlockLevels[2] || current == Master.unlockLevels[3] || current == Master.unlockLevels[4] || current == Master.unlockLevels[5])
			{
				// Raised before instantiation so the boss object is created with the new
				// difficulty value already set.
				GameManager.bossDifficulty++;
				this.currentlyLoaded = Object.Instantiate(this.bossGame, new Vector3(0f, 0f, 5f), Quaternion.identity);
				if (Master.currentWorld.audio.bossGameSounds.Length > 0)
				{
					AudioManager.PlayCutscene(Master.currentWorld.audio.bossGameSounds[UnityEngine.Random.Range(0, Master.currentWorld.audio.bossGameSounds.Length)], 1f);
				}
			}
			else
			{
				this.currentlyLoaded = Object.Instantiate(this.currentGames[GameManager.gameToLoad], new Vector3(0f, 0f, 5f), Quaternion.identity);
			}
		}
		GameManager.currentGame = this.currentlyLoaded;
		// Shifts the history one slot toward the end, dropping the oldest, then stores this
		// round's index at slot 0; boss rounds record the random pick too.
		for (int i = this.numberAvoid - 1; i > 0; i--)
		{
			this.previousGames[i] = this.previousGames[i - 1];
		}
		this.previousGames[0] = GameManager.gameToLoad;
		this.shuffled = false;
	}

	public virtual void Clicked()
	{
		// Opens the menu only when pausing is allowed, no menu is already open and the run is not
		// over.
		if (GameManager.pausable && this.currentMenu == null && GameManager.lives > 0)
		{
			this.paused = true;
			Color color = this.fade.material.color;
			color.a = 0.5f;
			this.fade.material.color = color;
			// A time scale of 0 also stops the scaled waits in the running coroutines until the
			// game is resumed.
			Time.timeScale = 0f;
			this.currentMenu = Object.Instantiate(this.menu, new Vector3(0f, -24f, -3f), Quaternion.identity);
		}
	}

	public virtual void GetRandomGame()
	{
		// Makes up to 10 draws; a draw is kept only if it differs from all numberAvoid history
		// entries, and after 10 failed draws the last one is used even if it repeats. It draws
		// nothing while shuffled is still true from an earlier call.
		while (!this.shuffled && this.shuffleCount < 10)
		{
			GameManager.gameToLoad = UnityEngine.Random.Range(0, this.currentGames.Length);
			for (int i = 0; i < this.numberAvoid; i++)
			{
				//have we played this before
				if (GameManager.gameToLoad == this.previousGames[i])
				{
					this.shuffled = false;
					break;
				}
				this.shuffled = true;
			}
			this.shuffleCount++;
		}
		this.shuffleCount = 0;
		// A pending tutorial overrides the pick and repeats the game launched most recently.
		if (this.tutorialize)
		{
			GameManager.gameToLoad = this.previousGames[0];
		}
	}

	public virtual void Notify(string text)
	{
		// Stores the text on this component before the notification object is instantiated.
		this.notificationText = text;
		this.curNotify = Object.Instantiate(this.notification);
		Vector3 position = this.curNotify.transform.position;
		position.z = -3.5f;
		this.curNotify.transform.position = position;
	}

	public virtual void DifficultSpeedCheck()
	{
		// Speed takes priority over difficulty. Outside hard mode speed rises by 1 up to 6 and
		// difficulty resets to 1; in hard mode it rises by 0.5 up to 8 and difficulty is set to 2.
		if (GameManager.speedProgress >= this.speedChangeAmount)
		{
			if (!Master.hardMode)
			{
				GameManager.speed = Mathf.MoveTowards(GameManager.speed, 6f, 1f);
				GameManager.difficulty = 1;
			}
			else
			{
				GameManager.speed = Mathf.MoveTowards(GameManager.speed, 8f, 0.5f);
				GameManager.difficulty = 2;
			}
			AudioManager.PlaySound(Master.currentWorld.audio.speedUp);
			this.Notify("Speed\nUp!");
			this.notified = true;
			GameManager.speedProgress = 0;
		}
		else if (GameManager.difficultyProgress >= this.difficultyChangeAmount)
		{
			// Otherwise difficulty steps up by one and is capped at 3; for example, on Return
			// Visit it reaches 2 at 3 wins and 3 at 6 wins.
			GameManager.difficulty = (int)Mathf.MoveTowards(GameManager.difficulty, 3f, 1f);
			GameManager.difficultyProgress = 0;
		}
		this.UI.BroadcastMessage("SpeedChange", Mathf.Floor(GameManager.speed), SendMessageOptions.DontRequireReceiver);
	}

	public virtual void BroadcastArray(GameObject[] array, string message, string input)
	{
		// Each element receives the message on itself and its children, and objects with no
		// handler are ignored.
		foreach (GameObject any in array)
		{
			any.BroadcastMessage(message, input, SendMessageOptions.DontRequireReceiver);
		}
	}
	public virtual void PlayCurrentMusic()
	{
		// Track index is speed - 1, truncated toward zero: speed 2 plays music[1], speed 1.5 plays
		// music[0], and any speed past the last track plays the final one.
		if (Master.currentWorld.audio.music.Length <= GameManager.speed - 1f)
		{
			AudioManager.PlaySong(Master.currentWorld.audio.music[Master.currentWorld.audio.music.Length - 1]);
		}
		else
		{
			AudioManager.PlaySong(Master.currentWorld.audio.music[(int)(GameManager.speed - 1f)]);
		}
	}

	public virtual void TurnOnNotification(string newNotification)
	{
		// Only stores the request; the next GetRandomGame and LaunchLevel act on it.
		this.tutorialText = newNotification;
		this.tutorialize = true;
	}

	public virtual IEnumerator TutorialNotification(string notificationText)
	{
		this.paused = true;
		Color color = this.fade.material.color;
		color.a = 0.5f;
		this.fade.material.color = color;
		Time.timeScale = 0f;
		this.StartCoroutine_Auto(Camera.main.GetComponent<Master>().LaunchNotification(notificationText, NotificationType.tutorial));
		// Polled every frame; yield return null keeps advancing while timeScale is 0, so the loop
		// still sees Master.notifying clear.
		while (Master.notifying)
		{
			yield return null;
		}
		Color color2 = this.fade.material.color;
		color2.a = 0f;
		this.fade.material.color = color2;
		Time.timeScale = 1f;
		this.paused = false;
		this.tutorialize = false;
		yield break;
	}

	public virtual void CheckCheats()
	{
		// Each colour cheat is applied once and then reset in PlayerPrefs, so it affects only the
		// next session that reads it; when several are set, the last one applied wins.
		if (PlayerPrefs.GetInt("CHEAT:THECOLORPURPLE") == 1)
		{
			this.ChangeUIColor(new Color(1f, 0.4f, 1f, 1f), 0.78f, 0.85f);
			PlayerPrefs.SetInt("CHEAT:THECOLORPURPLE", 0);
		}
		if (PlayerPrefs.GetInt("CHEAT:THECOLORBLUE") == 1)
		{
			this.ChangeUIColor(new Color(0.4f, 0.4f, 1f, 1f), 0.7f, 0.85f);
			PlayerPrefs.SetInt("CHEAT:THECOLORBLUE", 0);
		}
		if (PlayerPrefs.GetInt("CHEAT:THECOLORGREEN") == 1)
		{
			this.ChangeUIColor(new Color(0.4f, 1f, 0.4f, 1f), 0.33f, 1f);
			PlayerPrefs.SetInt("CHEAT:THECOLORGREEN", 0);
		}
		if (PlayerPrefs.GetInt("CHEAT:THECOLORORANGE") == 1)
		{
			this.ChangeUIColor(new Color(1f, 0.7f, 0.35f, 1f), 0.1f, 1f);
			PlayerPrefs.SetInt("CHEAT:THECOLORORANGE", 0);
		}
		if (PlayerPrefs.GetInt("CHEAT:THECOLORYELLOW") == 1)
		{
			this.ChangeUIColor(new Color(1f, 1f, 0.4f, 1f), 0.15f, 1f);
			PlayerPrefs.SetInt("CHEAT:THECOLORYELLOW", 0);
		}
		if (PlayerPrefs.GetInt("CHEAT:THECOLORTEAL") == 1)
		{
			this.ChangeUIColor(new Color(0.35f, 0.8f, 1f, 1f), 0.5f, 1f);
			PlayerPrefs.SetInt("CHEAT:THECOLORTEAL", 0);
		}
		if (PlayerPrefs.GetInt("CHEAT:THECOLORGRAY") == 1)
		{
			this.ChangeUIColor(new Color(0.5f, 0.5f, 0.5f, 1f), 0f, 0f);
			PlayerPrefs.SetInt("CHEAT:THECOLORGRAY", 0);
		}
		if (PlayerPrefs.GetInt("CHEAT:THECOLORGREY") == 1)
		{
			this.ChangeUIColor(new Color(0.5f, 0.5f, 0.5f, 1f), 0f, 0f);
			PlayerPrefs.SetInt("CHEAT:THECOLORGREY", 0);
		}
		if (PlayerPrefs.GetInt("CHEAT:THECOLORWHITE") == 1)
		{
			this.ChangeUIColor(new Color(1f, 1f, 1f, 1f), 0f, 0f);
			PlayerPrefs.SetInt("CHEAT:THECOLORWHITE", 0);
		}
	}

	public virtual void ChangeUIColor(Color tint, float thisHue, float thisSaturation)
	{
		// Tints the UI hierarchy and every cover through the ChangeObjectColor component that must
		// be on the same object.
		this.GetComponent<ChangeObjectColor>().ChangeHue(this.UI.transform, tint);
		foreach (GameObject cover in this.gameCovers)
		{
			this.GetComponent<ChangeObjectColor>().ChangeHue(cover.transform, tint);
		}
		foreach (GameObject cover in this.gameCovers)
		{
			this.GetComponent<ChangeObjectColor>().ChangeHue(cover.transform, tint);
		}
	}
	public virtual void Main()
	{
	}
}
