// Cutscenes and dialogue: texts timed on the song, the notification, the credits, lip-sync and props, the player character.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CutsceneTests : GameTest
	{
		static void Start() { Load("GameStart"); Run(0.1f); }

		/// <summary>After GameStart, an empty scene of the test's own.</summary>
		static void InScene() { Start(); Load("Cutscene"); Run(0.1f); }

		static void RunToSong(float time) { Assert.True(RunUntil(() => AudioManager.GetLocation() >= time, time + 1)); }

		static MouthState Mouth(float time, int sprite) { return new MouthState { time = time, sprite = sprite }; }

		/// <summary>A cutscene character: its poses (by sprite type), and a mouth that smiles or frowns, closed, open or wide.</summary>
		static GameObject Character(string name)
		{
			return Host.Art.Prefab(name, go =>
			{
				go.AddComponent<SpriteRenderer>().sprite = Host.Art.Sprite(name);
				CharacterSpriteController character = go.AddComponent<CharacterSpriteController>();
				character.mouth = Host.Art.Object("Mouth", go.transform, 0, 1, -0.1f).GetComponent<SpriteRenderer>();
				character.frownSprites = Host.Art.Sprites(name + "Frown", 3);
				character.smileSprites = Host.Art.Sprites(name + "Smile", 3);
				character.characterSprites = Host.Art.Sprites(name + "Pose", 10);
			});
		}

		/// <summary>Two lines ending at 1 and 2 s of the song: Gideon left, flipped, frowning, speaking, pose 2, his mouth
		/// open at 0.5 s and shut at 0.8 s; then Gideon gone and Daltevia right in pose 3.</summary>
		static GameObject Talk()
		{
			GameObject prefab = Host.Cutscenes.Text("Talk", true, 1, "Hello there.", "Bye now.");
			Line[] lines = prefab.GetComponent<TextManager>().lines;
			lines[0].leftSide = new SideInfo { sprite = Character("Gideon"), flip = true, frown = true, isSpeaking = true, spriteType = 2, mouth = new[] { Mouth(0.5f, 1), Mouth(0.8f, 0) } };
			lines[1].leftSide = new SideInfo { empty = true };
			lines[1].rightSide = new SideInfo { sprite = Character("Daltevia"), spriteType = 3 };
			return prefab;
		}

		static Master Master() { return Camera.main.GetComponent<global::Master>(); }

		static string Shown(TextManager text) { return text.GetComponent<TextMesh>().text; }

		[Fact]
		public void ANotificationShowsItsTextUntilItsBoxIsTappedAndASecondOneMeanwhileDoesNothing()
		{
			InScene();
			Master().StartCoroutine(Master().LaunchNotification("You found a secret!", NotificationType.tutorial));
			Run(1);
			TextManager box = Find<NotificationManager>().GetComponent<TextManager>();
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
			Assert.Null(Find<NotificationManager>());
			Assert.False(global::Master.notifying);
			Assert.False(global::Master.inCutscene);
			NoExceptions();
		}

		[Fact]
		public void ATextPlaysItsLinesOnTheSongsTimeWithItsSidesAndMouthsThenEndsFinished()
		{
			InScene();
			TextManager text = ((GameObject)Object.Instantiate(Talk())).GetComponent<TextManager>();
			RunToSong(0.6f);
			Assert.True(global::Master.inCutscene);
			Assert.Equal("Hello there.", Shown(text));
			CharacterSpriteController gideon = text.spriteObjects[0].GetComponent<CharacterSpriteController>();
			Assert.Equal(new Vector3(-6, 1), new Vector3(gideon.transform.position.x, gideon.transform.position.y));
			Assert.True(gideon.transform.localScale.x < 0);
			Assert.True(gideon.frown);
			Assert.Equal(gideon.characterSprites[2], gideon.GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(gideon.frownSprites[1], gideon.mouth.sprite);
			RunToSong(0.9f);
			Assert.Equal(gideon.frownSprites[0], gideon.mouth.sprite);
			Assert.Equal(0, text.lineMarker);

			RunToSong(1.1f);
			Assert.Equal(1, text.lineMarker);
			Assert.True(gideon == null);
			CharacterSpriteController daltevia = text.spriteObjects[1].GetComponent<CharacterSpriteController>();
			Assert.Equal(6, daltevia.transform.position.x);
			Assert.True(daltevia.transform.localScale.x > 0 && !daltevia.frown);
			Assert.Equal(daltevia.characterSprites[3], daltevia.GetComponent<SpriteRenderer>().sprite);
			Run(0.4f);
			Assert.Equal("Bye now.", Shown(text));

			RunToSong(1.9f);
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
			TextManager text = ((GameObject)Object.Instantiate(Talk())).GetComponent<TextManager>();
			RunToSong(0.3f);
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
			PlayerManager player = maker.playerManager;
			SpriteRenderer hair = player.currentHair.GetComponent<SpriteRenderer>();
			Run(0.05f);
			Assert.Equal("Hair2", hair.GetComponent<AnimationManager>().rotatingSprites[0].name.Substring(0, 5));
			Assert.Equal(Color.red, player.currentTop.GetComponent<SpriteRenderer>().color);
			Assert.Equal(Color.blue, player.GetComponent<SpriteRenderer>().color);
			Assert.Equal(Color.blue, player.currentMouth.GetComponent<SpriteRenderer>().color);

			var frames = new System.Collections.Generic.HashSet<Sprite>();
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
			prefab.GetComponent<TextManager>().lines[0].center = new SideInfo { sprite = Host.Prefabs.Player(), flip = true, frown = true, spriteType = 5, mouth = new[] { Mouth(0.3f, 1), Mouth(0.6f, 2) } };
			TextManager text = ((GameObject)Object.Instantiate(prefab)).GetComponent<TextManager>();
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
		public void TheSecretNumberTextShowsThePlayersNumberAndStoresItsCode()
		{
			InScene();
			GameObject prefab = Host.Cutscenes.Text("Secret", true, 0.2f, "a", "b", "c", "d", "Your number:", "?");
			Engine.Build(() => prefab.AddComponent<SingNoteTrickery>());
			PlayerPrefs.SetInt("ThisPlayersSecretNumber", 1234567);
			TextManager text = ((GameObject)Object.Instantiate(prefab)).GetComponent<TextManager>();
			Assert.True(RunUntil(() => text.lineMarker == 5, 2));
			Run(0.2f);
			Assert.Equal("1234567", Shown(text));
			Assert.Equal("ABGDLZW", PlayerPrefs.GetString("ThisPlayersSecretCode"));

			PlayerPrefs.DeleteAll();
			Random.seed = 7;
			Object.Instantiate(prefab);
			Run(0.1f);
			int number = PlayerPrefs.GetInt("ThisPlayersSecretNumber");
			Assert.InRange(number, 1000000, 9000000);
			Assert.Equal(Master().GetCode(number), PlayerPrefs.GetString("ThisPlayersSecretCode"));
			NoExceptions();
		}

		[Fact]
		public void ChoosingALoverStoresItAndEndsTheChoiceText()
		{
			InScene();
			GameObject prefab = Host.Cutscenes.Text("Choice", false, 1, "Who will it be?");
			Engine.Build(() =>
			{
				prefab.tag = "OneChoiceInGame";
				foreach (bool gideon in new[] { true, false })
				{
					GameObject button = Host.Art.Object(gideon ? "Gideon" : "Daltevia", prefab.transform, gideon ? 0 : 16, -10, 0);
					button.transform.localScale = new Vector3(4, 4, 1);
					button.AddComponent<ButtonSquare>();
					button.AddComponent<ChooseLover>().gideon = gideon;
				}
			});
			TextManager text = ((GameObject)Object.Instantiate(prefab)).GetComponent<TextManager>();
			Run(0.5f);
			Tap(8.26f, 0);
			Assert.Equal("Daltevia", PlayerPrefs.GetString("PlayerLover"));
			Assert.True(text.finished);
			Run(0.1f);
			Assert.True(text == null);

			text = ((GameObject)Object.Instantiate(prefab)).GetComponent<TextManager>();
			Run(0.5f);
			Tap(-7.74f, 0);
			Assert.Equal("Gideon", PlayerPrefs.GetString("PlayerLover"));
			NoExceptions();
		}

		[Fact]
		public void TheBackgroundsPropsReactToTheirCuesOnTheSongsTime()
		{
			InScene();
			GameObject stage = Host.Art.Prefab("Stage", go =>
			{
				SpriteChoice swap = Prop<SpriteChoice>(go, "Swap");
				swap.fadeOptions = new FadeOptions();
				SpriteChoice fade = Prop<SpriteChoice>(go, "Fade");
				fade.type = Type.Fade;
				fade.fadeOptions = new FadeOptions { minimum = 0.2f, maximum = 1, speed = 4 };
				Prop<ScaryStory>(go, "Scary");
				GameDevScreenPixel pixel = Prop<GameDevScreenPixel>(go, "Pixel");
				pixel.row = 1;
				pixel.color1 = Color.red;
				pixel.color2 = Color.blue;
				Prop<ParticleSystemBurst>(go, "Burst").amountToEmit = 5;
				Prop<RandomColors>(go, "Boxes").colors = new[] { Color.green };
				Prop<SignDown>(go, "Sign").startingPosition = 5;
			});
			GameObject prefab = Host.Cutscenes.Text("Show", true, 2, "Watch this.");
			prefab.GetComponent<TextManager>().lines[0].background = new Background { @object = stage, mouth = new[] { Mouth(0.2f, 1), Mouth(0.6f, 0), Mouth(1, 3) } };
			TextManager text = ((GameObject)Object.Instantiate(prefab)).GetComponent<TextManager>();
			Run(0.05f);
			Transform props = text.currentBackground.transform;
			SpriteChoice swapped = props.Find("Swap").GetComponent<SpriteChoice>();
			SpriteRenderer faded = props.Find("Fade").GetComponent<SpriteRenderer>();
			ParticleSystemBurst burst = props.Find("Burst").GetComponent<ParticleSystemBurst>();

			RunToSong(0.4f);
			Assert.Equal(swapped.sprites[1], swapped.GetComponent<SpriteRenderer>().sprite);
			Assert.True(faded.color.a > 0.5f);
			Assert.Equal(1, props.Find("Scary").GetComponent<ScaryStory>().step);
			Assert.InRange(props.Find("Sign").position.y, 0.01f, 4.99f);
			Assert.Equal(Color.red, props.Find("Pixel").GetComponent<SpriteRenderer>().color);
			Assert.True(burst.on && burst.emitter.particleCount >= 5);
			Assert.All(props.Find("Boxes").GetComponent<RandomColors>().boxes, b => Assert.True(b.color.r > 0.5f));

			RunToSong(1.2f);
			Assert.Equal(swapped.sprites[3], swapped.GetComponent<SpriteRenderer>().sprite);
			Assert.True(faded.color.a < 0.5f);
			Assert.False(burst.on);
			Assert.Equal(Color.blue, props.Find("Pixel").GetComponent<SpriteRenderer>().color);
			Assert.All(props.Find("Boxes").GetComponent<RandomColors>().boxes, b => Assert.True(b.color.r < 0.5f && b.color.g > 0.5f));
			NoExceptions();
		}

		static T Prop<T>(GameObject stage, string name) where T : Component
		{
			return Host.Art.Fill(Host.Art.Object(name, stage.transform).AddComponent<T>());
		}

		[Fact]
		public void AnEndingTextSlidesItsCreditsInOneNameAtATime()
		{
			Start();
			Load("LyricsTest");
			GameObject prefab = Host.Cutscenes.Text("Ending", true, 5, "The end.");
			Engine.Build(() =>
			{
				GameObject credits = new GameObject("Credits");
				credits.transform.parent = prefab.transform;
				Host.Art.Object("CreditsText", credits.transform).AddComponent<TextMesh>();
				prefab.GetComponent<TextManager>().credits = new CreditsInfo { credits = new[] { "Music", "A very long name for the art credit" }, waitTime = 0.5f };
			});
			TextManager text = ((GameObject)Object.Instantiate(prefab)).GetComponent<TextManager>();
			RunToSong(0.3f);
			Transform slide = text.transform.Find("Credits");
			Assert.Equal(0, text.credits.distanceProgress);
			RunToSong(1);
			Assert.Equal("Music", text.credits.text.text);
			Assert.Equal(text.credits.currentBottom, slide.localPosition);
			RunToSong(2.3f);
			Assert.Equal(0.044f, text.credits.text.characterSize);
			RunToSong(4);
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
