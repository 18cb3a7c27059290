// OuijaBoard: the letters in three rows across the board, a few words for each difficulty, the planchette below.
using System.Linq;
using UnityEngine;

namespace Host.Microgames
{
	public static class OuijaBoard
	{
		public static void Setup(GameObject prefab)
		{
			global::OuijaBoard game = prefab.GetComponent<global::OuijaBoard>();
			game.dict = new Dictionary { difficulty1Words = Words("YES", "NO"), difficulty2Words = Words("GHOST", "DEAD"), difficulty3Words = Words("DEMON", "CURSE") };
			game.displays = Enumerable.Range(1, 5).Select(i => Art.Object("Display" + i, prefab.transform, 0, 7).AddComponent<TextMesh>()).ToArray();
			game.markerHolder = Art.Object("MarkerHolder", prefab.transform, 0, -6);
			game.marker = Art.Object("Marker", game.markerHolder.transform);
		}

		static Word[] Words(params string[] words)
		{
			return words.Select(w => new Word { word = w, letters = w.Select(c => new Letter { letter = c.ToString(), location = Spot(c) }).ToArray() }).ToArray();
		}

		// A to I on the top row, J to R in the middle, S to Z below
		static Vector3 Spot(char c) { int i = c - 'A'; return new Vector3(-8 + 2 * (i % 9), 3 - 3 * (i / 9), 4.9f); }
	}
}
