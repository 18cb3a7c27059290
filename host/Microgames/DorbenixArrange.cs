// DorbenixArrange's six seats in a row above, its six discs in a row below, and the seats' three colours.
using UnityEngine;

namespace Host.Microgames
{
	public static class DorbenixArrange
	{
		public static void Setup(GameObject prefab)
		{
			global::DorbenixArrange game = prefab.GetComponent<global::DorbenixArrange>();
			game.seats = new SpriteRenderer[6];
			game.loose = new SpriteRenderer[6];
			for (int i = 0; i < 6; i++)
			{
				game.seats[i] = Art.Object("Seat" + i, prefab.transform, -7.5f + 3 * i, 3).GetComponent<SpriteRenderer>();
				game.loose[i] = Art.Object("Disc" + i, prefab.transform, -7.5f + 3 * i, -5).GetComponent<SpriteRenderer>();
			}
			game.colors = new[] { Color.red, Color.green, Color.blue };
		}
	}
}
