// CEOCapture: the CEO sneaks in from the lower left, the peanut lies in the middle, the cage hangs above it.
using UnityEngine;

namespace Host.Microgames
{
	public static class CEOCapture
	{
		public static void Setup(GameObject prefab)
		{
			global::CEOCapture game = prefab.GetComponent<global::CEOCapture>();
			game.CEO = Art.Object("CEO", prefab.transform, -6.77f, -4.3f).GetComponent<SpriteRenderer>();
			game.peanut = Art.Object("Peanut", prefab.transform, 0.23f, -2.35f);
			game.cage = Art.Object("Cage", prefab.transform, 0.23f, 6);
		}
	}
}
