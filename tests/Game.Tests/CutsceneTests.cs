// Cutscenes and dialogue: texts timed on the song, the notification, the credits, lip-sync and props, the player character.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CutsceneTests : GameTest
	{
		static void Start() { Load("GameStart"); Run(0.1f); }

		static Master Master() { return Camera.main.GetComponent<global::Master>(); }

		static string Shown(TextManager text) { return text.GetComponent<TextMesh>().text; }

		[Fact]
		public void ANotificationShowsItsTextUntilItsBoxIsTappedAndASecondOneMeanwhileDoesNothing()
		{
			Start();
			Master().StartCoroutine(Master().LaunchNotification("You found a secret!", NotificationType.tutorial));
			Run(1);
			TextManager box = Find<TextManager>();
			Assert.True(global::Master.notifying);
			Assert.Equal("You found a\nsecret!", Shown(box));
			Assert.True(box.GetComponent<NotificationManager>().looks[0].activeSelf);
			Assert.False(box.GetComponent<NotificationManager>().looks[1].activeSelf);

			Master().StartCoroutine(Master().LaunchNotification("Another one", NotificationType.lockedWorld));
			Run(0.5f);
			Assert.Single(Engine.AllObjects(), g => g.GetComponent<NotificationManager>() != null);
			Assert.Equal("You found a\nsecret!", Shown(box));

			Tap(box.transform.position.x, box.transform.position.y);
			Run(0.2f);
			Assert.Null(Find<TextManager>());
			Assert.False(global::Master.notifying);
			Assert.False(global::Master.inCutscene);
			NoExceptions();
		}

		[Fact]
		public void TheCreditsRollAndTheSkipButtonTappedTwiceInTimeGoesBackToTheTitleScreen()
		{
			Start();
			Load("Credits");
			Run(0.5f);
			Transform roll = GameObject.Find("Roll").transform;
			float y = roll.position.y;
			Run(2);
			Assert.True(roll.position.y > y + 2);
			Assert.True(AudioManager.GetPlaying());

			Tap(12, -13);
			Run(2);
			Tap(12, -13);
			Run(2.5f);
			Assert.Equal("Credits", Loads.Last());

			Tap(12, -13);
			Run(0.5f);
			Tap(12, -13);
			Run(2.5f);
			Assert.Equal("TitleScreen", Loads.Last());
			Assert.False(AudioManager.GetPlaying());
			NoExceptions();
		}
	}
}
