// The Show: the theater, ShowManager with the ten worlds' scenes on one song, each scene's segment game
// (MUS, PPF, GD, HS, NL, AF, MO, MH, FI, PS), the curtains, the lights, the results and the quit/leave buttons.
using UnityEngine;

namespace Host.Scenes
{
	/// <summary>
	/// Builds the show scene. It creates theater pieces without tap buttons, and a ShowManager that
	/// gets three audio sources, the song clips and one Scene per Timeline entry. It then adds
	/// curtains, lights, results, and the quit and leave buttons. Last, Segments builds each
	/// world's segment game, mostly from its Timeline entry.
	/// </summary>
	public static class TheShow
	{
		public const string Name = "TheShow";

		/// <summary>The song's scenes in order: the world (its BeatEndPlayed key) and when its segment starts and ends.</summary>
		public static readonly (string world, float start, float end)[] Timeline =
		{
			("PackingPeanutFactory", 4, 26), ("Museum", 28, 50), ("GameDev", 54, 88), ("HighSchool", 90, 110), ("Neverland", 112, 130),
			("Apartment", 132, 156), ("Movies", 158, 172), ("MothersHouse", 174, 184), ("Finale", 186, 204), ("PostShow", 206, 222),
		};

		/// <summary>
		/// Each long clip is given this length. The last Timeline segment ends at 222, which is
		/// within the 230 it allows.
		/// </summary>
		public const float SongLength = 230;

		public static readonly Vector3 QuitAt = new Vector3(7, 12, 0), LeaveAt = new Vector3(0, -12, 0);

		public static void Build()
		{
			GameObject theater = new GameObject("Theater");
			TheaterManager pieces = theater.AddComponent<TheaterManager>();
			pieces.theaterHolder = theater;
			// Passing false means no piece gets ButtonSquare or TheaterPieceChange, even the parts
			// that are tappable in the Theater scene.
			pieces.stageWall = Theater.Pieces("StageWall", false);
			pieces.stageFloor = Theater.Pieces("StageFloor", false);
			pieces.ceiling = Theater.Pieces("Ceiling", false);
			pieces.theaterWall = Theater.Pieces("TheaterWall", false);
			pieces.theaterFloor = Theater.Pieces("TheaterFloor", false);
			pieces.curtain = Theater.Pieces("Curtain", false);
			pieces.chairs = Theater.Pieces("Chairs", false);

			GameObject managerObject = new GameObject("ShowManager");
			managerObject.tag = "ShowManager";
			ShowManager manager = managerObject.AddComponent<ShowManager>();
			manager.theater = theater;
			// The lights component goes on the theater object, not on the ShowManager object.
			manager.theaterLights = theater.AddComponent<ShowTheaterManager>();
			// The music and the two vocal tracks (good and bad) each get their own AudioSource on
			// the same object.
			manager.musicSpeaker = managerObject.AddComponent<AudioSource>();
			manager.vocalSpeakerGood = managerObject.AddComponent<AudioSource>();
			manager.vocalSpeakerBad = managerObject.AddComponent<AudioSource>();
			manager.performanceMusic = Art.Clip("PerformanceMusic", SongLength);
			manager.rehearsalMusic = Art.Clip("RehearsalMusic", SongLength);
			manager.vocalsSuccess = Art.Clip("VocalsSuccess", SongLength);
			manager.vocalsFailurePerformance = Art.Clip("VocalsFailurePerformance", SongLength);
			manager.vocalsFailureRehearsal = Art.Clip("VocalsFailureRehearsal", SongLength);
			manager.endSound = Art.Clip("EndSound");
			// An empty array, not null, so the manager sees zero openings.
			manager.possibleOpenings = new GameObject[0];
			// The scenes array is sized to Timeline, so scenes[i] always belongs to Timeline[i].
			manager.scenes = new global::Scene[Timeline.Length];
			for (int i = 0; i < Timeline.Length; i++) manager.scenes[i] = Scene(i);

			ShowCurtains curtains = new GameObject("Curtains").AddComponent<ShowCurtains>();
			curtains.curtains = new[] { Art.Object("CurtainLeft", null, -14, 0, 3), Art.Object("CurtainRight", null, 14, 0, 3), Art.Object("CurtainTop", null, 0, 20, 3) };
			// goals is index-aligned with curtains. The left curtain goes from x -14 to -5, the
			// right from 14 to 5 and the top from y 20 to 9, all at z = 3.
			curtains.goals = new[] { new Vector3(-5, 0, 3), new Vector3(5, 0, 3), new Vector3(0, 9, 3) };
			manager.curtains = curtains;

			ShowLightManager lights = new GameObject("Lights").AddComponent<ShowLightManager>();
			lights.lights = new SpriteRenderer[4];
			lights.times = new float[4];
			for (int i = 0; i < 4; i++)
			{
				lights.lights[i] = Art.Object("Light" + i, lights.transform, 0, 10, 2).GetComponent<SpriteRenderer>();
				// Light i takes the start of Timeline entry i*3. So i = 0..3 reads entries 0, 3, 6
				// and 9, giving times 4, 90, 158 and 206. Entry 9 is the last one, so a fifth
				// light would index 12 and throw.
				lights.times[i] = Timeline[i * 3].start;
			}

			TheShowResultsScreen results = Art.Fill(new GameObject("Results").AddComponent<TheShowResultsScreen>(), 10);
			results.applause = Art.Clips("Applause", 3);
			// The front sign starts collapsed to zero scale.
			results.frontSign.transform.localScale = Vector3.zero;
			manager.results = results;

			// One transition prefab is shared by the quit and leave buttons.
			GameObject transition = Art.Prefab("Transition", go => go.AddComponent<SpriteRenderer>());
			GameObject quit = Art.Object("QuitButton", null, QuitAt.x, QuitAt.y);
			quit.transform.localScale = new Vector3(2, 2, 1);
			quit.AddComponent<ButtonSquare>();
			QuitButton q = quit.AddComponent<QuitButton>();
			q.transition = transition;
			q.manager = manager;
			GameObject leave = Art.Object("LeaveButton", null, LeaveAt.x, LeaveAt.y);
			leave.transform.localScale = new Vector3(4, 2, 1);
			leave.AddComponent<ButtonSquare>();
			LeaveButton l = leave.AddComponent<LeaveButton>();
			l.transition = transition;
			l.vertical = true;

			PostShowPixels pixels = Art.Fill(Art.Object("PostShowPixels", null, 0, -20, 6).AddComponent<PostShowPixels>(), 3);
			pixels.waitTime = 1;
			pixels.colors = new[] { Color.red, Color.green, Color.blue };
			pixels.color = pixels.sprite = true;

			Segments.PPF(Timeline[0]);
			Segments.MUS(Timeline[1]);
			// GD is the only segment built without its Timeline entry; Timeline[2] is not passed.
			Segments.GD();
			Segments.HS(Timeline[3]);
			Segments.NL(Timeline[4]);
			Segments.AF(Timeline[5]);
			Segments.MO(Timeline[6]);
			Segments.MH(Timeline[7]);
			Segments.FI(Timeline[8]);
			Segments.PS(Timeline[9]);
		}

