// PeanutMine: each block of the mine crumbles into dust from its own particle system.
using UnityEngine;

namespace Host.Microgames
{
	public static class PeanutMine
	{
		public static void Setup(GameObject prefab)
		{
			global::PeanutMine game = prefab.GetComponent<global::PeanutMine>();
			game.blockPrefab = Art.Object("Block", prefab.transform, 0, 30);
			game.blockPrefab.AddComponent<ParticleSystem>().startLifetime = 0.5f;
		}
	}
}
