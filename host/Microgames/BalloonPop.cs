// BalloonPop's heads (one prefab for faces and balloons) stand at spots in rows, more at each difficulty; the shot
// counter shows up to nine shots.
using UnityEngine;

namespace Host.Microgames
{
	public static class BalloonPop
	{
		public static void Setup(GameObject prefab)
		{
			global::BalloonPop game = prefab.GetComponent<global::BalloonPop>();
			game.headPrefab = Art.Prefab("Head", go => go.AddComponent<SpriteRenderer>());
			game.difficulty1Spots = Spots(6);
			game.difficulty2Spots = Spots(8);
			game.difficulty3Spots = Spots(10);
			game.shotSprites = Art.Sprites("Shots", 10);
		}

		static Vector3[] Spots(int count)
		{
			var spots = new Vector3[count];
			for (int i = 0; i < count; i++) spots[i] = new Vector3(-6 + 3 * (i % 5), 4 - 5 * (i / 5), 0);
			return spots;
		}
	}
}
