// The title screen: the stage (TitleManager) with the logo, curtains and lights, the first launch's intro text with
// its tutorial objects, the Start and Credits buttons, the options (the options menu and erase) and the
// customisation of the player.
using System;
using System.Linq;
using UnityEngine;

namespace Host.Scenes
{
	using Type = System.Type; // not the game's enum Type (SpriteChoice)

	public static class TitleScreen
	{
		public const string Name = "TitleScreen";

		/// <summary>Where the stage's buttons stand (the stage moves to (-30, 0) for the options and to (0, 29) for
		/// the customisation, so those are in view there).</summary>
		public static readonly Vector2 StartButton = new Vector2(0, -9), CreditsButton = new Vector2(0, -13),
			OptionsButton = new Vector2(-6, -6), CustomizeButton = new Vector2(6, -6),
			EraseButton = new Vector2(30, -10),
			ReturnButton = new Vector2(-4, 22), CancelButton = new Vector2(4, 22), Colors1 = new Vector2(0, -20);

		/// <summary>Where colors1 stands while the swatches are shown (CustomizeColor).</summary>
		public static readonly Vector2 Colors1Shown = new Vector2(0, -14.15f);

		/// <summary>The arrows of a part in the customisation ("hair", "eyes", "top", "bottom"), on the stage.</summary>
		public static Vector2 Arrow(string part, int change) { return new Vector2(6 * change, -29 + 8 - 4 * Array.IndexOf(PartNames, part)); }

		/// <summary>A colour swatch, in colors1 (a row at the bottom).</summary>
		public static Vector2 Swatch(int i) { return new Vector2(-6 + 4 * i, 0); }

		/// <summary>
		/// The order sets the arrow rows. Arrow puts part k at y = -21 - 4k, so hair is at -21,
		/// eyes at -25, top at -29 and bottom at -33. The left arrow is at x = -6, the right at 6
		/// and the colour button at 0. A name not in the list gives y = -17. Swatch(i) gives x =
		/// -6, -2, 2 and 6.
		/// </summary>
		public static readonly string[] PartNames = { "hair", "eyes", "top", "bottom" };

		public static void Build()
		{
			GameObject stage = new GameObject("Title");
			TitleManager title = stage.AddComponent<TitleManager>();
			// Two 4-second clips.
			title.intros = Art.Clips("Intro", 2, 4);
			title.titleMusic = Art.Clip("TitleMusic", 60);
			title.openingText = OpeningText();
			title.playerPrefab = Prefabs.Player();
			// Set on the prefab itself, before any clone is made from it.
			title.playerPrefab.GetComponent<PlayerManager>().standStill = true;
			title.playerParent = stage.transform;
			title.flats = new[] { Art.Prefab("Flat0", go => go.AddComponent<SpriteRenderer>()), Art.Prefab("Flat1", go => go.AddComponent<SpriteRenderer>()) };
			title.flyIn = Art.Object("FlyIn", stage.transform, 0, 22, 3);
			// FlyIn1 and FlyIn2 sit 3 units either side of FlyIn, which stands at (0, 22) on the
			// stage.
			title.flyIn1 = Art.Object("FlyIn1", title.flyIn.transform, -3);
			title.flyIn2 = Art.Object("FlyIn2", title.flyIn.transform, 3);
			title.flyIns1Sprites = Art.Sprites("FlyInLeft", 3);
			title.flyIns2Sprites = Art.Sprites("FlyInRight", 3);
			title.startSign = Art.Object("TapToStart", stage.transform, 0, -4).GetComponent<SpriteRenderer>();
			title.startSign.gameObject.AddComponent<Shine>();
			// The return button has no parent and is not hidden during the intro. Cancel is made
			// its child further down.
			title.returnButton = Button("Return", null, ReturnButton, typeof(ChangeTitleState), false);
			title.returnButton.GetComponent<ChangeTitleState>().newState = TitleStatus.Home;
			// colors2 has vertical set, which swaps each swatch's x and y, so its swatches form a
			// column.
			title.colors1 = Swatches("Colors1", Colors1, 0);
			title.colors2 = Swatches("Colors2", new Vector2(22, -1), 1);

			Scenery(stage.transform);
			Button("Options", stage.transform, OptionsButton, typeof(ChangeTitleState)).GetComponent<ChangeTitleState>().newState = TitleStatus.Options;
			Button("Customize", stage.transform, CustomizeButton, typeof(ChangeTitleState)).GetComponent<ChangeTitleState>().newState = TitleStatus.CustomizeNoColor;
			GameObject menu = WorldSelect.Menu(false);
			menu.transform.parent = stage.transform;
			// The options menu stands 30 units right of the stage's origin, beside the Erase
			// button at (30, -10).
			menu.transform.localPosition = new Vector3(30, 0, -1);
			Button("Erase", stage.transform, EraseButton, typeof(EraseAll)).GetComponent<EraseAll>().icons = Art.Sprites("Erase", 5);
			foreach (string part in PartNames)
			{
				// change takes only -1 and 1, for the left and right arrows.
				for (int change = -1; change <= 1; change += 2)
				{
					CustomizationButton arrow = Button(part + change, stage.transform, Arrow(part, change), typeof(CustomizationButton)).GetComponent<CustomizationButton>();
					arrow.part = true;
					arrow.bodyPart = part;
					arrow.change = change;
				}
				// the part's colour button: it brings in both swatch panels, set to recolour this part
				ShowColorSelection show = Button(part + "Colors", stage.transform, Arrow(part, 0), typeof(ShowColorSelection)).GetComponent<ShowColorSelection>();
				show.bodyPart = part;
				// Each part's colour button gets the same swatch objects. Both fields of a pair
				// hold one shared array.
				show.colorButtons1 = show.colors1 = title.colors1.GetComponentsInChildren<ChangeColor>().Select(c => c.gameObject).ToArray();
				show.colorButtons2 = show.colors2 = title.colors2.GetComponentsInChildren<ChangeColor>().Select(c => c.gameObject).ToArray();
			}
			// Cancel rides with the return button, so it comes into view with it
			Button("Cancel", null, CancelButton, typeof(UndoCustomizationChanges), false).transform.parent = title.returnButton.transform;

			// Start and Credits have no parent, so their positions are world coordinates.
			StartGame start = Button("Start", null, StartButton, typeof(StartGame)).GetComponent<StartGame>();
			start.transitionToWorld = Art.Clip("TransitionToWorld");
			start.transition = Art.Prefab("Transition", go => go.AddComponent<SpriteRenderer>());
			start.paidGameNotification = PaymentNotice();
			StartCredits credits = Button("Credits", null, CreditsButton, typeof(StartCredits)).GetComponent<StartCredits>();
			// Credits shares Start's clip and transition prefab instead of making its own.
			credits.transitionToWorld = start.transitionToWorld;
			credits.transition = start.transition;
		}

