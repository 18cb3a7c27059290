// The player character as microgames hold it: a PlayerManager dressed from the wardrobe, with its AnimationManager.
using UnityEngine;

namespace Host.Microgames
{
	public static class PlayerArt
	{
		public static GameObject Make(Transform parent, float x = 0, float y = 0)
		{
			GameObject go = Art.Object("Player", parent, x, y);
			PlayerManager player = go.AddComponent<PlayerManager>();
			player.hair = Wardrobe.Items("Hair");
			player.eyes = Wardrobe.Items("Eyes");
			player.tops = Wardrobe.Items("Tops");
			player.bottoms = Wardrobe.Items("Bottoms");
			Color[] white = new Color[Wardrobe.PerPart];
			for (int i = 0; i < white.Length; i++) white[i] = Color.white;
			player.hairColor = player.eyesColor = player.topsColor = player.bottomsColor = player.bodyColor = white;
			player.currentMouth = Art.Object("Mouth", go.transform);
			go.AddComponent<AnimationManager>().rotatingSprites = Art.Sprites("Walk", 4);
			return go;
		}
	}
}
