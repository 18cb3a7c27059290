// PeterTapper's four tables, each with its two glasses and its spill.
using UnityEngine;

namespace Host.Microgames
{
	public static class PeterTapper
	{
		public static void Setup(GameObject prefab)
		{
			global::PeterTapper game = prefab.GetComponent<global::PeterTapper>();
			game.tables = new Table[4];
			for (int i = 0; i < 4; i++)
			{
				// The tables form a 2x2 grid: even i at x -4 and odd i at x 4, with i 0 and 1 at y
				// 2 and i 2 and 3 at y -6.
				GameObject table = Art.Object("Table" + i, prefab.transform, i % 2 == 0 ? -4 : 4, i < 2 ? 2 : -6);
				// The glasses and spill are children of their table, so their names repeat on
				// every table and only the parent tells them apart.
				game.tables[i] = new Table
				{
					beer1 = Art.Object("Beer1", table.transform),
					beer2 = Art.Object("Beer2", table.transform),
					spill = Art.Object("Spill", table.transform).GetComponent<SpriteRenderer>(),
				};
			}
		}
	}
}
