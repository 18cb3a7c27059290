using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Microgames, part C: each runs from its start in the MicroTester scene and its own GameComplete(true) and
	// GameComplete(false) come from the touches or keys the test feeds in.
	public class MicrogamesCTests : GameTest
	{
		/// <summary>Runs the microgame in MicroTester, calling the plan before each frame, until its first GameComplete.</summary>
		bool Play(string game, Action plan = null, float seconds = 12, int seed = 3)
		{
			Host.Scenes.MicroTester.GameName = game;
			UnityEngine.Random.seed = seed;
			Load("MicroTester");
			RunUntil(() => Completes.Count > 0 || Step(plan), seconds);
			NoExceptions();
			Assert.NotEmpty(Completes);
			return Completes[0];
		}

		static bool Step(Action plan) { if (plan != null) plan(); return false; }

		static void Press(string key) { Engine.Key(key, true); Engine.Key(key, false); }

		[Theory, InlineData(true), InlineData(false)]
		public void BirdFlapFlapsThroughThePipesOrFalls(bool win)
		{
			Assert.Equal(win, Play("BirdFlap", () =>
			{
				BirdFlap g = Find<BirdFlap>();
				if (!win || g == null || g.pipes == null) return;
				GameObject next = g.pipes.Where(p => p.transform.position.x > g.bird.transform.position.x - 3).OrderBy(p => p.transform.position.x).FirstOrDefault();
				if (g.bird.transform.position.y < (next == null ? 0 : next.transform.position.y) - 1 && g.momentum < 0) Press("space");
			}));
		}
	}
}
