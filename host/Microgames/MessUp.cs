// MessUp: three magic buttons along the top, the projector switch below them, the smoke slider in its good range.
using UnityEngine;

namespace Host.Microgames
{
	public static class MessUp
	{
		public static void Setup(GameObject prefab)
		{
			global::MessUp game = prefab.GetComponent<global::MessUp>();
			game.magicButtons = new SpriteRenderer[3];
			for (int i = 0; i < 3; i++) game.magicButtons[i] = Art.Object("MagicButton" + i, prefab.transform, -6 + i * 3, 4).GetComponent<SpriteRenderer>();
			game.projectorSwitch = Art.Object("ProjectorSwitch", prefab.transform, -5, -2).GetComponent<SpriteRenderer>();
			game.smokeSlider = Art.Object("SmokeSlider", prefab.transform, 5.6f, -5).GetComponent<SpriteRenderer>();
			game.projectorSwitchSprites = Art.Sprites("Projector", 2);
			game.magicButtonsSprites = Art.Sprites("Magic", 2);
			game.smokeSliderSprites = Art.Sprites("Smoke", 2);
		}
	}
}
