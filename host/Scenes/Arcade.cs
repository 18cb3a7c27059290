// The arcade: the manager (tagged ArcadeManager) with the cabinet and front-screen prefabs, the play, unlock and
// leave buttons, the arrows, the host's talk button, the coin count, the game timer and the high-score screen.
using UnityEngine;

namespace Host.Scenes
{
	/// <summary>
	/// Builds the arcade scene in code. Build creates one ArcadeManager root, hands it the prefabs
	/// and sounds, and places the buttons, coin count and timer at the positions declared below.
	/// </summary>
	public static class Arcade
	{
		public const string Name = "Arcade";

		/// <summary>
		/// World positions of the arcade's buttons. Left and Right mirror each other at x = ±7, and
		/// Play and Unlock mirror each other at x = ±4.
		/// </summary>
		public static readonly Vector3 Play = new Vector3(-4, -9, 0), Unlock = new Vector3(4, -9, 0), Leave = new Vector3(0, -13, 0),
			Left = new Vector3(-7, -4, 0), Right = new Vector3(7, -4, 0), Talk = new Vector3(0, 12, 0), CloseResults = new Vector3(0, -6, 0);

		public static void Build()
		{
			GameObject root = new GameObject("ArcadeManager");
			// The tag must already be defined in the project's tag list, because assigning an
			// undefined tag makes Unity throw.
			root.tag = "ArcadeManager";
			root.AddComponent<AudioSource>();
			ArcadeManager manager = root.AddComponent<ArcadeManager>();
			manager.mainScreen = Art.Prefab("FrontScreen", go => go.AddComponent<SpriteRenderer>());
			manager.cabinetPrefab = Art.Prefab("Cabinet", go =>
			{
				go.AddComponent<SpriteRenderer>();
				Art.Object("Face", go.transform);
				Art.Fill(go.AddComponent<ArcadeObject>());
			});
			manager.resultsScreen = Art.Prefab("HighScoreScreen", go =>
			{
				go.AddComponent<SpriteRenderer>();
				Art.Fill(go.AddComponent<ArcadeHighScoreScreen>());
				GameObject close = DollarStore.Button("Close", go.transform, CloseResults, 3);
				// The Close button destroys the whole high-score screen object (go), not just the
				// button itself.
				close.AddComponent<DestroyObjectOnClick>().target = go;
			});
			manager.buttons = new GameObject("Buttons");
			// Play gets an empty setup, so it keeps ArcadeButton's default flags. Each other
			// button sets exactly one of unlock, leave or scroll.
			Button(manager, "Play", Play, b => { });
			Button(manager, "Unlock", Unlock, b => { b.unlock = true; b.unlockSound = Art.Clip("UnlockSound"); });
			Button(manager, "Leave", Leave, b => { b.leave = true; b.transition = Art.Prefab("Transition", go => go.AddComponent<SpriteRenderer>()); });
			Button(manager, "Left", Left, b => b.scroll = -1);
			Button(manager, "Right", Right, b => b.scroll = 1);
			// The host's talk button has a null parent, so it sits at the top level outside
			// manager.buttons.
			TalkButton talk = DollarStore.Button("Host", null, Talk, 4).AddComponent<TalkButton>();
			talk.talkSounds = Art.Clips("HostTalk", 2, 1.5f);
			GameObject coins = Art.Object("Coins", null, 6, 14);
			coins.AddComponent<TextMesh>();
			Art.Fill(coins.AddComponent<CurrencyCount>());
			Art.Object("Timer", null, 0, 10).AddComponent<TextMesh>().gameObject.AddComponent<ArcadeTimer>();
			manager.helloSounds = Art.Clips("Hello", 2, 1.5f);
			manager.goodbyeSounds = Art.Clips("Goodbye", 2, 1.5f);
			Art.Fill(manager, 2);
			// These are cleared after Art.Fill, so whatever Fill did, the manager starts with no
			// game, results or notification referenced.
			manager.currentGame = manager.currentResults = manager.currentNotification = null;
		}

		static void Button(ArcadeManager manager, string name, Vector3 position, System.Action<ArcadeButton> setup)
		{
			// This needs manager.buttons to exist already, so Build creates that object before the
			// first Button call. The manager link and the Text child are set before setup runs, so
			// setup can see or override them.
			GameObject go = DollarStore.Button(name, manager.buttons.transform, position, 3);
			ArcadeButton button = go.AddComponent<ArcadeButton>();
			button.manager = manager;
			button.text = Art.Object("Text", go.transform).AddComponent<TextMesh>();
			setup(button);
		}
	}
}
