/*
 * Tests of the title screen as the game reaches it from boot. Each test loads the GameStart scene,
 * advances time with Run or RunUntil, and feeds in taps and keys. It then checks
 * TitleManager.currentState, PlayerPrefs values and the loaded level. Home is the shared setup for
 * a returning player, and tests set any other PlayerPrefs they need before calling it. Tests made
 * of two runs call Restart between the parts. Tests that install GameStart.SettingsOverride set it
 * back to null in a finally block, so the override never outlives the test, even when an assert
 * throws.
 */
using System.Linq;
using Host.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TitleScreenTests : GameTest
	{
		/// <summary>The boot to the title screen of a player who has seen the intro.</summary>
		void Home()
		{
			// The flag must be set before Load. The first-launch test shows that without it, boot
			// stays in TitleStatus.Intro instead of reaching Home.
			PlayerPrefs.SetInt("TutorialFinished", 1);
			Load("GameStart");
			Run(0.1f);
			Assert.Equal(TitleStatus.Home, TitleManager.currentState);
		}

		/// <summary>
		/// Adapts a position to Tap's separate x and y arguments. Callers that pass a Vector3, such
		/// as a transform position, go through Unity's implicit conversion, which drops z.
		/// </summary>
		static void TapAt(Vector2 at) { Tap(at.x, at.y); }

		[Fact]
		public void FirstLaunchWaitsForATouchThenPlaysTheIntroWithItsTutorialObjectsAndGoesHome()
		{
			// No PlayerPrefs are set, so this is a first launch: boot stays in Intro, and no
			// TextManager exists until input arrives.
			Load("GameStart");
			Run(1);
			Assert.Equal(TitleStatus.Intro, TitleManager.currentState);
			Assert.Null(Find<TextManager>());
			// A space key press counts as the first touch, and the IntroManager must appear within
			// a limit of 1.
			Key("space");
			Assert.True(RunUntil(() => Find<IntroManager>() != null, 1));
			IntroManager intro = Find<IntroManager>();
			// The spotlight's starting position is kept so the NotEqual below can show that it
			// moved during the three seconds.
			Vector3 spot = intro.spotlight.transform.position;
			Run(3);
			Assert.True(intro.step >= 2 && intro.spot >= 2);
			Assert.NotEqual(spot, intro.spotlight.transform.position);
			Assert.True(Engine.AllObjects().Count(g => g.GetComponent<TutorialObject>() != null) >= 3);
			// TutorialFinished stays 0 while the intro plays and turns 1 within 10. By then the
			// state is Home, and every TutorialObject is gone within 15 more.
			Assert.Equal(0, PlayerPrefs.GetInt("TutorialFinished"));
			Assert.True(RunUntil(() => PlayerPrefs.GetInt("TutorialFinished") == 1, 10));
			Assert.Equal(TitleStatus.Home, TitleManager.currentState);
			Assert.True(RunUntil(() => Find<TutorialObject>() == null, 15));
			NoExceptions();
		}

		[Fact]
		public void ATouchAlsoStartsTheIntro()
		{
			Load("GameStart");
			Run(0.5f);
			// A tap at the origin alone, with no key press, is enough to bring up the
			// IntroManager.
			TapAt(new Vector2(0, 0));
			Assert.True(RunUntil(() => Find<IntroManager>() != null, 1));
		}

		[Fact]
		public void HomePlaysTheJingleThenLoopsTheTitleMusicShowsTheLogoAndFlatsAndEscapeQuits()
		{
			Home();
			TitleManager title = Find<TitleManager>();
			// First the cutscene source plays one of title.intros. After 3.3 seconds the song
			// source holds titleMusic, playing and looping.
			Assert.Contains(AudioManager.instance.cutscene.clip, title.intros);
			Assert.True(AudioManager.instance.cutscene.isPlaying);
			Run(3.3f);
			Assert.Same(title.titleMusic, AudioManager.instance.song.clip);
			Assert.True(AudioManager.instance.song.isPlaying && AudioManager.instance.song.loop);
			Logo logo = Find<Logo>();
			Assert.Same(logo.logo, logo.GetComponent<SpriteRenderer>().sprite);
			Assert.True(RunUntil(() => title.currentFlat != null, 9));
			// QuitRequested is checked false first, so the escape key is what sets it.
			Assert.False(Engine.QuitRequested);
			Key("escape");
			Assert.True(Engine.QuitRequested);
			NoExceptions();
		}

		[Fact]
		public void AtShowTimeTheNoticeComesFirst()
		{
			// The Options from GameStart.Settings() gets alwaysPerform set and is installed before
			// Load, so this boot runs with it.
			Options settings = GameStart.Settings();
			settings.alwaysPerform = true;
			GameStart.SettingsOverride = settings;
			try
			{
				PlayerPrefs.SetInt("TutorialFinished", 1);
				Load("GameStart");
				Run(0.5f);
				NotificationManager notice = Find<NotificationManager>();
				Assert.NotNull(notice);
				// Newlines are replaced with spaces so the comparison does not depend on where the
				// dialogue wraps.
				Assert.Equal("The show is on! You should head to the theater!", notice.GetComponent<TextManager>().lines[0].dialogue.Replace("\n", " "));
				Assert.NotEqual(TitleStatus.Home, TitleManager.currentState);
				// SendMessage calls the notice's Clicked by name. Until then the screen stays out
				// of Home, and afterwards Home follows within 2.
				notice.SendMessage("Clicked");
				Assert.True(RunUntil(() => TitleManager.currentState == TitleStatus.Home, 2));
			}
			finally { GameStart.SettingsOverride = null; }
		}

		[Fact]
		public void StartTellsAboutPaymentTheFirstTimeThenLoadsTheWorldMap()
		{
			Home();
			Run(1);
			// The first Start tap at once sets PlayerHasBeenToldAboutPayment to 1 and raises a
			// notification TextManager. The scene then stays TitleScreen until the note is tapped.
			TapAt(TitleScreen.StartButton);
			Assert.Equal(1, PlayerPrefs.GetInt("PlayerHasBeenToldAboutPayment"));
			// The note is captured before Run so its text can still be checked after two seconds.
			TextManager note = Engine.AllObjects().Select(g => g.GetComponent<TextManager>()).First(t => t != null && t.notification);
			Run(2);
			Assert.Equal("TitleScreen", Application.loadedLevelName);
			Assert.Equal("This game is free!\nUnlock saving on\nthe map.", note.GetComponent<TextMesh>().text);
			Tap(0, 0);
			Assert.True(RunUntil(() => Application.loadedLevelName == "WorldSelect", 3));
			Assert.Equal(0, PlayerPrefs.GetInt("SaveSystemAvailable"));
			NoExceptions();

			// The second run expects no TextManager, so it relies on PlayerHasBeenToldAboutPayment
			// from the first run surviving Restart.
			Restart();
			Home();
			TapAt(TitleScreen.StartButton);
			Assert.DoesNotContain(Engine.AllObjects(), g => g.GetComponent<TextManager>() != null);
			Assert.True(RunUntil(() => Application.loadedLevelName == "WorldSelect", 3));
		}

		[Fact]
		public void TheCreditsButtonIsThereOnlyOnceTheGameIsFinishedAndWorksAfterItsDelay()
		{
			// Without GameFinished, no StartCredits exists at all.
			Home();
			Run(0.1f);
			Assert.Null(Find<StartCredits>());

			Restart();
			PlayerPrefs.SetInt("GameFinished", 1);
			Home();
			Run(1);
			// A tap one second after Home leaves the level unchanged even two seconds later. The
			// tap after two more seconds, about five in all, loads Credits.
			TapAt(TitleScreen.CreditsButton);
			Run(2);
			Assert.Equal("TitleScreen", Application.loadedLevelName);
			Run(2);
			TapAt(TitleScreen.CreditsButton);
			Assert.True(RunUntil(() => Application.loadedLevelName == "Credits", 3));
		}

		[Fact]
		public void OptionsHoldTheMenuWhoseBackGoesHomeAndFiveQuickTapsOnEraseWipeTheSaveAndRestart()
		{
			Home();
			// The currency is set after Home, so the wipe shows as a return to 0.
			PlayerPrefs.SetInt("CurrencyNumber", 40);
			TapAt(TitleScreen.OptionsButton);
			Assert.Equal(TitleStatus.Options, TitleManager.currentState);
			Run(2);
			WorldMenuButton back = Engine.AllObjects().Select(g => g.GetComponent<WorldMenuButton>()).First(b => b != null && b.currentText == "Back");
			TapAt(back.transform.position);
			Assert.Equal(TitleStatus.Home, TitleManager.currentState);
			Run(2);
			TapAt(TitleScreen.OptionsButton);
			Run(2);
			// The tap lands 30 units left of EraseButton's listed point.
			Vector2 erase = TitleScreen.EraseButton + new Vector2(-30, 0);
			// Four taps, a 3.5 second pause, then a fifth leave the currency at 40, because the
			// pause breaks the quick run. The fifth tap plus four more make five quick taps, and
			// those wipe the save.
			for (int i = 0; i < 4; i++) TapAt(erase);
			Run(3.5f);
			TapAt(erase);
			Assert.Equal(40, PlayerPrefs.GetInt("CurrencyNumber"));
			for (int i = 0; i < 4; i++) TapAt(erase);
			// Loads records GameStart, TitleScreen, then GameStart again from the wipe. A tenth of
			// a second later the level is TitleScreen once more.
			Assert.Equal(new[] { "GameStart", "TitleScreen", "GameStart" }, Loads.Take(3));
			Assert.Equal(0, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal(0, PlayerPrefs.GetInt("TutorialFinished"));
			Run(0.1f);
			Assert.Equal("TitleScreen", Application.loadedLevelName);
			NoExceptions();
		}

		[Fact]
		public void CustomisationSavesTheLookCyclesUnlockedItemsAndRecoloursThePlayer()
		{
			// Only Hair2 is unlocked. TopColor 3 is the saved look that Cancel must bring back.
			PlayerPrefs.SetInt("Hair:Hair2", 1);
			PlayerPrefs.SetInt("TopColor", 3);
			Home();
			// A second player from playerPrefab checks that a colour pick reaches every
			// PlayerManager, not only the title's own player.
			PlayerManager other = Object.Instantiate(Find<TitleManager>().playerPrefab).GetComponent<PlayerManager>();
			TapAt(TitleScreen.CustomizeButton);
			Assert.Equal(TitleStatus.CustomizeNoColor, TitleManager.currentState);
			// On entry, save[6] holds 3, matching the saved TopColor.
			Assert.Equal(3, PlayerManager.save[6]);
			Run(2);
			// Every arrow tap is shifted by this offset of (0, 29).
			Vector2 stage = new Vector2(0, 29);
			PlayerManager player = Find<TitleManager>().player.GetComponent<PlayerManager>();

			// With only Hair2 unlocked, the right arrow goes from 0 to 2 and then wraps back to 0.
			// The left arrow from 0 goes back to 2, so locked hair is skipped both ways.
			TapAt(TitleScreen.Arrow("hair", 1) + stage);
			Assert.Equal(2, PlayerPrefs.GetInt("HairSelection"));
			Run(0.1f);
			Assert.Equal("Hair2(Clone)", player.currentHair.name);
			TapAt(TitleScreen.Arrow("hair", 1) + stage);
			Assert.Equal(0, PlayerPrefs.GetInt("HairSelection"));
			TapAt(TitleScreen.Arrow("hair", -1) + stage);
			Assert.Equal(2, PlayerPrefs.GetInt("HairSelection"));

			// No eye type is unlocked, so the arrow leaves EyesSelection at 0 and raises a notice
			// instead.
			TapAt(TitleScreen.Arrow("eyes", 1) + stage);
			Assert.Equal(0, PlayerPrefs.GetInt("EyesSelection"));
			NotificationManager notice = Find<NotificationManager>();
			Assert.Equal("You haven't unlocked any eye types yet!", notice.GetComponent<TextManager>().lines[0].dialogue.Replace("\n", " "));

			notice.SendMessage("Clicked");
			Run(0.5f);
			TapAt(TitleScreen.Arrow("top", 0) + stage);
			Assert.Equal(TitleStatus.CustomizeColor, TitleManager.currentState);
			Run(2);
			// Swatch 1 sets TopColor to 1 and leaves HairColor at 0. Both players' tops turn
			// Color.red.
			TapAt(TitleScreen.Colors1Shown + TitleScreen.Swatch(1));
			Assert.Equal(1, PlayerPrefs.GetInt("TopColor"));
			Assert.Equal(0, PlayerPrefs.GetInt("HairColor"));
			Assert.All(new[] { player, other }, p => Assert.Equal(Color.red, p.currentTop.GetComponent<SpriteRenderer>().color));

			// Cancel restores HairSelection to 0 and TopColor to 3. The top then shows
			// Color.green, the colour for index 3.
			TapAt(TitleScreen.CancelButton - new Vector2(0, 22 - 14.08f));
			Assert.Equal(TitleStatus.CustomizeNoColor, TitleManager.currentState);
			Assert.Equal(new[] { 0, 3 }, new[] { PlayerPrefs.GetInt("HairSelection"), PlayerPrefs.GetInt("TopColor") });
			Run(0.1f);
			Assert.Equal("Hair0(Clone)", player.currentHair.name);
			Assert.Equal(Color.green, player.currentTop.GetComponent<SpriteRenderer>().color);

			// Return is tapped at the same shifted height as Cancel and goes back to Home.
			TapAt(TitleScreen.ReturnButton - new Vector2(0, 22 - 14.08f));
			Assert.Equal(TitleStatus.Home, TitleManager.currentState);
			NoExceptions();
		}
	}
}
