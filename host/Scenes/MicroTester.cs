// The game's own test scene: one named microgame, loaded again after each GameComplete until the lives are gone.
using UnityEngine;

namespace Host.Scenes
{
	public static class MicroTester
	{
		public const string Name = "MicroTester";

		/// <summary>The microgame's script class to run (the --game option).</summary>
		public static string GameName = "TestGame";

		public static float Speed = 1;

		public static int Difficulty = 1;

		public static void Build()
		{
			GameObject camera = GameStart.MainCamera("Main Camera");
			TestMaster master = camera.AddComponent<TestMaster>();
			master.lives = 3;
			camera.AddComponent<Finger>();
			camera.AddComponent<AudioManager>();

			GameObject controller = new GameObject("GameController");
			controller.tag = "GameController";
			global::MicroTester tester = controller.AddComponent<global::MicroTester>();
			controller.AddComponent<CompleteLog>();
			tester.speed = Speed;
			tester.difficultyAmount = Difficulty;
			tester.game = MicrogamePrefabs.Prefab(GameName);
			tester.gameCovers = new GameObject[2];
			for (int i = 0; i < 2; i++) RunPrefabs.Cover(tester.gameCovers[i] = new GameObject("Cover" + i), i == 0 ? -1 : 1);
			tester.instructions = RunPrefabs.Instructions();
			tester.controls = RunPrefabs.Controls();
			tester.menu = RunPrefabs.Menu();
			tester.notification = tester.speedUp = RunPrefabs.Notification();
			Object.Instantiate(RunPrefabs.UI(Name));
		}
	}
}
