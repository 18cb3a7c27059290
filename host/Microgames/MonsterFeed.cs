// MonsterFeed: the peanut emitter that each tap feeds from.
using UnityEngine;

namespace Host.Microgames
{
	public static class MonsterFeed
	{
		public static void Setup(GameObject prefab)
		{
			global::MonsterFeed game = prefab.GetComponent<global::MonsterFeed>();
			game.peanutEmitter = Art.Object("PeanutEmitter", prefab.transform, 0, 5);
			game.peanutEmitter.AddComponent<ParticleSystem>();
		}
	}
}
