// TitleCards: where the credits start for each difficulty, below the top they must be flicked past.
using UnityEngine;

namespace Host.Microgames
{
	public static class TitleCards
	{
		public static void Setup(GameObject prefab)
		{
			prefab.GetComponent<global::TitleCards>().startHeights = new[] { 0f, -1f, -2f };
		}
	}
}
