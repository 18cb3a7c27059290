// The host's part: the scenes that a Unity build holds as data, built here in code. Each scene is a static
// class in host/Scenes with `public const string Name` and `public static void Build()`.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	using Type = System.Type; // not the game's enum Type (SpriteChoice)

	public static class Boot
	{
		/// <summary>Registers every scene's builder with the engine.</summary>
		public static void RegisterAll()
		{
			foreach (Type t in typeof(Boot).Assembly.GetTypes())
			{
				FieldInfo name = t.GetField("Name", BindingFlags.Public | BindingFlags.Static);
				MethodInfo build = t.GetMethod("Build", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
				if (t.Namespace == "Host.Scenes" && name != null && build != null)
					Engine.RegisterScene((string)name.GetValue(null), (Action)Delegate.CreateDelegate(typeof(Action), build));
			}
		}

		/// <summary>The map's world that each world scene belongs to (as GoToWorld loads them).</summary>
		static readonly (string scene, WorldSelect world)[] worldScenes =
		{
			("Theater", WorldSelect.Theater), ("TheShow", WorldSelect.Theater), ("DollarStore", WorldSelect.DollarStore),
			("Arcade", WorldSelect.Arcade), ("UnlockWheel", WorldSelect.UnlockWheel), ("VRMachine", WorldSelect.Remix),
		};

		/// <summary>Starts the game from a scene. A scene other than the first and the game's test scene comes after
		/// GameStart, whose camera (Master, Finger, AudioManager) every later scene uses; a world's scene makes that
		/// world Master's current one, as the map's Go does.</summary>
		public static void Start(string scene)
		{
			RegisterAll();
			if (scene != "GameStart" && scene != "MicroTester")
				Engine.LoadLevel("GameStart");
			foreach (var w in worldScenes)
				if (w.scene == scene)
					Master.currentWorld = Array.Find(Camera.main.GetComponent<Master>().worlds, world => world.basic.world == w.world);
			Engine.LoadLevel(scene);
		}
	}
}
