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

		/// <summary>A world's openings and endings. The player stands in the middle of each first opening, which holds
		/// what the world's own parts play: the secret number sung in the Packing Peanut Factory, the lover's choice in
		/// the High School, and the props that answer their cues on the backgrounds.</summary>
		public static WorldText WorldText(string world)
		{
			return new WorldText
			{
				firstOpening = FirstOpening(world),
				regularOpening = Text(world + "RegularOpening", true, 1, "Back to " + world + "."),
				beatEnd = Text(world + "BeatEnd", true, 1, "You beat " + world + "!"),
				end1 = Text(world + "End1", true, 1, world + ": the first ending."),
				end2 = Text(world + "End2", true, 1, world + ": the second ending."),
				end3 = Text(world + "End3", true, 1, world + ": the third ending."),
				end4 = Text(world + "End4", true, 1, world + ": the fourth ending."),
			};
		}

		static GameObject FirstOpening(string world)
		{
			string name = world + "FirstOpening";
			GameObject text = world == "HighSchool" ? Choice(name) : world == "PackingPeanutFactory"
				? Text(name, true, 1, "Welcome to " + world + "!", "Before we go,", "a secret for you:", "your own number,", "sung on one note:", "")
				: Text(name, true, 1, "Welcome to " + world + "!", "Let's go.");
			text.GetComponent<TextManager>().lines[0].center = new SideInfo { sprite = Prefabs.Player() };
			switch (world)
			{
				case "PackingPeanutFactory":
					Engine.Build(() => text.AddComponent<SingNoteTrickery>()); // sings the number in its sixth line
					Backdrop(text, go =>
					{
						RandomColors boxes = Art.Fill(go.AddComponent<RandomColors>());
						boxes.colors = new[] { Color.red, Color.green, Color.blue };
						boxes.alphaValue = 1;
					});
					break;
				case "Museum": Backdrop(text, go => Art.Fill(go.AddComponent<SpriteChoice>())); break;
				case "GameDev":
					Backdrop(text, go =>
					{
						for (int i = 0; i < 32; i++)
						{
							GameDevScreenPixel pixel = Art.Object("Pixel", go.transform, i % 8, i / 8).AddComponent<GameDevScreenPixel>();
							pixel.column = i % 8;
							pixel.row = i / 8;
							pixel.color1 = Color.white;
							pixel.color2 = Color.black;
						}
					});
					break;
				case "Movies": Backdrop(text, go => Art.Fill(go.AddComponent<ScaryStory>())); break;
				case "Finale": Backdrop(text, go => go.AddComponent<SignDown>().startingPosition = 5); break;
			}
			return text;
		}

		/// <summary>The lover's choice: a text that waits, tagged OneChoiceInGame, with Gideon left and Daltevia right (each
		/// mouthing the beat) and a button on each (ChooseLover), and hearts bursting on the beat behind them.</summary>
		static GameObject Choice(string name)
		{
			GameObject text = Text(name, false, 1, "Who is your crush?");
			Line line = text.GetComponent<TextManager>().lines[0];
			line.leftSide = new SideInfo { sprite = Character("Gideon"), mouth = Beat(1) };
			line.rightSide = new SideInfo { sprite = Character("Daltevia"), mouth = Beat(1) };
			Engine.Build(() =>
			{
				text.tag = "OneChoiceInGame";
				foreach (bool gideon in new[] { true, false })
				{
					GameObject button = Art.Object(gideon ? "Gideon" : "Daltevia", text.transform, gideon ? 1.74f : 13.74f, -10, 0);
					button.transform.localScale = new Vector3(4, 4, 1);
					button.AddComponent<ButtonSquare>();
					button.AddComponent<ChooseLover>().gideon = gideon;
				}
			});
			Backdrop(text, go => Art.Fill(go.AddComponent<ParticleSystemBurst>()).amountToEmit = 5);
			return text;
		}

		/// <summary>A cutscene character: its poses (by sprite type), and a mouth that smiles or frowns, closed, open or wide.</summary>
		public static GameObject Character(string name)
		{
			return Art.Prefab(name, go =>
			{
				go.AddComponent<SpriteRenderer>().sprite = Art.Sprite(name);
				CharacterSpriteController character = go.AddComponent<CharacterSpriteController>();
				character.mouth = Art.Object("Mouth", go.transform, 0, 1, -0.1f).GetComponent<SpriteRenderer>();
				character.frownSprites = Art.Sprites(name + "Frown", 3);
				character.smileSprites = Art.Sprites(name + "Smile", 3);
				character.characterSprites = Art.Sprites(name + "Pose", 10);
			});
		}

		/// <summary>A background (a sprite) with its props under every line of the text; on each line the props get the cue 1
		/// half a second before its end and 0 just before it (TextManager sends them "SetSongSprite").</summary>
		static void Backdrop(GameObject text, System.Action<GameObject> props)
		{
			GameObject backdrop = Art.Prefab(text.name + "Backdrop", go => { go.AddComponent<SpriteRenderer>(); props(go); });
			foreach (Line line in text.GetComponent<TextManager>().lines)
			{
				line.background.@object = backdrop;
				line.background.mouth = Beat(line.targetTime);
			}
		}

		static MouthState[] Beat(float end)
		{
			return new[] { new MouthState { time = end - 0.5f, sprite = 1 }, new MouthState { time = end - 0.1f, sprite = 0 } };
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
