// ChickenPluck: the chicken in the middle, a buzzsaw (with its sparks) ready on each side.
using UnityEngine;

namespace Host.Microgames
{
	public static class ChickenPluck
	{
		public static void Setup(GameObject prefab)
		{
			global::ChickenPluck game = prefab.GetComponent<global::ChickenPluck>();
			game.razors = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				game.razors[i] = Art.Object("Razor" + i, prefab.transform, i == 0 ? -8 : 8, 0);
				game.razors[i].AddComponent<ParticleSystem>();
			}
		}
	}
}
