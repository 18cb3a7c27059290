// SharkAvoid: no sharks until the game makes them, and the player.
using UnityEngine;

namespace Host.Microgames
{
	public static class SharkAvoid
	{
		public static GameObject Build()
		{
			GameObject prefab = MicrogamePrefabs.Generic("SharkAvoid", go => go.GetComponent<global::SharkAvoid>().playerPrefab = Prefabs.Player());
			prefab.GetComponent<global::SharkAvoid>().sharks = new GameObject[0];
			return prefab;
		}
	}
}
