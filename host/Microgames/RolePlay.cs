// RolePlay instantiates the player from a prefab; the monster dies over five frames.
using UnityEngine;

namespace Host.Microgames
{
	public static class RolePlay
	{
		public static void Setup(GameObject prefab)
		{
			global::RolePlay game = prefab.GetComponent<global::RolePlay>();
			game.playerPrefab = Prefabs.Player();
			game.monster = Art.Object("Monster", prefab.transform, -3.37f, -1.5f).GetComponent<SpriteRenderer>();
			game.dyingMonsterSprites = Art.Sprites("Dying", 5);
		}
	}
}
