// The player's character as a prefab, for the microgames that put it on the screen: PlayerManager dressed from
// the wardrobe (every colour white), with its AnimationManager.
using UnityEngine;

namespace Host.Microgames
{
	public static class PlayerCharacter
	{
		public static GameObject Prefab()
		{
			return Art.Prefab("Player", go =>
			{
				go.AddComponent<SpriteRenderer>();
				go.AddComponent<AnimationManager>();
				PlayerManager player = go.AddComponent<PlayerManager>();
				player.hair = Wardrobe.Items("Hair");
				player.eyes = Wardrobe.Items("Eyes");
				player.tops = Wardrobe.Items("Tops");
				player.bottoms = Wardrobe.Items("Bottoms");
				player.hairColor = Colors();
				player.eyesColor = Colors();
				player.topsColor = Colors();
				player.bottomsColor = Colors();
				player.bodyColor = Colors();
				player.currentMouth = Art.Object("Mouth", go.transform);
			});
		}

		static Color[] Colors()
		{
			var colors = new Color[Wardrobe.PerPart];
			for (int i = 0; i < colors.Length; i++) colors[i] = Color.white;
			return colors;
		}
	}
}
