// TentacleGrab: four tentacles side by side, each with the mark to shoot it at.
using UnityEngine;

namespace Host.Microgames
{
	public static class TentacleGrab
	{
		public static void Setup(GameObject prefab)
		{
			global::TentacleGrab game = prefab.GetComponent<global::TentacleGrab>();
			game.tentacles = new Tentacle[4];
			for (int i = 0; i < 4; i++)
				game.tentacles[i] = new Tentacle
				{
					tentacle = Art.Object("Tentacle" + i, prefab.transform, -6 + 4 * i, 1.2f).GetComponent<SpriteRenderer>(),
					shotMark = Art.Object("ShotMark" + i, prefab.transform, -6 + 4 * i, 0).GetComponent<SpriteRenderer>(),
				};
		}
	}
}
