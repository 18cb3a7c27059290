/*
 * Drives the Arcade scene through taps and keys, then checks coins, unlocks, saved scores and
 * scene state in PlayerPrefs. Each test enters through Enter, which loads GameStart, seeds the
 * coin count, loads Arcade and keeps the scene's ArcadeManager in the manager field that Select
 * and the assertions read. Select scrolls right from the starting position until the named game is
 * centred, so tests that play or unlock a game call it before tapping Play or Unlock. A game's
 * unlock is the key "Arcade" plus its name, and its best score is that key plus "Score".
 */
using System.Linq;
using Host.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ArcadeTests : GameTest
	{
		ArcadeManager manager;

		/// <summary>
		/// Coins are written after GameStart has run and before Arcade loads, so the arcade starts
		/// with exactly this count. The half second lets the scene settle before its ArcadeManager
		/// is looked up.
		/// </summary>
		void Enter(int coins)
		{
			Load("GameStart");
			Run(0.1f);
			PlayerPrefs.SetInt("CurrencyNumber", coins);
			Load("Arcade");
			Run(0.5f);
			manager = Find<ArcadeManager>();
		}

		static void TapAt(Vector3 p) { Tap(p.x, p.y); }

		static ArcadeButton Button(string name) { return GameObject.Find(name).GetComponent<ArcadeButton>(); }

		/// <summary>Scrolls right to the cabinet of the given game.</summary>
		void Select(string game)
		{
			// An index equal to games.Length is the position where Leave shows, which is where the
			// arcade starts. The first tap moves to index 0, and the loop keeps tapping until that
			// slot's game has the given name. The following second lets the cabinet finish
			// centring.
			while (manager.currentSelection >= manager.games.Length || manager.games[manager.currentSelection].name != game)
				TapAt(Arcade.Right);
			Run(1);
		}

		[Fact]
		public void TheCabinetsScrollAndTheCentredOneShowsItsNameCostAndLock()
		{
			Enter(0);
			Assert.StartsWith("Hello", AudioManager.instance.sounds.First(s => s.isPlaying).clip.name);
			Assert.True(Button("Leave").shown);
			Assert.False(Button("Play").shown);
			// From the starting position, one tap right lands on the first cabinet, which is
			// locked, so Unlock replaces both Play and Leave.
			TapAt(Arcade.Right);
			Assert.Equal(0, manager.currentSelection);
			Assert.False(Button("Play").shown);
			Assert.False(Button("Leave").shown);
			Assert.True(Button("Unlock").shown);
			Assert.Equal("100", Button("Unlock").text.text);
			ArcadeObject cabinet = manager.displays[0].GetComponent<ArcadeObject>();
			Run(0.1f);
			Assert.True(cabinet.centered);
			Assert.Equal("NE", cabinet.nameText.text);
			Assert.Equal("5", cabinet.costText.text);
			Assert.Equal("ne", ArcadeManager.unlockGameVariable);
			// The key moves to index 1: the previous cabinet loses its centring and its name text
			// empties, while the new one shows a visible lock.
			Key("right");
			Run(0.1f);
			Assert.False(cabinet.centered);
			Assert.Equal("", cabinet.nameText.text);
			Assert.True(manager.displays[1].GetComponent<ArcadeObject>().lockIcon.color.a > 0.5f);
			Assert.True(Button("Unlock").shown);
			Assert.Equal("100", Button("Unlock").text.text);
			// Two presses left from index 1 wrap past 0 back to games.Length, the Leave position.
			Key("left");
			Key("left");
			Assert.Equal(manager.games.Length, manager.currentSelection);
			Assert.True(Button("Leave").shown);
			NoExceptions();
		}

		[Fact]
		public void TheHostTalksWhenTappedButNotOverHimself()
		{
			Enter(0);
			Run(1.5f);
			AudioManager.StopSound();
			TapAt(Arcade.Talk);
			Assert.StartsWith("HostTalk", AudioManager.instance.sounds.First(s => s.isPlaying).clip.name);
			// With the sound stopped and the host tapped again at once, nothing plays, so a second
			// tap right after the first starts no new line.
			AudioManager.StopSound();
			TapAt(Arcade.Talk);
			Assert.DoesNotContain(AudioManager.instance.sounds, s => s.isPlaying);
		}

		[Fact]
		public void PlayingCostsCoinsAndStartsTheGameAndItsScoreIsSavedButNotReportedWhenSignedOut()
		{
			Enter(12);
			PlayerPrefs.SetInt("Arcadene", 1);
			Select("ne");
			TapAt(Arcade.Play);
			// 12 coins minus the cost of 5 shown on the ne cabinet leaves 7.
			Assert.Equal(7, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal(ArcadeState.Playing, ArcadeManager.currentState);
			Assert.True(RunUntil(() => Find<ne>() != null, 5));
			Assert.True(RunUntil(() => Find<ArcadeHighScoreScreen>() != null, 30));
			Run(0.1f);
			Assert.Null(Find<ne>());
			float best = PlayerPrefs.GetFloat("ArcadeneScore");
			Assert.True(best > 0);
			Assert.Equal(ArcadeManager.lastScore, best);
			Assert.True(Find<ArcadeHighScoreScreen>().notConnected.color.a == 1);
			TapAt(Arcade.CloseResults);
			Assert.True(RunUntil(() => ArcadeManager.currentState == ArcadeState.Selecting, 1));

			// A stored best of 1000 stays unchanged after the second run, while lastScore holds
			// that run's lower score.
			PlayerPrefs.SetFloat("ArcadeneScore", 1000);
			TapAt(Arcade.Play);
			Assert.True(RunUntil(() => Find<ArcadeHighScoreScreen>() != null, 30));
			Run(0.1f);
			Assert.True(ArcadeManager.lastScore < 1000);
			Assert.Equal(1000, PlayerPrefs.GetFloat("ArcadeneScore"));
			Assert.DoesNotContain(Logs, l => l.StartsWith("Social.ReportScore")); // not signed in
			NoExceptions();
		}

		[Theory]
		[InlineData("ne")]
		[InlineData("lw")]
		[InlineData("mh")]
		[InlineData("mm")]
		[InlineData("mp")]
		[InlineData("mu")]
		[InlineData("np")]
		[InlineData("nw")]
		public void EachArcadeGameRunsFromItsStartAndEndsWithTheSecondsSurvived(string game)
		{
			// A fixed seed makes each game's run repeat the same way.
			Random.seed = 7;
			// Five coins pay for one play at the cost shown on the ne cabinet.
			Enter(5);
			PlayerPrefs.SetInt("Arcade" + game, 1);
			Select(game);
			TapAt(Arcade.Play);
			Assert.True(RunUntil(() => manager.currentGame != null, 5));
			float start = Time.time;
			Assert.True(RunUntil(() => manager.currentResults != null, 60), Errors.FirstOrDefault());
			Assert.True(ArcadeManager.lastScore > 0.1f, (Time.time - start) + " " + manager.currentSelection + " " + ArcadeTimer.currentTime + Errors.FirstOrDefault());
			// The score cannot exceed the time measured from the game's start, with 0.03 seconds
			// of slack for frame timing.
			Assert.InRange(ArcadeManager.lastScore, 0.1f, Time.time - start + 0.03f);
			Assert.Equal(ArcadeManager.lastScore, ArcadeTimer.currentTime);
			Assert.True(Errors.Count == 0, string.Join("\n", Errors.Take(1)));
		}

		[Theory]
		[InlineData("ne")]
		[InlineData("lw")]
		public void AGameWithColorChangeTintsTheWorldUIHalfASecondIn(string game)
		{
			Enter(5);
			PlayerPrefs.SetInt("Arcade" + game, 1);
			// The game's component has the game's own name, and its colorChange and colorForChange
			// fields are set by reflection before the game starts.
			MonoBehaviour script = (MonoBehaviour)manager.games.First(g => g.name == game).game.GetComponent(game);
			script.GetType().GetField("colorChange").SetValue(script, true);
			script.GetType().GetField("colorForChange").SetValue(script, Color.red);
			// An object tagged WorldUI, with a DarknessChange and a SpriteRenderer, is made before
			// the game starts so the tint has a target. At 0.4 seconds in it is not yet red; at
			// 0.6 seconds it is.
			GameObject worldUI = new GameObject("WorldUI") { tag = "WorldUI" };
			DarknessChange background = worldUI.AddComponent<DarknessChange>();
			worldUI.AddComponent<SpriteRenderer>();
			Select(game);
			TapAt(Arcade.Play);
			Assert.True(RunUntil(() => manager.currentGame != null, 5));
			Run(0.4f);
			Assert.NotEqual(Color.red, background.objectColor);
			Run(0.2f);
			Assert.Equal(Color.red, background.objectColor);
		}

		[Fact]
		public void UnlockingAPaidGameCostsItsPriceAndWithoutCoinsNothingIsPaid()
		{
			Enter(104);
			Select("lw");
			// lw is still locked, so this tap leaves the 104 coins untouched.
			TapAt(Arcade.Play);
			Assert.Equal(104, PlayerPrefs.GetInt("CurrencyNumber"));
			TapAt(Arcade.Unlock);
			// 104 minus the price of 100 leaves 4. The next Play then raises a notEnoughCoins
			// notification and starts no game.
			Assert.Equal(4, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal(1, PlayerPrefs.GetInt("Arcadelw"));
			Assert.True(Button("Play").shown);
			Assert.False(Button("Unlock").shown);
			TapAt(Arcade.Play);
			Assert.Equal(4, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal(ArcadeState.Notification, ArcadeManager.currentState);
			Assert.Equal(NotificationType.notEnoughCoins, Find<NotificationManager>().type);
			Assert.Null(Find<lw>());
			Key("right");
			Assert.Equal(1, manager.currentSelection);
			NoExceptions();
		}

		[Fact]
		public void LeavingSaysGoodbyeAndLoadsTheWorldMap()
		{
			Enter(0);
			TapAt(Arcade.Leave);
			Assert.Equal(ArcadeState.Leaving, ArcadeManager.currentState);
			Run(0.1f);
			Assert.StartsWith("Goodbye", AudioManager.instance.cutscene.clip.name);
			Assert.True(RunUntil(() => Loads.Contains("WorldSelect"), 3));
			NoExceptions();
		}
	}
}