		/// <summary>A button (ButtonRectangle) with its script, hidden during the intro unless told otherwise.</summary>
		static GameObject Button(string name, Transform parent, Vector2 at, Type script, bool hideDuringIntro = true)
		{
			GameObject go = Art.Object(name, parent, at.x, at.y, -1);
			go.transform.localScale = new Vector3(3, 3, 1);
			go.AddComponent<ButtonRectangle>();
			go.AddComponent(script);
			// Every button made here has a HideDuringIntro with endIntroAmount 1, unless
			// hideDuringIntro is false.
			if (hideDuringIntro) go.AddComponent<HideDuringIntro>().endIntroAmount = 1;
			return go;
		}

		/// <summary>A panel of four colour swatches; each recolours the part ShowColorSelection gives it (the hair at first).</summary>
		static GameObject Swatches(string name, Vector2 at, int vertical)
		{
			GameObject panel = new GameObject(name);
			panel.transform.position = at;
			for (int i = 0; i < 4; i++)
			{
				Vector2 p = Swatch(i);
				GameObject swatch = Button(name + "Swatch" + i, panel.transform, vertical == 1 ? new Vector2(p.y, p.x) : p, typeof(ChangeColor), false);
				// colorSelection = i gives each swatch the i-th colour choice. All of them start
				// on the hair until ShowColorSelection sets their part.
				swatch.GetComponent<ChangeColor>().colorSelection = i;
				swatch.GetComponent<ChangeColor>().bodyPart = "hair";
			}
			return panel;
		}

