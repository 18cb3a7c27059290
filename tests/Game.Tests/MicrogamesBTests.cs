// Microgames, part B: each runs in the MicroTester scene from its start, is won by touches (or keys) and lost.
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MicrogamesBTests : GameTest
	{
		/// <summary>The MicroTester scene running the game of the given script, with chance fixed by the seed.</summary>
		T Start<T>(int seed = 1) where T : Component
		{
			UnityEngine.Random.seed = seed;
			Host.Scenes.MicroTester.GameName = typeof(T).Name;
			Load("MicroTester");
			Run(0.1f);
			return Find<T>();
		}

		/// <summary>Runs the game until its GameComplete, calling the plan before each frame; the result it sent.</summary>
		bool Play(float seconds, Action plan = null)
		{
			for (float end = Time.time + seconds; Time.time < end && Completes.Count == 0;)
			{
				if (plan != null) plan();
				Engine.Step();
			}
			NoExceptions();
			Assert.Single(Completes);
			return Completes[0];
		}

		static float Third(int spot) { return (spot - 1) * 6; }

		[Fact]
		public void GuardDogWinsByWalkingToTheHiddenDoorAndLosesOnTheTimer()
		{
			GuardDog dog = Start<GuardDog>();
			Assert.True(Play(7, () => { if (dog.inPlace && !dog.spotted && Finger.GetExists(0) == false) Tap(Third(dog.characterGoal), 0); }));
			Completes.Clear();
			RunUntil(() => Find<GuardDog>() != dog, 2);
			Assert.False(Play(7));
		}
	}
}
