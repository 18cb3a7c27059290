// Every microgame runs in a world run (MicroGameLauncher with GameManager), from its start to its GameComplete;
// a boss game comes in as the boss, after the TestGames before it are won.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WorldRunAllTests : GameTest
	{
		/// <summary>
		/// Builds one case per microgame name across every world's list. Distinct keeps a game that
		/// several worlds share from running twice.
		/// </summary>
		public static TheoryData<string> Games()
		{
			var data = new TheoryData<string>();
			foreach (string name in Host.Worlds.GameNames.Values.SelectMany(n => n).Distinct()) data.Add(name);
			return data;
		}

		[Theory, MemberData(nameof(Games))]
		public void TheMicrogameRunsInAWorldRun(string game)
		{
			// A game counts as a boss when it is last in any world's list. A boss is preceded by
			// TestGame, and any other game is simply listed twice.
			bool boss = Host.Worlds.GameNames.Values.Any(n => n.Last() == game);
			Host.Worlds.GamesOverride = boss ? new[] { "TestGame", game } : new[] { game, game };
			Host.Scenes.GameStart.SettingsOverride = Host.Scenes.GameStart.Settings();
			Host.Scenes.GameStart.SettingsOverride.quickProgress = true;
			Load("GameStart");
			Run(0.1f);
			Load("MicroGameLauncher");
			Assert.True(RunUntil(() =>
			{
				TestGame warmUp = Find<TestGame>();
				// While a TestGame is unfinished and pausable, its timer is zeroed on each check
				// to hurry the warm-up through.
				if (warmUp != null && !warmUp.finished && GameManager.pausable) warmUp.timer = 0;
				return GameManager.currentGame != null && GameManager.currentGame.GetComponent(game) != null;
			}, 30));
			int before = GameManager.gameNumber, lives = GameManager.lives;
			// Either the game number moving on or the lives changing counts as the microgame
			// reaching its end. Any errors are joined into the assert message.
			Assert.True(RunUntil(() => GameManager.gameNumber != before || GameManager.lives != lives, 40));
			Assert.True(Errors.Count == 0, string.Join("\n", Errors));
		}

		[Fact]
		public void ASecondFailureOfAMicrogameShowsItsHintOnceInAWorldRun()
		{
			Host.Worlds.GamesOverride = new[] { "BoxFill", "BoxFill" };
			Load("GameStart");
			Run(0.1f);
			Load("MicroGameLauncher");
			// Each pass waits for a pausable BoxFill round and then for the loss of one life,
			// giving two failures in a row.
			for (int failures = 0; failures < 2; failures++)
			{
				Assert.True(RunUntil(() => GameManager.pausable && GameManager.currentGame != null && GameManager.currentGame.GetComponent<BoxFill>() != null, 15));
				int lives = GameManager.lives;
				Assert.True(RunUntil(() => GameManager.lives == lives - 1, 40));
			}
			// After the second failure, the hint appears with time stopped at scale 0. A tap
			// closes it and brings the scale back to 1.
			Assert.True(RunUntil(() => Find<NotificationManager>() != null, 10));
			Assert.Equal("Tap the Peanut Injector as the boxes pass!", Find<NotificationManager>().GetComponent<TextManager>().lines[0].dialogue.Replace("\n", " "));
			Assert.Equal(0f, Time.timeScale);
			Tap(0, 0);
			Assert.True(RunUntil(() => Find<NotificationManager>() == null && Time.timeScale == 1, 3));
			// The hint is recorded as -1 under the clone's name, BoxFill(Clone).
			Assert.Equal(-1, PlayerPrefs.GetInt("TutorialFor:BoxFill(Clone)"));
			NoExceptions();
		}
	}
}
