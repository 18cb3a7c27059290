// The prefabs that a world run (MicroGameLauncher) and MicroTester show around each microgame: instruction,
// controls, covers, the world's UI, the success, the lost heart, the speed-up notice, the results, the
// pause menu and the transition.
using UnityEngine;

namespace Host
{
	public static class RunPrefabs
	{
		public static GameObject Instructions()
		{
			return Art.Prefab("Instructions", go =>
			{
				go.AddComponent<ObjectShake>();
				Instruction instruction = go.AddComponent<Instruction>();
				instruction.children = new TextMesh[7];
				for (int i = 0; i < 7; i++) instruction.children[i] = Art.Object("Text" + i, go.transform).AddComponent<TextMesh>();
				instruction.drum = Art.Clip("Drum");
			});
		}

		public static GameObject Controls()
		{
			return Art.Prefab("Controls", go =>
			{
				go.AddComponent<SpriteRenderer>();
				Art.Fill(go.AddComponent<global::Controls>());
			});
		}

		/// <summary>A cover: one half of the doors over the microgame square, sliding off sideways when a game starts.</summary>
		public static void Cover(GameObject go, int side, bool finale = false)
		{
			float x = side < 0 ? -4.5f : 4.5f;
			go.transform.position = new Vector3(x, 0, -1);
			go.AddComponent<SpriteRenderer>();
			GameCover cover = go.AddComponent<GameCover>();
			cover.origin = go.transform.position;
			cover.destination = new Vector3(x * 7, 0, -1);
			Art.Fill(cover);
			if (finale) Art.Fill(go.AddComponent<FinaleCover>()).spriteThing = side < 0;
		}

		public static GameObject[] Covers(string world)
		{
			return new[] { Art.Prefab(world + "CoverLeft", go => Cover(go, -1, world == "Finale")), Art.Prefab(world + "CoverRight", go => Cover(go, 1, world == "Finale")) };
		}

		/// <summary>The world's UI (tagged WorldUI): pause button, lives, game number, speed, success sign, timers,
		/// background, the cover hidden when games start, and the world's own pieces.</summary>
		public static GameObject UI(string world)
		{
			return Art.Prefab(world + "UI", go =>
			{
				go.tag = "WorldUI";
				GameObject pause = Art.Object("Pause", go.transform, 12.5f, -7.3f, -2);
				pause.AddComponent<UIPause>();
				Art.Fill(pause.AddComponent<UIPauseNotifier>());
				iPadOriPhonePosition place = pause.AddComponent<iPadOriPhonePosition>();
				place.location169 = place.location43 = place.location32 = place.location85 = place.location53 = new Vector3(12.5f, -7.3f, -2);
				Art.Object("Lives", go.transform, -12.5f, 7.3f, -2).AddComponent<LifeSpriteChanger>().sprite = Art.Sprites("Lives", 4);
				Text("GameNumber", go.transform, -12.5f, -7.3f).AddComponent<GameNumberChanger>();
				Art.Fill(Art.Object("Speed", go.transform, 12.5f, 7.3f, -2).AddComponent<SpeedSpriteChanger>(), 8);
				Text("SpeedNumber", go.transform, 12.5f, 7.3f).AddComponent<SpeedObject>();
				Art.Fill(Art.Object("SuccessNotification", go.transform, 0, 12, -2).AddComponent<SuccessNotificationSpriteChanger>());
				foreach (string timer in new[] { "Vertical", "Horizontal" })
					Art.Fill(Art.Object(timer, go.transform, 0, -12, -2).AddComponent<UITimer>(), 10);
				Art.Object("Background", go.transform, 0, 0, 10).AddComponent<DarknessChange>();
				Art.Object("Cover", go.transform).AddComponent<RemoveDuringGameplay>().showLocation = new Vector3(0, 0, -1.5f);
				Art.Object("Frame", go.transform).AddComponent<PortraitOrLandscapeSprite>();
				Art.Object("FrameVertical", go.transform).AddComponent<PortraitOrLandscapeSprite>().vertical = true;
				Art.Object("BeatenStar", go.transform, -12.5f, 0, -2).AddComponent<CheckForVar>().checkFor = world + "Beaten";
				if (world == "Finale")
				{
					Art.Fill(go.AddComponent<FinaleBackgrounds>(), 3).speed = 1;
					Art.Object("Front", go.transform, 0, 0, -1.5f).AddComponent<DeleteFrontOfFinale>();
				}
				if (world == "VRTraining") Art.Fill(go.AddComponent<DaveAndRamiManager>(), 2);
			});
		}

