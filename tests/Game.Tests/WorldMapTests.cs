/*
 * Tests of the world map scene. Map marks the tutorial and the factory's first opening as played,
 * sets a PlayerPrefs flag for each named world, loads GameStart then WorldSelect, and returns the
 * WorldMapManager. World finds a world's ChangeMapState by worldNameVar, and TapWorld taps at its
 * position. TapPlaybill and TapMenu wait before tapping, so the buttons have settled in place.
 * Tests follow WorldMapManager.currentState through Clear, Intro, Confirmation, Notification,
 * Menu, HighScore and Returning, and check Master.currentWorld, Master.hardMode and which scene
 * loads. Tests that loop over cases call Restart at the start of each pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using MapScene = Host.Scenes.WorldSelect;

namespace Game.Tests
{
	public class WorldMapTests : GameTest
	{
		/// <summary>The map after the boot, for a player past the first opening, with these worlds open.</summary>
		WorldMapManager Map(params string[] open)
		{
			PlayerPrefs.SetInt("TutorialFinished", 1);
			PlayerPrefs.SetInt("PackingPeanutFactoryFirstOpeningPlayed", 1);
			// Each world name is its own PlayerPrefs key, and 1 opens that world.
			foreach (string world in open) PlayerPrefs.SetInt(world, 1);
			Load("GameStart");
			Run(0.1f);
			Load("WorldSelect");
			Run(0.1f);
			return Find<WorldMapManager>();
		}

		static ChangeMapState World(string name)
		{
			// First throws InvalidOperationException when no ChangeMapState carries the name, so a
			// misspelt world fails the test here.
			return Engine.AllObjects().Select(g => g.GetComponent<ChangeMapState>()).First(c => c != null && c.worldNameVar == name);
		}

		static void TapAt(Vector3 at) { Tap(at.x, at.y); }

		static void TapWorld(string name) { TapAt(World(name).transform.position); }

		/// <summary>Taps a button of the playbill where it stands once it has slid in.</summary>
		static void TapPlaybill(Vector2 at) { Run(1.5f); Tap(at.x, at.y); }

		/// <summary>
		/// TapMenu waits one second, then searches again for the button by its text. This lets the
		/// same label, such as Sound, be tapped twice.
		/// </summary>
		static void TapMenu(string text)
		{
			Run(1);
			TapAt(Engine.AllObjects().Select(g => g.GetComponent<WorldMenuButton>()).First(b => b != null && b.currentText == text).transform.position);
		}

		static void CloseNotification()
		{
			// Clicked is sent directly to the notice, and the half second lets it close.
			Find<NotificationManager>().SendMessage("Clicked");
			Run(0.5f);
		}

		[Fact]
		public void TheMapOpensAtTheLastWorldVisitedAndADragScrollsItAndSnapsToAWorld()
		{
			PlayerPrefs.SetString("LastWorldVisited", "Museum");
			WorldMapManager map = Map("Museum");
			Assert.Equal(MapStatus.Clear, WorldMapManager.currentState);
			float museum = World("Museum").transform.localPosition.x;
			// The map is offset by minus the Museum's local x, so the last world visited sits at
			// the centre.
			Assert.Equal(-museum, map.map.position.x, 2);

			// The pointer goes down at 0 and then moves in ten steps to -3, -6, up to -30, with
			// one engine step each. The map follows, so its offset becomes -museum - 30.
			Down(0, 0, 0);
			Engine.Step();
			for (int i = 1; i <= 10; i++) { Move(0, -3 * i, 0); Engine.Step(); }
			Assert.True(WorldMapManager.mapMove);
			Assert.Equal(-museum - 30, map.map.position.x, 1);
			// After the release and three seconds, the drag is over and the map has snapped onto
			// GameDev's position.
			Up(0, -30, 0);
			Run(3);
			Assert.False(WorldMapManager.mapMove);
			Assert.Equal(MapStatus.Clear, WorldMapManager.currentState);
			Assert.Equal(-World("GameDev").transform.localPosition.x, map.map.position.x, 2);
			NoExceptions();
		}

		[Fact]
		public void TheFirstVisitGlidesFromTheFarEndToTheFactoryBeforeItCanBeChosen()
		{
			// No PlayerPrefs are set, so this is the first visit. A tap on the factory is ignored
			// while introducing, and only works once the glide ends.
			Load("GameStart");
			Run(0.1f);
			Load("WorldSelect");
			Run(0.5f);
			Assert.Equal(MapStatus.Intro, WorldMapManager.currentState);
			Assert.True(WorldMapManager.introducing);
			TapWorld("PackingPeanutFactory");
			Assert.Equal(MapStatus.Intro, WorldMapManager.currentState);
			Assert.True(RunUntil(() => !WorldMapManager.introducing, 10));
			TapWorld("PackingPeanutFactory");
			Assert.Equal(MapStatus.Confirmation, WorldMapManager.currentState);
		}

		[Fact]
		public void TheEdgeArrowsShowOnlyWhereMoreMapLies()
		{
			MoveIcons arrows = null;
			// Each case gives a start world with the expected left and right arrow visibility. At
			// the factory end only the right arrow shows, at Finale only the left, and at
			// Apartment both.
			foreach (var (world, left, right) in new[] { ("PackingPeanutFactory", false, true), ("Apartment", true, true), ("Finale", true, false) })
			{
				Restart();
				PlayerPrefs.SetString("LastWorldVisited", world);
				Map();
				arrows = Find<MoveIcons>();
				Run(2);
				// An arrow counts as shown when its alpha is above 0.05. The two seconds of Run
				// let it fade to its final value.
				Assert.Equal(left, arrows.leftNotifierHorizontal.GetComponent<SpriteRenderer>().color.a > 0.05f);
				Assert.Equal(right, arrows.rightNotifierVertical.GetComponent<SpriteRenderer>().color.a > 0.05f);
			}
		}

		[Fact]
		public void SceneryFollowsTheTimeOfDayAndTheEvilMapAndLockedWorldsStayStill()
		{
			// StateAt maps an hour to a state: 20 and 3 give night and 12 gives day. WorldMapState
			// 1 turns the same hours evil, and IgnoreTimeOfDay 1 makes 23 report day.
			Assert.Equal(TimeState.NightNormal, TimeManager.StateAt(20));
			Assert.Equal(TimeState.NightNormal, TimeManager.StateAt(3));
			Assert.Equal(TimeState.DayNormal, TimeManager.StateAt(12));
			PlayerPrefs.SetInt("WorldMapState", 1);
			Assert.Equal(TimeState.NightEvil, TimeManager.StateAt(23));
			Assert.Equal(TimeState.DayEvil, TimeManager.StateAt(7));
			PlayerPrefs.SetInt("IgnoreTimeOfDay", 1);
			Assert.Equal(TimeState.DayEvil, TimeManager.StateAt(23));

			Restart();
			PlayerPrefs.SetInt("HighSchoolBeatEndPlayed", 1);
			Map("Museum");
			Run(1.2f);
			// This part reads TimeManager.state from the running game, so each check compares with
			// night or evil derived from it rather than with a fixed value.
			bool night = TimeManager.state == TimeState.NightNormal || TimeManager.state == TimeState.NightEvil;
			Assert.Equal(PlayerPrefs.GetInt("WorldMapState") == 1, TimeManager.state == TimeState.DayEvil || TimeManager.state == TimeState.NightEvil);
			Assert.Equal(night, GameObject.Find("MuseumLights").GetComponent<SpriteRenderer>().enabled);
			// GameDev is not open, so its lights stay off whatever the time.
			Assert.False(GameObject.Find("GameDevLights").GetComponent<SpriteRenderer>().enabled);
			Assert.Equal(night, World("Museum").GetComponent<SpriteRenderer>().color != Color.white);
			Assert.Equal(Color.white, GameObject.Find("Sky").GetComponent<SpriteRenderer>().color);
			Assert.False(GameObject.Find("MuseumNormal").GetComponent<SpriteRenderer>().enabled);
			Assert.True(GameObject.Find("MuseumEvil").GetComponent<SpriteRenderer>().enabled);
			Assert.Same(GameObject.Find("MuseumTree").GetComponent<ReplaceIfEvil>().evilSprite, GameObject.Find("MuseumTree").GetComponent<SpriteRenderer>().sprite);

			// The open world's sign rotates with a sprite index above 0. The locked one stays
			// still with no sprite, and ArcadeSign's max stays 0.
			RevealR open = GameObject.Find("MuseumSign").GetComponent<RevealR>(), locked = GameObject.Find("GameDevSign").GetComponent<RevealR>();
			Assert.True(open.shouldRotate && open.currentSprite > 0);
			Assert.False(locked.shouldRotate);
			Assert.Null(locked.GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(0f, GameObject.Find("ArcadeSign").GetComponent<ArcadeSign>().max);
			NoExceptions();
		}

		[Fact]
		public void TappingAnOpenWorldChoosesItAndOpensItsPlaybillAndALockedOneNotifies()
		{
			WorldMapManager map = Map("Museum");
			// Tapping an open world selects it and stores it as LastWorldVisited. After 1.5
			// seconds the playbill has slid to y 0 and the map is centred on the world.
			TapWorld("Museum");
			Assert.Equal(MapStatus.Confirmation, WorldMapManager.currentState);
			Assert.Equal("Museum", Master.currentWorld.basic.worldNameVar);
			Run(1.5f);
			Assert.Equal(0, map.playbill.position.y, 2);
			Assert.Equal(-World("Museum").transform.localPosition.x, map.map.position.x, 2);
			Assert.Equal("Museum", map.worldName.text);
			Assert.Equal("Museum", PlayerPrefs.GetString("LastWorldVisited"));

			// Close returns the state to Clear, and the playbill slides back to playbillHidden.
			TapPlaybill(MapScene.Close);
			Assert.Equal(MapStatus.Clear, WorldMapManager.currentState);
			Run(1.5f);
			Assert.Equal(map.playbillHidden, map.playbill.position.y, 2);

			// A locked world raises a lockedWorld notice and leaves the current world unchanged.
			TapWorld("GameDev");
			Assert.Equal(MapStatus.Notification, WorldMapManager.currentState);
			Assert.Equal(NotificationType.lockedWorld, Find<NotificationManager>().type);
			Assert.Equal("Museum", Master.currentWorld.basic.worldNameVar);
			CloseNotification();
			Assert.Equal(MapStatus.Clear, WorldMapManager.currentState);
			NoExceptions();
		}

		[Fact]
		public void HardModeTogglesOnlyOnceTwentyFiveGamesWereReached()
		{
			Map("Museum");
			TapWorld("Museum");
			// Without MuseumEnd3Played, HardMode is refused with a notice. Closing the notice
			// returns to Confirmation.
			TapPlaybill(MapScene.HardMode);
			Assert.False(Master.hardMode);
			Assert.Equal(MapStatus.Notification, WorldMapManager.currentState);
			Assert.Equal("Get to 25 games on this level first!", Find<NotificationManager>().GetComponent<TextManager>().lines[0].dialogue.Replace("\n", " "));
			CloseNotification();
			Assert.Equal(MapStatus.Confirmation, WorldMapManager.currentState);

			PlayerPrefs.SetInt("MuseumEnd3Played", 1);
			// The playbill is already in place, so these taps need no wait. With the flag set,
			// each tap flips hardMode.
			Tap(MapScene.HardMode.x, MapScene.HardMode.y);
			Assert.True(Master.hardMode);
			Tap(MapScene.HardMode.x, MapScene.HardMode.y);
			Assert.False(Master.hardMode);
			NoExceptions();
		}

		[Fact]
		public void GoLoadsTheSceneOfTheWorldsKindWithTheTransitionAndItsName()
		{
			// Each case pairs a world with the scene its Go button loads. The factory opens
			// MicroGameLauncher and VRTraining opens VRMachine.
			foreach (var (world, scene) in new[] { ("PackingPeanutFactory", "MicroGameLauncher"), ("DollarStore", "DollarStore"), ("Theater", "Theater"),
				("Arcade", "Arcade"), ("UnlockWheel", "UnlockWheel"), ("VRTraining", "VRMachine") })
			{
				Restart();
				PlayerPrefs.SetString("LastWorldVisited", world);
				Map(world);
				TapWorld(world);
				TapPlaybill(MapScene.Go);
				RevealU transition = Find<RevealU>();
				// The transition title is worldNameFull with its spaces turned into newlines. The
				// transition source plays the world's transitionIn.
				Assert.Equal(Master.currentWorld.basic.worldNameFull.Replace(" ", "\n"), transition.title[0].GetComponent<TextMesh>().text);
				Assert.Same(Master.currentWorld.audio.transitionIn, AudioManager.instance.transition.clip);
				Assert.True(RunUntil(() => Application.loadedLevelName != "WorldSelect", 2));
				Assert.Equal(scene, Application.loadedLevelName);
			}
		}

		[Fact]
		public void AtShowTimeTheTheaterGoesToTheShow()
		{
			Options settings = Host.Scenes.GameStart.Settings();
			settings.alwaysPerform = true;
			Host.Scenes.GameStart.SettingsOverride = settings;
			try
			{
				PlayerPrefs.SetString("LastWorldVisited", "Theater");
				PlayerPrefs.SetInt("TutorialFinished", 1);
				PlayerPrefs.SetInt("PackingPeanutFactoryFirstOpeningPlayed", 1);
				PlayerPrefs.SetInt("Theater", 1);
				Load("GameStart");
				Run(0.1f);
				// With alwaysPerform set, boot raises a notice, and it is closed before the map
				// loads.
				CloseNotification();
				Load("WorldSelect");
				Run(0.1f);
				TapWorld("Theater");
				Run(0.1f);
				// Choosing the Theater here turns hardMode on, and Go then loads TheShow.
				Assert.True(Master.hardMode);
				TapPlaybill(MapScene.Go);
				Assert.True(RunUntil(() => Application.loadedLevelName == "TheShow", 2));
			}
			finally { Host.Scenes.GameStart.SettingsOverride = null; }
		}

		[Fact]
		public void ThePeanutFinaleToggleSwapsTheWorldOnceTheFinaleIsOpen()
		{
			Map();
			TapWorld("PackingPeanutFactory");
			Run(1.5f);
			// With Finale locked, the toggle's ButtonSquare is disabled, and a tap keeps the
			// factory selected.
			Assert.False(GameObject.Find("PeanutFinale").GetComponent<ButtonSquare>().enabled);
			Tap(MapScene.PeanutFinale.x, MapScene.PeanutFinale.y);
			Assert.Equal("PackingPeanutFactory", Master.currentWorld.basic.worldNameVar);

			Restart();
			WorldMapManager map = Map("Finale");
			TapWorld("PackingPeanutFactory");
			// With Finale open, tapping the factory selects Finale first. The toggle switches
			// between the two while the state stays Confirmation.
			Assert.Equal("Finale", Master.currentWorld.basic.worldNameVar);
			TapPlaybill(MapScene.PeanutFinale);
			Assert.Equal("PackingPeanutFactory", Master.currentWorld.basic.worldNameVar);
			Assert.Equal(MapStatus.Confirmation, WorldMapManager.currentState);
			Run(0.1f);
			Assert.Equal("Packing Peanut Factory", map.worldName.text);
			Tap(MapScene.PeanutFinale.x, MapScene.PeanutFinale.y);
			Assert.Equal("Finale", Master.currentWorld.basic.worldNameVar);
			NoExceptions();
		}

		[Fact]
		public void HighScoresShowTheWorldsNameAndNotConnectedThenCloseThemselves()
		{
			Map("Museum");
			TapWorld("Museum");
			TapPlaybill(MapScene.HighScores);
			Assert.Equal(MapStatus.HighScore, WorldMapManager.currentState);
			LevelHighScoreScreen screen = Find<LevelHighScoreScreen>();
			Assert.Equal("Museum", screen.gameNameText.text);
			// Without a connection the notConnected text shows fully opaque. The screen closes
			// itself within 3.5 seconds and returns to Confirmation.
			Assert.Equal(1, screen.notConnected.color.a);
			Assert.Equal("MuseumEasy", screen.leaderBoardName);
			Assert.True(RunUntil(() => Find<LevelHighScoreScreen>() == null, 3.5f));
			Run(0.1f);
			Assert.Equal(MapStatus.Confirmation, WorldMapManager.currentState);
			NoExceptions();
		}

		[Fact]
		public void TheOptionsMenuTogglesSoundAndMusicClosesAndReturnsToTheTitle()
		{
			Map();
			TapAt(MapScene.MenuButton);
			Assert.Equal(MapStatus.Menu, WorldMapManager.currentState);
			TapMenu("Options");
			TapMenu("Music");
			// Music off stores 0 and shows a notice. Sound flips to 0 and back to 1 with two taps,
			// and Back then Continue close the menu.
			Assert.Equal(0, PlayerPrefs.GetInt("Music"));
			Assert.Equal("Music off!", Find<WorldMenuManager>().notify.text);
			TapMenu("Sound");
			Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
			TapMenu("Sound");
			Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
			TapMenu("Back");
			TapMenu("Continue");
			Assert.Equal(MapStatus.Clear, WorldMapManager.currentState);
			Assert.True(RunUntil(() => Find<WorldMenuManager>() == null, 2));

			TapAt(MapScene.MenuButton);
			// Title Screen sets the state to Returning and then loads TitleScreen.
			TapMenu("Title Screen");
			Assert.Equal(MapStatus.Returning, WorldMapManager.currentState);
			Assert.True(RunUntil(() => Application.loadedLevelName == "TitleScreen", 2));
			NoExceptions();
		}

		[Fact]
		public void UnlockSavingOpensThePurchaseNoteWhichAnswersUnpaidAndCloses()
		{
			Map();
			TapAt(MapScene.MenuButton);
			Run(1);
			// The purchase note opens with Master.notifying set and closes on its own within 2.
			// SaveSystemAvailable stays 0 and the UnlockSaving button remains.
			TapAt(GameObject.Find("UnlockSaving").transform.position);
			Assert.True(Master.notifying);
			Assert.NotNull(Find<Host.UnlockSaveNote>());
			Assert.True(RunUntil(() => !Master.notifying, 2));
			Assert.Null(Find<Host.UnlockSaveNote>());
			Assert.Equal(0, PlayerPrefs.GetInt("SaveSystemAvailable"));
			Assert.NotNull(GameObject.Find("UnlockSaving"));
			NoExceptions();
		}
	}
}