		/// <summary>The logo, the scrim, the curtains, the lights, the stagehand and the credit line.</summary>
		static void Scenery(Transform stage)
		{
			GameObject logo = Art.Object("Logo", stage, 0, 6, 1);
			Logo l = logo.AddComponent<Logo>();
			l.panic = Art.Object("Panic", logo.transform);
			l.initialCover = Art.Object("InitialCover", logo.transform, 0, 0, -0.1f);
			// Fill runs after panic and initialCover are set, so those keep their own objects and
			// only the other empty fields get placeholders.
			Art.Fill(l);
			Art.Fill(Art.Object("Scrim", stage, 0, 0, 4).AddComponent<Scrim>());
			// The curtains start 4.5 units either side of the centre and open outward to -14 and
			// 14.
			Art.Object("CurtainLeft", stage, -4.5f, 0, 2).AddComponent<OpenCurtain>().destination = -14;
			Art.Object("CurtainRight", stage, 4.5f, 0, 2).AddComponent<OpenCurtain>().destination = 14;
			Art.Object("OpenSpot", stage, 0, 0, 1.5f).AddComponent<OpenSpot>();
			Art.Object("Spotlight", stage, 0, 12.5f, 1.2f).AddComponent<Spotlight>();
			Art.Fill(Art.Object("StageLight", stage, 0, 8, 1.1f).AddComponent<StageLight>());
			StageHand hand = Art.Object("StageHand", stage, 7.5f, -2, 3).AddComponent<StageHand>();
			hand.sleepingSprites = Art.Sprites("Sleeping", 2);
			hand.smokingSprites = Art.Sprites("Smoking", 2);
			hand.puffSprites = Art.Sprites("Puff", 7);
			hand.zSprites = Art.Sprites("Z", 2);
			// The sprite arrays are already set, so Fill keeps their counts of 2, 2, 7 and 2.
			Art.Fill(hand);
			GameObject credit = new GameObject("JamesCredit");
			credit.transform.parent = stage;
			credit.transform.localPosition = new Vector3(0, -15, 0);
			credit.AddComponent<TextMesh>().text = "by James";
			credit.AddComponent<JamesCredit>();
		}

		/// <summary>The first launch's intro: an automatic text whose background (IntroManager) brings in a tutorial
		/// object a line ("IncreaseStep") and moves its spotlight on the song's beats, and sends them off ("End").</summary>
		static GameObject OpeningText()
		{
			string[] said = { "Welcome to the show!", "Each world is a run of tiny games.", "Do what the screen says, fast!",
				"Win coins to spend around the map.", "Lose all your lives and the run ends.", "Dress up on the title screen.", "Now, on with the show!" };
			// One line per entry of said. introObjects and spotPositions are also sized from said,
			// one per line.
			GameObject text = Cutscenes.Text("OpeningText", true, 1, said);
			GameObject intro = Art.Prefab("Intro", go =>
			{
				IntroManager manager = go.AddComponent<IntroManager>();
				manager.introObjects = new GameObject[said.Length];
				for (int i = 0; i < said.Length; i++)
				{
					// A for loop's variable is shared across iterations, so the callback captures
					// its own copy n.
					int n = i;
					manager.introObjects[i] = Art.Prefab("TutorialObject" + i, t =>
					{
						t.AddComponent<SpriteRenderer>();
						TutorialObject o = t.AddComponent<TutorialObject>();
						// Object n comes in from x = -20, stops at x = -4 + n and leaves to x =
						// 20, all on row y = 4 - n. Object 2 goes (-20, 2), then (-2, 2), then
						// (20, 2).
						o.start = new Vector2(-20, 4 - n);
						o.goal = new Vector2(-4 + n, 4 - n);
						o.finish = new Vector2(20, 4 - n);
					});
				}
				manager.spotlight = Art.Object("IntroSpotlight", go.transform);
				manager.spotPositions = new Vector2[said.Length];
				// The spot for line i is at x = -4 + i, the same x as object i's goal.
				for (int i = 0; i < said.Length; i++) manager.spotPositions[i] = new Vector2(-4 + i, 2);
			});
			Line[] lines = text.GetComponent<TextManager>().lines;
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i].background.@object = intro;
				lines[i].background.specialDirection = i == 0 ? "" : i == lines.Length - 1 ? "End" : "IncreaseStep";
				// The mouth changes half a unit into each line: sprite 1, except sprite 0 on the
				// last line.
				lines[i].background.mouth = new[] { new MouthState { time = i + 0.5f, sprite = i == lines.Length - 1 ? 0 : 1 } };
			}
			return text;
		}

		/// <summary>The note that the game is free and that saving is unlocked on the map; a tap closes it.</summary>
		static GameObject PaymentNotice()
		{
			GameObject note = Cutscenes.Text("PaymentNotice", false, 1000, "This game is free! Unlock saving on the map."); // its letters show at once
			TextManager text = note.GetComponent<TextManager>();
			text.notification = true;
			text.song = null;
			// The ButtonRectangle added next sits on this scaled object.
			note.transform.localScale = new Vector3(40, 60, 1);
			note.AddComponent<ButtonRectangle>();
			return note;
		}

	}
}
