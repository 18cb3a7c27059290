// PaperFile's papers are prefabs that the finger drags (ObjectMovementManager); its clock has twelve hands.
using UnityEngine;

namespace Host.Microgames
{
	public static class PaperFile
	{
		public static void Setup(GameObject prefab)
		{
			global::PaperFile game = prefab.GetComponent<global::PaperFile>();
			game.greenPapers = new[] { Paper("GreenPaper") };
			game.redPapers = new[] { Paper("RedPaper") };
			game.trashPapers = new[] { Paper("TrashPaper") };
			game.clockSprites = Art.Sprites("Clock", 12);
		}

		static GameObject Paper(string name)
		{
			return Art.Prefab(name, go =>
			{
				go.AddComponent<SpriteRenderer>();
				go.AddComponent<ObjectMovementManager>();
			});
		}
	}
}
