// OneLiners: one placeholder line with its right ending and two wrong ones.
using UnityEngine;

namespace Host.Microgames
{
	public static class OneLiners
	{
		public static void Setup(GameObject prefab)
		{
			global::OneLiners game = prefab.GetComponent<global::OneLiners>();
			game.setups = new[] { "Line" };
			game.correctEnds = new[] { "Right ending" };
			game.wrongEnds1 = new[] { "Wrong ending" };
			game.wrongEnds2 = new[] { "Other wrong ending" };
		}
	}
}
