// SpectroMeter's ghost hides at one of five places; the meter starts low in the middle.
using UnityEngine;

namespace Host.Microgames
{
	public static class SpectroMeter
	{
		public static void Setup(GameObject prefab)
		{
			global::SpectroMeter game = prefab.GetComponent<global::SpectroMeter>();
			game.locations = new[] { new Vector3(-6, 5, 5), new Vector3(6, 5, 5), new Vector3(0, 6, 5), new Vector3(-5, -1, 5), new Vector3(5, -1, 5) };
			game.meter = Art.Object("Meter", prefab.transform, 0, -6);
			game.displaySprites = Art.Sprites("Display", 8);
		}
	}
}
