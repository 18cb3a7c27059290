// IntenseLooks: how far from the centre a hit still counts, for each difficulty.
using UnityEngine;

namespace Host.Microgames
{
	public static class IntenseLooks
	{
		public static void Setup(GameObject prefab)
		{
			prefab.GetComponent<global::IntenseLooks>().goals = new[] { 1.5f, 1.2f, 1f };
		}
	}
}