		static GameObject Text(string name, Transform parent, float x, float y)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<TextMesh>();
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, -2);
			return go;
		}

		/// <summary>The world's success: a character runs across with a burst of coins.</summary>
		public static GameObject Success(string world)
		{
			return Art.Prefab(world + "Success", go => Art.Fill(go.AddComponent<SuccessNotifier>()));
		}

		/// <summary>The heart that breaks when a life is lost.</summary>
		public static GameObject Heart()
		{
			return Art.Prefab("Heart", go => { go.AddComponent<SpriteRenderer>(); go.AddComponent<HeartNotifier>().heartSprites = Art.Sprites("Heart", 10); });
		}

		/// <summary>The "Speed Up!" notice: stripes in the world's colours and a title that slides through.</summary>
		public static GameObject Notification()
		{
			return Art.Prefab("SpeedUp", go =>
			{
				Notification n = go.AddComponent<global::Notification>();
				n.movingObjects = new[] { Art.Object("Stripe0", go.transform, 20, 2), Art.Object("Stripe1", go.transform, 20, -2) };
				n.title = new[] { Art.Object("Title", go.transform, 30, 0, -1), Art.Object("Shadow", go.transform, 30, 0, -0.9f) };
				foreach (GameObject t in n.title) t.AddComponent<TextMesh>();
			});
		}

		/// <summary>The transition out of a scene: stripes in the world's colours, the world's name on the map.</summary>
		public static GameObject Transition()
		{
			return Art.Prefab("Transition", go =>
			{
				RevealU r = go.AddComponent<RevealU>();
				r.movingObjects = new[] { Art.Object("Stripe0", go.transform, 40, 5), Art.Object("Stripe1", go.transform, 40, -5) };
				r.title = new[] { Art.Object("Title", go.transform, 30, 0, -1) };
				r.title[0].AddComponent<TextMesh>();
			});
		}

		/// <summary>The results: ResultsScreen on the root and on its two buttons, "Replay" and "Map".</summary>
		public static GameObject Results()
		{
			return Art.Prefab("Results", go =>
			{
				go.transform.position = new Vector3(0, 0, -4);
				go.AddComponent<SpriteRenderer>();
				go.AddComponent<ResultsScreen>();
				ResultsButton(go, "Replay", -4, true);
				ResultsButton(go, "Map", 4, false);
			});
		}

		static void ResultsButton(GameObject results, string name, float x, bool replay)
		{
			GameObject button = Art.Object(name, results.transform, x, -6, -0.1f);
			button.transform.localScale = new Vector3(6, 3, 1);
			Art.Fill(button.AddComponent<ButtonSquare>());
			button.AddComponent<ResultsScreen>().replay = replay;
		}

		/// <summary>The pause menu (WorldMenuManager) with its buttons (WorldMenuButton on ButtonRectangle, which
		/// works while the game is frozen).</summary>
		public static GameObject Menu()
		{
			GameObject button = Art.Prefab("MenuButton", go =>
			{
				go.AddComponent<SpriteRenderer>();
				Art.Fill(go.AddComponent<ButtonRectangle>());
				WorldMenuButton b = go.AddComponent<WorldMenuButton>();
				b.sprite = new[] { Art.Object("Icon", go.transform, 0, 0, -0.1f) };
				Art.Fill(b);
			});
			GameObject transition = Transition();
			return Art.Prefab("Menu", go =>
			{
				WorldMenuManager menu = go.AddComponent<WorldMenuManager>();
				menu.buttonPrefab = button;
				menu.transition = transition;
				menu.exitColor = new Color(1, 0.4f, 0.4f);
				menu.normalColor = Color.white;
				menu.countdown = Text("Countdown", go.transform, 0, 0).GetComponent<TextMesh>();
				menu.notify = Text("Notify", go.transform, 0, 8).GetComponent<TextMesh>();
				Art.Fill(menu);
			});
		}
	}
}
