// The world map: one button a world of Master's (ChangeMapState, CheckAvailability and its sign) on the map, with
// its day, night, normal and evil scenery; the edge arrows, the options menu button, and the playbill of the chosen
// world (go, hard mode, high scores, the Packing Peanut / Finale toggle, close).
using UnityEngine;

namespace Host.Scenes
{
	public static class WorldSelect
	{
		public const string Name = "WorldSelect";

		/// <summary>The distance between two worlds on the map; the first one stands at -105.</summary>
		public const float Spacing = 24.6f;

		/// <summary>Where the HUD's and the shown playbill's buttons stand.</summary>
		public static readonly Vector2 MenuButton = new Vector2(6, 13), Go = new Vector2(0, -7), HardMode = new Vector2(-5, -11),
			HighScores = new Vector2(5, -11), PeanutFinale = new Vector2(0, 7), Close = new Vector2(6, 11);

		public static void Build()
		{
			GameObject manager = new GameObject("WorldMap");
			WorldMapManager map = manager.AddComponent<WorldMapManager>();
			map.music = Art.Clip("MapMusic", 60);
			map.map = new GameObject("Map").transform;
			map.map.parent = manager.transform;
			map.map.gameObject.AddComponent<TimeManager>();
			Art.Object("Sky", map.map, 55, 0, 10).AddComponent<DoNotIncludeInTODEffect>();
			for (int i = 0; i < Worlds.Map.Length; i++) World(map.map, Worlds.Map[i].name, Worlds.Map[i].kind, -105 + Spacing * i);

			GameObject arrows = new GameObject("Arrows");
			foreach (string arrow in new[] { "LeftHorizontal", "RightHorizontal", "LeftVertical", "RightVertical" })
				Art.Object(arrow, arrows.transform, arrow.StartsWith("Left") ? -8 : 8, arrow.EndsWith("Vertical") ? -10 : 0, -1);
			arrows.AddComponent<MoveIcons>().worldMapObject = map.map;

			ChangeMapState menu = MapButton("Menu", null, MenuButton, MapStatus.Menu);
			menu.menu = Menu(true);

			map.playbill = new GameObject("Playbill").transform;
			map.playbill.parent = manager.transform;
			map.playbillHidden = -40;
			map.playbill.localPosition = new Vector3(0, map.playbillHidden, -2);
			map.worldName = Art.Object("WorldName", map.playbill, 0, 11).AddComponent<TextMesh>();
			GoToWorld go = Button("Go", map.playbill, Go).AddComponent<GoToWorld>();
			go.transition = Transition();
			Art.Fill(go);
			ChangeMapState highScores = MapButton("HighScores", map.playbill, HighScores, MapStatus.HighScore);
			highScores.highScoreObject = HighScoreScreen();
			map.hardMode = Button("HardMode", map.playbill, HardMode).AddComponent<HardModeToggle>();
			map.hardMode.highScoreButton = highScores.gameObject;
			Art.Fill(map.hardMode);
			Art.Object("Hard", map.hardMode.transform).AddComponent<HardModeActive>();
			PeanutFinaleToggle toggle = Button("PeanutFinale", map.playbill, PeanutFinale).AddComponent<PeanutFinaleToggle>();
			Art.Fill(toggle);
			MapButton("Close", map.playbill, Close, MapStatus.Clear);
		}

		/// <summary>A world's button with its sign (turning only while the world is open) and its scenery.</summary>
		static void World(Transform map, string name, global::WorldSelect kind, float x)
		{
			GameObject world = Button(name, map, new Vector2(x, 0));
			world.transform.localScale = new Vector3(8, 8, 1);
			ChangeMapState state = world.AddComponent<ChangeMapState>();
			state.newState = MapStatus.Confirmation;
			state.worldNameVar = name;
			state.thisWorld = kind;
			state.thisWorldDisplay = Art.Sprites(name + "Display", 2);
			state.distance = 5;
			state.warningText = "This world is locked! Keep playing to open it.";
			state.button = Art.Object(name + "Button", world.transform, 0, 0, -0.1f).GetComponent<SpriteRenderer>();
			state.buttonIcon = Art.Object(name + "ButtonIcon", world.transform, 0, 0, -0.2f).GetComponent<SpriteRenderer>();
			state.playbillSlide = Art.Clip("PlaybillSlide");
			GameObject sign = Art.Object(name + "Sign", world.transform, 0, 0.6f, -0.1f);
			if (kind == global::WorldSelect.Arcade) Art.Fill(sign.AddComponent<ArcadeSign>());
			else
			{
				RevealR reveal = sign.AddComponent<RevealR>();
				reveal.sprites = Art.Sprites(name + "Sign", 3);
				reveal.waitTime = 0.5f;
			}
			world.AddComponent<CheckAvailability>().dependantObjects = new[] { sign };

			Art.Object(name + "Lights", world.transform, 0, -0.3f, -0.1f).AddComponent<NightTimeOnly>().worldVar = name;
			Art.Object(name + "Glow", world.transform, 0, 0.3f, -0.1f).AddComponent<NightTimeGlow>();
			Art.Object(name + "Normal", map, x, 0, 1).AddComponent<NormalOrEvil>().normal = true;
			GameObject evil = Art.Object(name + "Evil", map, x, 0, 1);
			evil.AddComponent<NormalOrEvil>();
			evil.AddComponent<ParticleSystem>();
			Art.Fill(Art.Object(name + "Tree", map, x + 8, -6, 1).AddComponent<ReplaceIfEvil>());
			if (kind == global::WorldSelect.UnlockWheel)
			{
				Spinning wheel = Art.Object("Wheel", world.transform, 0, 0, -0.2f).AddComponent<Spinning>();
				wheel.waitTime = 0.2f;
				wheel.sprites = Art.Sprites("Wheel", 4);
				Art.Fill(wheel);
			}
		}

