// BoxFill's peanut injector stands above the belt, its stack of bundles hanging down from it.
using UnityEngine;

namespace Host.Microgames
{
	public static class BoxFill
	{
		public static void Setup(GameObject prefab) { prefab.GetComponent<global::BoxFill>().injector = Art.Object("Injector", prefab.transform, 0, 2); }
	}
}
