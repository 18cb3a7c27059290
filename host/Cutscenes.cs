// Cutscene data as the scenes hold it: lines with their sides and backgrounds.
using UnityEngine;

namespace Host
{
	public static class Cutscenes
	{
		public static SideInfo Side() { return new SideInfo { mouth = new MouthState[0] }; }

		/// <summary>A cutscene prefab: a text box whose TextManager plays the lines on its song, one line a
		/// string, each ending `seconds` after the last; automatic ones go on by themselves. A tap on the box
		/// (its ButtonSquare sends "Clicked") skips it.</summary>
		public static GameObject Text(string name, bool automatic, float seconds, params string[] dialogue)
		{
			return Art.Prefab(name, go =>
			{
				go.transform.position = new Vector3(-7.74f, 10, -4);
				go.AddComponent<TextMesh>();
				TextManager text = go.AddComponent<TextManager>();
				text.automatic = automatic;
				text.lines = new Line[dialogue.Length];
				for (int i = 0; i < dialogue.Length; i++) text.lines[i] = EmptyLine(dialogue[i], seconds * (i + 1));
				text.song = Art.Clip(name + "Song", seconds * dialogue.Length + 1);
				text.background = Art.Object("Background", go.transform).GetComponent<SpriteRenderer>();
				text.options = new RecordOptions();
				text.credits = new CreditsInfo();
				go.AddComponent<ButtonSquare>().boundMultiplier = 16;
			});
		}

		/// <summary>A world's openings and endings.</summary>
		public static WorldText WorldText(string world)
		{
			return new WorldText
			{
				firstOpening = Text(world + "FirstOpening", true, 1, "Welcome to " + world + "!", "Let's go."),
				regularOpening = Text(world + "RegularOpening", true, 1, "Back to " + world + "."),
				beatEnd = Text(world + "BeatEnd", true, 1, "You beat " + world + "!"),
				end1 = Text(world + "End1", true, 1, world + ": the first ending."),
				end2 = Text(world + "End2", true, 1, world + ": the second ending."),
				end3 = Text(world + "End3", true, 1, world + ": the third ending."),
				end4 = Text(world + "End4", true, 1, world + ": the fourth ending."),
			};
		}

		public static Line EmptyLine(string dialogue, float targetTime)
		{
			return new Line
			{
				dialogue = dialogue,
				targetTime = targetTime,
				leftSide = Side(),
				rightSide = Side(),
				center = Side(),
				background = new Background { mouth = new MouthState[0], specialDirection = "" },
				backgroundColor = new Color(0, 0, 0, 0.5f),
			};
		}
	}
}
