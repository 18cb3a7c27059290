// A world run (MicroGameLauncher with GameManager) and MicroTester, with TestGame as the microgame
// (its timer wins, space loses).
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WorldRunTests : GameTest
	{
		/// <summary>
		/// Every world run in these tests draws from two TestGame entries.
		/// </summary>
		public WorldRunTests() { Host.Worlds.GamesOverride = new[] { "TestGame", "TestGame" }; }

		/// <summary>GameStart (with quick progress: bosses at 2, 5, 7, 10) then a run of a world (the one Master starts in: GameDev).</summary>
		GameManager StartRun(bool quick = true, string world = "GameDev")
		{
			// Settings are read fresh and stored as the override before GameStart loads;
			// quickProgress chooses between the short and full boss schedules.
			Host.Scenes.GameStart.SettingsOverride = Host.Scenes.GameStart.Settings();
			Host.Scenes.GameStart.SettingsOverride.quickProgress = quick;
			Load("GameStart");
			Run(0.1f);
			// The world is chosen after GameStart has run and before MicroGameLauncher loads, and
			// the run then starts in that world.
			Master.currentWorld = Find<Master>().worlds.First(w => w.basic.worldNameVar == world);
			Load("MicroGameLauncher");
			return Find<GameManager>();
		}

		/// <summary>Runs until a microgame is playing (covers open) and returns it.</summary>
		static TestGame NextGame()
		{
			// A game counts as playing when the run is pausable, the game is unfinished and its
			// timer is strictly between 0 and 4.
			Assert.True(RunUntil(() => GameManager.pausable && Find<TestGame>() != null && !Find<TestGame>().finished && Find<TestGame>().timer > 0 && Find<TestGame>().timer < 4, 20));
			return Find<TestGame>();
		}

		/// <summary>
		/// Setting timer to 0 ends the game as a win, and the tenth of a second lets the run
		/// register it.
		/// </summary>
		static void Win() { NextGame().timer = 0; Run(0.1f); }

		static void Lose() { NextGame(); Key("space"); }

		static string World { get { return Master.currentWorld.basic.worldNameVar; } }

		[Fact]
		public void AFirstVisitGoesThroughWinsALossAndTheBossToTheEndingResultsAndSavedKeys()
		{
			GameManager manager = StartRun();
			Assert.Equal("GameDev", World);
			Assert.True(RunUntil(() => Find<TextManager>() != null, 2));
			Assert.Equal(1, PlayerPrefs.GetInt(World + "FirstOpeningPlayed"));
			Assert.True(RunUntil(() => Find<Instruction>() != null && Find<Instruction>().text == "TestGame!", 5));
			TestGame first = NextGame();
			Run(0.5f);
			// While a game plays, every cover sits at its destination. After the win, each is back
			// at its origin.
			foreach (GameObject cover in manager.gameCovers) Assert.Equal(cover.GetComponent<GameCover>().destination, cover.transform.position);
			first.timer = 0;
			Run(0.6f);
			Assert.Equal(1, GameManager.gameNumber);
			Assert.NotNull(Find<SuccessNotifier>());
			Assert.Equal("1", GameObject.Find("GameNumber").GetComponent<TextMesh>().text);
			foreach (GameObject cover in manager.gameCovers) Assert.Equal(cover.GetComponent<GameCover>().origin, cover.transform.position);

			// A loss takes a life but does not advance gameNumber, which stays at 1.
			Lose();
			Run(0.6f);
			Assert.Equal(2, GameManager.lives);
			Assert.NotNull(Find<HeartNotifier>());
			Assert.Equal("Lives2", GameObject.Find("Lives").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal(1, GameManager.gameNumber);

			Win();
			Assert.Equal(0, GameManager.bossDifficulty);
			// With quick progress, two more wins take gameNumber from 1 to 3 and raise
			// bossDifficulty from 0 to 1 past the boss. The saved high score and Master.lastScore
			// are both 3.
			Win(); // game 2 is the boss; past unlockLevels[1] on a first visit the run ends
			Assert.Equal(1, GameManager.bossDifficulty);
			Assert.Equal(3, GameManager.gameNumber);
			Assert.True(RunUntil(() => manager.currentResults != null, 5));
			Assert.Equal(1, PlayerPrefs.GetInt(World + "Beaten"));
			Assert.Equal(1, PlayerPrefs.GetInt(World + "BeatEndPlayed"));
			Assert.Equal(1, PlayerPrefs.GetInt(World + "PlayedOnce"));
			Assert.Equal(3, PlayerPrefs.GetInt(World + "HighScore"));
			Assert.Equal(3, Master.lastScore);
			Assert.Equal(string.Empty, GameObject.Find("GameNumber").GetComponent<TextMesh>().text);

			// the results' Map button: a touch that slides off does not click, a tap does
			Run(2);
			// A touch goes down on the Map button at (4, -6) and slides to (4, 6) before lifting,
			// which must not finish the results. A plain tap at (4, -6) does finish them.
			Down(0, 4, -6);
			Run(0.1f);
			Move(0, 4, 6);
			Run(0.1f);
			Up(0, 4, 6);
			Run(0.5f);
			Assert.False(manager.currentResults.GetComponent<ResultsScreen>().finished);
			Tap(4, -6);
			Assert.True(manager.currentResults.GetComponent<ResultsScreen>().finished);
			Assert.False(GameManager.replay);
			Assert.True(RunUntil(() => Application.loadedLevelName == "WorldSelect", 3));
			NoExceptions();
		}

		[Fact]
		public void ThreeLossesEndTheRunWithTheFirstEndingAndReplayStartsItAgain()
		{
			// The world is already beaten with a high score of 7, so this run uses the regular
			// opening, and a lower score leaves the 7 in place.
			PlayerPrefs.SetInt("GameDevBeaten", 1);
			PlayerPrefs.SetInt("GameDevPlayedOnce", 1);
			PlayerPrefs.SetInt("GameDevHighScore", 7);
			GameManager manager = StartRun();
			Win();
			// One win and three losses end the run at 1, giving the first ending rather than the
			// beat ending.
			for (int i = 0; i < 3; i++) Lose();
			Assert.True(RunUntil(() => manager.currentResults != null, 5));
			Assert.Equal(1, PlayerPrefs.GetInt("GameDevRegularOpeningPlayed"));
			Assert.Equal(1, PlayerPrefs.GetInt("GameDevEnd1Played"));
			Assert.Equal(0, PlayerPrefs.GetInt("GameDevBeatEndPlayed"));
			Assert.Equal(7, PlayerPrefs.GetInt("GameDevHighScore"));
			Run(2);
			// (-4, -6) is the results' replay button: lives return to 3, gameNumber returns to 0,
			// and a new game starts in the same scene.
			Tap(-4, -6);
			Assert.True(RunUntil(() => GameManager.lives == 3 && GameManager.gameNumber == 0, 2));
			Assert.True(RunUntil(() => Find<TextManager>() != null, 1));
			NextGame();
			Assert.Equal("MicroGameLauncher", Application.loadedLevelName);
			NoExceptions();
		}

		/// <summary>Runs to the results and taps their Map button.</summary>
		void LeaveResults()
		{
			Assert.True(RunUntil(() => Find<GameManager>().currentResults != null, 5));
			// Two seconds pass before the Map button at (4, -6) is tapped, as in the other results
			// tests.
			Run(2);
			Tap(4, -6);
		}

		[Theory, InlineData("PackingPeanutFactory", "Museum"), InlineData("GameDev", "Theater HighSchool")]
		public void BeatingAWorldOpensTheWorldsUpToTheNextOneOfMicrogamesAndTheMapNamesThem(string world, string opened)
		{
			// With quick progress, three wins beat the world.
			StartRun(world: world);
			for (int i = 0; i < 3; i++) Win();
			LeaveResults();
			Assert.True(RunUntil(() => Application.loadedLevelName == "WorldSelect", 3));
			// Each opened world has its key set to 1 and a map notification whose first line
			// begins with its full name. Sending Clicked dismisses that notification before the
			// next world is checked.
			foreach (string name in opened.Split(' '))
			{
				Assert.Equal(1, PlayerPrefs.GetInt(name));
				Assert.True(RunUntil(() => Find<NotificationManager>() != null, 1));
				Assert.StartsWith(Find<Master>().worlds.First(w => w.basic.worldNameVar == name).basic.worldNameFull, Find<TextManager>().lines[0].dialogue);
				Find<NotificationManager>().SendMessage("Clicked");
				Assert.True(RunUntil(() => !Master.notifying, 2));
			}
			// The world past the opened ones stays locked: Arcade after GameDev, and GameDev after
			// PackingPeanutFactory.
			Assert.Equal(0, PlayerPrefs.GetInt(world == "GameDev" ? "Arcade" : "GameDev"));
			Run(1);
			Assert.Empty(Master.mapNotifyWorlds);
			Assert.Null(Find<NotificationManager>());
			NoExceptions();
		}

		[Fact]
		public void ARunLostBeforeTheBeatOpensNothing()
		{
			StartRun(world: "PackingPeanutFactory");
			// One win and three losses end the run before the boss, so no world opens.
			Win();
			for (int i = 0; i < 3; i++) Lose();
			LeaveResults();
			Assert.Equal(0, PlayerPrefs.GetInt("Museum"));
			Assert.Empty(Master.mapNotifyWorlds);
			Assert.True(RunUntil(() => Application.loadedLevelName == "WorldSelect", 3));
		}

		[Fact]
		public void BeatingTheFinaleEndsInTheCreditsAndTheTitleThenShowsTheirButton()
		{
			StartRun(world: "Finale");
			for (int i = 0; i < 3; i++) Win();
			LeaveResults();
			Assert.True(RunUntil(() => Application.loadedLevelName == "Credits", 3));
			// With TutorialFinished set, GameStart shows StartCredits once the Finale has been
			// beaten.
			Restart();
			PlayerPrefs.SetInt("TutorialFinished", 1);
			Load("GameStart");
			Run(0.1f);
			Assert.NotNull(Find<StartCredits>());
		}

		[Fact]
		public void TheSettingsGiveTheirSpeedsAndDifficulties()
		{
			// settings: (Beaten, hard mode, cheat) -> speed, difficulty, boss difficulty
			var cases = new (int beaten, bool hard, string cheat, float speed, int difficulty, int boss)[]
			{
				(0, false, null, 1, 1, 0), (1, false, null, 2, 1, 0), (1, true, null, 5, 2, 2),
				(1, false, "CHEAT:SCHADENFREUDE", 7, 3, 3), (1, true, "CHEAT:EASYSTREET", 1, 1, 0),
			};
			// Each case starts from a cleared save: Restart, then DeleteAll, then the case's
			// Beaten key. Example: beaten 1 in hard mode with no cheat gives speed 5, difficulty 2
			// and boss difficulty 2. EASYSTREET brings even a hard run back to 1, 1, 0.
			foreach (var c in cases)
			{
				Restart();
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("GameDevBeaten", c.beaten);
				Host.Scenes.GameStart.SettingsOverride = Host.Scenes.GameStart.Settings();
				Load("GameStart");
				Run(0.1f);
				// The cheat key is set after GameStart and before the launcher loads.
				if (c.cheat != null) PlayerPrefs.SetInt(c.cheat, 1);
				Master.hardMode = c.hard;
				Load("MicroGameLauncher");
				Run(0.1f);
				Assert.Equal((c.speed, c.difficulty, c.boss), (GameManager.speed, GameManager.difficulty, GameManager.bossDifficulty));
				// The Lives sprite's blue channel is 0.4 in hard mode and 1 otherwise, compared to
				// one decimal place.
				Assert.Equal(c.hard ? 0.4f : 1f, Find<GameManager>().UI.transform.Find("Lives").GetComponent<SpriteRenderer>().color.b, 1);
			}
			// This reads the GameManager left by the last case.
			Assert.Equal(1000, Find<GameManager>().speedChangeAmount);
			NoExceptions();
		}

		[Fact]
		public void WinsRaiseTheSpeedAndDifficultyAndNoGameComesBackWithinThreeGames()
		{
			Host.Scenes.GameStart.SettingsOverride = Host.Scenes.GameStart.Settings();
			Load("GameStart");
			Run(0.1f);
			// Six TestGame prefabs give the launcher enough distinct entries that no game needs to
			// repeat within three.
			Master.currentWorld.basic.games = Enumerable.Range(0, 6).Select(i => Host.MicrogamePrefabs.Prefab("TestGame")).ToArray();
			Load("MicroGameLauncher");
			GameManager manager = Find<GameManager>();
			var played = new System.Collections.Generic.List<int>();
			for (int i = 0; i < 5; i++)
			{
				TestGame game = NextGame();
				played.Add(GameManager.gameToLoad);
				// At i == 3, after three wins, difficulty has risen to 2 at speed 1. After the
				// fifth win, speed steps to 2 and difficulty falls back to 1, with a Speed Up
				// notification.
				if (i == 3) Assert.Equal((1f, 2), (GameManager.speed, GameManager.difficulty)); // after 3 wins
				game.timer = 0;
				Run(0.1f);
			}
			Assert.True(RunUntil(() => Find<Notification>() != null, 3));
			Run(0.05f);
			Assert.Equal("Speed\nUp!", Find<Notification>().text);
			Assert.Equal((2f, 1), (GameManager.speed, GameManager.difficulty));
			NextGame();
			played.Add(GameManager.gameToLoad);
			Assert.Equal("2", GameObject.Find("SpeedNumber").GetComponent<TextMesh>().text);
			Assert.Equal(2, manager.UI.GetComponentInChildren<SpeedSpriteChanger>().currentSpeed);
			for (int i = 1; i < played.Count; i++)
				Assert.DoesNotContain(played[i], played.Skip(System.Math.Max(0, i - 3)).Take(System.Math.Min(i, 3)));
			NoExceptions();
		}

		[Fact]
		public void ThePauseMenuFreezesTheGameContinueCountsDownAndTitleScreenQuitsAHardRunIntoTheResultsAndTheMap()
		{
			Load("GameStart");
			Run(0.1f);
			Master.hardMode = true;
			Load("MicroGameLauncher");
			GameManager manager = Find<GameManager>();
			TestGame game = NextGame();
			Assert.Equal("on", manager.UI.GetComponentInChildren<UIPauseNotifier>().GetComponent<SpriteRenderer>().sprite.name);
			// A down and up at (6, -14) pauses the game. With timeScale at 0, the game's timer
			// does not move over a second of running.
			Down(0, 6, -14); // the pause button: the bottom of the (portrait) screen
			Run(0.1f);
			Up(0, 6, -14);
			Assert.True(manager.paused && Master.paused);
			Assert.Equal(0f, Time.timeScale);
			float timer = game.timer;
			Run(1);
			Assert.Equal(timer, game.timer);
			// Continue counts down from 3 to 1 while still paused, then resumes at timeScale 1 and
			// removes the menu.
			TapMenu("Continue");
			Assert.Equal("3", Find<WorldMenuManager>().countdown.text);
			Assert.True(RunUntil(() => Find<WorldMenuManager>().countdown.text == "1", 1));
			Assert.True(manager.paused);
			Assert.True(RunUntil(() => !manager.paused && Time.timeScale == 1, 1));
			Assert.True(RunUntil(() => Find<WorldMenuManager>() == null, 2));
			Assert.True(game.timer < timer);
			Key("escape");
			Assert.True(manager.paused && Time.timeScale == 0);
			// Quitting to the title from a hard run goes to the results and saves only the Hard
			// high score key. Leaving the results then clears hard mode.
			TapMenu("Title Screen");
			Assert.True(RunUntil(() => manager.currentResults != null, 3));
			Assert.False(manager.paused);
			Run(0.1f);
			Assert.Null(Find<TextManager>());
			Assert.True(PlayerPrefs.HasKey("GameDevHighScoreHard"));
			Assert.False(PlayerPrefs.HasKey("GameDevHighScore"));
			Assert.Equal("off", manager.UI.GetComponentInChildren<UIPauseNotifier>().GetComponent<SpriteRenderer>().sprite.name);
			Run(2);
			Tap(4, -6);
			Assert.True(RunUntil(() => Application.loadedLevelName == "WorldSelect", 3));
			Assert.False(Master.hardMode);
			NoExceptions();
		}

		/// <summary>Taps a button of the pause menu where it stands.</summary>
		static void TapMenu(string text)
		{
			// Searches every object for a WorldMenuButton whose current text matches, so the tap
			// lands wherever the menu has placed that button.
			Vector3 at = Engine.AllObjects().Select(g => g.GetComponent<WorldMenuButton>()).First(b => b != null && b.currentText == text).transform.position;
			Tap(at.x, at.y);
		}

		[Fact]
		public void AColourCheatTintsTheWorldsUIOnceAndIsCleared()
		{
			Load("GameStart");
			Run(0.1f);
			PlayerPrefs.SetInt("CHEAT:THECOLORGREEN", 1);
			Load("MicroGameLauncher");
			GameManager manager = Find<GameManager>();
			Run(0.1f);
			// Starting the run consumes the cheat, resetting its key to 0.
			Assert.Equal(0, PlayerPrefs.GetInt("CHEAT:THECOLORGREEN"));
			Color tint = new Color(0.4f, 1f, 0.4f, 1f);
			// Every UI sprite, inactive ones included, takes the green tint; the covers are
			// checked on their red channel only.
			Assert.All(manager.UI.GetComponentsInChildren<SpriteRenderer>(true), r => Assert.Equal((tint.r, tint.g, tint.b), (r.color.r, r.color.g, r.color.b)));
			Assert.All(manager.gameCovers, c => Assert.Equal(tint.r, c.GetComponent<SpriteRenderer>().color.r));
			Restart();
			// A second run after Restart, with the cheat key now 0, has white Lives.
			StartRun();
			Run(0.1f);
			Assert.Equal(Color.white, Find<GameManager>().UI.transform.Find("Lives").GetComponent<SpriteRenderer>().color);
		}

		[Fact]
		public void ATutorialHintShowsOnceBeforeTheFailedGameIsPlayedAgain()
		{
			// Passing false turns quick progress off for this run.
			GameManager manager = StartRun(false);
			TestGame game = NextGame();
			int played = GameManager.gameToLoad;
			// The notification is queued before the loss. Losing then shows it at timeScale 0,
			// with the failed game still queued in gameToLoad.
			manager.TurnOnNotification("Tap the thing!"); // what a microgame's second failure sends
			Key("space");
			Assert.True(RunUntil(() => Master.notifying, 5));
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(played, GameManager.gameToLoad);
			Run(0.5f);
			Assert.Equal("Tap the thing!", Find<NotificationManager>().GetComponent<TextMesh>().text);
			// The tap dismisses the hint: time resumes and tutorialize is cleared, so a later loss
			// raises no notification within three seconds.
			Tap(0, 0);
			Assert.True(RunUntil(() => !Master.notifying, 1));
			Run(0.05f);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(manager.tutorialize);
			Lose();
			Assert.False(RunUntil(() => Master.notifying, 3));
			NoExceptions();
		}

		[Fact]
		public void MicroTesterLoadsTheGameAgainAfterEachCompleteUntilTheLivesAreGone()
		{
			// The speed is set before MicroTester loads.
			Host.Scenes.MicroTester.Speed = 10;
			Load("MicroTester");
			Run(0.2f);
			TestGame game = Find<TestGame>();
			Assert.Equal("TestGame!", Find<Instruction>().text);
			Assert.Equal(2, Engine.AllObjects().Count(g => g.GetComponent<Controls>() != null));
			Assert.Equal((320, 240), (Screen.width, Screen.height));
			Run(1);
			Assert.All(Find<global::MicroTester>().gameCovers, c => Assert.Equal(c.GetComponent<GameCover>().destination, c.transform.position));
			// Without input, the game's timer runs out as a win and MicroTester loads a new
			// TestGame instance, with all 3 lives left.
			Assert.True(RunUntil(() => Find<TestGame>() != game && Find<TestGame>() != null, 8));
			Assert.Equal(3, global::MicroTester.lives);
			// Each space press loses one life. After three, the count is 0 and no new game
			// replaces the finished one.
			for (int i = 0; i < 3; i++)
			{
				Assert.True(RunUntil(() => Find<TestGame>() != null && !Find<TestGame>().finished, 3));
				Key("space");
			}
			Assert.Equal(0, global::MicroTester.lives);
			Run(3);
			Assert.True(Find<TestGame>().finished);
			NoExceptions();
		}

		[Fact]
		public void AButtonRectangleClicksOnATouchThatEndsOnItAndNotOnOneThatSlidesOff()
		{
			Load("GameStart");
			Run(0.1f);
			int clicks = 0;
			// Clicks are counted from every Clicked message the engine sends.
			Engine.MessageSent += (target, name, value) => { if (name == "Clicked") clicks++; };
			GameObject button = new GameObject("Button");
			// Scale 4 makes the rectangle cover the origin but not (8, 0), so the touch that
			// slides off gives no second click.
			button.transform.localScale = new Vector3(4, 4, 1);
			button.AddComponent<ButtonRectangle>();
			Run(0.1f);
			Tap(0, 0);
			Assert.Equal(1, clicks);
			Down(0, 0, 0);
			Run(0.1f);
			Move(0, 8, 0);
			Run(0.1f);
			Up(0, 8, 0);
			Run(0.1f);
			Assert.Equal(1, clicks);
		}
	}
}
