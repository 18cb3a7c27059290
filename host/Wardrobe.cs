// The player's unlockable looks (hair, eyes, tops, bottoms): each a prefab named as its PlayerPrefs key,
// with the VariablePrefix of its part ("Hair:", "Eyes:", "Tops:", "Bottoms:").
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds each part's PlayerPrefs-named prefabs on first request and shares the arrays; Pieces
	/// gathers every part in Parts order.
	/// </summary>
	public static class Wardrobe
	{
		public static readonly string[] Parts = { "Hair", "Eyes", "Tops", "Bottoms" };

		public const int PerPart = 4;

		static readonly Dictionary<string, GameObject[]> made = new Dictionary<string, GameObject[]>();

		/// <summary>The items of a part, built once a run.</summary>
		public static GameObject[] Items(string part)
		{
			GameObject[] items;
			// A cached array is reused only while its first prefab still exists; a destroyed Unity
			// object compares equal to null, so the set is rebuilt.
			if (made.TryGetValue(part, out items) && items[0] != null) return items;
			items = new GameObject[PerPart];
			for (int i = 0; i < PerPart; i++)
			{
				// Names run from part plus 0 to part plus 3, e.g. "Hair0".."Hair3"; the unlock key
				// is the prefix plus this name, e.g. "Hair:Hair2".
				items[i] = Art.Prefab(part + i, go =>
				{
					go.AddComponent<SpriteRenderer>().sprite = Art.Sprite(part + i);
					Prefabs.Frames(go.AddComponent<AnimationManager>(), part + i, 4);
					VariablePrefix v = go.AddComponent<VariablePrefix>();
					v.variablePrefix = part + ":";
					v.objectTypeImage = Art.Sprite(part);
					v.unlockText = part + " " + i;
				});
			}
			return made[part] = items;
		}

		public static GameObject[] Pieces()
		{
			var all = new List<GameObject>();
			foreach (string part in Parts) all.AddRange(Items(part));
			return all.ToArray();
		}
	}
}
