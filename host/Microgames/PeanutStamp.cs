// PeanutStamp: the stamper up over the belt, and the foam and shard bursts.
using UnityEngine;

namespace Host.Microgames
{
	public static class PeanutStamp
	{
		public static void Setup(GameObject prefab)
		{
			global::PeanutStamp game = prefab.GetComponent<global::PeanutStamp>();
			game.stamper = Art.Object("Stamper", prefab.transform, 0, 5.25f);
			game.peanuts = Art.Object("Peanuts", prefab.transform, 0, 1);
			game.peanuts.AddComponent<ParticleSystem>();
			game.shards = Art.Object("Shards", prefab.transform, 0, 1);
			game.shards.AddComponent<ParticleSystem>();
		}
	}
}
