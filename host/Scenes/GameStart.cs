// The first scene: the main camera with Master (its settings, worlds, arcade games and prefabs), Finger and AudioManager.
using UnityEngine;

namespace Host.Scenes
{
	public static class GameStart
	{
		public const string Name = "GameStart";

		/// <summary>Master's settings as the scene holds them; tests may change them before the scene is built.</summary>
		public static Options Settings()
		{
			return new Options
			{
				secretCodeToCheck = 1234567,
				demoTime = 3,
				resetTime = 60,
				customizationPieces = Wardrobe.Pieces(),
				economy = new Economy { minimumUnlockCost = 50, maximumUnlockCost = 150 },
			};
		}

		/// <summary>Settings a test gives the next GameStart instead of the scene's own.</summary>
		public static Options SettingsOverride;

		public static void Build()
		{
			GameObject camera = MainCamera("Main Camera");
			Master master = camera.AddComponent<Master>();
			master.varNames = new[] { "FirstOpeningPlayed", "RegularOpeningPlayed", "BeatEndPlayed", "End1Played", "End2Played", "End3Played", "End4Played" };
			master.settings = SettingsOverride ?? Settings();
			master.worlds = Worlds.All();
			master.arcadeGames = ArcadeGames.All();
			master.notification = Prefabs.Notification();
			master.unlockSaveNote = Prefabs.UnlockSaveNote();
			camera.AddComponent<Finger>();
			camera.AddComponent<AudioManager>();
		}

		/// <summary>The main camera (tagged MainCamera, orthographic) with its fade sprite.</summary>
		public static GameObject MainCamera(string name)
		{
			GameObject camera = new GameObject(name);
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 0, -10);
			Camera c = camera.AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = 16;
			GameObject fade = Art.Object("Fade", camera.transform, 0, 0, 1);
			fade.GetComponent<SpriteRenderer>().material.color = new Color(0, 0, 0, 0);
			return camera;
		}
	}
}
