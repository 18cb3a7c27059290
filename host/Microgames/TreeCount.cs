// TreeCount: the trees' nine ring patterns in each of their four mulching frames.
using UnityEngine;

namespace Host.Microgames
{
	public static class TreeCount
	{
		public static void Setup(GameObject prefab)
		{
			global::TreeCount game = prefab.GetComponent<global::TreeCount>();
			game.treeSprites1 = Art.Sprites("Tree", 9);
			game.treeSprites2 = Art.Sprites("TreeCut", 9);
			game.treeSprites3 = Art.Sprites("TreeChips", 9);
			game.treeSprites4 = Art.Sprites("TreeGone", 9);
		}
	}
}
