// VolcanoEscape instantiates the player and the boulders from prefabs.
using UnityEngine;

namespace Host.Microgames
{
	public static class VolcanoEscape
	{
		public static void Setup(GameObject prefab)
		{
			global::VolcanoEscape game = prefab.GetComponent<global::VolcanoEscape>();
			game.playerPrefab = Prefabs.Player();
			game.boulderPrefab = Art.Prefab("Boulder", go => go.AddComponent<SpriteRenderer>());
		}
	}
}
