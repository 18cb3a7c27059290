// Microgames, part B: each runs in the MicroTester scene from its start, is won by touches (or keys) and lost.
using System;
using System.Linq;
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

		/// <summary>Runs the game until its GameComplete, calling the plan before each frame; the result it gave.</summary>
		bool Play(float seconds, Action plan = null)
		{
			// Completes is cleared first, so only this round's GameComplete results are counted.
			// The loop stops when the time runs out or MicroTester.pausable becomes true. For
			// example, Play(7) started at Time.time 3 steps frames until 10 at most. The plan runs
			// before each Engine.Step, so any input it sends is seen on that frame. Exactly one
			// result must arrive, or Assert.Single fails.
			Completes.Clear();
			for (float end = Time.time + seconds; Time.time < end && !MicroTester.pausable;)
			{
				if (plan != null) plan();
				Engine.Step();
			}
			NoExceptions();
			Assert.Single(Completes);
			return Completes[0];
		}

		/// <summary>Waits for MicroTester to start the game again; its new script.</summary>
		static T Next<T>(T old) where T : Component
		{
			// Checks against the old script as well as for null, because the old one can still be
			// found right after the round ends. The wait has a limit of 3. One more engine step is
			// taken before the new script is returned.
			RunUntil(() => Find<T>() != null && Find<T>() != old, 3);
			Engine.Step();
			return Find<T>();
		}

		/// <summary>A finger dragged from one point to another over a few frames, then lifted.</summary>
		static void Drag(float x0, float y0, float x1, float y1)
		{
			// Each touch phase gets its own Engine.Step, so a Drag call inside a plan advances
			// four frames on top of Play's own step. For example, Drag(-2, -4.3f, 2.3f, -4.3f)
			// passes through (0.15, -4.3).
			Down(0, x0, y0); Engine.Step();
			Move(0, (x0 + x1) / 2, (y0 + y1) / 2); Engine.Step();
			Move(0, x1, y1); Engine.Step();
			Up(0, x1, y1); Engine.Step();
		}

		/// <summary>
		/// The point where Steer or Hold last put finger 0. Null means no finger is down, so the
		/// next call sends Down instead of Move. Lift resets it to null.
		/// </summary>
		Vector2? held;

		/// <summary>One frame of a finger held down from a point and moved a step towards a target.</summary>
		void Steer(Vector3 from, float x, float y, float step = 2)
		{
			// The first call only puts the finger down at from. Each later call moves it at most
			// step units toward the target. For example, from (0,0) toward (0,5) with step 2 it
			// goes to (0,2), then (0,4), then (0,5).
			if (held == null) { held = from; Down(0, from.x, from.y); return; }
			held = Vector2.MoveTowards(held.Value, new Vector2(x, y), step);
			Move(0, held.Value.x, held.Value.y);
		}

		/// <summary>The held finger lifted.</summary>
		void Lift() { Up(0, 0, 0); held = null; }

		/// <summary>A finger held down (put down on the first frame) and moved to the point.</summary>
		void Hold(float x, float y)
		{
			// Unlike Steer, the finger jumps straight to the point on every call.
			if (held == null) Down(0, x, y); else Move(0, x, y);
			held = new Vector2(x, y);
		}

		static void Tap(Vector3 point) { Tap(point.x, point.y); }

		/// <summary>
		/// Maps spot 1, 2 or 3 to x 0, 6 or 12.
		/// </summary>
		static float Third(int spot) { return (spot - 1) * 6; }

		[Fact]
		public void GuardDogWinsByWalkingToTheHiddenDoorAndLosesOnTheTimer()
		{
			PlayerPrefs.SetInt("TopColor", 1); // the look Master gives a new player
			GuardDog dog = Start<GuardDog>();
			// Taps only while the dog is inPlace and not spotted and finger 0 is not already down,
			// so a tap is not repeated on every frame. The tap goes to the x of the goal spot, at
			// y 0. The second round gets no plan.
			Assert.True(Play(7, () => { if (dog.inPlace && !dog.spotted && !Finger.GetExists(0)) Tap(Third(dog.characterGoal), 0); }));
			Next(dog);
			Assert.False(Play(7));
		}

		[Fact]
		public void PaperFileWinsWhenEachPaperIsDraggedToItsPileAndCountsTheFailuresForItsTip()
		{
			PaperFile game = Start<PaperFile>();
			// The successNumber guard stops the plan from indexing past the last paper. Each paper
			// is dragged from (-2, -4.3) to x -7 when its paperValue is 0 and to x 2.3 otherwise.
			Assert.True(Play(7, () => { if (game.successNumber < game.paperPile.Length) Drag(-2f, -4.3f, game.paperValue[game.successNumber] == 0 ? -7 : 2.3f, -4.3f); }));
			// The key is built from the first game's name before Next replaces it. The count
			// stored under it must rise by one with each lost round.
			string key = "TutorialFor:" + game.name;
			game = Next(game);
			Assert.False(Play(8));
			Assert.Equal(1, PlayerPrefs.GetInt(key));
			Next(game);
			Assert.False(Play(8));
			Assert.Equal(2, PlayerPrefs.GetInt(key));
		}

		[Fact]
		public void PeterTapperWinsByRefillingEachEmptyGlassAndLosesOnASpillOrAnEmptyGlass()
		{
			PeterTapper game = Start<PeterTapper>();
			Assert.True(Play(9, () =>
			{
				// Tables map to tap points by index: even indexes get x -4 and odd ones x 4,
				// indexes below 2 get y 2 and the rest y -6. For example, table 3 maps to (4, -6).
				int empty = Array.FindIndex(game.tables, t => !t.full);
				if (empty >= 0) Tap(empty % 2 == 0 ? -4 : 4, empty < 2 ? 2 : -6);
			}));
			game = Next(game);
			// A single tap at table 3's point, sent straight after the restart, must end the round
			// in a loss within 2 seconds. The third round gets no input and must be lost as well.
			Tap(4, -6);
			Assert.False(Play(2));
			Next(game);
			Assert.False(Play(9));
		}

		/// <summary>DemonShowdown's player steered, while the arms get ready, onto the row of a resting arm (or of an attacking one).</summary>
		void DemonShowdownPlan(DemonShowdown game, bool intoArms)
		{
			// Finds the first arm whose tentacleGoing equals intoArms. Only in stage 1, and only
			// when such an arm exists, does the player head for that arm's y. Otherwise the target
			// is the player's own y, so it holds still.
			int row = Array.IndexOf(game.tentacleGoing, intoArms);
			float y = game.stage == 1 && row >= 0 ? game.tentacles[row].transform.position.y : game.player.transform.position.y;
			Steer(game.player.transform.position, 0, y);
		}

		[Fact]
		public void DemonShowdownIsWonClearOfTheArmsAndLostInTheirWay()
		{
			DemonShowdown game = Start<DemonShowdown>();
			Assert.True(Play(12, () => DemonShowdownPlan(game, false)));
			// Lifting clears held, so the next round's first Steer sends Down at the new player's
			// position.
			Lift();
			game = Next(game);
			Assert.False(Play(12, () => DemonShowdownPlan(game, true)));
		}

		/// <summary>DodgeFire's player steered to the nearest lane with no fireball coming (or to one with a fireball coming).</summary>
		void DodgeFirePlan(DodgeFire game, bool intoFire)
		{
			// best starts at the player's own y, so when no lane matches, Steer holds the player
			// in place.
			Vector3 player = game.player.transform.position;
			float best = player.y, distance = float.MaxValue;
			for (int i = 0; i < game.fireballs.Length; i++)
			{
				float x = game.fireballs[i].transform.position.x, y = game.fireballs[i].transform.position.y - 0.5f;
				// A fireball counts as coming when its fireballsNumber is above 0, unless its x
				// lies between -18.2 and 2.5 to the left of the player.
				bool coming = game.fireballsNumber[i] > 0 && !(x < player.x - 2.5f && x > -18.2f);
				// Keeps the matching lane closest to the player. For example, with the player at y
				// 0 and matching lanes at -3 and 2, it picks 2.
				if (coming == intoFire && Mathf.Abs(y - player.y) < distance) { best = y; distance = Mathf.Abs(y - player.y); }
			}
			Steer(player, 0, best);
		}

		[Fact]
		public void DodgeFireIsWonOutOfTheFireballsLanesAndLostInOne()
		{
			DodgeFire game = Start<DodgeFire>();
			Assert.True(Play(13, () => DodgeFirePlan(game, false)));
			Lift();
			game = Next(game);
			Assert.False(Play(13, () => DodgeFirePlan(game, true)));
		}

		[Fact]
		public void MineCartReachesTheTrackEndWhenEachRockAndShutGateIsTappedAndLosesToTheFirst()
		{
			// Difficulty is set before Start so the game is built at level 2. The Contains check
			// requires this seed to produce at least one shut gate.
			Host.Scenes.MicroTester.Difficulty = 2;
			MineCart game = Start<MineCart>();
			Assert.Contains(true, game.gate);
			Assert.True(Play(14, () =>
			{
				// Picks the first obstacle that still exists with x strictly between -8 and 8. The
				// FirstOrDefault overload returns -1 when none qualifies, and then nothing is
				// tapped.
				int i = Enumerable.Range(0, game.obstacles.Length).FirstOrDefault(o => game.exists[o] && game.obstacles[o].transform.position.x is > -8 and < 8, -1);
				if (i >= 0) Tap(game.obstacles[i].transform.position.x, 0);
			}));
			Next(game);
			Assert.False(Play(14));
		}

		[Fact]
		public void RideShootIsWonWhenEveryShelfIsShotClearAndLostOnTheTimer()
		{
			RideShoot game = Start<RideShoot>();
			Assert.True(Play(9, () =>
			{
				// Taps the first bunch whose groupsExist flag is still true, at its position.
				// After the win, marker must have reached the number of bunches.
				int j = Array.IndexOf(game.groupsExist, true);
				if (j >= 0) Tap(game.bunches[j].transform.position);
			}));
			Assert.True(game.marker >= game.bunches.Length);
			Next(game);
			Assert.False(Play(9));
		}

		[Fact]
		public void PlatformJumpIsWonByJumpingEachBadGuyAndLostToTheFirst()
		{
			PlatformJump game = Start<PlatformJump>();
			// frames tracks the jump press. At 0 no finger is down. Down sets it to 1, each later
			// call adds one, and Up is sent on the tenth call after the press, when it passes 10.
			// A new jump starts only when an enemy is 1.5 to 3.5 units ahead and canJump is true.
			int frames = 0;
			Assert.True(Play(9, () =>
			{
				float px = game.player.transform.position.x;
				bool ahead = Array.Exists(game.enemies, e => e != null && e.transform.position.x - px is > 1.5f and < 3.5f);
				if (frames > 0 && ++frames > 10) { Up(0, 0, 0); frames = 0; }
				else if (frames == 0 && ahead && game.canJump) { Down(0, 0, 0); frames = 1; }
			}));
			Next(game);
			Assert.False(Play(9));
		}

		[Fact]
		public void SpectroMeterIsWonByHoldingTheMeterUnderEachHiddenGhostAndLostOnTheTimer()
		{
			SpectroMeter game = Start<SpectroMeter>();
			Assert.True(Play(21, () =>
			{
				// Steers from one unit below the meter toward a point 3 units below the current
				// location. After the win, progress must equal goal.
				Vector3 ghost = game.locations[game.currentLocation];
				Steer(game.meter.transform.position - Vector3.up, ghost.x, ghost.y - 3);
			}));
			Assert.Equal(game.goal, game.progress);
			Lift();
			Next(game);
			Assert.False(Play(21));
		}

		[Fact]
		public void VacuumSuckIsWonByCapturingEveryGhostAndLostWhenOneEscapes()
		{
			VacuumSuck game = Start<VacuumSuck>();
			Assert.True(Play(11, () =>
			{
				// The target starts vacuumDifference above the vacuum. Any ghost not parented to
				// the vacuum that lies higher replaces it. The finger's target is then moved back
				// down by vacuumDifference and kept within ±8.8.
				Vector3 target = game.vacuum.transform.position + new Vector3(0, game.vacuumDifference, 0);
				foreach (GameObject ghost in game.ghosts)
					if (ghost.transform.parent != game.vacuum.transform && (target == game.vacuum.transform.position || ghost.transform.position.y > target.y)) target = ghost.transform.position;
				// at a hand's speed: the game catches by where the vacuum was before it moved this frame
				Steer(game.vacuum.transform.position, Mathf.Clamp(target.x, -8.8f, 8.8f), Mathf.Max(target.y - game.vacuumDifference, -8.8f), 0.5f);
			}));
			Lift();
			Next(game);
			Assert.False(Play(11));
		}

		[Fact]
		public void DalteviaSingIsWonHoldingTheFingerAtTheMarkersHeightAndLostFarFromIt()
		{
			DalteviaSing game = Start<DalteviaSing>();
			// Maps the goal pointer's y linearly onto the finger's range. y 2.1 gives bottom and y
			// 5.5 gives top, so y 3.8 gives the midpoint. To lose, the finger holds at the far end
			// from the pointer, and health must reach 0.
			float top = game.playerPointerLimitTop, bottom = game.playerPointerLimitBottom;
			Assert.True(Play(11, () => Hold(0, bottom + (top - bottom) * (game.goalPointer.transform.position.y - 2.1f) / 3.4f)));
			Lift();
			game = Next(game);
			Assert.False(Play(11, () => Hold(0, game.goalPointer.transform.position.y > 3.8f ? bottom : top)));
			Assert.Equal(0, game.health);
		}

		[Fact]
		public void DemonActIsWonByFastTapsAndLostBySlowOnes()
		{
			DemonAct game = Start<DemonAct>();
			// A tap on every frame wins with progress at 1. The losing round taps only on frames
			// whose frameCount is a multiple of 25.
			Assert.True(Play(9, () => Tap(0, 0)));
			Assert.Equal(1, game.progress);
			Next(game);
			Assert.False(Play(9, () => { if (Time.frameCount % 25 == 0) Tap(0, 0); }));
		}

		[Fact]
		public void DorbenixArrangeIsWonWithEachDiscOnItsSeatAndLostOnTheTimer()
		{
			DorbenixArrange game = Start<DorbenixArrange>();
			// At least one disc must start out of place. Each plan call drags the first loose disc
			// to the location with the same index.
			Assert.Contains(false, game.done);
			Assert.True(Play(12, () =>
			{
				int i = Array.IndexOf(game.done, false);
				if (i >= 0) Drag(game.loose[i].transform.position.x, game.loose[i].transform.position.y, game.locations[i].x, game.locations[i].y);
			}));
			Next(game);
			Assert.False(Play(12));
		}

		[Fact]
		public void PianoPlayIsWonByTheRedKeysInARowAndAWrongKeyStartsItAgain()
		{
			PianoPlay game = Start<PianoPlay>();
			// Taps use the x of the wanted key and the y of key 0.
			Func<int, Vector3> key = k => game.keys[k].transform.position;
			Assert.True(Play(9, () => { Tap(key(game.desiredKey[0]).x, key(0).y); Run(0.1f); }));
			game = Next(game);
			// desiredKey[0] is read again for each tap. Two taps on it must raise gameProgress to
			// 2.
			Tap(key(game.desiredKey[0]).x, key(0).y);
			Tap(key(game.desiredKey[0]).x, key(0).y);
			Assert.Equal(2, game.gameProgress);
			Run(0.6f);
			// The next key, wrapping within six (so 5 gives 0), is a wrong key. It must reset
			// gameProgress to 0.
			Tap(key((game.desiredKey[0] + 1) % 6).x, key(0).y);
			Assert.Equal(0, game.gameProgress);
			Assert.False(Play(9));
		}

		[Fact]
		public void HellEscapeIsWonByBlastingEachArmInItsColumnAndLostWhenOneReachesTheEnd()
		{
			HellEscape game = Start<HellEscape>();
			Assert.True(Play(9, () =>
			{
				// Taps the column x of the first arm whose demonArmProgress is past 3.2, at y 0.
				int arm = Array.FindIndex(game.demonArmProgress, p => p > 3.2f);
				if (arm >= 0) Tap(game.demonArms[arm].transform.position.x, 0);
			}));
			Next(game);
			Assert.False(Play(9));
		}

		[Fact]
		public void MineralStealIsWonByHoldingPastTheLasersToTheDiamondAndLostWaitingUnderOne()
		{
			MineralSteal game = Start<MineralSteal>();
			// Holding one finger at (0, 0) for the whole round must leave the diamond parented to
			// the robot. The losing round gets a single tap, after which failBackMove must be set.
			Assert.True(Play(8, () => Hold(0, 0)));
			Assert.Equal(game.robot.transform, game.diamond.transform.parent);
			Lift();
			game = Next(game);
			Tap(0, 0);
			Assert.False(Play(8));
			Assert.True(game.failBackMove);
		}

		[Fact]
		public void RolePlayIsWonByHittingAndBlockingTheAttacksAndLostWhenThePlayerFalls()
		{
			RolePlay game = Start<RolePlay>();
			// attack holds the time at which enemyAttacking was first seen true, and goes back to
			// -1 once it is false. No tap is sent while playerCooldown is 0 or more. Otherwise (4,
			// 0) is tapped when no attack is under way, and (-4, 0) when an attack has lasted over
			// 0.2 s and the player is not already defending.
			float attack = -1;
			Assert.True(Play(21, () =>
			{
				if (!game.enemyAttacking) attack = -1;
				else if (attack < 0) attack = Time.time;
				if (game.playerCooldown >= 0) return;
				if (!game.enemyAttacking) Tap(4, 0);
				else if (Time.time - attack > 0.2f && !game.playerDefending) Tap(-4, 0);
			}));
			Assert.Equal(0, game.enemyHealth);
			Assert.Equal(100, game.playerHealth);
			game = Next(game);
			Assert.False(Play(21));
			Assert.True(game.playerHealth <= 0);
		}

		[Fact]
		public void BalloonPopIsWonByPoppingTheCEOsBalloonsAndShootingThemAndLostWhenTheShotsAreWasted()
		{
			// Set to level 2 before Start. The first CEO location must hold a balloon.
			Host.Scenes.MicroTester.Difficulty = 2;
			BalloonPop game = Start<BalloonPop>();
			Assert.True(game.balloons[game.CEOLocations[0]]);
			Assert.True(Play(9, () =>
			{
				// Taps the face spot of the first CEO location not yet shot.
				int ceo = Array.Find(game.CEOLocations, c => !game.shot[c]);
				Tap(game.faceSpots[ceo]);
			}));
			Assert.True(Array.TrueForAll(game.CEOLocations, c => game.shot[c]));
			game = Next(game);
			// Picks the lowest index from 0 to 7 that is not a CEO location. Nine taps there, then
			// two on each CEO spot, must leave shotsLeft at 0 before the round is played out.
			int other = Enumerable.Range(0, 8).First(i => !game.CEOLocations.Contains(i));
			for (int i = 0; i < 9; i++) Tap(game.faceSpots[other]);
			foreach (int ceo in game.CEOLocations) { Tap(game.faceSpots[ceo]); Tap(game.faceSpots[ceo]); }
			Assert.Equal(0, game.shotsLeft);
			Assert.False(Play(9));
		}

		[Fact]
		public void VolcanoEscapeIsWonByJumpingEachBoulderAndLostToTheFirst()
		{
			VolcanoEscape game = Start<VolcanoEscape>();
			Assert.True(Play(9, () =>
			{
				float px = game.player.transform.position.x;
				// Taps only when a boulder is 3.5 to 5.5 units ahead and jumpCounter is exactly
				// Mathf.PI. After the win, bouldersSent must equal numberOfBoulders.
				if (Array.Exists(game.boulders, b => b != null && b.transform.position.x - px is > 3.5f and < 5.5f) && game.jumpCounter == Mathf.PI) Tap(0, 0);
			}));
			Assert.Equal(game.numberOfBoulders, game.bouldersSent);
			Next(game);
			Assert.False(Play(9));
		}

		/// <summary>PhoneCall's number dialled on its keypad.</summary>
		static void Dial(PhoneCall game, string number)
		{
			// Digit '1' maps to numbers[0] and '9' to numbers[8]. For example, "5551111" taps
			// numbers[4] three times, then numbers[0] four times.
			foreach (char digit in number) Tap(game.numbers[digit - '1'].transform.position);
		}

		[Fact]
		public void PhoneCallIsWonByDiallingTheNumberFoundInTheBookAndLostOnAWrongOne()
		{
			PhoneCall game = Start<PhoneCall>();
			// The book must open away from page 0. upButton is tapped until currentPage is 0,
			// whose numberText must then show in displayText. Dialling that page's number must win
			// within 1 second.
			Assert.NotEqual(0, game.currentPage);
			while (game.currentPage != 0) Tap(game.upButton.transform.position);
			Assert.Contains(game.pages[0].numberText, game.displayText.text);
			Dial(game, game.pages[0].phoneNumber);
			Assert.True(Play(1));
			game = Next(game);
			Dial(game, "5551111");
			Assert.False(Play(17));
		}

		/// <summary>TarotCards' top and bottom cards that match the shown ones (or that don't), tapped once the deal is done.</summary>
		static void TarotPlan(TarotCards game, bool match)
		{
			// Does nothing while a pair is being checked, while a top card is already selected, or
			// while the first top card's x scale is not 1. FindIndex then picks the first card
			// whose value matches the correct one, or the first that doesn't when match is false.
			if (game.checking || game.topSelection != -1 || game.cardsTop[0].transform.localScale.x != 1) return;
			int top = Array.FindIndex(game.topValues, v => (v == game.correctTopNumber) == match);
			int bottom = Array.FindIndex(game.bottomValues, v => (v == game.correctBottomNumber) == match);
			Tap(game.cardsTop[top].transform.position);
			Tap(game.cardsBottom[bottom].transform.position);
		}

		[Fact]
		public void TarotCardsIsWonByEnoughMatchingPairsAndLostByWrongOnes()
		{
			TarotCards game = Start<TarotCards>();
			Assert.True(Play(21, () => TarotPlan(game, true)));
			// Winning needs progress to reach goal. Losing with only mismatched pairs must leave
			// progress at 0.
			Assert.Equal(game.goal, game.progress);
			game = Next(game);
			Assert.False(Play(21, () => TarotPlan(game, false)));
			Assert.Equal(0, game.progress);
		}
	}
}
