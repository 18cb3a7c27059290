// DoomShoot: five frames for each demon's five steps down its lane, and the player.
using UnityEngine;

namespace Host.Microgames
{
	public static class DoomShoot
	{
		public static GameObject Build() { return Hidden.Prefab("DoomShoot", Setup); }

		static void Setup(GameObject prefab)
		{
			global::DoomShoot game = prefab.GetComponent<global::DoomShoot>();
			game.normalEnemySprites = Art.Sprites("Demon", 5);
			game.hardEnemySprites = Art.Sprites("HardDemon", 5);
			game.playerPrefab = Prefabs.Player();
		}
	}
}
