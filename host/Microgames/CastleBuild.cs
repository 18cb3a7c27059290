// CastleBuild: the shuttle runs along the top, the four outlines stand in steps below it.
using UnityEngine;

namespace Host.Microgames
{
	public static class CastleBuild
	{
		public static void Setup(GameObject prefab)
		{
			global::CastleBuild game = prefab.GetComponent<global::CastleBuild>();
			game.shuttle = Art.Object("Shuttle", prefab.transform, 0, 6);
			game.castleLocations = new SpriteRenderer[4];
			for (int i = 0; i < 4; i++) game.castleLocations[i] = Art.Object("Location" + i, prefab.transform, -4.5f + i * 3, -4 + i).GetComponent<SpriteRenderer>();
		}
	}
}
