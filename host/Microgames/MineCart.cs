// MineCart's rock and gate prefabs, and the gate's three sprites (shut, opening, open).
using UnityEngine;

namespace Host.Microgames
{
	public static class MineCart
	{
		public static void Setup(GameObject prefab)
		{
			global::MineCart game = prefab.GetComponent<global::MineCart>();
			game.rockPrefab = Art.Prefab("Rock", go => go.AddComponent<SpriteRenderer>());
			game.doorPrefab = Art.Prefab("Gate", go => go.AddComponent<SpriteRenderer>());
			game.gateSprites = Art.Sprites("Gate", 3);
		}
	}
}
