// TentacleSwing: eight frames of a tentacle's swing, and the player.
using UnityEngine;

namespace Host.Microgames
{
	public static class TentacleSwing
	{
		public static void Setup(GameObject prefab)
		{
			global::TentacleSwing game = prefab.GetComponent<global::TentacleSwing>();
			game.chainSprites = Art.Sprites("Tentacle", 8);
			game.playerPrefab = Prefabs.Player();
		}
	}
}
