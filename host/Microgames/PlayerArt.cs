// The player character as microgames hold it: a PlayerManager dressed from the wardrobe, with its AnimationManager.
using UnityEngine;

namespace Host.Microgames
{
	public static class PlayerArt
	{
		/// <summary>The player in a microgame's prefab.</summary>
		public static GameObject Make(Transform parent, float x = 0, float y = 0)
		{
			return Dress(Art.Object("Player", parent, x, y));
		}

		/// <summary>The player as a prefab of its own, for the games that instantiate it.</summary>
		public static GameObject Prefab()
		{
			return Art.Prefab("Player", go => Dress(go).AddComponent<SpriteRenderer>());
		}

		static GameObject Dress(GameObject go)
		{
			PlayerManager player = go.AddComponent<PlayerManager>();
			player.hair = Wardrobe.Items("Hair");
			player.eyes = Wardrobe.Items("Eyes");
			player.tops = Wardrobe.Items("Tops");
			player.bottoms = Wardrobe.Items("Bottoms");
			player.hairColor = player.eyesColor = player.topsColor = player.bottomsColor = player.bodyColor = new[] { Color.white };
			player.currentMouth = Art.Object("Mouth", go.transform);
			go.AddComponent<AnimationManager>().rotatingSprites = Art.Sprites("Walk", 4);
			return go;
		}
	}
}
