// The remix machine (VRMachine): step 1 picks the beaten worlds, step 2 Easy or Hard; Next/Go and Back step
// buttons, the leave button, and the openings that the remix run plays. The manager is on the "WorldUI" object.
using System.Linq;
using UnityEngine;

namespace Host.Scenes
{
	public static class VRMachine
	{
		public const string Name = "VRMachine";

		/// <summary>
		/// Level select is scaled by this, so a child placed at position / Scale lands back on
		/// position: World(0) = (-6, 8) is about (-0.427, 0.569) locally.
		/// </summary>
		const float Scale = 14.06f;

		/// <summary>
		/// Only the MicroGames entries of Worlds.Map, in map order: nine names with the map as
		/// listed, and Build makes one world button for each.
		/// </summary>
		public static readonly string[] WorldNames = Worlds.Map.Where(w => w.kind == global::WorldSelect.MicroGames).Select(w => w.name).ToArray();

		/// <summary>
		/// Four buttons a row, 4 units apart: x runs from -6 to 6 and y from 8 downward. For i = 5,
		/// 5 % 4 = 1 gives x = -2 and 5 / 4 = 1 gives y = 4.
		/// </summary>
		public static Vector3 World(int i) { return new Vector3(-6 + 4 * (i % 4), 8 - 4 * (i / 4), 0); }

		public static readonly Vector3 Easy = new Vector3(-4, 0, 0), Hard = new Vector3(4, 0, 0), Next = new Vector3(6, -13, 0),
			Back = new Vector3(-6, -10, 0), Leave = new Vector3(-6, -13, 0);

		public static void Build()
		{
			GameObject root = new GameObject("RemixManager");
			root.tag = "WorldUI";
			RemixManager manager = root.AddComponent<RemixManager>();
			manager.levelSelect = new GameObject("LevelSelect");
			manager.levelSelect.transform.localScale = new Vector3(Scale, Scale, Scale);
			manager.difficultySelect = new GameObject("DifficultySelect");
			// Zero scale hides Easy and Hard while step 1 is showing.
			manager.difficultySelect.transform.localScale = Vector3.zero;
			manager.worldButtons = new GameObject[WorldNames.Length];
			for (int i = 0; i < WorldNames.Length; i++)
			{
				GameObject button = Button(WorldNames[i], manager.levelSelect.transform, World(i));
				button.AddComponent<RemixWorldButton>().worldVar = WorldNames[i];
				Art.Fill(button.GetComponent<RemixWorldButton>());
				manager.worldButtons[i] = button;
			}
			Button("Easy", manager.difficultySelect.transform, Easy).AddComponent<RemixDifficultyButton>();
			Button("Hard", manager.difficultySelect.transform, Hard).AddComponent<RemixDifficultyButton>().hard = true;
			foreach (RemixDifficultyButton b in manager.difficultySelect.GetComponentsInChildren<RemixDifficultyButton>()) Art.Fill(b);
			// Next is shown on both steps and moves the step by +1; Back is shown only on step 2
			// and moves it by -1.
			Step("Next", Next, true, true, 1);
			Step("Back", Back, false, true, -1);
			GameObject leave = DollarStore.Button("Leave", root.transform, Leave, 3);
			manager.leaveButton = leave.AddComponent<RemixLeave>();
			manager.transition = manager.leaveButton.transition = Art.Prefab("Transition", go => go.AddComponent<SpriteRenderer>());
			manager.gameOpenings = new[] { Cutscenes.Text("RemixOpening", true, 1, "Welcome to the remix!") };
			Art.Fill(manager, 2);
		}

		/// <summary>A button under a panel that the manager scales to 14.06: placed and sized in the panel's units.</summary>
		static GameObject Button(string name, Transform panel, Vector3 position)
		{
			GameObject go = DollarStore.Button(name, panel, position / Scale, 3 / Scale);
			Art.Object("Icon", go.transform);
			return go;
		}

		static void Step(string name, Vector3 position, bool step1, bool step2, int change)
		{
			GameObject go = DollarStore.Button(name, null, position, 3);
			RemixStepButton step = go.AddComponent<RemixStepButton>();
			step.showOnStep1 = step1;
			step.showOnStep2 = step2;
			step.change = change;
			// The hidden spot is 30 units further out on the button's own side, so Next at x = 6
			// hides at 36 and Back at -6 hides at -36. Every location field gets the same pair.
			var at = new RemixStepButtonLocations { showXLoc = position.x, hideXLoc = position.x + (position.x < 0 ? -30 : 30) };
			step.locations169 = step.locations43 = step.locations32 = step.locations85 = step.locations53 = at;
			// A button not shown on step 1 starts at its hidden spot, so Back begins at (-36,
			// -10), off to the left.
			if (!step1) go.transform.position = new Vector3(at.hideXLoc, position.y, 0);
		}
	}
}
