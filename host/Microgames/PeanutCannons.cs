// PeanutCannons: three players in three lanes, each lane with its three spots and a cannon over each spot.
using UnityEngine;

namespace Host.Microgames
{
	public static class PeanutCannons
	{
		public static void Setup(GameObject prefab)
		{
			global::PeanutCannons game = prefab.GetComponent<global::PeanutCannons>();
			// Index k is lane k, and its left, centre and right spots are leftLimit[k], center[k]
			// and rightLimit[k]; lane 0, for example, is -8.44, -6.44 and -4.44.
			game.leftLimit = new[] { -8.44f, -2, 4.44f };
			game.center = new[] { -6.44f, 0, 6.44f };
			game.rightLimit = new[] { -4.44f, 2, 8.44f };
			// The side characters stand at their lanes' centres, and the middle entry is null.
			game.characters = new[] { Art.Object("Left", prefab.transform, -6.44f, 0.4f), null, Art.Object("Right", prefab.transform, 6.44f, 0.4f) };
			// cannon1[k] sits over lane k's left spot, cannon2[k] over its centre and cannon3[k]
			// over its right.
			game.cannon1 = Cannons("CannonLeft", prefab, game.leftLimit);
			game.cannon2 = Cannons("CannonCenter", prefab, game.center);
			game.cannon3 = Cannons("CannonRight", prefab, game.rightLimit);
			game.peanut = Shot.Prefab("Peanut", new Vector3(0, -30, 0));
			game.playerPrefab = Prefabs.Player();
		}

		/// <summary>
		/// The i-th cannon is placed at x[i] at height 6, so x needs at least three entries.
		/// </summary>
		static GameObject[] Cannons(string name, GameObject prefab, float[] x)
		{
			var cannons = new GameObject[3];
			for (int i = 0; i < 3; i++) cannons[i] = Art.Object(name + i, prefab.transform, x[i], 6);
			return cannons;
		}
	}
}
