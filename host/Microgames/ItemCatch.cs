// ItemCatch's crate sits low on the floor; each vase bursts from a particle system and none falls yet.
using UnityEngine;

namespace Host.Microgames
{
	public static class ItemCatch
	{
		public static GameObject Build()
		{
			GameObject prefab = MicrogamePrefabs.Generic("ItemCatch", go =>
			{
				global::ItemCatch game = go.GetComponent<global::ItemCatch>();
				game.crate = Art.Object("Crate", go.transform, 0, -3);
				game.fallingObject = Art.Object("Vase", go.transform, 0, 30);
				game.fallingObject.AddComponent<ParticleSystem>();
			});
			global::ItemCatch script = prefab.GetComponent<global::ItemCatch>();
			script.objectsOnScreen = new GameObject[0];
			script.objectsOnScreenTarget = new bool[0];
			return prefab;
		}
	}
}
