// The dollar store: Jalmera behind her counter, the six dollar songs, the talk, cheat and leave buttons, and the
// cheat screen's letter keys, code displays, submit and back buttons.
using UnityEngine;

namespace Host.Scenes
{
	/// <summary>
	/// Builds the dollar store scene in code: Build wires every button, song, key and sound into
	/// one DollarStoreManager, which each button component gets as its manager.
	/// </summary>
	public static class DollarStore
	{
		public const string Name = "DollarStore";

		/// <summary>
		/// Each entry yields one song. Its index sets the button position through Song(i). Its
		/// display name is the entry with "PaidSong" and "Unlocked" removed, so
		/// "PaidSongAdultSwimUnlocked" becomes "AdultSwim".
		/// </summary>
		public static readonly string[] SongVariables = { "PaidSongOneUnlocked", "PaidSongTwoUnlocked", "PaidSongAdultSwimUnlocked",
			"PaidSongReviewUnlocked", "PaidSongFanUnlocked", "PaidSongCastUnlocked" };

		public const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		/// <summary>Where the buttons are (world units; the cheat screen's keys once it has come in).</summary>
		public static Vector3 Song(int i) { return new Vector3(-7.5f + 3 * i, 8, 0); }
		public static readonly Vector3 TalkButton = new Vector3(0, 0, 0), CheatButton = new Vector3(-6, -12, 0), LeaveButton = new Vector3(6, -12, 0);
		public static readonly Vector3 SubmitButton = new Vector3(5, -11, 0), BackButton = new Vector3(-5, -11, 0);
		/// <summary>
		/// A letter's index in Letters picks its cell in a six-column grid with 2.8 units between
		/// cells. For example, 'H' is index 7, which gives column 1 and row 1, so (-4.2, 1.2). 'Y'
		/// and 'Z' fall on row 4, at y = -7.2.
		/// </summary>
		public static Vector3 Letter(char c) { int i = Letters.IndexOf(c); return new Vector3(-7 + 2.8f * (i % 6), 4 - 2.8f * (i / 6), 0); }

