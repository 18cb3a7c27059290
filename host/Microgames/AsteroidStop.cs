// AsteroidStop: no asteroid is on screen at the start (the game spawns them from its prefab).
using UnityEngine;

namespace Host.Microgames
{
	public static class AsteroidStop
	{
		public static GameObject Build()
		{
			GameObject prefab = MicrogamePrefabs.Generic("AsteroidStop");
			global::AsteroidStop game = prefab.GetComponent<global::AsteroidStop>();
			Object.DestroyImmediate(game.asteroid);
			game.asteroid = null;
			return prefab;
		}
	}
}
