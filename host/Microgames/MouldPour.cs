// MouldPour: the indicator's eight lights and the pour's thirteen frames.
using UnityEngine;

namespace Host.Microgames
{
	public static class MouldPour
	{
		public static void Setup(GameObject prefab)
		{
			global::MouldPour game = prefab.GetComponent<global::MouldPour>();
			game.indicatorSprites = Art.Sprites("Indicator", 8);
			game.pouredSprites = Art.Sprites("Poured", 13);
		}
	}
}
