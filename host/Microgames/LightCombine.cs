// LightCombine: the six lenses and their headers of the hardest round.
using UnityEngine;

namespace Host.Microgames
{
	public static class LightCombine
	{
		public static void Setup(GameObject prefab)
		{
			global::LightCombine game = prefab.GetComponent<global::LightCombine>();
			// Both arrays are filled in the same loop below, so the lens and the header at index i
			// are created in the same pass.
			game.lenses = new SpriteRenderer[6];
			game.headers = new SpriteRenderer[6];
			for (int i = 0; i < 6; i++)
			{
				game.lenses[i] = Art.Object("Lens" + i, prefab.transform).GetComponent<SpriteRenderer>();
				// The headers sit in a row at height 7 with x = -5 + 2i, so they fall at -5, -3,
				// -1, 1, 3 and 5.
				game.headers[i] = Art.Object("Header" + i, prefab.transform, -5 + 2 * i, 7).GetComponent<SpriteRenderer>();
			}
		}
	}
}
