// The Theater: the theater (its controller, builder and customizer) with the avatars, the hub's buttons,
// the ledger (stats book) with its menu, world and dev-request pages, the soundtrack, show and leave buttons.
using UnityEngine;

namespace Host.Scenes
{
	/// <summary>
	/// Builds the theater hub scene. It creates one Theater object carrying the manager, the
	/// customizer and the controller, plus the theater pieces with their variants. The ledger is
	/// built first so the controller can hold it. The hub buttons come from the Hub table and are
	/// followed by the show, soundtrack and leave buttons.
	/// </summary>
	public static class Theater
	{
		public const string Name = "Theater";

		/// <summary>The theater's parts as TheaterManager names them; the tappable ones carry a button.</summary>
		public static readonly string[] Parts = { "StageWall", "StageFloor", "Ceiling", "TheaterWall", "TheaterFloor", "Curtain", "Chairs" };
		/// <summary>
		/// Pieces adds tap components only to the parts named here, and only when it is called with
		/// buttons = true.
		/// </summary>
		static readonly string[] tappable = { "TheaterWall", "TheaterFloor", "Curtain", "Chairs" };

		/// <summary>The hub's buttons: name, x, the state it asks for, the states it works in.</summary>
		public static readonly (string name, float x, TheaterStatus state, TheaterStatus[] from)[] Hub =
		{
			("HomeButton", -6, TheaterStatus.Home, new[] { TheaterStatus.Front, TheaterStatus.Stats, TheaterStatus.CustomizeNoColor, TheaterStatus.CustomizeColor }),
			("FrontButton", -3, TheaterStatus.Front, new[] { TheaterStatus.Home }),
			("StatsButton", 0, TheaterStatus.Stats, new[] { TheaterStatus.Home, TheaterStatus.CustomizeNoColor, TheaterStatus.CustomizeColor }),
			("CustomizeButton", 3, TheaterStatus.CustomizeNoColor, new[] { TheaterStatus.Home, TheaterStatus.Front }),
			("ColorButton", 6, TheaterStatus.CustomizeColor, new[] { TheaterStatus.CustomizeNoColor }),
		};

		/// <summary>
		/// The hub row sits at y = 13. The show, soundtrack and leave buttons share a second row at
		/// y = ShowY (10), at x = 6, -6 and 0.
		/// </summary>
		public const float HubY = 13, ShowX = 6, ShowY = 10, SoundtrackX = -6, LeaveX = 0;

		/// <summary>The ledger's world page buttons (TheaterSongLoader types) and their places.</summary>
		public static readonly (string type, float x, float y)[] Songs =
		{
			("Opening", -4, 6), ("Reprise", 4, 6), ("Entracte", -4, 2), ("Fin", 4, 2), ("1", -4, -2), ("2", 4, -2), ("3", -4, -6), ("4", 4, -6),
		};

