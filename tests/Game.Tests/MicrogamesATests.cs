// Microgames, part A: each runs from its start in the MicroTester scene and plays to its own
// GameComplete(true) and GameComplete(false) from the touches (or keys) the test feeds in.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MicrogamesATests : GameTest
	{
		/// <summary>Starts the named microgame in MicroTester, runs the plan on its script, then runs until it completes.</summary>
		T Play<T>(Action<T> plan = null, float seconds = 15) where T : MonoBehaviour
		{
			Host.Scenes.MicroTester.GameName = typeof(T).Name;
			Load("MicroTester");
			// This short run lets the scene start the game before its script is looked up.
			Run(0.1f);
			T game = Find<T>();
			Assert.NotNull(game);
			if (plan != null) plan(game);
			// The plan runs to its end before this, and then the game runs until its first
			// GameComplete.
			RunUntil(() => Completes.Count > 0, seconds);
			// Exactly one report is allowed, so a game that completes twice fails here.
			Assert.Single(Completes);
			NoExceptions();
			return game;
		}

		/// <summary>Holds a finger down at the start and moves it, a step a frame, toward the target until done.</summary>
		static void Drag(Vector3 start, Func<Vector3> target, Func<bool> done, float step = 1, float seconds = 10)
		{
			// The target is read again on every frame, so a moving object is followed. MoveTowards
			// moves the finger at most `step` a frame: with step 1, going from (0,-3) to (5,-3)
			// takes five frames.
			Vector3 at = start;
			Down(0, at.x, at.y);
			Wait(() => { at = Vector3.MoveTowards(at, target(), step); Move(0, at.x, at.y); return done(); }, seconds);
			Up(0, at.x, at.y);
		}

		/// <summary>
		/// If the condition is not met in time, the test fails instead of carrying on.
		/// </summary>
		static void Wait(Func<bool> condition, float seconds = 10) { Assert.True(RunUntil(condition, seconds)); }

		// BoxFill: a tap drops the lowest bundle; it lands in a box passing under the injector.
		[Fact]
		public void BoxFillWinsWhenEveryBundleIsBoxedAndLosesWhenTheLastBoxPasses()
		{
			// Each bundle gets one tap, made when box k is within 0.2 of x = -0.8.
			Play<BoxFill>(g => { for (int i = 0; i < g.peanuts.Length; i++) { int k = i; Wait(() => Math.Abs(g.boxes[k].transform.position.x + 0.8f) < 0.2f); Tap(0, 0); } });
			Assert.True(Completes[0]);
			// Clearing the list lets the next Play's single-report check count only its own game.
			Completes.Clear();
			Run(1);
			Play<BoxFill>();
			Assert.False(Completes[0]);
			// The list is not cleared after the first loss, so it ends up holding both losses.
			Wait(() => Completes.Count == 2, 15);
			// the 2nd failure counts up to the hint, which MicroGameLauncher shows
			Assert.Equal(new[] { false, false }, Completes);
			Assert.Equal(2, PlayerPrefs.GetInt("TutorialFor:BoxFill(Clone)"));
		}

		// ItemCatch: the crate follows the finger under the lowest vase still falling.
		[Fact]
		public void ItemCatchWinsWhenTheTimerEndsAndLosesWhenAVaseFalls()
		{
			// The crate follows the first vase still on screen that is not flagged in
			// objectsOnScreenTarget. With no such vase, DefaultIfEmpty keeps it at x = 0.
			Play<ItemCatch>(g => Drag(new Vector3(0, -3), () => new Vector3(g.objectsOnScreen.Where((o, i) => o != null && !g.objectsOnScreenTarget[i])
				.Select(o => o.transform.position.x).DefaultIfEmpty(0).First(), -3), () => g.finished));
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<ItemCatch>();
			Assert.False(Completes[0]);
		}

		// CEOCapture: the cage drops on a tap; he is caught only while he stands at the peanut.
		[Fact]
		public void CEOCaptureWinsWhenTheCageFallsOnHimAtThePeanutAndLosesOnAMiss()
		{
			Play<CEOCapture>(g => { Wait(() => Vector3.Distance(g.CEO.transform.position, g.peanutLocation) < 0.1f); Tap(0, 0); });
			Assert.True(Completes[0]);
			Completes.Clear();
			// A tap at the start drops the cage before he reaches the peanut.
			Play<CEOCapture>(g => Tap(0, 0));
			Assert.False(Completes[0]);
		}

		// CastleBuild: a tap drops the shuttle's piece; over its outline it is placed, else it falls.
		[Fact]
		public void CastleBuildWinsWhenEachPieceLandsOnItsOutlineAndLosesOnAPieceOffTarget()
		{
			// Four pieces: each tap comes once the shuttle is within 0.5 of outline k.
			Play<CastleBuild>(g => { for (int i = 0; i < 4; i++) { int k = i; Wait(() => Math.Abs(g.shuttle.transform.position.x - g.castleLocations[k].transform.position.x) < 0.5f); Tap(0, 0); } });
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<CastleBuild>(g => Tap(0, 0));
			Assert.False(Completes[0]);
		}

		// MessUp: one finger holds the smoke slider in its range, another taps each switch that goes wrong;
		// the buttons switched off and the slider pushed out of range lose.
		[Fact]
		public void MessUpWinsWhenTheControlsAreKeptRightAndLosesWhenLeftAlone()
		{
			Play<MessUp>(g =>
			{
				// Finger 0 holds the slider for the whole game. Finger 1 goes down on one frame
				// and up on the next, so each wrong switch gets a touch of its own.
				bool down = false;
				Down(0, 5.6f, -5);
				Wait(() =>
				{
					// Wrong magic buttons are handled first, and only then the projector switch.
					SpriteRenderer wrong = g.magicButtons.Where((b, i) => !g.magicGood[i]).FirstOrDefault() ?? (g.projectorGood ? null : g.projectorSwitch);
					if (down) Up(1, 0, 0);
					else if (wrong != null) Down(1, wrong.transform.position.x, wrong.transform.position.y);
					// This is true only right after a Down, so the following frame lifts the
					// finger.
					down = !down && wrong != null;
					return g.finished;
				}, 15);
			});
			Assert.True(Completes[0]);
			Completes.Clear();
			// Every magic button gets a tap, then the slider is dragged out to x = 2.
			Play<MessUp>(g => { foreach (var b in g.magicButtons) Tap(b.transform.position.x, b.transform.position.y); Drag(new Vector3(5.6f, -5), () => new Vector3(2, -5), () => g.finished, 0.5f); });
			Assert.False(Completes[0]);
		}

		// OuijaBoard: the planchette, held a unit above the finger, rests on each glowing letter in turn.
		[Fact]
		public void OuijaBoardWinsWhenTheWordIsSpelledAndLosesOnTheTimer()
		{
			// The finger aims one unit below the letter. Math.Min keeps the index on the last
			// letter once currentLetter has run past it.
			OuijaBoard game = Play<OuijaBoard>(g => Drag(new Vector3(0, -7), () => g.currentWord.letters[Math.Min(g.currentLetter, g.currentWord.letters.Length - 1)].location - Vector3.up, () => g.finished, 0.3f));
			Assert.True(Completes[0]);
			Assert.Equal(game.currentWord.word, game.wordDisplay.text);
			Completes.Clear();
			// Twenty seconds is enough for the word's timer to run out untouched.
			Play<OuijaBoard>(seconds: 20);
			Assert.False(Completes[0]);
		}

		// PlanetLine: the lower right corner turns the earth, the upper right the moon, until both stand upright.
		[Fact]
		public void PlanetLineWinsWhenEarthAndMoonAreUprightAndLosesOnTheTimer()
		{
			// DeltaAngle handles the wrap at 360, so 359.5 degrees counts as upright (0.5 from 0).
			Func<GameObject, bool> upright = o => Math.Abs(Mathf.DeltaAngle(o.transform.localRotation.eulerAngles.z, 0)) < 1;
			// Each loop keeps tapping its corner until its body is within 1 degree of upright.
			Play<PlanetLine>(g => { while (!upright(g.earth)) Tap(6, -6); while (!upright(g.moon)) Tap(6, 6); });
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<PlanetLine>();
			Assert.False(Completes[0]);
		}

		// CatchTheDrop and SoftShower are unfinished templates: a touch changes nothing, the timer's end wins.
		[Fact]
		public void CatchTheDropAndSoftShowerReportSuccessWhenTheirTimerEnds()
		{
			Play<CatchTheDrop>(g => Tap(0, 0));
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<SoftShower>(g => Tap(0, 0));
			Assert.True(Completes[0]);
		}

		// RocketLaunch: the slider over the rocket that launches is dragged to the middle of its rack.
		[Fact]
		public void RocketLaunchWinsWhenTheSliderIsDraggedClearAndLosesWhenItIsLeftInThePath()
		{
			Play<RocketLaunch>(g =>
			{
				// rocketOrder[0] is the rocket that launches first, and its slider is the one
				// moved. The drag ends once that rocket is above y = 6.
				GameObject slider = g.rocketOrder[0] == 0 ? g.slider1 : g.slider2;
				Drag(slider.transform.position, () => new Vector3(0, 2), () => g.rockets[g.rocketOrder[0]].transform.position.y > 6, 0.5f);
			});
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<RocketLaunch>();
			Assert.False(Completes[0]);
		}

		// ChickenPluck: a tap while the saws pass the chicken's middle plucks it a step further.
		[Fact]
		public void ChickenPluckWinsWhenFullyPluckedAndLosesOnTheTimer()
		{
			// Each tap waits until no tap is pending and razor 0 is within 1 of y = 0.
			Play<ChickenPluck>(g => { while (!g.finished) { Wait(() => !g.sent && Math.Abs(g.razors[0].transform.position.y) < 1); Tap(0, 0); } });
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<ChickenPluck>();
			Assert.False(Completes[0]);
		}

		// DemonBury (boss): a finger held on the highlight lights its candle, then the next, board after board.
		[Fact]
		public void DemonBuryWinsWhenTheThreeBoardsAreLitAndLosesOnTheTimer()
		{
			// A step of 20 puts the finger straight on the highlight every frame, even after it
			// moves.
			Play<DemonBury>(g => Drag(g.highlight.transform.position, () => g.highlight.transform.position, () => g.candles3Counter > 3, 20));
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<DemonBury>(seconds: 25);
			Assert.False(Completes[0]);
		}

		// EducationalFilm: each tap stands one student up to walk out of the room.
		[Fact]
		public void EducationalFilmWinsWhenTheRoomIsEmptyAndLosesOnTheCountdown()
		{
			Play<EducationalFilm>(g => { for (int i = 0; i < 8; i++) Tap(0, 0); });
			Assert.True(Completes[0]);
			Completes.Clear();
			// Seven taps leave one student in the room.
			Play<EducationalFilm>(g => { for (int i = 0; i < 7; i++) Tap(0, 0); });
			Assert.False(Completes[0]);
		}

		// AmandaDance: a tap on the arrow's half as it reaches the line; a tap with no arrow there is wrong.
		[Fact]
		public void AmandaDanceWinsWhenEachArrowIsHitAndLosesOnAWrongTap()
		{
			Play<AmandaDance>(g =>
			{
				// The due arrow is the first unfinished one within 0.5 of the goal line. Only its
				// x is tapped.
				Func<GameObject> due = () => g.arrows.Where((a, i) => !g.arrowDone[i] && Math.Abs(a.transform.position.y - g.arrowGoalLocation) < 0.5f).FirstOrDefault();
				while (g.arrowDone.Contains(false)) { Wait(() => due() != null, 3); Tap(due().transform.position.x, 0); }
			}, 20);
			Assert.True(Completes[0]);
			Completes.Clear();
			// No arrow is at the line at the start, so this tap is a wrong one.
			Play<AmandaDance>(g => Tap(3, 0));
			Assert.False(Completes[0]);
		}

		// CEOTend: a tap as each glass reaches the tap fills it; a tap with no glass there spills.
		[Fact]
		public void CEOTendWinsWhenEveryGlassIsFilledAndLosesOnASpill()
		{
			Play<CEOTend>(g => { for (int i = 0; i < g.glasses.Length; i++) { int k = i; Wait(() => g.glasses[k].transform.position.x < g.pourLocation + 0.4f); Tap(0, 0); } });
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<CEOTend>(g => Tap(0, 0));
			Assert.False(Completes[0]);
		}

		// VHSStack: the cart follows the finger under each falling tape; it is missed from the other side.
		[Fact]
		public void VHSStackWinsWhenTheCartCatchesEveryTapeAndLosesOnAMiss()
		{
			// Aims at the first tape not yet caught, or at 0 when none is left. The losing run
			// goes to x = 7 or -7, on the side away from the tape.
			Func<VHSStack, float> next = g => g.vhsStack.Where((t, i) => !g.vhsDone[i]).Select(t => t.transform.position.x).DefaultIfEmpty(0).First();
			Play<VHSStack>(g => Drag(new Vector3(0, -5), () => new Vector3(next(g), -5), () => g.finished));
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<VHSStack>(g => Drag(new Vector3(0, -5), () => new Vector3(next(g) > 0 ? -7 : 7, -5), () => g.finished));
			Assert.False(Completes[0]);
		}

		// PeanutMine: each tap digs one layer deeper.
		[Fact]
		public void PeanutMineWinsWhenEveryLayerIsDugAndLosesOnTheTimer()
		{
			// Taps until the depth reaches the layer count. The losing run's ten taps are fewer
			// than that.
			Play<PeanutMine>(g => { while (g.currentDepth < g.numberOfLayers) Tap(0, 0); });
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<PeanutMine>(g => { for (int i = 0; i < 10; i++) Tap(0, 0); });
			Assert.False(Completes[0]);
		}

		// AsteroidStop: a tap fires the salvo that meets each asteroid where the paths cross; left alone, it lands.
		[Fact]
		public void AsteroidStopWinsWhenTheMissilesStopTheAsteroidsAndLosesWhenOneLands()
		{
			// The salvo is fired once the asteroid is more than 6.6 from its start. The loop then
			// waits for that asteroid to go, so each salvo is used on one asteroid only.
			AsteroidStop game = Play<AsteroidStop>(g => { while (g.asteroidsLeft > 0) { Wait(() => g.asteroid != null && Vector3.Distance(g.asteroid.transform.position, g.asteroidStartLocation) > 6.6f); Tap(0, 0); Wait(() => g.asteroid == null || g.finished); } });
			Assert.True(Completes[0]);
			Assert.Equal(0, game.asteroidsLeft);
			Completes.Clear();
			Play<AsteroidStop>();
			Assert.False(Completes[0]);
		}

		// CannonTwo: when a lane's cannon is about to fire on its character, a tap moves him to the next spot.
		[Fact]
		public void CannonTwoWinsWhenEveryShotIsDodgedAndLosesOnAHit()
		{
			Play<CannonTwo>(g =>
			{
				bool down = false;
				Wait(() =>
				{
					// Any finger put down last frame is lifted first, so each dodge is a separate
					// touch.
					if (down) Up(0, 0, 0);
					down = false;
					for (int w = 0; w < 3 && !down; w++)
					{
						GameObject[] cannons = { g.cannon1[w], g.cannon2[w], g.cannon3[w] };
						// A cannon showing step 2 or 3 counts as about to fire.
						int k = Array.FindIndex(cannons, c => c.GetComponent<SpriteRenderer>().sprite == g.cannonStep2 || c.GetComponent<SpriteRenderer>().sprite == g.cannonStep3);
						float[] spots = { g.leftLimit[w], g.center[w], g.rightLimit[w] };
						// Moves to the next spot, wrapping around: with k = 2 the character goes
						// to spot 0, the left limit. Only one lane is handled per frame.
						if (k >= 0 && g.playerLocation[w] == k) { Down(0, spots[(k + 1) % 3], 0); down = true; }
					}
					return g.finished;
				}, 15);
			});
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<CannonTwo>();
			Assert.False(Completes[0]);
		}

		/// <summary>GideonDate: watches Gid's buttons light up and, once input is allowed, taps the answers back
		/// (the upper right for the first button, the lower right for the second), each flipped if wrong; early, it
		/// also taps the wrong button while Gid still shows the sequence.</summary>
		static void AnswerGideon(GideonDate g, bool wrong, bool early = false)
		{
			// Records the buttons in the order they light up.
			var shown = new System.Collections.Generic.List<int>();
			bool[] lit = new bool[2];
			int frame = 0;
			int[] sequence = null;
			Wait(() =>
			{
				// A new answer array means a new sequence, so the recorded order starts over. The
				// check is a reference comparison.
				if (g.answer != sequence) { sequence = g.answer; shown.Clear(); }
				for (int b = 0; b < 2; b++)
				{
					bool on = g.buttons[b].sprite == (b == 0 ? g.button1Sprites : g.button2Sprites)[1];
					// Only the frame a button turns on is recorded, so a button shown twice in a
					// row has to go dark in between.
					if (on && !lit[b]) shown.Add(b);
					lit[b] = on;
				}
				// Odd frames put the finger down and even frames lift it, so each answer is its
				// own tap.
				if (++frame % 2 == 0) Up(0, 4, 0);
				else if ((g.allowed || early) && g.placeHolder < shown.Count) Down(0, 4, (shown[g.placeHolder] ^ (wrong || !g.allowed ? 1 : 0)) == 0 ? -2 : -7);
				return g.finished;
			}, 20);
		}

		// GideonDate: the three growing sequences repeated back win, taps while Gid shows them don't count; a wrong entry loses.
		[Fact]
		public void GideonDateWinsWhenTheSequencesAreRepeatedAndLosesOnAWrongEntry()
		{
			Play<GideonDate>(g => AnswerGideon(g, false));
			Assert.True(Completes[0]);
			Completes.Clear();
			// The early wrong taps are ignored, so this run still wins.
			Play<GideonDate>(g => AnswerGideon(g, false, true));
			Assert.True(Completes[0]);
			Completes.Clear();
			Play<GideonDate>(g => AnswerGideon(g, true));
			Assert.False(Completes[0]);
		}
	}
}
