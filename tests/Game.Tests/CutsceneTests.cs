// Cutscenes and dialogue: texts timed on the song, the notification, the credits, lip-sync and props, the player character.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Every test starts with Start or InScene, so GameStart has booted and Master sits on the main
	/// camera before any text is built.
	/// </summary>
	public class CutsceneTests : GameTest
	{
		static void Start() { Load("GameStart"); Run(0.1f); }

		/// <summary>After GameStart, an empty scene of the test's own.</summary>
		static void InScene() { Start(); Load("Cutscene"); Run(0.1f); }

		/// <summary>
		/// Runs until the song's position reaches the given time, allowing one extra second. For
		/// example, RunToSong(0.6f) waits at most 1.6 simulated seconds, and the test fails if the
		/// song never gets there.
		/// </summary>
		static void RunToSong(float time) { Assert.True(RunUntil(() => AudioManager.GetLocation() >= time, time + 1)); }

		/// <summary>
		/// A lip-sync key: from this song time onward, the mouth shows the sprite at this index.
		/// </summary>
		static MouthState Mouth(float time, int sprite) { return new MouthState { time = time, sprite = sprite }; }

		/// <summary>Two lines ending at 1 and 2 s of the song: Gideon left, flipped, frowning, speaking, pose 2, his mouth
		/// open at 0.5 s and shut at 0.8 s; then Gideon gone and Daltevia right in pose 3.</summary>
		static GameObject Talk()
		{
			GameObject prefab = Host.Cutscenes.Text("Talk", true, 1, "Hello there.", "Bye now.");
			Line[] lines = prefab.GetComponent<TextManager>().lines;
			// Frown is set, so the mouth uses frownSprites. At 0.6 s the latest key is (0.5, 1),
			// which gives frownSprites[1]. At 0.9 s it is (0.8, 0), which gives frownSprites[0].
			lines[0].leftSide = new SideInfo { sprite = Host.Cutscenes.Character("Gideon"), flip = true, frown = true, isSpeaking = true, spriteType = 2, mouth = new[] { Mouth(0.5f, 1), Mouth(0.8f, 0) } };
			// An empty left side on the second line removes Gideon, and the test later sees him as
			// null.
			lines[1].leftSide = new SideInfo { empty = true };
			lines[1].rightSide = new SideInfo { sprite = Host.Cutscenes.Character("Daltevia"), spriteType = 3 };
			return prefab;
		}

		/// <summary>
		/// The method shares its name with the type, so the type must be written as global::Master
		/// inside this class.
		/// </summary>
		static Master Master() { return Camera.main.GetComponent<global::Master>(); }

		/// <summary>
		/// First throws if no world has that worldNameVar, which ends the test.
		/// </summary>
		static GameObject FirstOpening(string world) { return Master().worlds.First(w => w.basic.worldNameVar == world).text.firstOpening; }

		/// <summary>
		/// Reads the TextMesh directly, so any line breaks the box inserts show up in the result.
		/// </summary>
		static string Shown(TextManager text) { return text.GetComponent<TextMesh>().text; }

		[Fact]
		public void ANotificationShowsItsTextUntilItsBoxIsTappedAndASecondOneMeanwhileDoesNothing()
		{
			InScene();
			Master().StartCoroutine(Master().LaunchNotification("You found a secret!", NotificationType.tutorial));
			Run(1);
			TextManager box = Find<NotificationManager>().GetComponent<TextManager>();
			Assert.True(global::Master.notifying);
			// The message comes back broken across two lines, as the box wraps it.
			Assert.Equal("You found a\nsecret!", Shown(box));
			// A tutorial notification turns on its first look and leaves the second one off.
			Assert.True(box.GetComponent<NotificationManager>().looks[0].activeSelf);
			Assert.False(box.GetComponent<NotificationManager>().looks[1].activeSelf);

			// The second notification is started while the first is still showing. Half a second
			// later there is still only one box, with the first text.
			Master().StartCoroutine(Master().LaunchNotification("Another one", NotificationType.lockedWorld));
			Run(0.5f);
			Assert.Single(Engine.AllObjects(), g => g.GetComponent<NotificationManager>() != null);
			Assert.Equal("You found a\nsecret!", Shown(box));

			// Tapping the box's own position dismisses it. Within 0.2 s the box is gone and both
			// notifying and inCutscene are cleared.
			Tap(box.transform.position.x, box.transform.position.y);
			Run(0.2f);
			Assert.Null(Find<NotificationManager>());
			Assert.False(global::Master.notifying);
			Assert.False(global::Master.inCutscene);
			NoExceptions();
		}

		[Fact]
		public void ATextPlaysItsLinesOnTheSongsTimeWithItsSidesAndMouthsThenEndsFinished()
		{
			InScene();
			TextManager text = Object.Instantiate(Talk()).GetComponent<TextManager>();
			RunToSong(0.6f);
			Assert.True(global::Master.inCutscene);
			Assert.Equal("Hello there.", Shown(text));
			CharacterSpriteController gideon = text.spriteObjects[0].GetComponent<CharacterSpriteController>();
			// Gideon sits at (-6, 1) on the left. Flip gives him a negative x scale, and
			// spriteType 2 selects characterSprites[2].
			Assert.Equal(new Vector3(-6, 1), new Vector3(gideon.transform.position.x, gideon.transform.position.y));
			Assert.True(gideon.transform.localScale.x < 0);
			Assert.True(gideon.frown);
			Assert.Equal(gideon.characterSprites[2], gideon.GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(gideon.frownSprites[1], gideon.mouth.sprite);
			RunToSong(0.9f);
			Assert.Equal(gideon.frownSprites[0], gideon.mouth.sprite);
			// The first line runs until 1 s, so lineMarker is still 0 here.
			Assert.Equal(0, text.lineMarker);

			RunToSong(1.1f);
			Assert.Equal(1, text.lineMarker);
			Assert.True(gideon == null);
			CharacterSpriteController daltevia = text.spriteObjects[1].GetComponent<CharacterSpriteController>();
			// Daltevia is on the right at x 6. She has no flip or frown, so her x scale stays
			// positive.
			Assert.Equal(6, daltevia.transform.position.x);
			Assert.True(daltevia.transform.localScale.x > 0 && !daltevia.frown);
			Assert.Equal(daltevia.characterSprites[3], daltevia.GetComponent<SpriteRenderer>().sprite);
			// The second line's text appears only some time after lineMarker moves on, so the test
			// waits 0.4 s before reading it.
			Run(0.4f);
			Assert.Equal("Bye now.", Shown(text));

			RunToSong(1.9f);
			// At 1.9 s the text is not finished. It must finish within 0.2 s and then destroy
			// itself within 1 s, which clears inCutscene.
			Assert.False(text.finished);
			Assert.True(RunUntil(() => text.finished, 0.2f));
			Assert.True(RunUntil(() => text == null, 1));
			Assert.False(global::Master.inCutscene);
			NoExceptions();
		}

		[Fact]
		public void ATapOnTheTextBoxEndsTheTextAndItsSong()
		{
			InScene();
			TextManager text = Object.Instantiate(Talk()).GetComponent<TextManager>();
			RunToSong(0.3f);
			// (-7.74, 10) is the world point these tests tap to hit the text box. The tap ends the
			// text while it is still on its first line and stops the song.
			Tap(-7.74f, 10);
			Assert.True(text.finished);
			Assert.Equal(0, text.lineMarker);
			Assert.False(AudioManager.GetPlaying());
			Assert.True(RunUntil(() => text == null, 1));
			NoExceptions();
		}

		[Fact]
		public void ThePlayerWearsTheSavedLookAndWalksOrStandsAsItsStateSays()
		{
			InScene();
			// HairSelection 2 should give hair sprites named from Hair2. TopColor 1 is expected to
			// give red, and BodyColor 2 blue, on both the body and the mouth.
			PlayerPrefs.SetInt("HairSelection", 2);
			PlayerPrefs.SetInt("TopColor", 1);
			PlayerPrefs.SetInt("BodyColor", 2);
			CreatePlayer maker = null;
			Engine.Build(() =>
			{
				maker = new GameObject("Maker").AddComponent<CreatePlayer>();
				maker.playerPrefab = Host.Prefabs.Player();
				maker.startScale = Vector3.one;
				maker.currentState = PlayerState.WalkingFront;
				maker.speedOverride = true;
				maker.newSpeed = 0.1f;
			});
			// playerManager is read straight after Build, so CreatePlayer has made the player by
			// then.
			PlayerManager player = maker.playerManager;
			SpriteRenderer hair = player.currentHair.GetComponent<SpriteRenderer>();
			Run(0.05f);
			Assert.Equal("Hair2", hair.GetComponent<AnimationManager>().rotatingSprites[0].name.Substring(0, 5));
			Assert.Equal(Color.red, player.currentTop.GetComponent<SpriteRenderer>().color);
			Assert.Equal(Color.blue, player.GetComponent<SpriteRenderer>().color);
			Assert.Equal(Color.blue, player.currentMouth.GetComponent<SpriteRenderer>().color);

			var frames = new System.Collections.Generic.HashSet<Sprite>();
			// Thirty frames of 0.02 s sample the walking hair, and exactly four distinct sprites
			// must appear. Standing front then shows rotatingSprites[3].
			for (int i = 0; i < 30; i++) { Run(0.02f); frames.Add(hair.sprite); }
			Assert.Equal(4, frames.Count);
			player.currentState = PlayerState.StandingFront;
			Run(0.1f);
			Assert.Equal(hair.GetComponent<AnimationManager>().rotatingSprites[3], hair.sprite);
			NoExceptions();
		}

		[Fact]
		public void ThePlayerInATextTakesItsPoseAndFlipAndMovesItsMouth()
		{
			InScene();
			GameObject prefab = Host.Cutscenes.Text("Talk", true, 1, "Hi!");
			// The center side is spriteObjects[2]. Flip makes flipped equal -1, and spriteType 5
			// picks cutsceneSprites[5]. The frown keys give the open frown mouth at 0.4 s and the
			// wide one at 0.7 s.
			prefab.GetComponent<TextManager>().lines[0].center = new SideInfo { sprite = Host.Prefabs.Player(), flip = true, frown = true, spriteType = 5, mouth = new[] { Mouth(0.3f, 1), Mouth(0.6f, 2) } };
			TextManager text = Object.Instantiate(prefab).GetComponent<TextManager>();
			RunToSong(0.4f);
			PlayerManager player = text.spriteObjects[2].GetComponent<PlayerManager>();
			MouthMovement mouth = player.currentMouth.GetComponent<MouthMovement>();
			AnimationManager body = player.GetComponent<AnimationManager>();
			Assert.Equal(PlayerState.Cutscene, player.currentState);
			Assert.Equal(-1, body.flipped);
			Assert.True(player.transform.localScale.x < 0);
			Assert.Equal(body.cutsceneSprites[5], player.GetComponent<SpriteRenderer>().sprite);
			Assert.True(mouth.open);
			Assert.Equal(mouth.mouthFrownOpen, mouth.GetComponent<SpriteRenderer>().sprite);
			RunToSong(0.7f);
			Assert.Equal(mouth.mouthFrownWide, mouth.GetComponent<SpriteRenderer>().sprite);
			NoExceptions();
		}

		[Fact]
		public void ThePackingPeanutFactorysFirstOpeningSingsThePlayersNumberAndStoresItsCode()
		{
			InScene();
			PlayerPrefs.SetInt("ThisPlayersSecretNumber", 1234567);
			TextManager text = Object.Instantiate(FirstOpening("PackingPeanutFactory")).GetComponent<TextManager>();
			// The sixth line, index 5, must be reached within 6 s. The test then allows 0.2 s for
			// the number to be shown.
			Assert.True(RunUntil(() => text.lineMarker == 5, 6));
			Run(0.2f);
			Assert.Equal("1234567", Shown(text));
			Assert.Equal("ABGDLZW", PlayerPrefs.GetString("ThisPlayersSecretCode"));
			NoExceptions();
		}

		[Fact]
		public void TheLoversChoiceInTheHighSchoolsFirstOpeningStoresTheLoverAndTheRunGoesOn()
		{
			Start();
			// currentWorld is set before MicroGameLauncher loads so that the launcher plays
			// HighSchool's first opening.
			global::Master.currentWorld = Master().worlds.First(w => w.basic.worldNameVar == "HighSchool");
			Load("MicroGameLauncher");
			Assert.True(RunUntil(() => Find<TextManager>() != null, 2));
			TextManager text = Find<TextManager>();
			Run(1);
			Assert.False(text.finished);
			// A tap on the right, at (6, 0), picks Daltevia, and a tap on the left picks Gideon.
			// Either choice finishes the text, and the run reaches pausable within 5 s.
			Tap(6, 0);
			Assert.Equal("Daltevia", PlayerPrefs.GetString("PlayerLover"));
			Assert.True(text.finished);
			Assert.True(RunUntil(() => GameManager.pausable, 5));

			text = Object.Instantiate(FirstOpening("HighSchool")).GetComponent<TextManager>();
			Run(0.5f);
			Tap(-6, 0);
			Assert.Equal("Gideon", PlayerPrefs.GetString("PlayerLover"));
			Assert.True(text.finished);
			NoExceptions();
		}

		[Fact]
		public void EachWorldsFirstOpeningShowsThePlayerAndItsPropsReactToTheirCues()
		{
			InScene();
			// Each opening is checked at 0.7 s of its song, then ended by a tap and waited out, so
			// only one text runs at a time.
			foreach (string world in new[] { "PackingPeanutFactory", "Museum", "GameDev", "Movies", "Finale", "HighSchool" })
			{
				TextManager text = Object.Instantiate(FirstOpening(world)).GetComponent<TextManager>();
				RunToSong(0.7f);
				Assert.NotNull(text.spriteObjects[2].GetComponent<PlayerManager>());
				GameObject props = text.currentBackground;
				switch (world)
				{
					case "PackingPeanutFactory":
						// Every box colour must have all three channels above 0.5.
						Assert.All(props.GetComponent<RandomColors>().boxes, b => Assert.True(Mathf.Min(b.color.r, Mathf.Min(b.color.g, b.color.b)) > 0.5f));
						break;
					case "Museum": Assert.Equal(props.GetComponent<SpriteChoice>().sprites[1], props.GetComponent<SpriteRenderer>().sprite); break;
					case "GameDev":
						GameDevScreenPixel[] pixels = props.GetComponentsInChildren<GameDevScreenPixel>();
						// At this point only pixels whose row plus column is below 2 are white,
						// and all the others are black.
						Assert.All(pixels, p => Assert.Equal(p.row + p.column < 2 ? Color.white : Color.black, p.GetComponent<SpriteRenderer>().color));
						break;
					case "Movies": Assert.Equal(1, props.GetComponent<ScaryStory>().step); break;
					// The Finale props must be partway along y, strictly between about 0 and 5.
					case "Finale": Assert.InRange(props.transform.position.y, 0.01f, 4.99f); break;
					case "HighSchool":
						// The burst must be on and already hold at least five particles. Gideon's
						// mouth shows smileSprites[1].
						Assert.True(props.GetComponent<ParticleSystemBurst>().on && props.GetComponent<ParticleSystemBurst>().emitter.particleCount >= 5);
						CharacterSpriteController gideon = text.spriteObjects[0].GetComponent<CharacterSpriteController>();
						Assert.Equal(gideon.smileSprites[1], gideon.mouth.sprite);
						break;
				}
				Tap(-7.74f, 10);
				Assert.True(RunUntil(() => text == null, 1));
			}
			NoExceptions();
		}

		[Fact]
		public void AnEndingTextSlidesItsCreditsInOneNameAtATime()
		{
			Start();
			Load("LyricsTest");
			// The Credits object is built under the prefab with a CreditsText TextMesh. It gets
			// two names and a 0.5 s wait.
			GameObject prefab = Host.Cutscenes.Text("Ending", true, 5, "The end.");
			Engine.Build(() =>
			{
				GameObject credits = new GameObject("Credits");
				credits.transform.parent = prefab.transform;
				Host.Art.Object("CreditsText", credits.transform).AddComponent<TextMesh>();
				prefab.GetComponent<TextManager>().credits = new CreditsInfo { credits = new[] { "Music", "A very long name for the art credit" }, waitTime = 0.5f };
			});
			TextManager text = Object.Instantiate(prefab).GetComponent<TextManager>();
			RunToSong(0.3f);
			Transform slide = text.transform.Find("Credits");
			// At 0.3 s the slide has not started.
			Assert.Equal(0, text.credits.distanceProgress);
			RunToSong(1);
			Assert.Equal("Music", text.credits.text.text);
			// At 1 s the first name is shown, and the slide rests at currentBottom.
			Assert.Equal(text.credits.currentBottom, slide.localPosition);
			RunToSong(2.3f);
			// The long second name is shown at a smaller character size, 0.044.
			Assert.Equal(0.044f, text.credits.text.characterSize);
			RunToSong(4);
			// By 4 s the progress is back to 0 and the slide sits at currentTop.
			Assert.Equal(0, text.credits.distanceProgress);
			Assert.Equal(text.credits.currentTop, slide.localPosition);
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
			// The roll must rise more than two units in two seconds while music plays.
			Assert.True(roll.position.y > y + 2);
			Assert.True(AudioManager.GetPlaying());

			// (12, -13) is the skip button. Two taps 2 s apart do not leave the Credits scene. Two
			// taps 0.5 s apart load TitleScreen and stop the music.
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
