// HellEscape's four demon arms in columns with their lasers, and the arms' six frames (and six alternates).
using UnityEngine;

namespace Host.Microgames
{
	public static class HellEscape
	{
		public static void Setup(GameObject prefab)
		{
			global::HellEscape game = prefab.GetComponent<global::HellEscape>();
			game.demonArms = new SpriteRenderer[4];
			game.lasers = new SpriteRenderer[4];
			for (int i = 0; i < 4; i++)
			{
				game.demonArms[i] = Art.Object("Arm" + i, prefab.transform, -6.75f + 4.5f * i, 2).GetComponent<SpriteRenderer>();
				game.lasers[i] = Art.Object("Laser" + i, prefab.transform, -6.75f + 4.5f * i, -4).GetComponent<SpriteRenderer>();
			}
			game.demonSprites = Art.Sprites("Arm", 6);
			game.demonAltSprites = Art.Sprites("ArmAlt", 6);
		}
	}
}
