// PhoneCall's phone book (four pages; the first gets the number to call), its numbers, and the keypad: nine keys
// in a 3x3 grid with the page buttons beside it.
using UnityEngine;

namespace Host.Microgames
{
	public static class PhoneCall
	{
		public static void Setup(GameObject prefab)
		{
			global::PhoneCall game = prefab.GetComponent<global::PhoneCall>();
			game.pages = new Page[4];
			for (int i = 0; i < 4; i++) game.pages[i] = new Page { line1 = "Page " + i, line2 = "", line3 = "", numberText = "555-" + (1111 * (i + 1)), phoneNumber = "555" + (1111 * (i + 1)), pizza = i == 0 };
			game.possibleNumbersText = new[] { "555-1234", "555-9876", "555-4321" };
			game.possibleNumbers = new[] { "5551234", "5559876", "5554321" };
			game.numbers = new GameObject[9];
			for (int i = 0; i < 9; i++) game.numbers[i] = Art.Object("Key" + (i + 1), prefab.transform, -2.5f + 2.5f * (i % 3), -1 - 2.5f * (i / 3));
			game.upButton = Art.Object("Up", prefab.transform, 6, 2);
			game.downButton = Art.Object("Down", prefab.transform, 6, -2);
		}
	}
}
