// A world run: the GameController with GameManager (and the ChangeObjectColor of its colour cheats) and the
// prefabs it shows; the world itself (games, UI, covers, success) is Master.currentWorld's.
using UnityEngine;

namespace Host.Scenes
{
	public static class MicroGameLauncher
	{
		public const string Name = "MicroGameLauncher";

		public static void Build()
		{
			GameObject controller = new GameObject("GameController");
			controller.tag = "GameController";
			controller.AddComponent<ChangeObjectColor>().doToChildren = true;
			GameManager manager = controller.AddComponent<GameManager>();
			controller.AddComponent<CompleteLog>();
			manager.transition = RunPrefabs.Transition();
			manager.notification = RunPrefabs.Notification();
			manager.results = RunPrefabs.Results();
			manager.instructions = RunPrefabs.Instructions();
			manager.heartPrefab = RunPrefabs.Heart();
			manager.menu = RunPrefabs.Menu();
		}
	}
}
