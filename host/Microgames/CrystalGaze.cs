// CrystalGaze: a colour for each crystal of the hardest round.
using UnityEngine;

namespace Host.Microgames
{
	public static class CrystalGaze
	{
		public static void Setup(GameObject prefab)
		{
			var colors = new Color[14];
			for (int i = 0; i < colors.Length; i++) colors[i] = new Color(i / 14f, 1 - i / 14f, 0.5f, 1);
			prefab.GetComponent<global::CrystalGaze>().colors = colors;
		}
	}
}
