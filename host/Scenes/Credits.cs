// The credits: the credits song under a thank-you text, the names rolling up the screen, characters floating
// over the waves, and the skip button (tapped twice in time: back to the title screen).
using UnityEngine;

namespace Host.Scenes
{
	/// <summary>
	/// Builds the credits scene. It sets up a thank-you cutscene, a text roll that moves upward,
	/// floating characters, two wave layers and a skip button.
	/// </summary>
	public static class Credits
	{
		public const string Name = "Credits";

		public static readonly string[] Names = { "Game design", "Programming", "Art", "Music", "Thanks for playing!" };

		public static void Build()
		{
			Object.Instantiate(Cutscenes.Text("CreditsText", true, 4, "Thank you for playing!", "The show goes on."));

			GameObject roll = new GameObject("Roll");
			// The roll starts at y = -20 and is given a speed of (0, 1.5, 0), so it travels upward
			// from below.
			roll.transform.position = new Vector3(0, -20, -1);
			// The names are joined with newlines into one text, so their order in Names is their
			// top-to-bottom order on screen.
			roll.AddComponent<TextMesh>().text = string.Join("\n", Names);
			ConstantObjectMovement scroll = roll.AddComponent<ConstantObjectMovement>();
			scroll.movement = TypeOfMovement.Move;
			scroll.speed = new Vector3(0, 1.5f, 0);

			GameObject floating = new GameObject("Floaters");
			CutsceneCharacterFloat floaters = floating.AddComponent<CutsceneCharacterFloat>();
			floaters.characters = new[] { Art.Object("Gideon", floating.transform), Art.Object("Daltevia", floating.transform), Art.Object("Demon", floating.transform) };

			CutsceneWaves waves = new GameObject("Waves").AddComponent<CutsceneWaves>();
			// The wave arrays are parallel: index 0 is Wave0, blue, speed 0.1, and index 1 is
			// Wave1, cyan, speed -0.15, which has the opposite sign.
			waves.waves = new[] { new Material { name = "Wave0" }, new Material { name = "Wave1" } };
			waves.colors = new[] { Color.blue, Color.cyan };
			waves.speeds = new[] { 0.1f, -0.15f };
			waves.speedToShow = 0.5f;
			waves.showRandomness = 0.2f;

			GameObject skip = Art.Object("SkipButton", null, 12, -13, -2);
			// The skip button sits at (12, -13, -2) and is scaled 4× in x and y.
			skip.transform.localScale = new Vector3(4, 4, 1);
			skip.AddComponent<ButtonRectangle>();
			SkipButton button = skip.AddComponent<SkipButton>();
			button.sprites = Art.Sprites("Skip", 4);
			button.transition = Art.Prefab("Transition", go => go.AddComponent<SpriteRenderer>());
			button.transitionToTitle = Art.Clip("TransitionToTitle", 1.7f);
		}
	}
}
