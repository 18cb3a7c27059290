// VHSStack: the cart waits on the floor below where the tapes fall.
using UnityEngine;

namespace Host.Microgames
{
	public static class VHSStack
	{
		public static void Setup(GameObject prefab) { prefab.GetComponent<global::VHSStack>().cart = Art.Object("Cart", prefab.transform, 0, -5); }
	}
}
