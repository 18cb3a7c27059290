/*
 * Tests microgames one at a time in the MicroTester scene and checks whether each round ends in a
 * win or a loss. Play sets the game name, difficulty and seed, loads the scene, then calls a plan
 * on each frame until the first GameComplete or the time limit, and returns that result. A plan is
 * either an Action run on every frame or an enumerator advanced one step per frame, which lets
 * gestures such as Drag and ShootAt yield between touch phases. Most tests are theories run with
 * win true and false. In each, the plan plays well to win and badly, or not at all, to lose.
 */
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
		bool Play(string game, Action plan = null, float seconds = 12, int seed = 3, int difficulty = 1)
		{
			// The scene settings and the seed are set before Load so the new game picks them up.
			// The predicate checks Completes first, so once a result exists the plan is not called
			// again. Step returns false, so only a result or the time limit ends the wait.
			Host.Scenes.MicroTester.GameName = game;
			Host.Scenes.MicroTester.Difficulty = difficulty;
			UnityEngine.Random.seed = seed;
			Load("MicroTester");
			RunUntil(() => GameManager.currentGame != null, 1);
			Engine.Step();
			RunUntil(() => Completes.Count > 0 || Step(plan), seconds);
			NoExceptions();
			Assert.True(Completes.Count > 0, "no GameComplete");
			return Completes[0];
		}

		/// <summary>The same, with a plan that takes one step a frame.</summary>
		bool Play(string game, System.Collections.Generic.IEnumerable<object> plan, float seconds = 12, int seed = 3, int difficulty = 1)
		{
			// Each MoveNext runs the iterator up to its next yield. Once it is exhausted, MoveNext
			// just returns false, so an empty object array means no input at all.
			var steps = plan.GetEnumerator();
			return Play(game, () => steps.MoveNext(), seconds, seed, difficulty);
		}

		/// <summary>A finger's drag from one world point to another, over a few frames.</summary>
		static System.Collections.Generic.IEnumerable<object> Drag(Vector3 from, Vector3 to, int frames = 5)
		{
			// Down takes a frame of its own, then each of the evenly spaced Moves does, then Up,
			// then one idle frame, for frames + 3 yields in all. For example, from (0,0) to (5,0)
			// with frames 5 it moves through x 1, 2, 3, 4, 5.
			Down(0, from.x, from.y);
			yield return null;
			for (int f = 1; f <= frames; f++) { Vector3 p = Vector3.Lerp(from, to, f / (float)frames); Move(0, p.x, p.y); yield return null; }
			Up(0, to.x, to.y);
			yield return null;
			yield return null;
		}

		/// <summary>A private field of a game script.</summary>
		static T Field<T>(object game, string name)
		{
			// Reads a public or non-public instance field by name from the script's runtime type.
			return (T)game.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(game);
		}

		/// <summary>
		/// Returns false so RunUntil never stops because of the plan.
		/// </summary>
		static bool Step(Action plan) { if (plan != null) plan(); return false; }

		/// <summary>The running microgame's script.</summary>
		static T Game<T>() where T : Component { return GameManager.currentGame == null ? null : GameManager.currentGame.GetComponent<T>(); }

		/// <summary>
		/// Sends key down and up with no frame between them.
		/// </summary>
		static void Press(string key) { Engine.Key(key, true); Engine.Key(key, false); }

		[Theory, InlineData(true), InlineData(false)]
		public void BirdFlapFlapsThroughThePipesOrFalls(bool win)
		{
			Assert.Equal(win, Play("BirdFlap", () =>
			{
				BirdFlap g = Game<BirdFlap>();
				if (!win || g == null || g.pipes == null) return;
				// The next pipe is the nearest one whose x is beyond 3 units behind the bird.
				// Space is pressed only while the bird is more than 1 below that pipe's y (below
				// -1 when there is none) and momentum is negative. The losing run never presses.
				GameObject next = g.pipes.Where(p => p.transform.position.x > g.bird.transform.position.x - 3).OrderBy(p => p.transform.position.x).FirstOrDefault();
				if (g.bird.transform.position.y < (next == null ? 0 : next.transform.position.y) - 1 && g.momentum < 0) Press("space");
			}));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void BloodStreamDragsAwayFromTheVirusesOrIsHit(bool win)
		{
			bool down = false;
			Assert.Equal(win, Play("BloodStream", () =>
			{
				BloodStream g = Game<BloodStream>();
				if (g == null || g.viruses == null) return;
				// Scans candidate x from -6 to 6 in steps of 0.5. For each, it takes the distance
				// to the nearest lane of the viruses spawned so far that are still above
				// virusBottom - 0.5, where a lane is virusStartPositions times bottomMultiplier.
				// The candidate farthest from all of them wins, and a later one must beat it by
				// 0.01, so ties keep the lower x.
				float x = g.player.transform.position.x, best = x, far = -1;
				for (float c = -6; c <= 6; c += 0.5f)
				{
					float near = 99;
					for (int i = 0; i < g.viruses.Length && i <= g.currentVirus; i++)
						if (g.viruses[i].transform.position.y > g.virusBottom - 0.5f)
							near = Mathf.Min(near, Mathf.Abs(g.virusStartPositions[i] * g.bottomMultiplier - c));
					if (near > far + 0.01f) { far = near; best = c; }
				}
				// To lose, the finger heads for the current virus's lane instead. The move is
				// limited to 2.5 units per frame at y -4.
				if (!win) best = g.virusStartPositions[Mathf.Min(g.currentVirus, g.viruses.Length - 1)] * g.bottomMultiplier;
				float to = x + Mathf.Clamp(best - x, -2.5f, 2.5f);
				if (!down) Down(0, x, -4); else Move(0, to, -4);
				down = true;
			}));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void CleanUpDragsEachItemToItsHolderOrTimesOut(bool win)
		{
			Assert.Equal(win, Play("CleanUp", win ? CleanUpAll() : new object[0], 20));
		}

		System.Collections.Generic.IEnumerable<object> CleanUpAll()
		{
			// This runs on the first MoveNext, after the scene has loaded, even though
			// CleanUpAll() is called as an argument before Play loads it. Each item in slots 0 to
			// 7 that still exists is dragged to a point one unit below its holder.
			CleanUp g = Game<CleanUp>();
			for (int i = 0; i < 8; i++)
			{
				if (g.laundryExists[i]) foreach (object o in Drag(g.laundry[i].transform.position, g.laundryHolder.transform.position - Vector3.up)) yield return o;
				if (g.trashExists[i]) foreach (object o in Drag(g.trash[i].transform.position, g.trashHolder.transform.position - Vector3.up)) yield return o;
			}
		}

		[Theory, InlineData(true), InlineData(false)]
		public void DoomShootShootsTheDemonsOrLosesItsHealth(bool win)
		{
			Assert.Equal(win, Play("DoomShoot", ShootAt(() => { DoomShoot g = Game<DoomShoot>(); return win ? new[] { g.leftEnemy, g.centerEnemy, g.rightEnemy } : null; }), 16));
		}

		/// <summary>Taps each target as soon as it is there.</summary>
		static System.Collections.Generic.IEnumerable<object> ShootAt(Func<GameObject[]> targets)
		{
			while (true)
			{
				// Targets are re-read on every loop, and the first non-null one is tapped. Each
				// tap takes three frames: down, up, then an idle frame. With no target, the loop
				// waits a frame. The loop does not end on its own, so Play's result or time limit
				// stops it.
				GameObject target = (targets() ?? new GameObject[0]).FirstOrDefault(t => t != null);
				if (target == null) { yield return null; continue; }
				Vector3 p = target.transform.position;
				Down(0, p.x, p.y);
				yield return null;
				Up(0, p.x, p.y);
				yield return null;
				yield return null;
			}
		}

		[Theory, InlineData(true), InlineData(false)]
		public void TentacleSwingJumpsAtTheTopOfTheSwingOrFalls(bool win)
		{
			Assert.Equal(win, Play("TentacleSwing", () =>
			{
				TentacleSwing g = Game<TentacleSwing>();
				// swing maps a chain's sin phase to a height from 0 to 7.2, so a phase of π/2
				// gives 7.2. A jump is ready when the held chain is at 5 or more, the next one is
				// at 3 or less, and the held chain's x is below 4. The losing run presses on every
				// frame that is not ready.
				Func<int, float> swing = i => Mathf.Sin(g.chainsProgress[i]) * 3.6f + 3.6f;
				bool ready = swing(g.attached) >= 5 && swing(g.attached + 1) <= 3 && g.chains[g.attached].transform.position.x < 4;
				if (ready == win) Press("space");
			}));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void TentacleGrabShootsTheTentaclesThatComeCloseOrIsGrabbed(bool win)
		{
			// Only tentacles marked shootable are targeted, each at its shotMark.
			Assert.Equal(win, Play("TentacleGrab", ShootAt(() => win ? Game<TentacleGrab>().tentacles.Where(t => t.shootable).Select(t => t.shotMark.gameObject).ToArray() : null)));
		}

		/// <summary>The spot a dodging player goes to: away from the spots in danger, or (to lose) into one.</summary>
		static int Spot(bool[] danger, int current, bool win)
		{
			// To lose, moves to the first spot in danger, or to 0 when none is. To win, stays put
			// when safe, otherwise moves to the first safe spot. For example, danger {true, false,
			// true} from spot 0 gives 1.
			if (!win) return Math.Max(0, Array.IndexOf(danger, true));
			return !danger[current] ? current : Array.IndexOf(danger, false);
		}

		/// <summary>
		/// A cannon counts as charging when its sprite is not cannonStep1 but its name still starts
		/// with "cannonStep".
		/// </summary>
		static bool Charging(GameObject cannon, Sprite still) { Sprite s = cannon.GetComponent<SpriteRenderer>().sprite; return s != still && s.name.StartsWith("cannonStep"); }

		[Theory, InlineData(true), InlineData(false)]
		public void PeanutCannonsMovesEachPlayerOutOfTheShotsOrIsHit(bool win)
		{
			bool down = false;
			Assert.Equal(win, Play("PeanutCannons", () =>
			{
				PeanutCannons g = Game<PeanutCannons>();
				for (int lane = 0; lane < 3; lane++)
				{
					// Each lane has three spots and uses its own finger index. A spot is in danger
					// when its cannon is charging or a ConstantObjectMovement child lies within
					// 0.5 of its x and above that lane's character.
					float[] x = { g.leftLimit[lane], g.center[lane], g.rightLimit[lane] };
					GameObject[] cannons = { g.cannon1[lane], g.cannon2[lane], g.cannon3[lane] };
					bool[] danger = Enumerable.Range(0, 3).Select(k => Charging(cannons[k], g.cannonStep1)
						|| g.GetComponentsInChildren<ConstantObjectMovement>().Any(n => Mathf.Abs(n.transform.position.x - x[k]) < 0.5f && n.transform.position.y > g.characters[lane].transform.position.y)).ToArray();
					float to = x[Spot(danger, g.playerLocation[lane], win)];
					if (down) Move(lane, to, -4); else Down(lane, to, -4);
				}
				down = true;
			}));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void PeanutCannonMovesThePlayerOutOfTheShotsOrIsHit(bool win)
		{
			bool down = false;
			Assert.Equal(win, Play("PeanutCannon", () =>
			{
				PeanutCannon g = Game<PeanutCannon>();
				GameObject[] cannons = { g.cannon1, g.cannon2, g.cannon3 };
				bool[] danger = cannons.Select(c => Charging(c, g.cannonStep1)
					|| g.GetComponentsInChildren<ConstantObjectMovement>().Any(n => Mathf.Abs(n.transform.position.x - c.transform.position.x) < 0.5f && n.transform.position.y > g.player.transform.position.y)).ToArray();
				// playerLocation is taken here as 1-based, so 1 is subtracted. PeanutCannons uses
				// playerLocation[lane] as it stands.
				float to = cannons[Spot(danger, g.playerLocation - 1, win)].transform.position.x;
				if (down) Move(0, to, -4); else Down(0, to, -4);
				down = true;
			}));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void PeanutStampStampsTheFoamAndLetsTheVasesPassOrStampsAVase(bool win)
		{
			Assert.Equal(win, Play("PeanutStamp", () =>
			{
				PeanutStamp g = Game<PeanutStamp>();
				// Presses once the current platform has passed x -0.5 and the stamper is idle at
				// its top, within 0.01 of stamperUp. The winning run skips platforms whose
				// objectValues entry is 1, and the losing run stamps them too.
				int i = g.currentPlatform;
				if (i < g.platforms.Length && g.platforms[i].transform.position.x > -0.5f && !g.moving && g.stamper.transform.position.y >= g.stamperUp - 0.01f
					&& (g.objectValues[i] != 1 || !win)) Press("space");
			}, difficulty: 2));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void SniperShootZoomsThenHitsTheManOrMisses(bool win)
		{
			Assert.Equal(win, Play("SniperShoot", () =>
			{
				SniperShoot g = Game<SniperShoot>();
				// The first tap zooms. To win, the next tap waits until the reticle is within 1
				// unit of the dude in x. To lose, it fires at once.
				if (!g.zoomed) Tap(0, 0);
				else if (!g.shot && (!win || Mathf.Abs(g.dude.transform.position.x - g.reticle.transform.position.x) < 1)) Tap(0, 0);
			}));
		}

		[Theory, InlineData("TenderKiss", true), InlineData("TenderKiss", false), InlineData("MicroPay", true), InlineData("MicroPay", false)]
		public void TenderKissAndMicroPayMashToWinOrTimeOut(string game, bool win)
		{
			// Winning taps on every frame, and the losing run sends no input.
			Assert.Equal(win, Play(game, () => { if (win) Tap(0, 0); }));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void TitleCardsFlicksTheCreditsUpOrTimesOut(bool win)
		{
			Assert.Equal(win, Play("TitleCards", win ? Drag(new Vector3(0, -8), new Vector3(0, 8), 3) : new object[0]));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void OneLinersPicksTheRightEndingOrAWrongOne(bool win)
		{
			Assert.Equal(win, Play("OneLiners", () =>
			{
				OneLiners g = Game<OneLiners>();
				// Answers sit at x 5 and y 0, -3 and -6. The wrong answer is the next spot round,
				// so a correct spot of 2 gives 0.
				if (g.allowAnswer && !g.finished) Tap(5, new[] { 0f, -3f, -6f }[win ? g.correctSpot : (g.correctSpot + 1) % 3]);
			}));
		}

		[Theory, InlineData("CarChase", true), InlineData("CarChase", false), InlineData("mx", true), InlineData("mx", false)]
		public void CarChaseChangesLanesAroundTheCarsOrCrashes(string game, bool win)
		{
			Assert.Equal(win, Play(game, () =>
			{
				// dynamic lets one plan read the same fields from whichever script the name gives.
				dynamic g = GameManager.currentGame.GetComponent(game);
				float y = g.player.transform.position.y;
				// Counts only vehicles from 6 below the player to 16 above.
				GameObject[] ahead = ((GameObject[])g.enemyCars).Concat((GameObject[])g.enemyTrucks)
					.Where(v => v != null && v.transform.position.y > y - 6 && v.transform.position.y < y + 16).ToArray();
				int[] lanes = { 0, 1, 2 };
				// Lane l is centred at x (l - 1) * 4.5, which gives -4.5, 0 and 4.5. It is free
				// when every counted vehicle is more than 3 units from that centre.
				Func<int, bool> free = l => ahead.All(v => Mathf.Abs(v.transform.position.x - (l - 1) * 4.5f) > 3);
				// To win, takes the free lane closest to the current one, with ties going to the
				// lower lane. To lose, takes the first blocked lane, or 0 when none is. Keys "1"
				// to "3" select lanes 0 to 2.
				int lane = win ? lanes.OrderBy(l => Mathf.Abs(l - (int)g.currentPlayerLane)).First(free) : lanes.FirstOrDefault(l => !free(l));
				if (lane != g.currentPlayerLane) Press((lane + 1).ToString());
			}, 25));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void IntenseLooksTapsWhileTheMarkerIsInTheCentreOrTimesOut(bool win)
		{
			Assert.Equal(win, Play("IntenseLooks", () =>
			{
				IntenseLooks g = Game<IntenseLooks>();
				if (win && Mathf.Abs(g.marker.transform.position.x) < 0.5f) Tap(0, 0);
			}, 16));
		}

		/// <summary>Holds a finger down and drags it toward the x the aim gives, a few units a frame.</summary>
		static Action Follow(Func<float> aim, float y, float step = 3)
		{
			// NaN marks the first call, which puts the finger down at the aim. Each later call
			// moves it at most step toward the aim. For example, from 0 toward 8 with step 3 it
			// goes to 3, 6, 8.
			float x = float.NaN;
			return () =>
			{
				float to = aim();
				if (float.IsNaN(x)) { x = to; Down(0, x, y); return; }
				x += Mathf.Clamp(to - x, -step, step);
				Move(0, x, y);
			};
		}

		[Theory, InlineData(true), InlineData(false)]
		public void BreakOutKeepsABallInPlayWithThePaddleOrLosesThemAll(bool win)
		{
			Assert.Equal(win, Play("BreakOut", Follow(() =>
			{
				BreakOut g = Game<BreakOut>();
				// Follows the lowest ball still above y -9, or aims at 0 when there is none. To
				// lose, the paddle goes to the side opposite the ball.
				GameObject ball = g.balls.Where(b => b.transform.position.y > -9).OrderBy(b => b.transform.position.y).FirstOrDefault();
				if (ball == null) return 0;
				return win ? ball.transform.position.x : (ball.transform.position.x > 0 ? -8 : 8);
			}, -7)));
		}

		[Theory, InlineData(1), InlineData(3)]
		public void BreakOutsBallsKeepTheMomentumThatStartDraws(int speed)
		{
			// Only the game name and Speed are set here, and there is no seed. The bounds grow
			// with speed. At speed 1, |x| is at most 18 and |y| is 24.5 to 28.5. At speed 3, |x|
			// is at most 22 and |y| is 33.5 to 37.5.
			Host.Scenes.MicroTester.GameName = "BreakOut";
			Host.Scenes.MicroTester.Speed = speed;
			Load("MicroTester");
			RunUntil(() => GameManager.currentGame != null, 1);
			Engine.Step();
			BreakOut g = Game<BreakOut>();
			for (int i = 0; i < g.balls.Length; i++)
			{
				Assert.InRange(Mathf.Abs(g.momentum[i].x), 0, 16 + speed * 2);
				Assert.InRange(Mathf.Abs(g.momentum[i].y), 20 + speed * 4.5f, 24 + speed * 4.5f);
			}
			NoExceptions();
		}

		[Fact]
		public void FishSlapSetsUpItsFishAndCountersAndWaits()
		{
			Host.Scenes.MicroTester.GameName = "FishSlap";
			Load("MicroTester");
			// Two seconds pass with no input. Eight fish must be children of the game, the two
			// counters must add up to 8, the left counter must match the true leftFish flags, and
			// no result may have arrived yet.
			Run(2);
			FishSlap g = Game<FishSlap>();
			Assert.Equal(8, g.fish.Count(f => f != null && f.transform.parent == g.transform));
			Assert.Equal(8, g.leftCounterNumber + g.rightCounterNumber);
			Assert.Equal(g.leftFish.Count(l => l), g.leftCounterNumber);
			Assert.Empty(Completes);
			NoExceptions();
		}

		[Theory, InlineData(true), InlineData(false)]
		public void CrystalGazeDragsEachCrystalIntoItsOutlineOrTimesOut(bool win)
		{
			Assert.Equal(win, Play("CrystalGaze", win ? PlaceCrystals() : new object[0], 20));
		}

		System.Collections.Generic.IEnumerable<object> PlaceCrystals()
		{
			CrystalGaze g = Game<CrystalGaze>();
			while (!g.finished)
			{
				// Picks the first crystal not yet placed and presses on it. After a frame,
				// attachedCrystals.Max() gives the highlight that was grabbed. If it is below 0,
				// the finger lifts and the loop retries.
				int k = Array.IndexOf(g.success, false);
				Vector3 from = g.crystals[k].transform.position;
				Down(0, from.x, from.y);
				yield return null;
				int grabbed = g.attachedCrystals.Max();
				if (grabbed < 0) { Up(0, from.x, from.y); yield return null; continue; }
				// Skip(1) drops the frame Drag waits after its own Down, so movement starts on the
				// next frame. That Down is still sent again at the crystal's start point.
				foreach (object o in Drag(from, g.highlights[grabbed].transform.position).Skip(1)) yield return o;
			}
		}

		[Theory, InlineData(true), InlineData(false)]
		public void MonsterFeedTapsToStayInTheGreenOrFallsOutOfIt(bool win)
		{
			// Taps whenever currentLevel is below 68.5, and the losing run never taps.
			Assert.Equal(win, Play("MonsterFeed", () => { if (win && Game<MonsterFeed>().currentLevel < 68.5f) Tap(0, 0); }));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void MouldPourTapsOnGreenOrTooEarlyAndCountsTheHint(bool win)
		{
			string name = null;
			Assert.Equal(win, Play("MouldPour", () =>
			{
				MouldPour g = Game<MouldPour>();
				// The name is captured inside the plan because the game only exists once Play has
				// loaded it.
				name = g.name;
				// Presses space when allowance is 2 to win, or 1 to lose. After a loss, the
				// tutorial count under the game's name must be 1, and after a win it must be 0.
				if (g.allowance == (win ? 2 : 1)) Press("space");
			}));
			Assert.Equal(win ? 0 : 1, PlayerPrefs.GetInt("TutorialFor:" + name));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void TrainRunJumpsTheGapsOrFallsIntoOne(bool win)
		{
			Assert.Equal(win, Play("TrainRun", win ? JumpGaps() : new object[0], 16));
		}

		System.Collections.Generic.IEnumerable<object> JumpGaps()
		{
			TrainRun g = Game<TrainRun>();
			while (true)
			{
				// Jumps when not already jumping and a train piece that does not exist has x
				// between -4 and -3. The finger is held for 12 frames before it lifts.
				if (!g.jumping && g.trains.Any(t => !t.exists && t.piece.transform.position.x < -3 && t.piece.transform.position.x > -4))
				{
					Down(0, 0, 0);
					for (int f = 0; f < 12; f++) yield return null;
					Up(0, 0, 0);
				}
				yield return null;
			}
		}

		[Theory, InlineData(true, false), InlineData(false, false), InlineData(false, true)]
		public void TreeCountPutsEachTreeIntoTheMulcherOfItsRingsOrAWrongOne(bool win, bool lastOnly)
		{
			Assert.Equal(win, Play("TreeCount", MulchTrees(win, lastOnly), 16));
		}

		System.Collections.Generic.IEnumerable<object> MulchTrees(bool win, bool lastOnly)
		{
			TreeCount g = Game<TreeCount>();
			GameObject[] trees = Field<GameObject[]>(g, "trees");
			int[] rings = Field<int[]>(g, "treeRingValues");
			for (int i = 0; i < trees.Length; i++)
			{
				// The correct mulcher is the ring count. The wrong one, rings % 3 + 2, turns 2, 3
				// and 4 into 4, 2 and 3, so it never equals a count in that range. With lastOnly
				// set, only the last tree goes wrong.
				int mulcher = win || lastOnly && i < trees.Length - 1 ? rings[i] : rings[i] % 3 + 2;
				// Mulchers 2, 3 and 4 sit at x -4.92, 0 and 4.92. Ten idle frames follow each
				// drag.
				foreach (object o in Drag(trees[i].transform.position, new Vector3(-4.92f + 4.92f * (mulcher - 2), 0), 8)) yield return o;
				for (int f = 0; f < 10; f++) yield return null;
			}
		}

		[Theory, InlineData(true), InlineData(false)]
		public void StewCookPutsEveryFoodInThePotOrGarbage(bool win)
		{
			Assert.Equal(win, Play("StewCook", Cook(win)));
		}

		System.Collections.Generic.IEnumerable<object> Cook(bool win)
		{
			StewCook g = Game<StewCook>();
			while (true)
			{
				// Picks the first food that is not done and has y below 6. To win, it must match a
				// required food that is not yet done. To lose, it must not be marked good. Each
				// pick is dragged to (0, -7), and when there is none the plan waits a frame.
				int food = Enumerable.Range(0, g.spinningFoods.Length).FirstOrDefault(i => !g.spinningFoodsDone[i] && g.spinningFoods[i].transform.position.y < 6
					&& (win ? Enumerable.Range(0, g.requiredFoodNumbers.Length).Any(j => !g.requiredFoodDone[j] && g.requiredFoodNumbers[j] == g.spinningFoodsValues[i]) : !g.spinningFoodsGood[i]), -1);
				if (food < 0) { yield return null; continue; }
				foreach (object o in Drag(g.spinningFoods[food].transform.position, new Vector3(0, -7))) yield return o;
			}
		}

		[Theory, InlineData(true), InlineData(false)]
		public void SpaceBreatheLaunchesTheSpacemenPastTheAsteroidOrIntoIt(bool win)
		{
			Assert.Equal(win, Play("SpaceBreathe", () =>
			{
				SpaceBreathe g = Game<SpaceBreathe>();
				float rock = g.asteroids[0].transform.position.y;
				// A new spaceman is ready when fewer than 3 have launched and the previous one has
				// reached x 7. Space is pressed while the first asteroid's y is between 4 and 8 to
				// win, or between -8 and -6 to lose.
				bool ready = g.currentSpaceman < 3 && (g.currentSpaceman == 0 || g.spaceman[g.currentSpaceman - 1].transform.position.x >= 7);
				if (ready && (win ? rock > 4 && rock < 8 : rock > -8 && rock < -6)) Press("space");
			}));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void hxKeepsThePlatesFilledOrOverfillsOne(bool win)
		{
			Assert.Equal(win, Play("hx", () =>
			{
				hx g = Game<hx>();
				// Taps the x of the first plate whose plateFullness is at most 1 to win, or at
				// least 2 to lose, at y 0.
				int plate = Array.FindIndex(g.plateFullness, f => win ? f <= 1 : f >= 2);
				if (plate >= 0) Tap(g.plates[plate].transform.position.x, 0);
			}));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void LightCombinePlugsTheRightLensesOrTimesOut(bool win)
		{
			Assert.Equal(win, Play("LightCombine", win ? CombineLenses() : new object[0], 16));
		}

		System.Collections.Generic.IEnumerable<object> CombineLenses()
		{
			LightCombine g = Game<LightCombine>();
			while (true)
			{
				// Nothing is dragged while reloading. Otherwise the first lens choice not yet
				// plugged is dragged to one unit right of and below plugLocation.
				int lens = g.reloading ? -1 : g.lensChoices.FirstOrDefault(c => !g.lensesPlugged[c], -1);
				if (lens < 0) { yield return null; continue; }
				foreach (object o in Drag(g.allowableLenses[lens].transform.position, g.plugLocation + new Vector3(1, -1))) yield return o;
			}
		}

		[Theory, InlineData(true), InlineData(false)]
		public void SharkAvoidSwimsUpPastTheSharksOrIsCaught(bool win)
		{
			Assert.Equal(win, Play("SharkAvoid", () =>
			{
				SharkAvoid g = Game<SharkAvoid>();
				Vector3 p = g.player.transform.position;
				// The player waits while a shark, measured 0.4 below its position, is between 1
				// below and 2.5 above the player and within 5 units in x.
				bool wait = g.sharks.Any(s => s.transform.position.y - 0.4f > p.y - 1 && s.transform.position.y - 0.4f < p.y + 2.5f && Mathf.Abs(s.transform.position.x - p.x) < 5);
				// To win, taps only when not waiting and playerDest is less than half a unit above
				// the player. To lose, taps while the player is below the first shark.
				if (win ? !wait && g.playerDest < p.y + 0.5f : p.y < g.sharks[0].transform.position.y - 0.4f) Tap(0, 0);
			}, difficulty: 2));
			// After a loss, the player must end up parented to an object whose name starts with
			// "sharkPrefab".
			Assert.True(win || Game<SharkAvoid>().player.transform.parent.name.StartsWith("sharkPrefab"));
		}

		[Theory, InlineData(true), InlineData(false)]
		public void SortItemsDropsEachItemIntoItsPipeOrLetsOneBeCarriedOff(bool win)
		{
			// Item values 0, 1 and 2 each own a drop window 3 units wide, starting at x -7, -1.5
			// and 4. A clamped item inside its window is tapped, and break keeps it to one tap per
			// frame.
			float[] from = { -7, -1.5f, 4 };
			Assert.Equal(win, Play("SortItems", () =>
			{
				foreach (Droppable d in GameManager.currentGame.GetComponent<SortItems>().items)
				{
					float x = d.item.transform.position.x;
					if (win && d.clamped && x > from[d.itemValue] && x < from[d.itemValue] + 3) { Tap(x, 0); break; }
				}
			}, 25));
		}
	}
}
