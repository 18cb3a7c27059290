// TestGame shows its timer in a TextMesh on its root.
using UnityEngine;

namespace Host.Microgames
{
	public static class TestGame
	{
		public static void Setup(GameObject prefab) { prefab.AddComponent<TextMesh>(); }
	}
}
