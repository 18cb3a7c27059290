// The touch screen's stand-in: a script of timed touches (in world units, through the main camera) and keys.
// One step a line, "#" starts a comment:
//   <seconds> tap <x> <y>            a touch down, and up 0.1 s later
//   <seconds> down <finger> <x> <y>  a finger goes down
//   <seconds> move <finger> <x> <y>  it moves
//   <seconds> up <finger>            it lifts
//   <seconds> key <name>             a key pressed and released ("space", "escape", "a", "left")
//   <seconds> keydown <name> / keyup <name>
//   <seconds> focus true|false       the app gains or loses focus
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	public sealed class InputScript
	{
		public sealed class Step
		{
			public float time;
			public string verb;
			public string[] args;
		}

		readonly List<Step> steps;
		int next;

		public InputScript(List<Step> steps) { this.steps = steps; }

		public static List<Step> Parse(IEnumerable<string> lines)
		{
			var list = new List<Step>();
			foreach (string raw in lines)
			{
				string line = raw.Split('#')[0].Trim();
				if (line.Length == 0) continue;
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				var step = new Step { time = F(parts[0]), verb = parts[1], args = parts[2..] };
				if (step.verb == "tap")
				{
					list.Add(new Step { time = step.time, verb = "down", args = new[] { "9", step.args[0], step.args[1] } });
					list.Add(new Step { time = step.time + 0.1f, verb = "up", args = new[] { "9" } });
				}
				else if (step.verb == "key")
				{
					list.Add(new Step { time = step.time, verb = "keydown", args = step.args });
					list.Add(new Step { time = step.time + 0.05f, verb = "keyup", args = step.args });
				}
				else list.Add(step);
			}
			return list.OrderBy(a => a.time).ToList(); // stable: steps of the same time keep the file's order
		}

		/// <summary>Queues every step whose time has come.</summary>
		public void Feed(float now)
		{
			for (; next < steps.Count && steps[next].time <= now + 1e-4f; next++)
			{
				Step s = steps[next];
				switch (s.verb)
				{
					case "down": Touch(int.Parse(s.args[0]), F(s.args[1]), F(s.args[2]), TouchPhase.Began); break;
					case "move": Touch(int.Parse(s.args[0]), F(s.args[1]), F(s.args[2]), TouchPhase.Moved); break;
					case "up": Engine.Touch(int.Parse(s.args[0]), last.TryGetValue(int.Parse(s.args[0]), out Vector2 p) ? p : Vector2.zero, TouchPhase.Ended); break;
					case "keydown": Engine.Key(s.args[0], true); break;
					case "keyup": Engine.Key(s.args[0], false); break;
					case "focus": Engine.Focus(s.args[0] == "true"); break;
					default: throw new FormatException("unknown input step: " + s.verb);
				}
			}
		}

		readonly Dictionary<int, Vector2> last = new Dictionary<int, Vector2>();

		void Touch(int finger, float x, float y, TouchPhase phase)
		{
			Vector2 screen = Screen(new Vector3(x, y, 0));
			last[finger] = screen;
			Engine.Touch(finger, screen, phase);
		}

		/// <summary>A world point's screen position through the main camera.</summary>
		public static Vector2 Screen(Vector3 world)
		{
			Camera camera = Camera.main;
			return camera == null ? new Vector2(world.x, world.y) : (Vector2)camera.WorldToScreenPoint(world);
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}
}