		/// <summary>A button (ButtonSquare) that the map's drags do not click.</summary>
		static GameObject Button(string name, Transform parent, Vector2 at)
		{
			GameObject go = Art.Object(name, parent, at.x, at.y, -1);
			go.transform.localScale = new Vector3(3, 3, 1);
			go.AddComponent<ButtonSquare>();
			return go;
		}

		/// <summary>A button of the map that changes its state (not a world's).</summary>
		static ChangeMapState MapButton(string name, Transform parent, Vector2 at, MapStatus state)
		{
			ChangeMapState button = Button(name, parent, at).AddComponent<ChangeMapState>();
			button.newState = state;
			button.worldNameVar = "";
			button.thisWorldDisplay = new Sprite[0];
			return button;
		}

		/// <summary>The options menu (WorldMenuManager): its buttons come from a WorldMenuButton prefab; on the map
		/// it also holds the unlock-saving button.</summary>
		public static GameObject Menu(bool prefab)
		{
			System.Action<GameObject> setup = go =>
			{
				WorldMenuManager menu = go.AddComponent<WorldMenuManager>();
				menu.transitionToTitle = Art.Clip("TransitionToTitle");
				menu.transition = Transition();
				menu.exitColor = Color.red;
				menu.normalColor = Color.white;
				menu.localSpeaker = go.AddComponent<AudioSource>();
				menu.buttonPrefab = Art.Prefab("MenuButton", b =>
				{
					b.transform.localScale = new Vector3(5.625f, 5.625f, 5.625f);
					b.AddComponent<SpriteRenderer>();
					b.AddComponent<ButtonSquare>().boundMultiplier = 0.4f;
					WorldMenuButton button = b.AddComponent<WorldMenuButton>();
					button.sprite = new[] { Art.Object("Label", b.transform) };
					Art.Fill(button);
				});
				Art.Fill(menu);
				if (!prefab) return;
				GameObject unlock = Art.Object("UnlockSaving", go.transform, 0, -12, -0.1f);
				unlock.transform.localScale = new Vector3(3, 3, 1);
				unlock.AddComponent<ButtonSquare>();
				UnlockSavingButton saving = unlock.AddComponent<UnlockSavingButton>();
				saving.menuManager = menu;
				saving.unlockPrefab = Art.Prefab("UnlockSaveNote", n => { n.AddComponent<SpriteRenderer>(); n.AddComponent<UnlockSaveNote>(); });
				Art.Object("Badge", unlock.transform, 0.4f, 0.4f, -0.1f);
				unlock.AddComponent<Venmo>().sprite = unlock.transform.Find("Badge").GetComponent<SpriteRenderer>();
			};
			if (prefab) return Art.Prefab("WorldMenu", setup);
			GameObject scene = new GameObject("WorldMenu");
			setup(scene);
			return scene;
		}

		/// <summary>The transition: stripes in the world's colours and, on the way into a world, its name.</summary>
		public static GameObject Transition()
		{
			return Art.Prefab("Transition", go =>
			{
				RevealU reveal = go.AddComponent<RevealU>();
				reveal.movingObjects = new[] { Art.Object("Stripe0", go.transform, 30), Art.Object("Stripe1", go.transform, 40) };
				reveal.title = new[] { Art.Object("Title", go.transform, 30, 0, -0.1f) };
				reveal.title[0].AddComponent<TextMesh>();
			});
		}

		/// <summary>The chosen world's high scores: its name, and "not connected" until the sign-in works.</summary>
		static GameObject HighScoreScreen()
		{
			return Art.Prefab("HighScores", go =>
			{
				go.AddComponent<SpriteRenderer>();
				LevelHighScoreScreen screen = go.AddComponent<LevelHighScoreScreen>();
				Art.Fill(screen);
				screen.notConnected.text = "not connected";
				screen.notConnected.color = new Color(1, 1, 1, 0);
			});
		}
	}
}
