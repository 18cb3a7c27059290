/*
 * Checks the GameStart boot path from start to finish. Each test loads the scene through the
 * GameTest engine, steps simulated time, and then reads PlayerPrefs, Master's statics, the log and
 * the list of loaded scenes. The Boot helper puts an Options object into
 * GameStart.SettingsOverride before loading and returns the Master it finds. Demo builds one such
 * object with short demo timings. Restart gives a fresh engine and fresh statics but keeps
 * PlayerPrefs, so any test that calls it models a second launch of the app.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void FirstRunWritesTheSaveDefaultsPrintsTheCodeAndLoadsTheTitleScreen()
		{
			Load("GameStart");
			// The assertions below expect one tenth of a simulated second to cover both writing
			// the defaults and loading TitleScreen.
			Run(0.1f);
			Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
			Assert.Equal(1, PlayerPrefs.GetInt("Music"));
			Assert.Equal(0, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal("PackingPeanutFactory", PlayerPrefs.GetString("LastWorldVisited"));
			Assert.Equal(0, PlayerPrefs.GetInt("TutorialFinished"));
			Assert.Equal(1, PlayerPrefs.GetInt("PackingPeanutFactory"));
			// Only the presence of these two keys is checked, not their values.
			Assert.True(PlayerPrefs.HasKey("HighSchool") && PlayerPrefs.HasKey("FinaleEnd4Played"));
			// The cheat flag must exist after boot, and it must be off.
			Assert.True(PlayerPrefs.HasKey("CHEAT:SCHADENFREUDE") && PlayerPrefs.GetInt("CHEAT:SCHADENFREUDE") == 0);
			// The boot writes this exact string to the log, and the test compares it exactly as
			// written.
			Assert.Contains("ABGDLZW", Logs);
			Assert.Equal("TitleScreen", Application.loadedLevelName);
			NoExceptions();
		}

		[Fact]
		public void ASecondRunKeepsWhatTheFirstSaved()
		{
			Load("GameStart");
			Run(0.1f);
			// These values are changed between the two launches and must survive the second boot.
			// This means the defaults must not overwrite keys that already exist.
			PlayerPrefs.SetInt("CurrencyNumber", 42);
			PlayerPrefs.SetInt("HighSchool", 1);
			Restart();
			Load("GameStart");
			Run(0.1f);
			Assert.Equal(42, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal(1, PlayerPrefs.GetInt("HighSchool"));
			Assert.Equal("TitleScreen", Application.loadedLevelName);
		}

		/// <summary>
		/// The override is assigned before Load so that it is in place while GameStart boots.
		/// Calling Boot with no argument passes null into SettingsOverride.
		/// </summary>
		Master Boot(Options settings = null)
		{
			Host.Scenes.GameStart.SettingsOverride = settings;
			Load("GameStart");
			Run(0.1f);
			return Find<Master>();
		}

		/// <summary>
		/// Each row gives the width, the height, the label expected in Master.device, and the
		/// expected orthographic size. For example, 1136×640 and 640×1136 both report 16:9, but the
		/// landscape screen gets size 9 and the portrait one gets size 16.
		/// </summary>
		[Theory]
		[InlineData(1136, 640, "16:9", 9f)]
		[InlineData(1024, 768, "4:3", 12f)]
		[InlineData(960, 640, "3:2", 11f)]
		[InlineData(1280, 800, "8:5", 10f)]
		[InlineData(800, 480, "5:3", 9.5f)]
		[InlineData(640, 1136, "16:9", 16f)]
		public void TheScreenPicksTheDeviceAndTheCameraSize(int width, int height, string device, float size)
		{
			Screen.width = width;
			Screen.height = height;
			Master master = Boot();
			Assert.Equal(device, Master.device);
			// The device is read straight after boot, but the camera size is read only after a
			// further 0.05 s of running.
			Run(0.05f);
			Assert.Equal(size, master.GetComponent<Camera>().orthographicSize);
		}

		[Fact]
		public void ShowTimeFollowsTheSettingOrTheDayOfTheShow()
		{
			// Settings() returns an object the test can change. Setting alwaysPerform makes
			// allowShow true at boot.
			Options settings = Host.Scenes.GameStart.Settings();
			settings.alwaysPerform = true;
			Boot(settings);
			Assert.True(Master.allowShow);

			Restart();
			Boot();
			Assert.False(Master.allowShow);
			// Even with HighSchool set and today's ShowDate key written, 10.1 s of running leaves
			// allowShow false when alwaysPerform is not set.
			PlayerPrefs.SetInt("HighSchool", 1);
			PlayerPrefs.SetInt("ShowDate:" + Master.date, 1);
			Run(10.1f);
			Assert.False(Master.allowShow);
		}

		[Fact]
		public void TheStartsOptionsReachMicroTesterAndMastersSettings()
		{
			// Each option pair goes through Main. Difficulty 3 and speed 2 end up in MicroTester's
			// statics, and the SharkAvoid game has sharks after 0.1 s.
			Host.Program.Main(new[] { "--scene", "MicroTester", "--game", "SharkAvoid", "--speed", "2", "--difficulty", "3", "--seconds", "0.1" });
			Assert.Equal(3, MicroTester.difficulty);
			Assert.Equal(2, MicroTester.timeMultiplier);
			Assert.NotEmpty(GameManager.currentGame.GetComponent<SharkAvoid>().sharks);

			Restart();
			// On a second launch, --quick-progress sets unlockLevels[1] to 2 while
			// unlockEverything on Master's settings stays false.
			Host.Program.Main(new[] { "--quick-progress", "--always-perform", "--seconds", "0.1" });
			Assert.Equal(2, Master.unlockLevels[1]);
			Assert.True(Master.allowShow);
			Assert.False(Camera.main.GetComponent<Master>().settings.unlockEverything);
		}

		[Fact]
		public void ANotificationWaitsForTheOneBefore()
		{
			Master master = Boot();
			// The two notifications are started back to back. Only one NotificationManager object
			// exists afterwards, because the second waits while notifying is true.
			master.StartCoroutine(master.LaunchNotification("first", NotificationType.tutorial));
			master.StartCoroutine(master.LaunchNotification("second", NotificationType.lockedWorld));
			Assert.True(Master.notifying);
			Assert.Single(Engine.AllObjects(), g => g.GetComponent<NotificationManager>() != null);
		}

		[Fact]
		public void LeavingTheAppWithoutTheSaveSystemResetsTheGameAfterHours()
		{
			Master master = Boot();
			PlayerPrefs.SetInt("CurrencyNumber", 500);
			// Losing focus stores CurrentTick in LastClosedTime. Regaining focus at once keeps the
			// save.
			Engine.Focus(false);
			Assert.Equal(master.CurrentTick(), PlayerPrefs.GetInt("LastClosedTime"));
			Engine.Focus(true);
			Run(0.1f);
			Assert.Equal(500, PlayerPrefs.GetInt("CurrencyNumber"));

			// Setting LastClosedTime twenty ticks back makes the same focus return reset currency
			// to 0, and it loads GameStart and TitleScreen a second time.
			PlayerPrefs.SetInt("LastClosedTime", master.CurrentTick() - 20);
			Engine.Focus(true);
			Run(0.1f);
			Assert.Equal(0, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal(new[] { "GameStart", "TitleScreen", "GameStart", "TitleScreen" }, Loads);
		}

		[Fact]
		public void WithTheSaveSystemNothingIsReset()
		{
			Master master = Boot();
			// The same twenty-tick gap with SaveSystemAvailable at 1 triggers no reset and no
			// reload.
			PlayerPrefs.SetInt("SaveSystemAvailable", 1);
			PlayerPrefs.SetInt("CurrencyNumber", 500);
			PlayerPrefs.SetInt("LastClosedTime", master.CurrentTick() - 20);
			Engine.Focus(true);
			Run(0.1f);
			Assert.Equal(500, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal(new[] { "GameStart", "TitleScreen" }, Loads);
		}

		/// <summary>
		/// The screen is fixed at 1136×640 so that corner touches in world units fall on known
		/// screen points. The short demo and reset times keep each demo test within a few simulated
		/// seconds.
		/// </summary>
		Options Demo()
		{
			Screen.width = 1136;
			Screen.height = 640;
			Options settings = Host.Scenes.GameStart.Settings();
			settings.demoMode = true;
			settings.demoTime = 1;
			settings.resetTime = 2;
			return settings;
		}

		[Fact]
		public void DemoModeHoldingTheTopLeftCornerResetsTheGame()
		{
			Boot(Demo());
			// Demo mode starts the player with 1000 currency.
			Assert.Equal(1000, PlayerPrefs.GetInt("CurrencyNumber"));
			// Finger 0 goes down at the top-left point (-15, 8) and is never lifted, so it is held
			// for the whole run.
			Down(0, -15, 8);
			Run(1.2f);
			// GetRange skips the first entry, which is the boot's own GameStart load.
			Assert.Contains("GameStart", Loads.GetRange(1, Loads.Count - 1));
		}

		[Fact]
		public void DemoModeHoldingTheBottomLeftCornerUnlocksEverything()
		{
			Boot(Demo());
			// Holding the bottom-left point (-15, -8) for 2.2 s unlocks everything instead of
			// reloading.
			Down(0, -15, -8);
			Run(2.2f);
			Assert.True(Master.unlockAll);
			Assert.Equal(1, PlayerPrefs.GetInt("HighSchoolBeaten"));
			Assert.DoesNotContain("GameStart", Loads.GetRange(1, Loads.Count - 1));
		}

		[Fact]
		public void DemoModeWithNoTouchResetsAfterItsTime()
		{
			Boot(Demo());
			// After 1.5 s with no touch, only the boot's load is listed. By 2.5 s a second
			// GameStart load has happened.
			Run(1.5f);
			Assert.Single(Loads, "GameStart");
			Run(1f);
			Assert.Equal(2, Loads.FindAll(l => l == "GameStart").Count);
		}
	}
}
