// TarotCards' four top and four bottom cards in rows with their highlights, the four faces of each row, the
// orders they are dealt in and a progress sprite for each match to make and none.
using UnityEngine;

namespace Host.Microgames
{
	public static class TarotCards
	{
		public static void Setup(GameObject prefab)
		{
			global::TarotCards game = prefab.GetComponent<global::TarotCards>();
			game.cardsTop = Row("Top", prefab.transform, 2);
			game.cardsBottom = Row("Bottom", prefab.transform, -6.5f);
			game.topHighlights = Row("TopHighlight", prefab.transform, 2);
			game.bottomHighlights = Row("BottomHighlight", prefab.transform, -6.5f);
			game.correctTop = Art.Object("CorrectTop", prefab.transform, 0, 6).GetComponent<SpriteRenderer>();
			game.correctBottom = Art.Object("CorrectBottom", prefab.transform, 0, 4.5f).GetComponent<SpriteRenderer>();
			game.difficulty1Progress = Art.Sprites("Progress", 4);
			game.difficulty2Progress = Art.Sprites("Progress", 5);
			game.difficulty3Progress = Art.Sprites("Progress", 6);
			game.potentialOrders = new[]
			{
				new Order { one = 0, two = 1, three = 2, four = 3 },
				new Order { one = 3, two = 2, three = 1, four = 0 },
				new Order { one = 1, two = 3, three = 0, four = 2 },
				new Order { one = 2, two = 0, three = 3, four = 1 },
			};
		}

		static SpriteRenderer[] Row(string name, Transform parent, float y)
		{
			var row = new SpriteRenderer[4];
			for (int i = 0; i < 4; i++) row[i] = Art.Object(name + i, parent, -4.5f + 3 * i, y).GetComponent<SpriteRenderer>();
			return row;
		}
	}
}
