// The start: builds the first scene ("GameStart" unless told otherwise) and runs the frame loop, printing
// each scene load, each Debug.Log/print, each GameComplete and the PlayerPrefs that changed.
//   dotnet run --project host -- [--scene NAME] [--game MICROGAME] [--speed N] [--difficulty N] [--quick-progress] [--always-perform] [--seconds N] [--input FILE] [--seed N] [--quiet-prefs]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = "GameStart", input = null;
			float seconds = 10f;
			bool prefs = true;
			// The options go into SettingsOverride before Boot.Start, and settings is kept so the
			// two flags below can change them.
			Options settings = Scenes.GameStart.SettingsOverride = Scenes.GameStart.Settings();
			// Each valued option reads args[++i], so a trailing option with no value throws
			// IndexOutOfRangeException; numbers are parsed in the invariant culture, so "1.5"
			// works under any system locale.
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--scene": scene = args[++i]; break;
					case "--game": Scenes.MicroTester.GameName = args[++i]; break;
					case "--speed": Scenes.MicroTester.Speed = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
					case "--difficulty": Scenes.MicroTester.Difficulty = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
					case "--quick-progress": settings.quickProgress = true; break;
					case "--always-perform": settings.alwaysPerform = true; break;
					case "--seconds": seconds = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
					case "--input": input = args[++i]; break;
					case "--seed": UnityEngine.Random.seed = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
					case "--quiet-prefs": prefs = false; break;
					// An unknown argument prints the usage and exits with code 2 before anything
					// runs.
					default:
						Console.Error.WriteLine("usage: Host [--scene NAME] [--game MICROGAME] [--speed N] [--difficulty N] [--quick-progress] [--always-perform] [--seconds N] [--input FILE] [--seed N] [--quiet-prefs]");
						return 2;
				}
			}
			List<InputScript.Step> steps = input == null ? new List<InputScript.Step>() : InputScript.Parse(File.ReadAllLines(input));
			// Log lines are printed as "[log]" and other types are lower-cased, for example
			// "[warning]"; exceptions are cut to their first two lines, joined by " | ".
			Debug.Logged += (type, message) => Console.WriteLine(Stamp() + (type == LogType.Log ? "[log] " : "[" + type.ToString().ToLowerInvariant() + "] ")
				+ (type == LogType.Exception ? string.Join(" | ", message.Split('\n'), 0, Math.Min(2, message.Split('\n').Length)).Replace("\r", "") : message));
			Engine.SceneLoaded += name => Console.WriteLine(Stamp() + "[scene] " + name);
			CompleteLog.Completed += success => Console.WriteLine(Stamp() + "[GameComplete] " + success);
			if (prefs) PlayerPrefs.Changed += (key, value) => Console.WriteLine(Stamp() + "[prefs] " + key + " = " + (value ?? "(deleted)"));
			Boot.Start(scene);
			var player = new InputScript(steps);
			// The 1e-4 keeps rounding error from adding a frame: 10 s at a 0.02 s frame time gives
			// 500 frames even if the division comes out as 500.0000001.
			int frames = (int)Math.Ceiling(seconds / Engine.FrameTime - 1e-4);
			for (int f = 0; f < frames && !Engine.QuitRequested; f++)
			{
				// Scripted input gets the current unscaled time before each Engine.Step.
				player.Feed(Time.unscaledTime);
				Engine.Step();
			}
			// The exit code is 0 whatever the game's outcome.
			return 0;
		}

		/// <summary>
		/// The time is printed with two decimals and padded to seven characters, so 3.5 becomes "
		/// 3.50 ".
		/// </summary>
		static string Stamp() { return Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + " "; }
	}
}
