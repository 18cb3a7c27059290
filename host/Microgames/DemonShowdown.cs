// DemonShowdown's tentacles, one a row across the screen (closer than their reach, so a row is safe only while
// its tentacle rests), hidden to the right; the background tentacles off to the left.
using UnityEngine;

namespace Host.Microgames
{
	public static class DemonShowdown
	{
		public static void Setup(GameObject prefab)
		{
			global::DemonShowdown game = prefab.GetComponent<global::DemonShowdown>();
			game.player = Art.Object("Player", prefab.transform);
			game.tentacles = new GameObject[10];
			for (int i = 0; i < 10; i++) game.tentacles[i] = Art.Object("Tentacle" + i, prefab.transform, 25, -8.1f + 1.8f * i);
			game.backgroundTentacles = new GameObject[3];
			for (int i = 0; i < 3; i++) game.backgroundTentacles[i] = Art.Object("BackgroundTentacle" + i, prefab.transform, -35, -6 + 6 * i);
		}
	}
}
