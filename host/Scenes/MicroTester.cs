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
			tester.speed = Speed;
			tester.difficultyAmount = Difficulty;
			tester.game = MicrogamePrefabs.Prefab(GameName);
			tester.gameCovers = new GameObject[0];
			tester.instructions = RunPrefabs.Instructions();
			tester.controls = RunPrefabs.Controls();
			tester.menu = Art.Prefab("Menu", go => go.AddComponent<SpriteRenderer>());
			tester.notification = Art.Prefab("Notification", go => go.AddComponent<SpriteRenderer>());
		}
	}

	/// <summary>The prefabs that a world run shows around each microgame.</summary>
	public static class RunPrefabs
	{
		public static GameObject Instructions()
		{
			return Art.Prefab("Instructions", go =>
			{
				go.AddComponent<ObjectShake>();
				Instruction instruction = go.AddComponent<Instruction>();
				instruction.children = new TextMesh[7];
				for (int i = 0; i < 7; i++) instruction.children[i] = Art.Object("Text" + i, go.transform).AddComponent<TextMesh>();
				instruction.drum = Art.Clip("Drum");
			});
		}

		public static GameObject Controls()
		{
			return Art.Prefab("Controls", go =>
			{
				go.AddComponent<SpriteRenderer>();
				Art.Fill(go.AddComponent<global::Controls>());
			});
		}
	}
}
