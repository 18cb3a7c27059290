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

		/// <summary>Starts the game from a scene. A scene other than the first and the game's test scene comes after
		/// GameStart, whose camera (Master, Finger, AudioManager) every later scene uses.</summary>
		public static void Start(string scene)
		{
			RegisterAll();
			if (scene != "GameStart" && scene != "MicroTester")
				Engine.LoadLevel("GameStart");
			Engine.LoadLevel(scene);
		}
	}
}
