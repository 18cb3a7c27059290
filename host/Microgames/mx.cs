// mx (the car chase's other version): as CarChase, with the explosion under the name ExplosionManager.
using UnityEngine;

namespace Host.Microgames
{
	public static class mx
	{
		/// <summary>
		/// ExplosionManager itself is passed, so the cast in Road always holds.
		/// </summary>
		public static void Setup(GameObject prefab) { CarChase.Road(prefab, typeof(ExplosionManager)); }
	}
}