		/// <summary>A world's scene: where the theater goes, its set piece that slides in, its backdrop's colour and openings.</summary>
		static global::Scene Scene(int i)
		{
			string world = Timeline[i].world;
			// The set starts at y = -30, which equals its hide position, and slides to its show
			// position at y = 0 at speed 30.
			GameObject set = Art.Object(world + "Set", null, 0, -30, 5);
			ShowObjectManager slide = set.AddComponent<ShowObjectManager>();
			slide.show = new Vector3(0, 0, 5);
			slide.hide = new Vector3(0, -30, 5);
			slide.movementSpeed = 30;
			// The backdrop sits at z = 12, behind the set at z = 5.
			GameObject backdrop = Art.Object(world + "Backdrop", null, 0, 0, 12);
			backdrop.AddComponent<ShowObjectManager>().colorChangeSpeed = 2;
			// The theater's y is i - 4.5, so scene 0 is at -4.5 and scene 9 at 4.5, one unit
			// apart. The backdrop colour is (i/10, 0.5, 1 - i/10): scene 0 gets (0, 0.5, 1) and
			// scene 9 gets (0.9, 0.5, 0.1). Game start and end times are copied from Timeline[i].
			return new global::Scene
			{
				gameName = world,
				info = new SceneInfo { maximumScore = 100, theaterLocation = new Vector3(0, i - 4.5f, 0), theaterMovementSpeed = 10, gameStartTime = Timeline[i].start, gameEndTime = Timeline[i].end },
				effects = new SceneEffects
				{
					movingObjects = new[] { set },
					colorChangeObjects = new[] { backdrop.GetComponent<SpriteRenderer>() },
					newColor = new[] { new Color(i / 10f, 0.5f, 1 - i / 10f) },
				},
				showOpenings = new[] { Cutscenes.Text(world + "ShowOpening", true, 1, "Tonight's show!") },
				rehearsalOpenings = new[] { Cutscenes.Text(world + "RehearsalOpening", true, 1, "Let's rehearse.") },
			};
		}
	}
}
