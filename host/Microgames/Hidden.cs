// A microgame prefab whose [HideInInspector] object fields are left empty, as the editor leaves them: the
// script sets them itself, and a placeholder there (Art.Fill gives one to every empty field) would stand for one.
using System;
using System.Reflection;
using UnityEngine;

namespace Host.Microgames
{
	using Type = System.Type; // not the game's enum Type (SpriteChoice)

	public static class Hidden
	{
		public static GameObject Prefab(string name, Action<GameObject> setup = null)
		{
			GameObject prefab = MicrogamePrefabs.Generic(name, setup);
			Component game = prefab.GetComponent(MicrogamePrefabs.Script(name));
			// Without DeclaredOnly, this also includes public fields inherited from base classes.
			foreach (FieldInfo f in game.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.IsDefined(typeof(HideInInspector)) && !f.FieldType.IsValueType && f.FieldType != typeof(string))
				{
					Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					// Array fields become null as a whole, not empty arrays.
					if (typeof(UnityEngine.Object).IsAssignableFrom(e)) f.SetValue(game, null);
				}
			return prefab;
		}
	}
}
