// DodgeFire's six lanes, each with its highlight and its fireball waiting off the left edge.
using UnityEngine;

namespace Host.Microgames
{
	public static class DodgeFire
	{
		public static void Setup(GameObject prefab)
		{
			global::DodgeFire game = prefab.GetComponent<global::DodgeFire>();
			game.player = Art.Object("Player", prefab.transform);
			game.fireballs = new GameObject[6];
			game.highlights = new SpriteRenderer[6];
			for (int i = 0; i < 6; i++)
			{
				game.fireballs[i] = Art.Object("Fireball" + i, prefab.transform, -18.3f, -7.5f + 3 * i);
				game.highlights[i] = Art.Object("Highlight" + i, prefab.transform, 0, -7.5f + 3 * i).GetComponent<SpriteRenderer>();
			}
		}
	}
}
