// SpaceBreathe: three spacemen queued on the left, the first at the launch spot.
using UnityEngine;

namespace Host.Microgames
{
	public static class SpaceBreathe
	{
		public static void Setup(GameObject prefab)
		{
			global::SpaceBreathe game = prefab.GetComponent<global::SpaceBreathe>();
			game.spaceman = new GameObject[3];
			for (int i = 0; i < 3; i++) game.spaceman[i] = Art.Object("Spaceman" + i, prefab.transform, -7.873f - 2 * i, 1);
		}
	}
}
