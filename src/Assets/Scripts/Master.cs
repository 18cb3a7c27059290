/*
 * Keeps game-wide state for a Unity game in static fields and PlayerPrefs keys, and sets up the
 * device when its object first wakes. Awake resets the statics, reads unlock flags from settings,
 * fills default save keys through Initialize, starts the show-time coroutine and sends the
 * GameStart scene on to TitleScreen. The object then survives later scene loads. Update picks a
 * camera size from the aspect class that CheckDeviceType finds and from the current orientation.
 * DeleteAllValues wipes save data and the unlock methods overwrite it with full progress.
 * ResetGame wipes it again when the app regains focus after a long enough absence while
 * SaveSystemAvailable is 0, or when the demo timers run out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Master : MonoBehaviour
{
	static public bool initialLoad;

	static public int lives;

	static public bool paused;

	static public int lastScore;

	static public float counter;

	static public bool demo;

	static public bool unlockAll;

	static public bool unlockAct1;

	static public bool hardMode;

	/// <summary>
	/// Six progress thresholds chosen in Initialize from settings.quickProgress. Awake first sizes
	/// the array to six zeros.
	/// </summary>
	static public   int[]  unlockLevels;

	/// <summary>
	/// Awake sets this to 0.26. OnApplicationFocus multiplies it by 36 ticks of CurrentTick per
	/// hour, so 0.26 gives 9.36 ticks, about 936 seconds away before a wipe.
	/// </summary>
	[HideInInspector]
	public float numberOfHours;

	static public string device;

	static public bool vertical;

	/// <summary>
	/// Copies of currentWorld and unlockLevels, refreshed on every Update.
	/// </summary>
	[HideInInspector]
	public World showSelectedWorld;

	[HideInInspector]
	public   int[]  showUnlockLevels;

	/// <summary>
	/// Suffixes appended to each world's worldNameVar to form per-world keys in Initialize, the
	/// unlock methods and DeleteAllValues.
	/// </summary>
	public   string[]  varNames;

	public Options settings;

	public   ArcadeGame[]  arcadeGames;

	public   World[]  worlds;

	static public  WorldOptions  worldOptions;

	static public World currentWorld;

	public GameObject notification;

	public GameObject unlockSaveNote;

	/// <summary>
	/// True while a notification from LaunchNotification is on screen. A second launch during that
	/// time is skipped, not queued.
	/// </summary>
	static public   bool  notifying;

	static public  string[]  mapNotifyWorlds;

	static public bool showWorldTitle;

	static public bool worldCoverOn;

	static public bool inCutscene;

	static public bool allowShow;

	/// <summary>
	/// Day, month and year joined by spaces, rebuilt every ten seconds by CheckForShowTime to form
	/// the ShowDate: key.
	/// </summary>
	static public string date;

	/// <summary>
	/// Set by ResetGame so that its body runs only once. Awake is the only shown code that clears
	/// it.
	/// </summary>
	static public bool resetting;

	static public bool comScoreCalled = false;

	[HideInInspector]
	public GameObject newNotification;

	virtual public void Awake()
	{
		// Statics outlive the object, so each Awake puts them back to start values before the
		// settings are read.
		resetting = false;
		comScoreCalled = false;
		numberOfHours = 0.26f;
		showWorldTitle = false;
		Time.timeScale = 1;
		vertical = false;
		demo = false;
		unlockAll = false;
		notifying = false;
		worldCoverOn = false;
		inCutscene = false;
		allowShow = false;
		mapNotifyWorlds = new string[0];
		if ( settings.unlockEverything )
		{
			unlockAll = true;
		}
		// unlockAll is cleared above before settings are read, but unlockAct1 is only ever set to
		// true here, so a true value from an earlier Awake stays true.
		if ( settings.unlockAct1 )
		{
			unlockAct1 = true;
		}
		unlockLevels = new int[6];
		// Requires worlds to have at least four entries.
		currentWorld = worlds[3];
		lives = 3;
		paused = false;
		initialLoad = true;
		hardMode = false;
		device = CheckDeviceType();
		Application.targetFrameRate = 60;
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		// Keeps this object alive across LoadLevel calls. ResetGame is the only shown path that
		// destroys it.
		DontDestroyOnLoad(gameObject);
		// Initialize must come after the unlock flags above, because it reads unlockAll and
		// unlockAct1.
		Initialize();
		StartCoroutine(CheckForShowTime());
		Social.localUser.Authenticate(delegate (bool success) { ProcessAuthentication(success); });

		PushNotificationRegistration();
		// Only the boot scene is forwarded. If Master wakes in any other scene, that scene stays
		// loaded.
		if ( Application.loadedLevelName == "GameStart" )
		{
			Application.LoadLevel("TitleScreen");
		}
	}

	virtual public void Start()
	{
		// Clamping to 1000000 gives the number at least seven digits, so GetCode prints at least
		// seven letters. For example, 1000000 prints ABBBBBB.
		if ( settings.secretCodeToCheck < 1000000 )
		{
			settings.secretCodeToCheck = 1000000;
		}
		print(GetCode(settings.secretCodeToCheck));
		if ( settings.demoMode )
		{
			demo = true;
			StartCoroutine(Demo());
		}
	}

	virtual public void Update()
	{
		showSelectedWorld = currentWorld;
		showUnlockLevels = unlockLevels;
		CheckOrientation();
		// Portrait always gets size 16. Otherwise each aspect class from CheckDeviceType has its
		// own size, and any other string leaves the size unchanged.
		if ( vertical )
		{
			GetComponent<Camera>().orthographicSize = 16;
		}
		else if ( device == "16:9" )
		{
			GetComponent<Camera>().orthographicSize = 9;
		}
		else if ( device == "4:3" )
		{
			GetComponent<Camera>().orthographicSize = 12;
		}
		else if ( device == "3:2" )
		{
			GetComponent<Camera>().orthographicSize = 11;
		}
		else if ( device == "8:5" )
		{
			GetComponent<Camera>().orthographicSize = 10;
		}
		else if ( device == "5:3" )
		{
			GetComponent<Camera>().orthographicSize = 9.5f;
		}
	}

	virtual public void  CheckOrientation()
	{
		// This is integer division, so the quotient is at least 1 only when width is at least
		// height, and a square screen counts as landscape. For example, 1080/1920 gives 0 and sets
		// vertical.
		if ( Screen.width / Screen.height >= 1 )
		{
			vertical = false;
		}
		else
		{
			vertical = true;
		}
	}

	virtual public IEnumerator CheckForShowTime()
	{
		// Runs for the object's lifetime and rechecks every ten seconds. allowShow is cleared
		// first, so it drops within ten seconds of hour 19 ending or the day's ShowDate key being
		// set.
		for(; ; )
		{
			allowShow = false;
			date = System.DateTime.Today.Day + " " + System.DateTime.Today.Month + " " + System.DateTime.Today.Year;
			// alwaysPerform bypasses the HighSchool flag, the per-day ShowDate key and the hour
			// check.
			if ( settings.alwaysPerform )
			{
				allowShow = true;
			}
			else if ( PlayerPrefs.GetInt("HighSchool") == 1 && PlayerPrefs.GetInt("ShowDate:" + date) != 1 )
			{
				if ( System.DateTime.Now.Hour == 19 )
				{
					allowShow = true;
				}
			}
			yield return new WaitForSeconds(10);
		}
	}

	virtual public string CheckDeviceType()
	{
		// Each later target must strictly beat the best difference so far, so on a tie the earlier
		// class keeps the result. The start value 1 bounds how far off a match may be.
		float closestDifference = 1;

		// This local hides the static field of the same name. Awake stores the return value in the
		// static.
		string device = "16:9";

		// Both width/height and height/width are tested against each target, so the result does
		// not depend on orientation. For 1920x1080, the 4:3 test first matches with a difference
		// of 0.445. Height/width 0.5625 then hits the 16:9 target exactly, and no later class can
		// beat 0, so the result is 16:9.
		if ( Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - 1.333f) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - 1.333f);
			device = "4:3";
		}
		if ( Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - 1.333f) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - 1.333f);
			device = "4:3";
		}

		if ( Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - (9.0f/16.0f)) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - (9.0f/16.0f));
			device = "16:9";
		}
		if ( Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - (9.0f/16.0f)) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - (9.0f/16.0f));
			device = "16:9";
		}

		if ( Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - 0.666f) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - 0.666f);
			device = "3:2";
		}
		if ( Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - 0.666f) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - 0.666f);
			device = "3:2";
		}

		if ( Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - (5.0f/8.0f)) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - (5.0f/8.0f));
			device = "8:5";
		}
		if ( Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - (5.0f/8.0f)) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - (5.0f/8.0f));
			device = "8:5";
		}

		if ( Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - (3.0f/5.0f)) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.width * 1.0f) / (Screen.height * 1.0f) - (3.0f/5.0f));
			device = "5:3";
		}
		if ( Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - (3.0f/5.0f)) < closestDifference )
		{
			closestDifference = Mathf.Abs((Screen.height * 1.0f) / (Screen.width * 1.0f) - (3.0f/5.0f));
			device = "5:3";
		}

		return device;
	}

	virtual public IEnumerator Demo()
	{
		// resetTimer counts down idle seconds. counter tracks how long a finger is held in a
		// corner; it starts at settings.demoTime and returns there when no finger is down.
		float resetTimer = settings.resetTime;
		counter = settings.demoTime;
		// Demo sessions start with 1000 currency.
		PlayerPrefs.SetInt("CurrencyNumber", 1000);
		for(; ; )
		{
			// Holding m with down or up changes currency by 10 per frame, never below 0.
			if ( Input.GetKey("down") && Input.GetKey("m") )
			{
				PlayerPrefs.SetInt("CurrencyNumber", Mathf.Max(PlayerPrefs.GetInt("CurrencyNumber") - 10, 0));
			}
			else if ( Input.GetKey("up") && Input.GetKey("m") )
			{
				PlayerPrefs.SetInt("CurrencyNumber", PlayerPrefs.GetInt("CurrencyNumber") + 10);
			}
			if ( Finger.GetExists(0) )
			{
				// Any touch restores the idle timer to a fixed 20 seconds, not to
				// settings.resetTime.
				resetTimer = 20;
				// && binds tighter than ||, so each test covers two separate regions. A touch in
				// the first pair drains counter and a touch in the second pair fills it, by one
				// unit per second.
				if ( Finger.GetPosition(0).x < -13 && Finger.GetPosition(0).y > 6.5f || Finger.GetPosition(0).x < -6 && Finger.GetPosition(0).y > 13.5f )
				{
					counter -= Time.deltaTime;
				}
				if ( Finger.GetPosition(0).x < -13 && Finger.GetPosition(0).y < -6.5f || Finger.GetPosition(0).x > -6 && Finger.GetPosition(0).y < -13.5f )
				{
					counter += Time.deltaTime;
				}
			}
			else
			{
				// Lifting the finger cancels a partial hold. Idle time counts only outside
				// cutscenes and when resetTime is positive, so with resetTime 0 the idle reset
				// never fires.
				counter = settings.demoTime;
				if ( !inCutscene && settings.resetTime > 0 )
				{
					resetTimer -= Time.deltaTime;
				}
			}
			// With demoTime 5, holding in a draining region for just over 5 seconds drops counter
			// below 0 and resets the game. Holding in a filling region for just over 5 seconds
			// takes it past 10 and unlocks everything.
			if ( counter < 0 || resetTimer < 0 )
			{
				ResetGame();
			}
			else if ( counter > settings.demoTime * 2 )
			{
				// Setting unlockAll before Initialize makes Initialize itself run UnlockAllOptions
				// and the arcade and customize unlocks. The calls after it reapply full progress
				// and the 1000 currency.
				settings.unlockEverything = true;
				unlockAll = true;
				Initialize();
				UnlockAllOptions();
				PlayerPrefs.SetInt("CurrencyNumber", 1000);
				StartCoroutine(AudioManager.StopAll(0));
				Application.LoadLevel("TitleScreen");
			}
			yield return null;
		}
	}

	virtual  public void  ResetGame()
	{
		// The flag stops repeated calls, such as the Demo loop hitting its limit on successive
		// frames, from wiping and reloading more than once.
		if ( !resetting )
		{
			resetting = true;
			DeleteAllValues();
			StartCoroutine(AudioManager.StopAll(0));
			// Unity destroys the object at the end of the frame, so the calls after this still
			// run. SetLastTick runs after the wipe, so the away timer restarts from the moment of
			// the reset.
			Destroy(gameObject);
			Application.LoadLevel("GameStart");
			SetLastTick();
		}
	}

	virtual public void  EraseGameButton()
	{
		ResetGame();
	}

	virtual public void Initialize()
	{
		// Threshold per slot of unlockLevels. quickProgress gives the lower set.
		if ( settings.quickProgress )
		{
			unlockLevels = new int[] {0, 2, 5, 7, 10, 100};
		}
		else
		{
			unlockLevels = new int[] {0, 14, 24, 34, 70, 100};
		}
		// With eraseOnLoad every key is deleted first, so all the HasKey defaults below are
		// written fresh.
		if ( settings.eraseOnLoad )
		{
			DeleteAllValues();
		}
		CheckArcadeUnlocks();
		// Both unlock paths begin by wiping values. When both flags are true, the world and
		// progress keys written by the act-one path, which runs second, replace those of the full
		// unlock.
		if ( unlockAll )
		{
			UnlockAllOptions();
			UnlockArcadeGames(true);
			UnlockCustomizeOptions(true);
		}
		if ( unlockAct1 )
		{
			UnlockAct1Options();
			UnlockArcadeGames(true);
			UnlockCustomizeOptions(true);
		}
		// Only missing keys are created, so saved progress is kept. Each world gets its own key
		// plus one key per varNames suffix.
		for (int i = 0; i < worlds.Length; i++)
		{
			if ( !PlayerPrefs.HasKey(worlds[i].basic.worldNameVar) )
			{
				PlayerPrefs.SetInt(worlds[i].basic.worldNameVar, 0);
			}
			for (int j = 0; j < varNames.Length; j++)
			{
				if ( !PlayerPrefs.HasKey(worlds[i].basic.worldNameVar + varNames[j]) )
				{
					PlayerPrefs.SetInt(worlds[i].basic.worldNameVar + varNames[j], 0);
				}
			}
		}
		for (int i = 0; i < settings.customizationPieces.Length; i++)
		{
			// Each customization piece needs a VariablePrefix component. Its prefix plus the
			// object's name forms the key.
			if ( !PlayerPrefs.HasKey(((VariablePrefix)settings.customizationPieces[i].GetComponent(typeof(VariablePrefix))).variablePrefix + settings.customizationPieces[i].transform.name) )
			{
				PlayerPrefs.SetInt(((VariablePrefix)settings.customizationPieces[i].GetComponent(typeof(VariablePrefix))).variablePrefix + settings.customizationPieces[i].transform.name, 0);
			}
		}
		// These two are forced to 1 on every run, unlike the HasKey defaults around them.
		PlayerPrefs.SetInt("PackingPeanutFactory", 1);
		PlayerPrefs.SetInt("DollarStore", 1);
		if ( !PlayerPrefs.HasKey("SaveSystemAvailable") )
		{
			PlayerPrefs.SetInt("SaveSystemAvailable", 0);
		}
		if ( !PlayerPrefs.HasKey("PaidSongOneUnlocked") )
		{
			PlayerPrefs.SetInt("PaidSongOneUnlocked", 0);
		}
		if ( !PlayerPrefs.HasKey("PaidSongTwoUnlocked") )
		{
			PlayerPrefs.SetInt("PaidSongTwoUnlocked", 0);
		}
		if ( !PlayerPrefs.HasKey("IAPBeggingNumber") )
		{
			PlayerPrefs.SetInt("IAPBeggingNumber", 0);
		}
		if ( !PlayerPrefs.HasKey("LastWorldVisited") )
		{
			PlayerPrefs.SetString("LastWorldVisited", "PackingPeanutFactory");
		}
		if ( !PlayerPrefs.HasKey("CurrencyNumber") )
		{
			PlayerPrefs.SetInt("CurrencyNumber", 0);
		}
		if ( !PlayerPrefs.HasKey("TutorialFinished") )
		{
			PlayerPrefs.SetInt("TutorialFinished", 0);
		}
		if ( !PlayerPrefs.HasKey("WorldMapState") )
		{
			PlayerPrefs.SetInt("WorldMapState", 0);
		}
		if ( !PlayerPrefs.HasKey("Sound") )
		{
			PlayerPrefs.SetInt("Sound", 1);
		}
		if ( !PlayerPrefs.HasKey("Music") )
		{
			PlayerPrefs.SetInt("Music", 1);
		}
		// Finale is checked after HighSchool, so if both end flags are set, WorldMapState ends at
		// 2.
		if ( PlayerPrefs.GetInt("HighSchoolBeatEndPlayed") == 1 )
		{
			PlayerPrefs.SetInt("WorldMapState", 1);
		}
		if ( PlayerPrefs.GetInt("FinaleBeatEndPlayed") == 1 )
		{
			PlayerPrefs.SetInt("WorldMapState", 2);
		}
		if ( PlayerPrefs.GetInt("ActOneFinished") == 1 )
		{
			PlayerPrefs.SetInt("Apartment", 1);
		}
		// CHEAT: keys are cleared on every Initialize, so none carries over to the next run.
		PlayerPrefs.SetInt("CHEAT:CABARET", 0);
		PlayerPrefs.SetInt("CHEAT:JUSTYOUWAIT", 0);
		PlayerPrefs.SetInt("CHEAT:DULCINEA", 0);
		PlayerPrefs.SetInt("CHEAT:AINTGOTNO", 0);
		PlayerPrefs.SetInt("CHEAT:TOPSYTURVY", 0);
		PlayerPrefs.SetInt("CHEAT:SCHADENFREUDE", 0);
		PlayerPrefs.SetInt("CHEAT:EASYSTREET", 0);
		PlayerPrefs.SetInt("CHEAT:NEXTTONORMAL", 0);
		PlayerPrefs.SetInt("CHEAT:THECOLORPURPLE", 0);
		PlayerPrefs.SetInt("CHEAT:THECOLORBLUE", 0);
		PlayerPrefs.SetInt("CHEAT:THECOLORGREEN", 0);
		PlayerPrefs.SetInt("CHEAT:THECOLORORANGE", 0);
		PlayerPrefs.SetInt("CHEAT:THECOLORYELLOW", 0);
		PlayerPrefs.SetInt("CHEAT:THECOLORTEAL", 0);
		PlayerPrefs.SetInt("CHEAT:THECOLORGRAY", 0);
		PlayerPrefs.SetInt("CHEAT:THECOLORGREY", 0);
		PlayerPrefs.SetInt("CHEAT:THECOLORWHITE", 0);
		if ( !PlayerPrefs.HasKey("HairSelection") )
		{
			PlayerPrefs.SetInt("HairSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("HairColor") )
		{
			PlayerPrefs.SetInt("HairColor", 0);
		}
		if ( !PlayerPrefs.HasKey("EyesSelection") )
		{
			PlayerPrefs.SetInt("EyesSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("EyeColor") )
		{
			PlayerPrefs.SetInt("EyeColor", 0);
		}
		if ( !PlayerPrefs.HasKey("TopSelection") )
		{
			PlayerPrefs.SetInt("TopSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("TopColor") )
		{
			// TopColor defaults to 1, the only appearance key here with a nonzero default.
			// UnlockAllOptions and UnlockAct1Options write the same value.
			PlayerPrefs.SetInt("TopColor", 1);
		}
		if ( !PlayerPrefs.HasKey("BottomSelection") )
		{
			PlayerPrefs.SetInt("BottomSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("BottomColor") )
		{
			PlayerPrefs.SetInt("BottomColor", 0);
		}
		if ( !PlayerPrefs.HasKey("BodyColor") )
		{
			PlayerPrefs.SetInt("BodyColor", 0);
		}
		if ( !PlayerPrefs.HasKey("StageWallSelection") )
		{
			PlayerPrefs.SetInt("StageWallSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("StageFloorSelection") )
		{
			PlayerPrefs.SetInt("StageFloorSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("CeilingSelection") )
		{
			PlayerPrefs.SetInt("CeilingSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("TheaterWallSelection") )
		{
			PlayerPrefs.SetInt("TheaterWallSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("TheaterFloorSelection") )
		{
			PlayerPrefs.SetInt("TheaterFloorSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("CurtainSelection") )
		{
			PlayerPrefs.SetInt("CurtainSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("ChairsSelection") )
		{
			PlayerPrefs.SetInt("ChairsSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("FOHWallSelection") )
		{
			PlayerPrefs.SetInt("FOHWallSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("FOHFloorSelection") )
		{
			PlayerPrefs.SetInt("FOHFloorSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("FOHBoozeSelection") )
		{
			PlayerPrefs.SetInt("FOHBoozeSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("FOHTicketBoothSelection") )
		{
			PlayerPrefs.SetInt("FOHTicketBoothSelection", 0);
		}
		if ( !PlayerPrefs.HasKey("FOHDeskSelection") )
		{
			PlayerPrefs.SetInt("FOHDeskSelection", 0);
		}
	}

	virtual public void  UnlockCustomizeOptions(bool unlock)
	{
		// true writes 1 and false writes 0 to each piece's key. The key scheme is the same as in
		// Initialize, so each piece needs VariablePrefix here too.
		int unlockNum = 0;
		if ( unlock )
		{
			unlockNum = 1;
		}
		for (int i = 0; i < settings.customizationPieces.Length; i++)
		{
			PlayerPrefs.SetInt(((VariablePrefix)settings.customizationPieces[i].GetComponent(typeof(VariablePrefix))).variablePrefix + settings.customizationPieces[i].transform.name, unlockNum);
		}
	}

	virtual public void  UnlockAllOptions()
	{
		// Wipes first, so keys not set below are left at the values DeleteAllValues writes.
		DeleteAllValues();
		PlayerPrefs.SetInt("TutorialFinished", 2);
		PlayerPrefs.SetInt("WorldMapState", 2);
		PlayerPrefs.SetInt("FirstThingUnlocked", 1);
		PlayerPrefs.SetInt("ActOneFinished", 1);
		PlayerPrefs.SetInt("SaveSystemAvailable", 1);
		PlayerPrefs.SetInt("PaidSongOneUnlocked", 1);
		PlayerPrefs.SetInt("PaidSongTwoUnlocked", 1);
		foreach ( World world in worlds )
		{
			string worldName = world.basic.worldNameVar;
			// Full progress for each world: unlocked, played and beaten, high scores of 50, and
			// each varNames key set to 1.
			PlayerPrefs.SetInt(worldName, 1);
			PlayerPrefs.SetInt(worldName + "Unlocks", 3);
			PlayerPrefs.SetInt(worldName + "HighScore", 50);
			PlayerPrefs.SetInt(worldName + "HighScoreHard", 50);
			PlayerPrefs.SetInt(worldName + "PlayedOnce", 1);
			PlayerPrefs.SetInt(worldName + "Beaten", 1);
			for (int j = 0; j < varNames.Length; j++)
			{
				PlayerPrefs.SetInt(world.basic.worldNameVar + varNames[j], 1);
			}
		}
		PlayerPrefs.SetInt("HairSelection", 0);
		PlayerPrefs.SetInt("EyesSelection", 0);
		PlayerPrefs.SetInt("TopSelection", 0);
		PlayerPrefs.SetInt("BottomSelection", 0);
		PlayerPrefs.SetInt("HairColor", 0);
		PlayerPrefs.SetInt("EyeColor", 0);
		PlayerPrefs.SetInt("TopColor", 1);
		PlayerPrefs.SetInt("BottomColor", 0);
		PlayerPrefs.SetInt("BodyColor", 0);
		UnlockCustomizeOptions(true);
	}

	virtual public void  UnlockAct1Options()
	{
		DeleteAllValues();
		PlayerPrefs.SetInt("TutorialFinished", 2);
		PlayerPrefs.SetInt("WorldMapState", 2);
		PlayerPrefs.SetInt("FirstThingUnlocked", 1);
		PlayerPrefs.SetInt("SaveSystemAvailable", 1);
		PlayerPrefs.SetInt("PaidSongOneUnlocked", 1);
		PlayerPrefs.SetInt("PaidSongTwoUnlocked", 1);
		foreach ( World world in worlds )
		{
			string worldName = world.basic.worldNameVar;
			// Worlds before Apartment in array order get full progress. Apartment gets only its
			// unlock flag, and the loop then stops, so later worlds keep the values
			// DeleteAllValues wrote. If no world has that name, every world gets full progress.
			// ActOneFinished is not set here, unlike in UnlockAllOptions.
			if ( worldName == "Apartment" )
			{
				PlayerPrefs.SetInt(worldName, 1);
				break;
			}
			PlayerPrefs.SetInt(worldName, 1);
			PlayerPrefs.SetInt(worldName + "Unlocks", 3);
			PlayerPrefs.SetInt(worldName + "HighScore", 50);
			PlayerPrefs.SetInt(worldName + "HighScoreHard", 50);
			PlayerPrefs.SetInt(worldName + "PlayedOnce", 1);
			PlayerPrefs.SetInt(worldName + "Beaten", 1);
			for (int j = 0; j < varNames.Length; j++)
			{
				PlayerPrefs.SetInt(world.basic.worldNameVar + varNames[j], 1);
			}
		}
		PlayerPrefs.SetInt("HairSelection", 0);
		PlayerPrefs.SetInt("EyesSelection", 0);
		PlayerPrefs.SetInt("TopSelection", 0);
		PlayerPrefs.SetInt("BottomSelection", 0);
		PlayerPrefs.SetInt("HairColor", 0);
		PlayerPrefs.SetInt("EyeColor", 0);
		PlayerPrefs.SetInt("TopColor", 1);
		PlayerPrefs.SetInt("BottomColor", 0);
		PlayerPrefs.SetInt("BodyColor", 0);
		UnlockCustomizeOptions(true);
	
	}

	virtual public void WorldOptions()
	{
		// Swaps two entries of worlds by index, taken from the static worldOptions. Both spots
		// must be valid indexes.
		if ( worldOptions.switchWorlds )
		{
			World temp = worlds[worldOptions.switchSpot1];
			worlds[worldOptions.switchSpot1] = worlds[worldOptions.switchSpot2];
			worlds[worldOptions.switchSpot2] = temp;
		}
		if ( worldOptions.insertWorld )
		{
			// Entries up to and including insertSpot are copied in place and the rest shift right
			// by one, so the entry at insertSpot appears twice. Inserting at 1 in [a,b,c] gives
			// [a,b,b,c]. insertSpot must be below worlds.Length, or the copy reads past the end.
			World[] biggerWorlds = new World[worlds.Length + 1];
			for (int i = 0; i < biggerWorlds.Length; i++)
			{
				if ( i > worldOptions.insertSpot )
				{
					biggerWorlds[i] = worlds[i-1];
				}
				else
				{
					biggerWorlds[i] = worlds[i];
				}
			}
			worlds = biggerWorlds;
		}
	}

	virtual public void CheckArcadeUnlocks()
	{
		// Creates any missing unlock and score keys, storing the score as a float. It then loads
		// the saved score into each game's highScore.
		foreach ( ArcadeGame game in arcadeGames )
		{
			if ( !PlayerPrefs.HasKey("Arcade" + game.name) )
			{
				PlayerPrefs.SetInt("Arcade" + game.name, 0);
			}
			if ( !PlayerPrefs.HasKey("Arcade" + game.name + "Score") )
			{
				PlayerPrefs.SetFloat("Arcade" + game.name + "Score", 0);
			}
			game.highScore = PlayerPrefs.GetFloat("Arcade" + game.name + "Score");
		}
	}

	virtual public void  UnlockArcadeGames(bool all)
	{
		// The name is ignored when all is true. When all is false, this looks for a game literally
		// named N/A.
		UnlockArcadeGames("N/A", all);
	}
	virtual public void  UnlockArcadeGames(string gameName)
	{
		UnlockArcadeGames(gameName, false);
	}
	virtual public void  UnlockArcadeGames(string gameName, bool all)
	{
		// Unlocking every game also resets its saved score to 0.
		if ( all )
		{
			foreach ( ArcadeGame game in arcadeGames )
			{
				PlayerPrefs.SetInt("Arcade" + game.name, 1);
				PlayerPrefs.SetFloat("Arcade" + game.name + "Score", 0);
				game.highScore = PlayerPrefs.GetFloat("Arcade" + game.name + "Score");
			}
		}
		else
		{
			ArcadeGame gameToUnlock = null;
			// There is no break, so with duplicate names the last match wins. A name with no match
			// leaves gameToUnlock null, and the next line then throws.
			foreach ( ArcadeGame game in arcadeGames )
			{
				if ( game.name == gameName )
				{
					gameToUnlock = game;
				}
			}
			PlayerPrefs.SetInt("Arcade" + gameToUnlock.name, 1);
			PlayerPrefs.SetFloat("Arcade" + gameToUnlock.name + "Score", 0);
			gameToUnlock.highScore = PlayerPrefs.GetFloat("Arcade" + gameToUnlock.name);
		}
	}

	virtual public IEnumerator LaunchNotification(string text, NotificationType type)
	{
		// Only one notification shows at a time. A call made while one is showing returns at once,
		// and its text is dropped.
		if ( !notifying )
		{
			notifying = true;
			newNotification = Instantiate(notification);
			((NotificationManager)newNotification.GetComponent(typeof(NotificationManager))).SetType(text, type);
			// Unity's == reports a destroyed object as null, so this waits until the notification
			// object is destroyed and then frees the slot.
			while ( newNotification != null )
			{
				yield return null;
			}
			notifying = false;
		}
	}

	/// <summary>
	/// Requires a notification from LaunchNotification that still exists and has a TextMesh
	/// component.
	/// </summary>
	virtual public void ChangeNotificationText(string text)
	{
		((TextMesh)newNotification.GetComponent(typeof(TextMesh))).text = text;
	}

	/// <summary>
	/// Receives the result of the Social.localUser.Authenticate request started in Awake. The body
	/// is empty here.
	/// </summary>
	virtual public void ProcessAuthentication(bool success)
	{
	}
	virtual public void PushNotificationRegistration()
	{
	}

	virtual public int CurrentTick()
	{
		// DateTime ticks are 100 ns, so dividing by 10^9 gives units of 100 seconds, and 36 units
		// make an hour. The loop keeps the value at or below 10000000 so it fits an int. Across
		// that wrap, the difference in OnApplicationFocus comes out negative and no reset occurs.
		long ticks = System.DateTime.Now.Ticks;
		ticks /= 1000000000;

		while ( ticks > 10000000 )
		{
			ticks -= 10000000;
		}

		return (int)ticks;
	}

	virtual public void SetLastTick()
	{
		// Written when the app loses focus and after a reset. OnApplicationFocus reads it back.
		PlayerPrefs.SetInt("LastClosedTime", CurrentTick());
	}

	virtual public void OnApplicationFocus(bool focus)
	{
		if ( focus )
		{
			// Wipes progress only when SaveSystemAvailable is 0, a close time is stored, and at
			// least 36 * numberOfHours units have passed. With 0.26 that is 9.36 units of 100
			// seconds, about 15.6 minutes.
			if ( PlayerPrefs.GetInt("SaveSystemAvailable") == 0 && !(CurrentTick() - PlayerPrefs.GetInt("LastClosedTime") < 36 * numberOfHours) && PlayerPrefs.GetInt("LastClosedTime") != 0 )
			{
				ResetGame();
			}
		}
		else
		{
			// Losing focus stamps the time that the next focus gain measures from.
			SetLastTick();
		}
	}
	virtual public void DeleteAllValues()
	{
		// eraseOnLoad deletes every key. Otherwise only the listed progress, arcade, world and
		// appearance keys are zeroed, and other keys such as Sound, Music and the colour keys
		// other than the selections keep their values.
		if ( settings.eraseOnLoad )
		{
			PlayerPrefs.DeleteAll();
		}
		else
		{
			PlayerPrefs.SetInt("GameFinished", 0);
			PlayerPrefs.SetInt("PackingPeanutFactoryFirstOpeningPlayed", 0);
			PlayerPrefs.SetInt("WorldMapState", 1);
			PlayerPrefs.SetInt("CurrencyNumber", 0);
			PlayerPrefs.SetInt("TutorialFinished", 0);
			PlayerPrefs.SetInt("WorldMapState", 0);
			PlayerPrefs.SetInt("FirstThingUnlocked", 0);
			foreach ( ArcadeGame game in arcadeGames )
			{
				PlayerPrefs.SetInt("Arcade" + game.name, 0);
				PlayerPrefs.SetFloat("Arcade" + game.name + "Score", 0);
				// Reloads highScore so each ArcadeGame object matches its zeroed save.
				game.highScore = PlayerPrefs.GetFloat("Arcade" + game.name + "Score");
			}
			foreach ( World world in worlds )
			{
				string worldName = world.basic.worldNameVar;
			
					PlayerPrefs.SetInt("SaveSystemAvailable", 0);
					PlayerPrefs.SetInt("PaidSongOneUnlocked", 0);
					PlayerPrefs.SetInt("PaidSongTwoUnlocked", 0);
					PlayerPrefs.SetInt(worldName, 0);
					PlayerPrefs.SetInt(worldName + "Unlocks", 0);
					PlayerPrefs.SetInt(worldName + "HighScore", 0);
					PlayerPrefs.SetInt(worldName + "HighScoreHard", 0);
					PlayerPrefs.SetInt(worldName + "PlayedOnce", 0);
					PlayerPrefs.SetInt(worldName + "Beaten", 0);
					for (int j = 0; j < varNames.Length; j++)
					{
						PlayerPrefs.SetInt(world.basic.worldNameVar + varNames[j], 0);
					}
			}
			PlayerPrefs.SetInt("HairSelection", 0);
			PlayerPrefs.SetInt("EyesSelection", 0);
			PlayerPrefs.SetInt("TopSelection", 0);
			PlayerPrefs.SetInt("BottomSelection", 0);
			// Locks every customization piece.
			UnlockCustomizeOptions(false);
		}
	}
	/// <summary>
	/// Letter i comes from the sum of the digits before position i, so the first letter is always
	/// A. For 1000000, the first sum is 0, giving A, and every later sum is 1, giving B, so the
	/// result is ABBBBBB. For 123, the sums 0, 1 and 3 give A, B and G.
	/// </summary>
	virtual public string GetCode(int number)
	{
		string code = string.Empty;
		for (int i = 0; i < number.ToString().Length; i++)
		{
			int count = 0;
			for (int j = 0; j < i; j++)
			{
				count += GetNumber(number.ToString()[j].ToString());
			}
			code += GetLetter(count);
		}
		return code;
	}

	virtual public int GetNumber(string text)
	{
		// Maps one digit character to its value. Any other string gives 0.
		switch ( text )
		{
			case "0":
				return 0;
				break;
			case "1":
				return 1;
				break;
			case "2":
				return 2;
				break;
			case "3":
				return 3;
				break;
			case "4":
				return 4;
				break;
			case "5":
				return 5;
				break;
			case "6":
				return 6;
				break;
			case "7":
				return 7;
				break;
			case "8":
				return 8;
				break;
			case "9":
				return 9;
				break;
		}
		return 0;
	}

	virtual public string GetLetter(int number)
	{
		// Subtracts 24 while the value is above 24, leaving 1 to 24 for positive input. For
		// example, 30 becomes 6 and 48 becomes 24. Negative values match no case and give A.
		for ( ; number > 24; number -= 24)
		{

		}
		// The table is not in plain alphabetical order in places; for example, 3 gives G and 6
		// gives D.
		switch ( number )
		{
			case 0:
				return "A";
				break;
			case 1:
				return "B";
				break;
			case 2:
				return "C";
				break;
			case 3:
				return "G";
				break;
			case 4:
				return "E";
				break;
			case 5:
				return "F";
				break;
			case 6:
				return "D";
				break;
			case 7:
				return "H";
				break;
			case 8:
				return "K";
				break;
			case 9:
				return "I";
				break;
			case 10:
				return "L";
				break;
			case 11:
				return "M";
				break;
			case 12:
				return "N";
				break;
			case 13:
				return "O";
				break;
			case 14:
				return "P";
				break;
			case 15:
				return "Z";
				break;
			case 16:
				return "R";
				break;
			case 17:
				return "S";
				break;
			case 18:
				return "T";
				break;
			case 19:
				return "U";
				break;
			case 20:
				return "V";
				break;
			case 21:
				return "W";
				break;
			case 22:
				return "X";
				break;
			case 23:
				return "Y";
				break;
			case 24:
				return "Q";
				break;
		}
		return "A";
	}

	virtual public void Main()
	{
	}
	public Master() {
	}
}
