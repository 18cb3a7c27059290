// BloodStream: the player, and viruses that trail particles through seven growing frames.
using UnityEngine;

namespace Host.Microgames
{
	public static class BloodStream
	{
		public static void Setup(GameObject prefab)
		{
			global::BloodStream game = prefab.GetComponent<global::BloodStream>();
			game.playerPrefab = Prefabs.Player();
			game.virusPrefab = Art.Prefab("Virus", go => Art.Object("Trail", go.transform).AddComponent<ParticleSystem>());
			game.virusSprites = Art.Sprites("Virus", 7);
		}
	}
}
