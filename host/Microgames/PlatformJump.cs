// PlatformJump builds its level from prefabs: markers, ground, bricks, clouds, bad guys, and the player.
using UnityEngine;

namespace Host.Microgames
{
	public static class PlatformJump
	{
		public static void Setup(GameObject prefab)
		{
			global::PlatformJump game = prefab.GetComponent<global::PlatformJump>();
			game.markerPrefab = Art.Prefab("Marker", go => go.AddComponent<SpriteRenderer>());
			game.groundPrefab = Art.Prefab("Ground", go => go.AddComponent<SpriteRenderer>());
			game.brickPrefab = Art.Prefab("Brick", go => go.AddComponent<SpriteRenderer>());
			game.cloudPrefab = Art.Prefab("Cloud", go => go.AddComponent<SpriteRenderer>());
			game.badGuyPrefab = Art.Prefab("BadGuy", go => go.AddComponent<SpriteRenderer>());
			game.playerPrefab = Prefabs.Player();
		}
	}
}
