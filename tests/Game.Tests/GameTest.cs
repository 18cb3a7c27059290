// The base of every test: a fresh engine (objects, time, input, PlayerPrefs) and fresh game statics,
// the host's scenes registered, and helpers to feed touches (in world units) and keys and to step frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	using Type = System.Type; // not the game's enum Type (SpriteChoice)

	public abstract class GameTest
	{
		protected readonly List<string> Logs = new List<string>();
		protected readonly List<string> Errors = new List<string>();
		protected readonly List<bool> Completes = new List<bool>();
		protected readonly List<string> Loads = new List<string>();

		/// <summary>
		/// Each test starts with PlayerPrefs cleared.
		/// </summary>
		protected GameTest() { Fresh(true); }

		/// <summary>The app started again: a fresh engine and statics, PlayerPrefs kept.</summary>
		protected void Restart() { Fresh(false); }

		void Fresh(bool clearPrefs)
		{
			Engine.Reset(clearPrefs);
			ResetStatics();
			// These lists are never cleared, so after Restart, Logs and Loads hold both runs.
			Debug.Logged += (type, message) => (type == LogType.Log ? Logs : Errors).Add(message);
			Engine.SceneLoaded += name => Loads.Add(name);
			Host.CompleteLog.Completed += success => Completes.Add(success);
			// Scenes are registered again after every engine reset.
			Host.Boot.RegisterAll();
		}

		/// <summary>
		/// Taken once, when this class is first used, before any test changes a static.
		/// </summary>
		static readonly Dictionary<FieldInfo, object> initial = Snapshot(typeof(Master).Assembly, typeof(Host.Boot).Assembly);

		/// <summary>Each static field's value as its initialiser left it.</summary>
		static Dictionary<FieldInfo, object> Snapshot(params Assembly[] assemblies)
		{
			var values = new Dictionary<FieldInfo, object>();
			foreach (Assembly assembly in assemblies)
				foreach (Type t in assembly.GetTypes())
				{
					// An open generic type has no static fields whose values can be read.
					if (t.IsGenericTypeDefinition) continue;
					// The static constructor runs first, so the snapshot holds initialised values.
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					// Const fields have no storage, and readonly statics are left as their
					// initialiser made them.
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) values[f] = Copy(f.GetValue(null));
				}
			return values;
		}

		static object Copy(object value)
		{
			// Arrays and generic lists are copied both into the snapshot and back out of it, so a
			// test changing their contents cannot alter the next test's start. Other references
			// are kept as the same instance.
			if (value is System.Array a) return a.Clone();
			if (value is System.Collections.IList list && value.GetType().IsGenericType)
				return Activator.CreateInstance(value.GetType(), list);
			return value;
		}

		/// <summary>Every static field back to the value its initialiser gave it.</summary>
		static void ResetStatics()
		{
			foreach (var pair in initial) pair.Key.SetValue(null, Copy(pair.Value));
		}

		protected static void Load(string scene) { Engine.LoadLevel(scene); }

		protected static void Run(float seconds) { Engine.Run(seconds); }

		protected static bool RunUntil(Func<bool> condition, float seconds) { return Engine.RunUntil(condition, seconds); }

		/// <summary>
		/// Positions are in world units and are turned into screen points by InputScript.Screen.
		/// </summary>
		protected static void Down(int finger, float x, float y) { Engine.Touch(finger, Host.InputScript.Screen(new Vector3(x, y, 0)), TouchPhase.Began); }

		protected static void Move(int finger, float x, float y) { Engine.Touch(finger, Host.InputScript.Screen(new Vector3(x, y, 0)), TouchPhase.Moved); }

		protected static void Up(int finger, float x, float y) { Engine.Touch(finger, Host.InputScript.Screen(new Vector3(x, y, 0)), TouchPhase.Ended); }

		/// <summary>A touch down and up at a world point, over three frames.</summary>
		protected static void Tap(float x, float y, int finger = 0)
		{
			// Down and up are queued before any frame runs, and the three steps let them be
			// handled.
			Down(finger, x, y);
			Up(finger, x, y);
			Engine.Step(); Engine.Step(); Engine.Step();
		}

		/// <summary>A key pressed and released, over two frames.</summary>
		protected static void Key(string name)
		{
			Engine.Key(name, true);
			Engine.Key(name, false);
			Engine.Step(); Engine.Step();
		}

		/// <summary>
		/// Returns the first match in AllObjects order, or null when there is none.
		/// </summary>
		protected static T Find<T>() where T : Component
		{
			return Engine.AllObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		/// <summary>
		/// Only error logs that mention an exception fail the test; other errors are allowed.
		/// </summary>
		protected void NoExceptions() { Assert.DoesNotContain(Errors, e => e.Contains("Exception")); }
	}
}