		public static void Build()
		{
			GameObject root = new GameObject("DollarStoreManager");
			DollarStoreManager manager = root.AddComponent<DollarStoreManager>();
			GameObject main = new GameObject("MainScreen");
			manager.mainScreen = main;
			GameObject cheat = new GameObject("CheatScreenButtons");
			// The keys, submit, back and code displays are all parented here, so they move with
			// this object.
			cheat.transform.position = new Vector3(10, 10, 0);
			manager.cheatScreenButtons = cheat;

			// The array is sized from SongVariables, so dollarSongs[i] lines up with the button
			// whose number is i.
			manager.dollarSongs = new DollarSong[SongVariables.Length];
			for (int i = 0; i < SongVariables.Length; i++)
			{
				GameObject button = Button("Song" + i, main.transform, Song(i), 2.5f);
				button.AddComponent<DollarSongButton>().manager = manager;
				button.GetComponent<DollarSongButton>().number = i;
				Art.Object("Icon", button.transform);
				string v = SongVariables[i];
				manager.dollarSongs[i] = new DollarSong
				{
					dollarSongName = v.Replace("PaidSong", "").Replace("Unlocked", ""),
					dollarSongVariable = v,
					deleteOnString = "",
					purchaseScreenPrefab = PurchaseScreen.Prefab(v),
					song = Cutscenes.Text("DollarSong" + i, true, 1, "(the " + v.Replace("PaidSong", "").Replace("Unlocked", "") + " song)"),
					iconHolders = new[] { button.GetComponent<SpriteRenderer>() },
					iconOn = Art.Sprite("IconOn"),
					iconOff = Art.Sprite("IconOff"),
				};
			}
			// Talk, Cheats and Leave go under MainScreen. The letter keys and the rest go under
			// CheatScreenButtons. The manager gets both roots to switch between them.
			Button("Talk", main.transform, TalkButton, 4).AddComponent<CheatTalkButton>().manager = manager;
			DollarStoreChangeState toCheats = Button("Cheats", main.transform, CheatButton, 3).AddComponent<DollarStoreChangeState>();
			toCheats.manager = manager;
			// This is the same component as Back below. Only newState differs: Cheats goes to
			// CheatMenu, and Back goes to Clear.
			toCheats.newState = DollarStoreStatus.CheatMenu;
			LeaveDollarStore leave = Button("Leave", main.transform, LeaveButton, 3).AddComponent<LeaveDollarStore>();
			leave.manager = manager;
			leave.transition = Art.Prefab("Transition", go => go.AddComponent<SpriteRenderer>());
			leave.leaveSounds = Art.Clips("Leave", 1);

			int n = Letters.Length;
			// The four TextMesh arrays run parallel to Letters. Slot i in each belongs to the key
			// for Letters[i].
			manager.letters = new TextMesh[n];
			manager.letterHighlights1 = new TextMesh[n];
			manager.letterHighlights2 = new TextMesh[n];
			manager.letterHighlights3 = new TextMesh[n];
			for (int i = 0; i < n; i++)
			{
				string letter = Letters[i].ToString();
				GameObject key = Button("Key" + letter, cheat.transform, Letter(Letters[i]), 2);
				CheatLetterButton button = key.AddComponent<CheatLetterButton>();
				button.manager = manager;
				button.letter = letter;
				GameObject text = new GameObject("Letter");
				text.transform.parent = key.transform;
				text.transform.localPosition = Vector3.zero;
				manager.letters[i] = Text(text, letter);
				// Each of the three highlights is a child of the letter's text object with a zero
				// local position, so it sits exactly on the letter.
				manager.letterHighlights1[i] = Text(new GameObject("Highlight1"), letter, text.transform);
				manager.letterHighlights2[i] = Text(new GameObject("Highlight2"), letter, text.transform);
				manager.letterHighlights3[i] = Text(new GameObject("Highlight3"), letter, text.transform);
			}
			Button("Submit", cheat.transform, SubmitButton, 2.5f).AddComponent<DollarStoreCheatSubmit>().manager = manager;
			DollarStoreChangeState back = Button("Back", cheat.transform, BackButton, 2.5f).AddComponent<DollarStoreChangeState>();
			back.manager = manager;
			back.newState = DollarStoreStatus.Clear;
			// There is one horizontal and one vertical code display, each kept in a single-entry
			// array. They start with empty text and are offset 8 units along their own axis.
			manager.cheatCodeDisplaysHorizontal = new[] { Text(Art.Object("CodeHorizontal", cheat.transform, 0, 8), "") };
			manager.cheatCodeDisplaysVertical = new[] { Text(Art.Object("CodeVertical", cheat.transform, 8, 0), "") };

			GameObject character = Art.Object("Jalmera", root.transform, 0, -11, 1);
			manager.character = character.GetComponent<SpriteRenderer>();
			manager.characterMouth = Art.Object("Mouth", character.transform, 0, 1).GetComponent<SpriteRenderer>();
			WelveraTalk jalmera = character.AddComponent<WelveraTalk>();
			jalmera.mouth = manager.characterMouth;
			jalmera.mouthClosed = Art.Sprite("MouthClosed");
			jalmera.mouthOpen = Art.Sprite("MouthOpen");
			manager.jalmera = jalmera;
			manager.holeSprites = Art.Sprites("Hole", 4);
			manager.cheatMusic = root.AddComponent<AudioSource>();
			manager.cheatMusic.clip = Art.Clip("CheatMusic", 30);
			manager.dollarMusic = Art.Object("DollarMusic", root.transform).AddComponent<AudioSource>();
			manager.dollarMusic.clip = Art.Clip("DollarMusic", 30);
			// This uses reflection, so DollarStoreManager needs public instance fields named
			// "jalmera" + s + "Sounds", such as jalmeraGoodbyeSounds. If one is missing, GetField
			// returns null and the SetValue call throws.
			foreach (string s in new[] { "Goodbye", "Thanks", "Welcome", "BuyThat", "Talk" })
				typeof(DollarStoreManager).GetField("jalmera" + s + "Sounds").SetValue(manager, Art.Clips("Jalmera" + s, 2, 1.5f));
			Art.Fill(manager, 2);
			// This is set after Fill, so loadedObject stays null whatever Fill assigned.
			manager.loadedObject = null;
		}

		/// <summary>A tappable button (ButtonSquare) of the given size.</summary>
		public static GameObject Button(string name, Transform parent, Vector3 position, float size)
		{
			GameObject go = Art.Object(name, parent, position.x, position.y, position.z);
			// Size scales x and y equally and leaves z at 1; for example, 2.5 gives (2.5, 2.5, 1).
			go.transform.localScale = new Vector3(size, size, 1);
			go.AddComponent<ButtonSquare>();
			return go;
		}

		static TextMesh Text(GameObject go, string text, Transform parent = null)
		{
			// The object is reparented only when a parent is given, and then it is snapped to the
			// parent's origin. Otherwise it keeps the transform it was made with.
			if (parent != null) { go.transform.parent = parent; go.transform.localPosition = Vector3.zero; }
			TextMesh mesh = go.GetComponent<TextMesh>();
			// An existing TextMesh is reused and only gets its text set. This covers objects that
			// may already carry one.
			if (mesh == null) mesh = go.AddComponent<TextMesh>();
			mesh.text = text;
			return mesh;
		}
	}
}
