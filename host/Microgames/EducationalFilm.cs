// EducationalFilm: a classroom of 24 students in four rows, split by the aisle; twelve countdown frames.
using UnityEngine;

namespace Host.Microgames
{
	public static class EducationalFilm
	{
		public static void Setup(GameObject prefab)
		{
			global::EducationalFilm game = prefab.GetComponent<global::EducationalFilm>();
			game.people = new GameObject[24];
			for (int i = 0; i < 24; i++) game.people[i] = Art.Object("Student" + i, prefab.transform, (i % 2 == 0 ? -1 : 1) * (1.5f + 2 * (i / 2 % 3)), 4 - 2.5f * (i / 6));
			game.countDownSprites = Art.Sprites("Countdown", 12);
		}
	}
}
