// MineralSteal's robot (with the sparks it throws when a laser hits) at the left, its lasers across the room and
// the diamond at the right; the lasers have four sprites (off, two warnings, firing).
using UnityEngine;

namespace Host.Microgames
{
	public static class MineralSteal
	{
		public static void Setup(GameObject prefab)
		{
			global::MineralSteal game = prefab.GetComponent<global::MineralSteal>();
			game.robot = Art.Object("Robot", prefab.transform, -5.5f, -5);
			game.robot.AddComponent<ParticleSystem>();
			game.lasers = new GameObject[4];
			for (int i = 0; i < 4; i++) game.lasers[i] = Art.Object("Laser" + i, prefab.transform, -3 + 2.5f * i, 0);
			game.laserSprites = Art.Sprites("Laser", 4);
			game.diamond = Art.Object("Diamond", prefab.transform, 5.2f, -5);
		}
	}
}