		public static void Build()
		{
			GameObject theater = new GameObject("Theater");
			theater.tag = "Theater";
			GameObject holder = new GameObject("TheaterHolder");
			// The manager's theaterHolder is this child object, not the Theater root itself.
			holder.transform.parent = theater.transform;

			TheaterManager manager = theater.AddComponent<TheaterManager>();
			manager.theaterHolder = holder;
			manager.stageWall = Pieces("StageWall", true);
			manager.stageFloor = Pieces("StageFloor", true);
			manager.ceiling = Pieces("Ceiling", true);
			manager.theaterWall = Pieces("TheaterWall", true);
			manager.theaterFloor = Pieces("TheaterFloor", true);
			manager.curtain = Pieces("Curtain", true);
			manager.chairs = Pieces("Chairs", true);
			manager.display1 = Art.Object("Display1", theater.transform, 14, 11).AddComponent<TextMesh>();
			manager.display2 = Art.Object("Display2", theater.transform, 9, 19).AddComponent<TextMesh>();

			TheaterCustomizeManager customize = theater.AddComponent<TheaterCustomizeManager>();
			customize.highlight = Art.Object("Highlight", theater.transform).GetComponent<SpriteRenderer>();
			customize.highlight.gameObject.AddComponent<HighlightGlow>();
			// The customizer's arrays are all sized to Parts.Length (7) and index-aligned with
			// Parts. theaterLocations starts as seven zero vectors.
			customize.theaterPieces = Parts;
			customize.theaterPiecesSprites = Art.Sprites("Piece", Parts.Length);
			customize.theaterHighlights = Art.Sprites("PieceHighlight", Parts.Length);
			customize.theaterLocations = new Vector3[Parts.Length];

			// The ledger is built before the controller, so the controller can be handed it right
			// away.
			GameObject stats = Ledger();
			TheaterController controller = theater.AddComponent<TheaterController>();
			controller.statsScreen = stats;
			controller.colors1 = Art.Object("Colors1", null, 0, -20);
			controller.colors2 = Art.Object("Colors2", null, 22, 0.2f);
			controller.playerPrefab = Prefabs.Player();
			// player3Parent is the Colors1 object's transform.
			controller.player3Parent = controller.colors1.transform;

			foreach (var b in Hub)
			{
				// Each hub button gets its x from the table and is a 2.5 × 2 square at y = 13. Its
				// ChangeTheaterState asks for state and works only in the listed from states.
				GameObject button = Button(b.name, null, b.x, HubY, 2.5f, 2);
				ChangeTheaterState change = button.AddComponent<ChangeTheaterState>();
				change.newState = b.state;
				change.allowedStates = b.from;
				button.AddComponent<HideForShow>();
			}
			// This finds the button by name and depends on the loop above having just created
			// CustomizeButton. GameObject.Find returns null when no active object has that name,
			// and AddComponent would then fail.
			FirstTimeTheaterNotifier hint = GameObject.Find("CustomizeButton").AddComponent<FirstTimeTheaterNotifier>();
			hint.toCheck = "TheaterCustomizeHint";
			hint.notification = "Change your look here! Win more clothes at the Unlock Wheel.";
			Button("TheShowButton", null, ShowX, ShowY, 2.5f, 2).AddComponent<TheShowButton>();
			Button("SoundtrackButton", null, SoundtrackX, ShowY, 2.5f, 2).AddComponent<SoundtrackButton>();
			// the leave button: home (as the Home button does), then the transition and the map
			ChangeTheaterState leave = Button("LeaveButton", null, LeaveX, ShowY, 2.5f, 2).AddComponent<ChangeTheaterState>();
			leave.newState = TheaterStatus.Home;
			// Unlike the Home button, which lists four states, the leave button also works while
			// already in Home. It sets leave and a transition on top of the state change.
			leave.allowedStates = new[] { TheaterStatus.Home, TheaterStatus.Front, TheaterStatus.Stats, TheaterStatus.CustomizeNoColor, TheaterStatus.CustomizeColor };
			leave.leave = true;
			leave.transition = Art.Prefab("Transition", go => go.AddComponent<SpriteRenderer>());
			leave.gameObject.AddComponent<HideForShow>();
		}

		/// <summary>The three variants of a part: prefabs with their VariablePrefix, the tappable ones (in the Theater) with a button.</summary>
		public static GameObject[] Pieces(string part, bool buttons)
		{
			// Makes three variants of each part, named part + 0..2; for example, StageWall0,
			// StageWall1 and StageWall2.
			var pieces = new GameObject[3];
			for (int i = 0; i < pieces.Length; i++)
				pieces[i] = Art.Prefab(part + i, go =>
				{
					go.AddComponent<SpriteRenderer>().sprite = Art.Sprite(part + i);
					VariablePrefix v = go.AddComponent<VariablePrefix>();
					// The prefix is the part name plus a colon, e.g. "Chairs:", and the unlock
					// text is e.g. "Chairs 2".
					v.variablePrefix = part + ":";
					v.objectTypeImage = Art.Sprite(part);
					v.unlockText = part + " " + i;
					// Returns early unless buttons is true and the part is tappable. For example,
					// Ceiling never gets tap components, and Chairs gets them only in the Theater
					// scene.
					if (!buttons || System.Array.IndexOf(tappable, part) < 0) return;
					go.AddComponent<ButtonSquare>();
					go.AddComponent<TheaterPieceChange>();
				});
			return pieces;
		}

		/// <summary>A button with a blank sprite: ButtonSquare, or ButtonRectangle with its "Icon".</summary>
		static GameObject Button(string name, Transform parent, float x, float y, float width, float height, bool rectangle = false)
		{
			GameObject button = Art.Object(name, parent, x, y);
			button.transform.localScale = new Vector3(width, height, 1);
			// A square button returns right away. A rectangle gets an Icon child and up/down
			// sprites named after the button, e.g. WorldsOptionUp and WorldsOptionDown.
			if (!rectangle)
			{
				button.AddComponent<ButtonSquare>();
				return button;
			}
			ButtonRectangle r = button.AddComponent<ButtonRectangle>();
			r.subText = Art.Object("Icon", button.transform);
			r.up = Art.Sprite(name + "Up");
			r.down = Art.Sprite(name + "Down");
			return button;
		}

