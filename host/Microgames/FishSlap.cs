// FishSlap: two fish colours, the counter's digits 0 to 10, the barrier's seven frames and the water's eight.
using UnityEngine;

namespace Host.Microgames
{
	public static class FishSlap
	{
		public static void Setup(GameObject prefab)
		{
			global::FishSlap game = prefab.GetComponent<global::FishSlap>();
			game.fishColors1 = new[] { Color.red, Color.yellow };
			game.fishColors2 = new[] { Color.blue, Color.green };
			game.countingSprites = Art.Sprites("Count", 11);
			game.barrierSprites = Art.Sprites("Barrier", 7);
			game.flowSprites = Art.Sprites("Flow", 8);
		}
	}
}
