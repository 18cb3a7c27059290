// The microgame prefabs, built with blank placeholders for their art. A microgame that needs more than
// Art.Fill gives it has a class of its own in host/Microgames named after its script, with
// `public static GameObject Build()` (and, if it wants, `public static void Setup(GameObject prefab)`).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	using Type = System.Type; // not the game's enum Type (SpriteChoice)

	public static class MicrogamePrefabs
	{
		/// <summary>The script class of a microgame by its name (the class's or its file's).</summary>
		public static Type Script(string name)
		{
			return typeof(Master).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t))
				?? throw new ArgumentException("no microgame script named " + name);
		}

		/// <summary>The prefab of a microgame: its own builder in host/Microgames if it has one, else the generic one.</summary>
		public static GameObject Prefab(string name)
		{
			Type own = typeof(MicrogamePrefabs).Assembly.GetType("Host.Microgames." + name);
			MethodInfo build = own == null ? null : own.GetMethod("Build", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
			if (build != null) return (GameObject)build.Invoke(null, null);
			MethodInfo setup = own == null ? null : own.GetMethod("Setup", BindingFlags.Public | BindingFlags.Static);
			return Generic(name, go => { if (setup != null) setup.Invoke(null, new object[] { go }); });
		}

		/// <summary>A prefab with the microgame's script and its MicroGameManager, each empty field given a placeholder.</summary>
		public static GameObject Generic(string name, Action<GameObject> setup = null)
		{
			Type script = Script(name);
			return Art.Prefab(name, go =>
			{
				go.AddComponent<SpriteRenderer>();
				MicroGameManager manager = go.AddComponent<MicroGameManager>();
				manager.instruction = name + "!";
				manager.controls = Art.Sprite("Tap");
				manager.notifies = new GameObject[0];
				Component game = go.AddComponent(script);
				if (setup != null) setup(go);
				Art.Fill(game);
			});
		}
	}
}
