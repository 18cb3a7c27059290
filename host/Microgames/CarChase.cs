// CarChase: the player's car low in the middle lane, and the explosion (its component under the name CarChase uses).
using System;
using UnityEngine;

namespace Host.Microgames
{
	using Type = System.Type; // not the game's enum Type (SpriteChoice)

	public static class CarChase
	{
		public static void Setup(GameObject prefab) { Road(prefab, typeof(delet)); }

		/// <summary>The player and the explosion of a car chase script (CarChase or mx).</summary>
		public static void Road(GameObject prefab, Type explosion)
		{
			// The script is looked up by the prefab's name. Its fields are set by reflection
			// because CarChase and mx are different types that share these field names.
			Component game = prefab.GetComponent(MicrogamePrefabs.Script(prefab.name));
			game.GetType().GetField("player").SetValue(game, Art.Object("Player", prefab.transform, 0, -6));
			game.GetType().GetField("explosionPrefab").SetValue(game, Art.Prefab("Explosion", go =>
			{
				// The type passed in must derive from ExplosionManager, or the cast below throws.
				go.AddComponent<SpriteRenderer>();
				((ExplosionManager)go.AddComponent(explosion)).frames = Art.Sprites("Explosion", 4);
			}));
		}
	}
}
