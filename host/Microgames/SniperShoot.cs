// SniperShoot: the man rides on the train, which runs past the reticle in the middle.
using UnityEngine;

namespace Host.Microgames
{
	public static class SniperShoot
	{
		public static void Setup(GameObject prefab)
		{
			global::SniperShoot game = prefab.GetComponent<global::SniperShoot>();
			game.train = Art.Object("Train", prefab.transform).GetComponent<SpriteRenderer>();
			game.dude = Art.Object("Dude", game.train.transform, 0, 1).GetComponent<SpriteRenderer>();
			game.reticle = Art.Object("Reticle", prefab.transform, 0, 1).GetComponent<SpriteRenderer>();
		}
	}
}
