// PianoPlay's eleven keys in a row with their lights, sprites and notes, and the pages' six sprites each.
using UnityEngine;

namespace Host.Microgames
{
	public static class PianoPlay
	{
		public static void Setup(GameObject prefab)
		{
			global::PianoPlay game = prefab.GetComponent<global::PianoPlay>();
			game.keys = new GameObject[11];
			game.lights = new GameObject[11];
			for (int i = 0; i < 11; i++)
			{
				game.keys[i] = Art.Object("Key" + i, prefab.transform, -8 + 1.6f * i, -4);
				game.lights[i] = Art.Object("Light" + i, prefab.transform, -8 + 1.6f * i, -1);
			}
			game.keyUpSprites = Art.Sprites("KeyUp", 11);
			game.keyDownSprites = Art.Sprites("KeyDown", 11);
			game.keyNotes = Art.Clips("Note", 11);
			game.page1Sprites = Art.Sprites("Page1", 6);
			game.page2Sprites = Art.Sprites("Page2", 6);
			game.page3Sprites = Art.Sprites("Page3", 6);
		}
	}
}
