// DemonBury: three candles on each of the three boards, all on the board base that rises and sinks; the
// demon's sprites go one past the three flames and the burial.
using UnityEngine;

namespace Host.Microgames
{
	public static class DemonBury
	{
		public static void Setup(GameObject prefab)
		{
			global::DemonBury game = prefab.GetComponent<global::DemonBury>();
			game.boardBase = Art.Object("BoardBase", prefab.transform, 0, -9.5f);
			game.candles1 = Candles(game.boardBase, 1);
			game.candles2 = Candles(game.boardBase, 2);
			game.candles3 = Candles(game.boardBase, 3);
			game.demonSprites = Art.Sprites("Demon", 6);
		}

		static GameObject[] Candles(GameObject board, int number)
		{
			var candles = new GameObject[3];
			for (int i = 0; i < 3; i++) candles[i] = Art.Object("Candle" + number + "_" + i, board.transform, -3 + 3 * i, 2);
			return candles;
		}
	}
}
