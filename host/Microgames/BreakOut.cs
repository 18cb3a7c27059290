// BreakOut: three rows of eight bricks at the top and the paddle at the bottom.
using UnityEngine;

namespace Host.Microgames
{
	public static class BreakOut
	{
		public static void Setup(GameObject prefab)
		{
			global::BreakOut game = prefab.GetComponent<global::BreakOut>();
			game.bricks = new SpriteRenderer[24];
			for (int i = 0; i < 24; i++) game.bricks[i] = Art.Object("Brick" + i, prefab.transform, -7.75f + 3.1f * (i % 6), 4 + 1.3f * (i / 6)).GetComponent<SpriteRenderer>();
			game.paddle = Art.Object("Paddle", prefab.transform, 0, -7);
		}
	}
}
