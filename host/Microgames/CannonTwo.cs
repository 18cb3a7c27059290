// CannonTwo: three lanes, each with a cannon over its left, middle and right spot and a character in the
// middle; a shot lands as it leaves the cannon (its peanut is spawned at the characters' height).
using UnityEngine;

namespace Host.Microgames
{
	public static class CannonTwo
	{
		public static void Setup(GameObject prefab)
		{
			global::CannonTwo game = prefab.GetComponent<global::CannonTwo>();
			game.leftLimit = new[] { -8.2f, -2f, 4.6f };
			game.center = new[] { -6.4f, 0f, 6.4f };
			game.rightLimit = new[] { -4.6f, 2f, 8.2f };
			game.cannon1 = new GameObject[3];
			game.cannon2 = new GameObject[3];
			game.cannon3 = new GameObject[3];
			game.characters = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				game.cannon1[i] = Art.Object("Cannon1_" + i, prefab.transform, game.leftLimit[i], 2);
				game.cannon2[i] = Art.Object("Cannon2_" + i, prefab.transform, game.center[i], 2);
				game.cannon3[i] = Art.Object("Cannon3_" + i, prefab.transform, game.rightLimit[i], 2);
				if (i != 1) game.characters[i] = Art.Object("Character" + i, prefab.transform, game.center[i], 0.4f);
			}
		}
	}
}
