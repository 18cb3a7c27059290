// RocketLaunch: three rockets on their pads, a slider over each outer one on its rack above them.
using UnityEngine;

namespace Host.Microgames
{
	public static class RocketLaunch
	{
		public static void Setup(GameObject prefab)
		{
			global::RocketLaunch game = prefab.GetComponent<global::RocketLaunch>();
			game.rockets = new GameObject[3];
			for (int i = 0; i < 3; i++) game.rockets[i] = Art.Object("Rocket" + i, prefab.transform, -6 + 6 * i, -2);
			game.slider1 = Art.Object("Slider1", prefab.transform, -6, 2);
			game.slider2 = Art.Object("Slider2", prefab.transform, 6, 2);
		}
	}
}
