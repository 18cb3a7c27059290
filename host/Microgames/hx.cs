// hx (the plates): four plates with their buttons along the table.
using UnityEngine;

namespace Host.Microgames
{
	public static class hx
	{
		public static void Setup(GameObject prefab)
		{
			global::hx game = prefab.GetComponent<global::hx>();
			game.plates = new GameObject[4];
			game.buttons = new SpriteRenderer[4];
			for (int i = 0; i < 4; i++)
			{
				game.plates[i] = Art.Object("Plate" + i, prefab.transform, -6 + 4 * i, 0);
				game.buttons[i] = Art.Object("Button" + i, prefab.transform, -6 + 4 * i, -5).GetComponent<SpriteRenderer>();
			}
		}
	}
}
