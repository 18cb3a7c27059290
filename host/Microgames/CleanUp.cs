// CleanUp: eight laundry, trash and poster spots in three rows, their holders along the top, item colours.
using UnityEngine;

namespace Host.Microgames
{
	public static class CleanUp
	{
		public static void Setup(GameObject prefab)
		{
			global::CleanUp game = prefab.GetComponent<global::CleanUp>();
			game.laundryHolder = Art.Object("LaundryHolder", prefab.transform, -6, 7);
			game.trashHolder = Art.Object("TrashHolder", prefab.transform, 0, 7);
			game.posterHolder = Art.Object("PosterHolder", prefab.transform, 6, 7);
			// Row also fills each glow array through its out parameter, so the item rows at
			// heights -6, -2 and 2 get their glows here.
			game.laundry = Row("Laundry", prefab, -6, out game.laundryGlows);
			game.trash = Row("Trash", prefab, -2, out game.trashGlows);
			game.posters = Row("Poster", prefab, 2, out game.postersGlows);
			// The three colour fields share one single-colour array, so a change to one's elements
			// shows in all three.
			game.laundryColors = game.trashColors = game.postersColors = new[] { Color.white };
		}

		static GameObject[] Row(string name, GameObject prefab, float y, out SpriteRenderer[] glows)
		{
			var items = new GameObject[8];
			glows = new SpriteRenderer[8];
			for (int i = 0; i < 8; i++)
			{
				// Items step 2 units from x = -7, so item 7 sits at x = 7.
				items[i] = Art.Object(name + i, prefab.transform, -7 + 2 * i, y);
				// Each glow is a child of its item's transform, so it moves with the item.
				glows[i] = Art.Object(name + "Glow" + i, items[i].transform).GetComponent<SpriteRenderer>();
			}
			return items;
		}
	}
}