		/// <summary>The stats screen: the ledger with its cover, menu, world page and dev-request page.</summary>
		static GameObject Ledger()
		{
			GameObject stats = new GameObject("StatsScreen");
			// The stats screen is placed at x = -32.3, to the left of the theater.
			stats.transform.position = new Vector3(-32.3f, 0, 2);
			GameObject book = new GameObject("Ledger");
			book.tag = "LedgerController";
			book.transform.parent = stats.transform;
			book.transform.localPosition = Vector3.zero;
			LedgerController ledger = book.AddComponent<LedgerController>();
			ledger.cover = Art.Object("Cover", book.transform);
			ledger.pieces = new StatPieces
			{
				menu = new GameObject("Menu"),
				worlds = new GameObject("Worlds"),
				devRequests = new GameObject("DevRequests"),
			};
			foreach (GameObject page in new[] { ledger.pieces.menu, ledger.pieces.worlds, ledger.pieces.devRequests })
			{
				page.transform.parent = book.transform;
				// Only the menu page starts at local x = 0; the worlds and dev-request pages start
				// 100 units to the left.
				page.transform.localPosition = new Vector3(page == ledger.pieces.menu ? 0 : -100, 0, 0);
			}
			Button("WorldsOption", ledger.pieces.menu.transform, 0, 4, 6, 4, true).AddComponent<StatScreenMenuOption>().type = LedgerState.Worlds;
			Button("DevOption", ledger.pieces.menu.transform, 0, -4, 6, 4, true).AddComponent<StatScreenMenuOption>().type = LedgerState.DevRequests;

			GameObject[] songs = new GameObject[Songs.Length];
			for (int i = 0; i < Songs.Length; i++)
				songs[i] = SongButton(Songs[i].type, ledger.pieces.worlds.transform, Songs[i].x, Songs[i].y, "You haven't seen this part of the world yet!");
			// Songs order decides which button goes to which field. Entries 0–3 become opening,
			// reprise, entracte and act2 (from "Fin"), and entries 4–7 ("1"–"4") become
			// encore1–encore4.
			ledger.openingButton = songs[0];
			ledger.repriseButton = songs[1];
			ledger.entracteButton = songs[2];
			ledger.act2Button = songs[3];
			ledger.encore1Button = songs[4];
			ledger.encore2Button = songs[5];
			ledger.encore3Button = songs[6];
			ledger.encore4Button = songs[7];
			Button("Previous", ledger.pieces.worlds.transform, -6, -10, 2, 2).AddComponent<ChangeSelectedWorld>().amount = -1;
			Button("Next", ledger.pieces.worlds.transform, 6, -10, 2, 2).AddComponent<ChangeSelectedWorld>().amount = 1;
			// The world page has a single display, and the ten world sprites below are meant to be
			// shown in it.
			ledger.worldDisplays = new[] { Art.Object("WorldDisplay", ledger.pieces.worlds.transform, 0, 10).GetComponent<SpriteRenderer>() };
			ledger.worldSprites = Art.Sprites("World", 10);

			ledger.devVideos = new GameObject[10];
			for (int i = 0; i < 10; i++)
			{
				// Dev request video i is a text cutscene numbered i + 1, so index 0 reads "Dev
				// request 1.".
				ledger.devVideos[i] = Cutscenes.Text("DevRequest" + (i + 1), true, 1, "Dev request " + (i + 1) + ".");
				// Even i goes to x = -4 and odd i to x = 4. The integer division i/2 sets the row,
				// y = 8 - 4*(i/2): i 0–1 gives 8, i 2–3 gives 4, down to i 8–9 at -8. These
				// buttons are allowed from the start and have an empty lock text.
				SongButton("Dev" + (i + 1), ledger.pieces.devRequests.transform, i % 2 == 0 ? -4 : 4, 8 - 4 * (i / 2), "").GetComponent<TheaterSongLoader>().allowed = true;
			}
			ledger.lockedSprite = Art.Sprite("Locked");
			ledger.blackout = Art.Object("Blackout", book.transform).GetComponent<SpriteRenderer>();
			ledger.border = Art.Object("Border", book.transform).GetComponent<SpriteRenderer>();
			ledger.pageFlip = Art.Object("PageFlip", book.transform).GetComponent<SpriteRenderer>();
			ledger.pageFlipSprites = Art.Sprites("PageFlip", 9);
			return stats;
		}

		static GameObject SongButton(string type, Transform parent, float x, float y, string lockText)
		{
			// The button is named type + "Button" and built as a rectangle, so Opening uses the
			// sprites OpeningButtonUp and OpeningButtonDown.
			GameObject button = Button(type + "Button", parent, x, y, 3, 3, true);
			TheaterSongLoader loader = button.AddComponent<TheaterSongLoader>();
			loader.type = type;
			loader.lockText = lockText;
			loader.onSprite = Art.Sprite("On");
			loader.offSprite = Art.Sprite("Off");
			return button;
		}

	}
}
