// TrainRun: no train cars yet, the cars' holder at the scale of the screen (a car 4.5 units long), the player
// standing on the left, and two empty textures for the city behind.
using UnityEngine;

namespace Host.Microgames
{
	public static class TrainRun
	{
		public static void Setup(GameObject prefab)
		{
			global::TrainRun game = prefab.GetComponent<global::TrainRun>();
			game.trains = new Train[0];
			game.trainHolder = Art.Object("TrainHolder", prefab.transform, 0, -2);
			game.trainHolder.transform.localScale = new Vector3(15, 15, 1);
			game.player = Art.Object("Player", prefab.transform, -6, -0.6327f).GetComponent<SpriteRenderer>();
			game.normalTextures = new Texture[2];
			game.bwTextures = new Texture[2];
		}
	}
}
