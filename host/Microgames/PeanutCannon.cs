// PeanutCannon: three cannons over the player's three spots.
using UnityEngine;

namespace Host.Microgames
{
	public static class PeanutCannon
	{
		public static void Setup(GameObject prefab)
		{
			global::PeanutCannon game = prefab.GetComponent<global::PeanutCannon>();
			// The three cannons share height 6 and stand 5 units apart, at x = -5, 0 and 5.
			game.cannon1 = Art.Object("Cannon1", prefab.transform, -5, 6);
			game.cannon2 = Art.Object("Cannon2", prefab.transform, 0, 6);
			game.cannon3 = Art.Object("Cannon3", prefab.transform, 5, 6);
			// Shot.Prefab gives the peanut a constant velocity of (0, -30, 0), so it falls
			// straight down.
			game.peanut = Shot.Prefab("Peanut", new Vector3(0, -30, 0));
			game.playerPrefab = Prefabs.Player();
		}
	}
}
