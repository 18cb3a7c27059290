/*
 * Runs the Theater show scene and checks its music, stage moves, per-segment scoring and results.
 * StartShow loads GameStart, picks the Theater as current world, marks the beaten worlds and loads
 * TheShow. Reach then fast-forwards the song to a time read from Show.Timeline, whose entries give
 * each segment's world, start and end. Segment tests go through HighAndLow, which plays one
 * segment well in one show and badly in a second, and reads manager.scores at that segment's
 * index. The input helpers wait on song time from ShowManager.currentMusicLocation rather than on
 * frame counts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Show = Host.Scenes.TheShow;
using Seg = Host.Segments;

namespace Game.Tests
{
	public class TheShowTests : GameTest
	{
		/// <summary>
		/// Holds the world of each timeline entry in order. Passing all of them marks every world
		/// beaten, so the show runs every segment.
		/// </summary>
		static readonly string[] all = Show.Timeline.Select(t => t.world).ToArray();

		ShowManager manager;

		static float Now { get { return ShowManager.currentMusicLocation; } }

		/// <summary>The show as the Theater's button starts it: GameStart, the Theater as the current world, the beaten worlds.</summary>
		void StartShow(bool perform, params string[] beaten)
		{
			// The seed is set first so each show plays out the same way.
			UnityEngine.Random.seed = 7;
			// A performance needs two things: the alwaysPerform setting, in place before GameStart
			// loads, and hard mode, set after GameStart has run.
			if (perform)
			{
				Options settings = Host.Scenes.GameStart.Settings();
				settings.alwaysPerform = true;
				Host.Scenes.GameStart.SettingsOverride = settings;
			}
			Load("GameStart");
			Run(0.1f);
			Master.hardMode = perform; // as the map's toggle sets it at show time
			Master.currentWorld = Find<Master>().worlds.First(w => w.basic.worldNameVar == "Theater");
			// For the show, a world counts as beaten when its BeatEndPlayed key is 1.
			foreach (string world in beaten) PlayerPrefs.SetInt(world + "BeatEndPlayed", 1);
			Load("TheShow");
			Run(0.1f);
			manager = Find<ShowManager>();
		}

		/// <summary>Once the song plays, holds "f" (the show's fast-forward) until shortly before the song time, then plays on to it.</summary>
		static void Reach(float time)
		{
			Assert.True(RunUntil(() => Find<ShowManager>().musicSpeaker.time > 0, 5));
			// Fast-forward stops two seconds short so the song reaches the target at normal speed.
			// Example: at 3 seconds with a target of 20, f is held until 18, then play continues
			// to 20. Within two seconds of the target, only the final wait runs.
			if (Now < time - 2)
			{
				Engine.Key("f", true);
				Assert.True(RunUntil(() => Now >= time - 2, 60));
				Engine.Key("f", false);
			}
			Assert.True(RunUntil(() => Now >= time, 5));
		}

		static void FastToEnd(Func<bool> until)
		{
			Engine.Key("f", true);
			Assert.True(RunUntil(until, 60));
			Engine.Key("f", false);
			// One more frame runs after f is released, so the release is seen before the caller
			// goes on.
			Engine.Step();
		}

		float Score(int segment) { return manager.scores[segment]; }

		/// <summary>Plays one segment twice, each in its own show: first well, then badly.</summary>
		void HighAndLow(int segment, Action<bool> play, Func<float, bool> high, Func<float, bool> low)
		{
			foreach (bool well in new[] { true, false })
			{
				// The well pass runs first. Restart clears its state before the bad pass builds a
				// new show.
				if (!well) Restart();
				StartShow(false, all);
				Reach(Show.Timeline[segment].start);
				play(well);
				float score = Score(segment);
				Assert.True(well ? high(score) : low(score), (well ? "high " : "low ") + score);
			}
			NoExceptions();
		}

		[Fact]
		public void PlaybackOpensTheSongRunsEachBeatenScenesSegmentAndStopsAtTheFirstWorldNotBeaten()
		{
			// GameDev is the third beaten world, so the show ends after segment 2 and never raises
			// the next set.
			StartShow(false, "PackingPeanutFactory", "Museum", "GameDev");
			Run(0.3f);
			Assert.Equal("GameDevRehearsalOpening", manager.openingText.name.Replace("(Clone)", ""));
			Assert.False(manager.musicSpeaker.isPlaying);
			Assert.True(RunUntil(() => manager.musicSpeaker.isPlaying, 5));
			Assert.Same(manager.rehearsalMusic, manager.musicSpeaker.clip);
			Assert.Same(manager.vocalsFailureRehearsal, manager.vocalSpeakerBad.clip);
			Assert.True(manager.vocalSpeakerGood.isPlaying && manager.vocalSpeakerBad.isPlaying);

			Reach(Show.Timeline[0].start + 1);
			Run(1);
			// At each segment's start the theater moves to that scene's theaterLocation. By
			// segment 1, the first set has dropped to y = -30.
			Assert.Equal(manager.scenes[0].info.theaterLocation, manager.theater.transform.position);
			Assert.True(Vector3.Distance(new Vector3(0, 0, 5), GameObject.Find("PackingPeanutFactorySet").transform.position) < 0.01f);
			Reach(Show.Timeline[1].start + 1);
			Run(1);
			Assert.Equal(manager.scenes[1].info.theaterLocation, manager.theater.transform.position);
			Assert.Equal(-30, GameObject.Find("PackingPeanutFactorySet").transform.position.y);
			Assert.Equal(1, Find<ShowLightManager>().active);

			// Once the show turns bad, the vocals crossfade within half a second: the bad track
			// goes near full volume and the good one near silent.
			Assert.True(RunUntil(() => !ShowManager.good, 10));
			Run(0.5f);
			Assert.True(manager.vocalSpeakerBad.volume > 0.9f && manager.vocalSpeakerGood.volume < 0.1f);

			Reach(Show.Timeline[2].end);
			Assert.True(RunUntil(() => !manager.musicSpeaker.isPlaying, 5));
			Assert.True(RunUntil(() => Find<ShowCurtains>().curtains[0].transform.position == Find<ShowCurtains>().goals[0], 5));
			Assert.True(RunUntil(() => TheShowResultsScreen.finished, 10));
			Assert.Equal(-30, GameObject.Find("HighSchoolSet").transform.position.y);
			NoExceptions();
		}

		/// <summary>Traces PPF's current letter, pixel by pixel, and lifts.</summary>
		static void TraceLetter(PPF ppf, bool onTheLetter)
		{
			// goal holds 25 entries, one per pixel of a 5 by 5 grid. Choosing the pixels whose
			// flag equals onTheLetter traces either the letter itself or only the pixels beside
			// it.
			int[] pixels = Enumerable.Range(0, 25).Where(i => ppf.goal[i] == onTheLetter).ToArray();
			Vector3 p = Seg.Pixel(pixels[0]);
			Down(0, p.x, p.y);
			Engine.Step();
			foreach (int i in pixels) { p = Seg.Pixel(i); Move(0, p.x, p.y); Engine.Step(); }
			Up(0, p.x, p.y);
			// The pause after lifting gives the segment time to judge the letter and bring the
			// next one.
			Run(1.6f);
		}

		[Fact]
		public void ResultsTickInSaveTheHighScoreAndARealShowPaysAndMarksTheDate()
		{
			foreach (bool perform in new[] { false, true })
			{
				if (perform) Restart();
				StartShow(perform, "PackingPeanutFactory");
				// The hard high score starts at 150, above the 100 this show earns, so it stays at
				// 150.
				if (perform) PlayerPrefs.SetInt("TheaterHighScoreHard", 150);
				Logs.Clear();
				int coins = PlayerPrefs.GetInt("CurrencyNumber");
				Reach(Show.Timeline[0].start);
				// Four traced letters make the segment's score of 100.
				for (int i = 0; i < 4; i++) TraceLetter(Find<PPF>(), true);
				Assert.Equal(100, Score(0));
				Assert.Equal(Find<GD>().centers, Find<GD>().sliders.Select(s => s.transform.position.y)); // GD's sliders untouched
				FastToEnd(() => Find<TheShowResultsScreen>().scores != null);
				TheShowResultsScreen results = Find<TheShowResultsScreen>();
				// Half a second in, the first scene's score has ticked in while the final score is
				// still blank.
				Run(0.5f);
				Assert.Equal("100", results.sceneScores[0].text);
				Assert.Equal("", results.finalScore.text);
				Assert.True(RunUntil(() => TheShowResultsScreen.finished, 5));
				Assert.Equal(new[] { "100", "0", "0" }, results.sceneScores.Take(3).Select(t => t.text));
				Assert.Equal("100", results.finalScore.text);
				// The perform pass writes to the Hard key, so the 100 left by the rehearsal pass
				// is what remains here.
				Assert.Equal(100, PlayerPrefs.GetInt("TheaterHighScore")); // the rehearsal's
				Assert.Equal(perform ? 150 : 0, PlayerPrefs.GetInt("TheaterHighScoreHard"));
				Assert.Equal(new[] { "Social.ReportScore Theater" + (perform ? "Hard" : "Easy") + " 100: not connected" },
					Logs.Where(l => l.StartsWith("Social.ReportScore")));
				// Only a performance pays: it adds 20 coins and sets the ShowDate key for
				// Master.date.
				Assert.Equal(coins + (perform ? 20 : 0), PlayerPrefs.GetInt("CurrencyNumber"));
				Assert.Equal(perform ? 1 : 0, PlayerPrefs.GetInt("ShowDate:" + Master.date));
				Assert.Contains("Score submission failed.", Logs);
				Assert.False(Social.localUser.authenticated);
			}
			NoExceptions();
		}

		[Fact]
		public void QuitDuringTheShowAndLeaveOrEscapeOnTheResultsStopTheMusicAndGoToTheWorldMap()
		{
			StartShow(false, "PackingPeanutFactory");
			Assert.True(RunUntil(() => manager.openingText == null && manager.musicSpeaker.isPlaying, 5));
			Tap(Show.QuitAt.x, Show.QuitAt.y);
			Run(0.5f);
			Assert.False(manager.musicSpeaker.isPlaying);
			Assert.True(RunUntil(() => Loads.Contains("WorldSelect"), 3));

			foreach (bool escape in new[] { false, true })
			{
				Loads.Clear();
				StartShow(false, "PackingPeanutFactory");
				Assert.True(RunUntil(() => manager.openingText == null && manager.musicSpeaker.isPlaying, 5));
				Tap(Show.LeaveAt.x, Show.LeaveAt.y);
				FastToEnd(() => TheShowResultsScreen.finished);
				// Even 2.5 seconds after the results finish, no map has loaded; only the leave tap
				// or escape loads it.
				Run(2.5f);
				Assert.DoesNotContain("WorldSelect", Loads);
				if (escape) Key("escape");
				else Tap(Show.LeaveAt.x, Show.LeaveAt.y);
				Assert.True(RunUntil(() => Loads.Contains("WorldSelect"), 3));
			}
			NoExceptions();
		}

		[Fact]
		public void PPFTracingTheLettersScoresHighScribblingBesideThemSendsNone()
		{
			HighAndLow(0, well =>
			{
				for (int i = 0; i < 4; i++) TraceLetter(Find<PPF>(), well);
			}, s => s == 100, s => s == 0 && Find<PPF>().numberOfLettersSent == 0);
		}

		[Fact]
		public void MUSTappingTheTopOrBottomButtonAsEachNoteReachesTheLine()
		{
			HighAndLow(1, well =>
			{
				MUS mus = Find<MUS>();
				// well is part of the loop condition, so the bad pass taps nothing.
				for (int n = 0; n < mus.hitButtons.Length && well; n++)
				{
					// Each button's beat number picks its time in hitTimes. The tap lands 0.03
					// seconds early, and hitButtonTop chooses the top or bottom button.
					float at = mus.hitTimes[mus.hitButtonBeatNumbers[n]];
					Assert.True(RunUntil(() => Now >= at - 0.03f, 5));
					Vector3 button = mus.hitButtonTop[n] ? Seg.MusTop : Seg.MusBottom;
					Tap(button.x, button.y);
				}
				Assert.True(RunUntil(() => Now > mus.hitTimes.Last() + 0.1f, 30));
				Run(0.1f);
			}, s => s > 90, s => s == 0);
		}

		/// <summary>Each frame moves three fingers a step toward where each slider should go.</summary>
		static void HoldSliders(GD gd, Func<int, float> goal, float until)
		{
			// One finger goes down per slider, on the slider's current position.
			for (int x = 0; x < 3; x++) Down(x, gd.sliders[x].transform.position.x, gd.sliders[x].transform.position.y);
			Engine.Step();
			while (Now < until)
			{
				for (int x = 0; x < 3; x++)
				{
					Vector3 s = gd.sliders[x].transform.position;
					// Each frame moves a finger at most 1.5 units toward its goal. Example: a
					// slider at y = 0 with a goal of 4 is dragged to 1.5, then 3, then 4.
					Move(x, s.x, s.y + Mathf.Clamp(goal(x) - s.y, -1.5f, 1.5f));
				}
				Engine.Step();
			}
			// Where the fingers lift does not matter once they are up.
			for (int x = 0; x < 3; x++) Up(x, 0, 0);
			Engine.Step();
		}

		[Fact]
		public void GDHoldingTheThreeSlidersOnTheirCentres()
		{
			HighAndLow(2, well =>
			{
				GD gd = Find<GD>();
				// Played well, each slider is held on its centre; played badly, all three are
				// pushed to topLimit. The fingers stay down until just after endTime.
				HoldSliders(gd, x => well ? gd.centers[x] : gd.topLimit, gd.endTime + 0.1f);
				// Waits for the segment to post a score, giving up five seconds past its end.
				Assert.True(RunUntil(() => Score(2) > 0 || Now > gd.endTime + 5, 6));
			}, s => s > 90, s => s < 20);
		}

		void TapWords(Func<GameObject[]> buttons, float[] times, bool well)
		{
			GameObject[] words = buttons();
			for (int x = 0; x < words.Length && well; x++)
			{
				Vector3 at = words[x].transform.position;
				// Each word is tapped a tenth of a second after its time from Seg.WordTimes.
				Assert.True(RunUntil(() => Now >= times[x] + 0.1f, 5));
				Tap(at.x, at.y);
			}
		}

		[Fact]
		public void HSTappingTheWordsOnTheBeat()
		{
			float[] times = Seg.WordTimes(Show.Timeline[3]);
			HighAndLow(3, well =>
			{
				HS hs = Find<HS>();
				TapWords(() => hs.buttons, times, well);
				Assert.True(RunUntil(() => hs.finished, 15));
			}, s => s == 100, s => Math.Abs(s - 82) < 0.01f);
		}

		[Fact]
		public void PSTappingTheWordButtonsOnTheBeat()
		{
			float[] times = Seg.WordTimes(Show.Timeline[9]);
			HighAndLow(9, well =>
			{
				PS ps = Find<PS>();
				TapWords(() => ps.buttons, times, well);
				Assert.True(RunUntil(() => ps.finished, 15));
			}, s => s == 100, s => Math.Abs(s - 82.5f) < 0.01f);
		}

		void PressAtCues(int segment, Vector3 button, bool well)
		{
			float[] cues = Seg.CueTimes(Show.Timeline[segment]);
			// The filter passes every cue when well and none otherwise. The bad pass therefore
			// presses nothing and only waits until 1.5 seconds past the last cue.
			foreach (float cue in cues.Where(c => well))
			{
				Assert.True(RunUntil(() => Now >= cue, 5));
				Tap(button.x, button.y);
			}
			Assert.True(RunUntil(() => Now > cues.Last() + 1.5f, 25));
		}

		[Fact]
		public void NLPressingTheLightButtonAtEachCue()
		{
			HighAndLow(4, well =>
			{
				PressAtCues(4, Seg.NLButton, well);
				// A segment played well leaves no Bad(Clone) object in the scene.
				Assert.Equal(well, GameObject.Find("Bad(Clone)") == null);
			}, s => s == 100, s => s == 0);
		}

		[Fact]
		public void FIPressingInsideEachCueWindow()
		{
			HighAndLow(8, well => PressAtCues(8, Seg.FIButton, well), s => s == 100, s => s == 0);
		}

		[Fact]
		public void AFDraggingTheMakeupOntoTheFaces()
		{
			HighAndLow(5, well =>
			{
				AF af = Find<AF>();
				// The segment's span is split into four turns, one face each, and each turn starts
				// one second in. Example: with startTime 10 and endTime 30, turn is 5 and the
				// faces are worked at 11, 16, 21 and 26.
				float turn = (af.endTime - af.startTime) / 4;
				for (int i = 0; i < 4 && well; i++)
				{
					Assert.True(RunUntil(() => Now >= af.startTime + turn * i + 1, 10));
					Vector3 face = af.faces[i].face.transform.position;
					// Each tool is dragged to its place on the face: lipstick 1.5 below the
					// centre, blush on it, mascara 1.2 above. Each is held 0.9 seconds and
					// released, with two frames before the next tool.
					foreach (var (tool, onFace) in new[] { (Seg.Lipstick, new Vector3(0, -1.5f)), (Seg.Blush, Vector3.zero), (Seg.Mascara, new Vector3(0, 1.2f)) })
					{
						Down(0, tool.x, tool.y);
						Engine.Step();
						Move(0, face.x + onFace.x, face.y + onFace.y);
						Run(0.9f);
						Up(0, 0, 0);
						Engine.Step(); Engine.Step();
					}
				}
				Assert.True(RunUntil(() => Now > af.endTime + 0.1f, 30));
			}, s => s > 99, s => s == 0);
		}

		[Fact]
		public void MOStayingUnderTheSpotlight()
		{
			HighAndLow(6, well =>
			{
				MO mo = Find<MO>();
				Assert.True(RunUntil(() => Now > mo.startTime, 5));
				Down(0, 0, -1);
				Engine.Step();
				while (Now < mo.endTime + 0.1f)
				{
					float spot = mo.spotLight.transform.position.x;
					// Played badly, the finger moves away from the light: to 6 when the spotlight
					// is at or left of -1, and to -8.25 when it is right of it.
					Move(0, well ? spot : (spot > -1 ? -8.25f : 6), -1);
					Engine.Step();
				}
				Up(0, 0, -1);
				Run(0.1f);
			}, s => s > 90, s => s < 20);
		}

		[Fact]
		public void MHTappingFastInTheWindow()
		{
			HighAndLow(7, well =>
			{
				MH mh = Find<MH>();
				Assert.True(RunUntil(() => Now > mh.startTime, 5));
				while (Now < mh.endTime)
				{
					// Played well, this taps every frame until endTime. Played badly, it waits
					// half a second between taps, which scores above 0 and below 25.
					Tap(0, 3);
					if (!well) Run(0.5f);
				}
				Run(0.2f);
			}, s => s == 100, s => s > 0 && s < 25);
		}
	}
}
