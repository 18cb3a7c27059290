// RideShoot's three shelves of bottle bunches (8, 7 and 8, three bottles each) where the CEO runs, and which
// bunches hold bottles at each difficulty.
using UnityEngine;

namespace Host.Microgames
{
	public static class RideShoot
	{
		public static void Setup(GameObject prefab)
		{
			global::RideShoot game = prefab.GetComponent<global::RideShoot>();
			game.bunches = new GameObject[23];
			// Bottles are stored flat, three per bunch, so bunch j owns entries 3j to 3j+2 and 23
			// bunches need 69.
			game.bottles = new GameObject[69];
			for (int j = 0; j < 23; j++)
			{
				// Bunches 0-7 fill shelf 0, bunches 8-14 shelf 1 and bunches 15-22 shelf 2; for
				// example, j = 10 gives shelf 1, place 2, at x -3 and y -3.25.
				int shelf = j < 8 ? 0 : j < 15 ? 1 : 2, place = j < 8 ? j : j < 15 ? j - 8 : j - 15;
				game.bunches[j] = Art.Object("Bunch" + j, prefab.transform, -7 + 2 * place, -5.5f + 2.25f * shelf);
				// The three bottles spread 0.3 apart, at -0.3, 0 and 0.3 from the bunch.
				for (int b = 0; b < 3; b++) game.bottles[j * 3 + b] = Art.Object("Bottle" + b, game.bunches[j].transform, 0.3f * (b - 1), 0);
			}
			game.difficulty1Bottles = Bunches(2, 5, 9, 12, 16, 20);
			game.difficulty2Bottles = Bunches(1, 3, 6, 9, 11, 13, 16, 18, 21);
			game.difficulty3Bottles = Bunches(1, 2, 4, 6, 8, 10, 12, 14, 15, 17, 19, 22);
			game.bottleSprites = Art.Sprites("Bottle", 7);
		}

		/// <summary>
		/// Every bottle of each listed bunch is set true and all others stay false; for example,
		/// bunch 2 sets 6, 7 and 8. An index above 22 throws IndexOutOfRangeException.
		/// </summary>
		static bool[] Bunches(params int[] full)
		{
			bool[] bottles = new bool[69];
			foreach (int j in full) bottles[j * 3] = bottles[j * 3 + 1] = bottles[j * 3 + 2] = true;
			return bottles;
		}
	}
}
