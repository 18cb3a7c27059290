// The Show's segment games as the TheShow scene holds them: each a scene object with its script, its props
// and its cues on the song (in song seconds, inside its scene's part of the Timeline).
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds each segment game of the show as a scene object. Every builder makes a root, adds
	/// that game's component and fills its fields with child renderers, prefabs, sprites and cue
	/// times. Cue times come from the segment's start and end in song seconds. Every spaces them
	/// evenly, and Alternate pairs each time with 1, 0, 1, and so on. GD takes no span and uses
	/// fixed song seconds. AF, MO and MH create their roots with a plain Art.Object call rather
	/// than through Root.
	/// </summary>
	public static class Segments
	{
		/// <summary>PPF's 5x5 grid of pixels (row 0 on top, 2 units apart, in the game area and clear of GD's
		/// sliders and MUS's buttons) and its five letters.</summary>
		public static Vector3 Pixel(int i) { return new Vector3(-1 + 2 * (i % 5), 8 - 2 * (i / 5), 4); }

		/// <summary>
		/// Five 25-character patterns, read row by row as five rows of five in the same index order
		/// as Pixel; '#' marks a lit pixel.
		/// </summary>
		static readonly string[] letters =
		{
			"..#....#....#....#....#..", "#....#....#....#....#####", "#####..#....#....#....#..",
			"#...##...#######...##...#", "######...##...##...######",
		};

		/// <summary>
		/// Yields 25 bools, true exactly where the pattern has '#'.
		/// </summary>
		static bool[] Letter(int i) { return letters[i].Select(c => c == '#').ToArray(); }

		/// <summary>
		/// Gives count values step apart starting at from, so Every(10, 3, 2) is 10, 12, 14. A
		/// count of 0 gives an empty array, and a negative count makes Enumerable.Range throw.
		/// </summary>
		static float[] Every(float from, int count, float step = 1) { return Enumerable.Range(0, count).Select(k => from + k * step).ToArray(); }

		/// <summary>
		/// (k + 1) % 2 starts at 1, so Alternate(4) is 1, 0, 1, 0.
		/// </summary>
		static int[] Alternate(int count) { return Enumerable.Range(0, count).Select(k => (k + 1) % 2).ToArray(); }

		/// <summary>
		/// A top-level object at the origin, passing 4 as Art.Object's last argument.
		/// </summary>
		static GameObject Root(string name) { return Art.Object(name, null, 0, 0, 4); }

		/// <summary>
		/// GetComponent returns null if the object Art.Object made carries no SpriteRenderer.
		/// </summary>
		static SpriteRenderer Renderer(string name, Transform parent, float x = 0, float y = 0) { return Art.Object(name, parent, x, y).GetComponent<SpriteRenderer>(); }

		/// <summary>
		/// A prefab whose only component added here is a SpriteRenderer.
		/// </summary>
		static GameObject Feedback(string name) { return Art.Prefab(name, go => go.AddComponent<SpriteRenderer>()); }

		/// <summary>
		/// Six mouth changes one second apart from from, numbered 1, 0, 1, 0, 1, 0.
		/// </summary>
		static Daltevia Singer(string name, Transform parent, float from)
		{
			return new Daltevia
			{
				daltevia = Renderer(name, parent),
				dalteviaMouth = Renderer(name + "Mouth", parent),
				dalteviaMouthSprites = Art.Sprites(name + "Mouth", 2),
				mouthChanges = Every(from, 6),
				mouthChangeNumbers = Alternate(6),
			};
		}

		public static void PPF((string world, float start, float end) at)
		{
			// Pixels, goals and times below are all assigned before Art.Fill runs on the
			// component.
			PPF ppf = Root("PPF").AddComponent<PPF>();
			// Pixels are unparented and placed by Pixel; for example, Pixel(7) is column 2, row 1,
			// giving (3, 6, 4).
			ppf.pixels = Enumerable.Range(0, 25).Select(i => { SpriteRenderer p = Renderer("Pixel" + i, null); p.transform.position = Pixel(i); return p; }).ToArray();
			ppf.goal0 = Letter(0); ppf.goal1 = Letter(1); ppf.goal2 = Letter(2); ppf.goal3 = Letter(3); ppf.goal4 = Letter(4);
			// Goals 5 to 9 share one all-false array, so a write through any of them shows in all
			// five.
			ppf.goal5 = ppf.goal6 = ppf.goal7 = ppf.goal8 = ppf.goal9 = new bool[25];
			// The game starts on the first pattern.
			ppf.goal = ppf.goal0;
			ppf.tempSave = new bool[25];
			ppf.detectDistance = 0.9f;
			ppf.goalColor = new Color(1, 1, 1, 0.3f);
			ppf.drawnColor = Color.white;
			// Twenty times one second apart; with start 30 they run 30 to 49, paired with 1, 0, 1,
			// and so on.
			ppf.times = Every(at.start, 20);
			ppf.timeNumber = Alternate(20);
			ppf.destroyTime = at.end;
			Art.Fill(ppf, 2);
		}

		/// <summary>MUS's note times: three beats of lead-in, then a note a beat.</summary>
		public static float[] MusTimes((string world, float start, float end) at) { return Every(at.start + 2, (int)(at.end - at.start) - 5); }

		public static readonly Vector3 MusTop = new Vector3(-4.8f, 2, 0), MusBottom = new Vector3(-4.8f, -2, 0);

		public static void MUS((string world, float start, float end) at)
		{
			GameObject root = Root("MUS");
			MUS mus = root.AddComponent<MUS>();
			// The fractional span is truncated. With start 100 and end 120 there are 20 - 5 = 15
			// notes, at 102 to 116. A span under 5 seconds gives a negative count, and Every
			// throws.
			mus.hitTimes = MusTimes(at);
			mus.hitRange = 0.3f;
			mus.buttonDistance = 1.8f;
			mus.deskContentsHolder = Art.Object("Desk", root.transform);
			// Only x and y are scaled, so the desk's contents grow tenfold in the plane.
			mus.deskContentsHolder.transform.localScale = new Vector3(10, 10, 1);
			// Both buttons are unparented and sit at the MusTop and MusBottom positions.
			mus.topButton = Art.Object("TopButton", null, MusTop.x, MusTop.y);
			mus.bottomButton = Art.Object("BottomButton", null, MusBottom.x, MusBottom.y);
			mus.hitButtonPrefab = Feedback("Note");
			// The index picks the text: 0 is the best grade and 3 is the miss.
			mus.feedback = Enumerable.Range(0, 4).Select(i => Art.Prefab("Feedback" + i, go =>
			{
				go.AddComponent<TextMesh>().text = new[] { "Perfect!", "Great!", "OK", "Miss" }[i];
				MUSShowFeedback f = go.AddComponent<MUSShowFeedback>();
				f.speed = 2;
				f.colorChangeSpeed = 2;
			})).ToArray();
			// A single fly-over prefab that crosses at speed 20 and height 6.
			mus.flyOvers = new[] { Art.Prefab("FlyOver", go => { go.AddComponent<SpriteRenderer>(); MUSShowCrossStage c = go.AddComponent<MUSShowCrossStage>(); c.speed = 20; c.height = 6; }) };
			mus.lightColors = new[] { Color.red, Color.green, Color.blue };
			Art.Fill(mus, 3);
			// The hit-button arrays start empty, after Art.Fill has run.
			mus.hitButtons = new GameObject[0];
			mus.hitButtonBeatNumbers = new int[0];
			mus.hitButtonTop = new bool[0];
			// The top light comes first and the bottom light second.
			mus.feedbackLights = new[] { Renderer("TopLight", root.transform), Renderer("BottomLight", root.transform) };
		}

		public static void GD()
		{
			GameObject root = Root("GD");
			// The root's AudioSource gets the clip before the GD component is added.
			root.AddComponent<AudioSource>().clip = Art.Clip("Feedback", 30);
			GD gd = root.AddComponent<GD>();
			// Three unparented sliders at x -4, 0 and 4, all at y -4.4.
			gd.sliders = Enumerable.Range(0, 3).Select(i => Art.Object("Slider" + i, null, -4 + 4 * i, -4.4f)).ToArray();
			gd.volumeSprites = Art.Sprites("Volume", 25);
			// Mouth changes fall at 57, 59 and so on up to 75. Moves fall one second later, at 58
			// up to 76. Both are fixed song seconds rather than derived from a span.
			gd.dorbenix = new Dorbenix
			{
				dorbenix = Renderer("Dorbenix", root.transform),
				dorbenixMouth = Renderer("DorbenixMouth", root.transform),
				dorbenixSprites = Art.Sprites("Dorbenix", 2),
				dorbenixMouthSprites = Art.Sprites("DorbenixMouth", 2),
				mouthChanges = Every(57, 10, 2),
				mouthChangeNumbers = Alternate(10),
				amountToMove = 0.5f,
				moveTimes = Every(58, 10, 2),
			};
			Art.Fill(gd, 3);
		}

		/// <summary>The word game's words (HS and PS): one a beat from two beats into the scene.</summary>
		public static float[] WordTimes((string world, float start, float end) at) { return Every(at.start + 2, 10); }

		/// <summary>
		/// The scale, SpriteRenderer and ButtonSquare are added before T, so set can already find
		/// the SpriteRenderer with GetComponent.
		/// </summary>
		static GameObject Word<T>(string name, System.Action<T> set) where T : Component
		{
			return Art.Prefab(name, go =>
			{
				go.transform.localScale = new Vector3(2, 2, 1);
				go.AddComponent<SpriteRenderer>();
				go.AddComponent<ButtonSquare>();
				set(go.AddComponent<T>());
			});
		}

		public static void HS((string world, float start, float end) at)
		{
			GameObject root = Root("HS");
			HS hs = root.AddComponent<HS>();
			hs.wordHolder = Art.Object("Words", root.transform).transform;
			hs.wordPrefab = Word<HSTextObject>("HSWord", w =>
			{
				// The text sits on a child object, and the glow is a second child renderer.
				w.textObject = Art.Object("Text", w.transform).AddComponent<TextMesh>();
				w.glow = Renderer("Glow", w.transform);
				w.sprite = w.GetComponent<SpriteRenderer>();
				w.colors = new[] { Color.white, Color.red, Color.green };
			});
			// Ten words, one for each of the ten times WordTimes returns; with start 40 those
			// times are 42 to 51.
			hs.words = "we are the high school show tonight so sing along".Split(' ');
			hs.times = WordTimes(at);
			// Two separate AudioSources on the root.
			hs.speakers = new[] { root.AddComponent<AudioSource>(), root.AddComponent<AudioSource>() };
			hs.failSounds = Art.Clips("HSFail", 2, 20);
			// The music runs from one second after the start to two seconds before the end, and
			// the singer's mouth starts with it.
			hs.musicStartTime = at.start + 1;
			hs.musicEndTime = at.end - 2;
			hs.daltevia = Singer("Daltevia", root.transform, at.start + 1);
		}

		public static void PS((string world, float start, float end) at)
		{
			GameObject root = Root("PS");
			PS ps = root.AddComponent<PS>();
			ps.wordHolder = Art.Object("Words", root.transform).transform;
			ps.wordPrefab = Word<FITextObject>("PSWord", w =>
			{
				w.textObject = Art.Object("Text", w.transform).AddComponent<TextMesh>();
				w.glow = Renderer("Glow", w.transform);
				w.sprite = w.GetComponent<SpriteRenderer>();
				w.colors = new[] { Color.white, Color.red, Color.green };
			});
			// Also ten words, matching WordTimes.
			ps.words = "thank you all for coming to our show good night".Split(' ');
			ps.times = WordTimes(at);
			ps.musicStartTime = at.start + 1;
			ps.musicEndTime = at.end - 2;
			// Both singers share the same mouth timing from start + 1.
			ps.characters = new[] { Singer("PartyDaltevia", root.transform, at.start + 1), Singer("PartyDorbenix", root.transform, at.start + 1) };
		}

		/// <summary>The light-cue games' cues (NL and FI): one every two beats from two beats into the scene.</summary>
		public static float[] CueTimes((string world, float start, float end) at) { return Every(at.start + 2, 8, 2); }

		/// <summary>
		/// The two light buttons sit on opposite sides at y -6.
		/// </summary>
		public static readonly Vector3 NLButton = new Vector3(-5, -6, 0), FIButton = new Vector3(5, -6, 0);

		/// <summary>
		/// The cues are named Cue0 to Cue7, all marked necessary, and every cue shares the same
		/// objects array. With start 60 they fall at 62, 64 and so on up to 76.
		/// </summary>
		static SceneEvent[] Cues((string world, float start, float end) at, GameObject[] objects)
		{
			return CueTimes(at).Select((t, k) => new SceneEvent { name = "Cue" + k, time = t, necessary = true, objects = objects }).ToArray();
		}

		/// <summary>
		/// A button is scaled three times in x and y and given a ButtonSquare.
		/// </summary>
		static GameObject Button(string name, Vector3 at)
		{
			GameObject button = Art.Object(name, null, at.x, at.y);
			button.transform.localScale = new Vector3(3, 3, 1);
			button.AddComponent<ButtonSquare>();
			return button;
		}

		/// <summary>
		/// The two fields are written by reflection after Art.Fill, so whatever Fill left in them
		/// is overwritten. T must declare public instance fields named times and timeNumber, or
		/// GetField returns null and SetValue throws.
		/// </summary>
		static T Mover<T>(string name, Transform parent, float from) where T : Component
		{
			T mover = Art.Object(name, parent, 0, 0, 8).AddComponent<T>();
			Art.Fill(mover, 2);
			foreach (string field in new[] { "times", "timeNumber" })
			{
				// The cast to object lets the conditional join float[] and int[]: six times a
				// second apart from from, numbered 1, 0, and so on.
				typeof(T).GetField(field).SetValue(mover, field == "times" ? (object)Every(from, 6) : Alternate(6));
			}
			return mover;
		}

		public static void NL((string world, float start, float end) at)
		{
			GameObject root = Root("NL");
			NL nl = root.AddComponent<NL>();
			GameObject fog = Art.Object("Fog", root.transform);
			fog.AddComponent<ParticleSystem>();
			fog.AddComponent<NLShowFog>();
			GameObject lights = Art.Object("StageLights", root.transform);
			lights.AddComponent<NLShowLights>().lights = Art.Sprites("NLLight", 8);
			// The ship starts at y 10 and moves toward (0, 2, 0) at speed 6.
			NLMoveObject ship = Art.Object("Ship", root.transform, 0, 10).AddComponent<NLMoveObject>();
			ship.destination = new Vector3(0, 2, 0);
			ship.speed = 6;
			// Both movers start their six timed moves at the segment's start.
			nl.events = Cues(at, new[] { Mover<NLShowDalteviaMovement>("NLDaltevia", root.transform, at.start).gameObject,
				Mover<NLShowDorbenixMovement>("NLDorbenix", root.transform, at.start).gameObject, lights, fog, ship.gameObject });
			// NL's cue light is at (-6, 6), mirroring FI's at (6, 6).
			nl.lights = new[] { Renderer("CueLight", root.transform, -6, 6), Renderer("CueLightVertical", root.transform, 0, 8) };
			nl.good = Feedback("Good");
			nl.bad = Feedback("Bad");
			nl.deleteObjects = new GameObject[0];
			// The button is unparented and given a reference back to this NL.
			Button("NLLightButton", NLButton).AddComponent<NLShowLightButton>().neverland = nl;
		}

		public static void FI((string world, float start, float end) at)
		{
			GameObject root = Root("FI");
			FI fi = root.AddComponent<FI>();
			// Unlike HS, PS, MO and MH, FI takes the span without any offset.
			fi.startTime = at.start;
			fi.endTime = at.end;
			GameObject light = Art.Object("FinaleLight", root.transform);
			light.AddComponent<FILightMovement>().lights = Art.Sprites("FILight", 8);
			fi.events = Cues(at, new[] { Mover<FIBoatMovement>("Boat", root.transform, at.start).gameObject, Mover<FIDalteviaMovement>("FIDaltevia", root.transform, at.start).gameObject,
				Mover<FIDemonMovement>("Demon", root.transform, at.start).gameObject, Mover<FIDorbenixMovement>("FIDorbenix", root.transform, at.start).gameObject, light });
			fi.lights = new[] { Renderer("CueLight", root.transform, 6, 6), Renderer("CueLightVertical", root.transform, 0, 8) };
			fi.good = Feedback("Good");
			fi.bad = Feedback("Bad");
			fi.deleteObjects = new GameObject[0];
			Button("FILightButton", FIButton).AddComponent<FIShowLightButton>().finale = fi;
		}

		/// <summary>AF's makeup, each face's parts (relative to the face) and where a face stands when it is up.</summary>
		public static readonly Vector3 Lipstick = new Vector3(-6, -7, 0), Blush = new Vector3(4, -7, 0), Mascara = new Vector3(7.5f, -7, 0);

		public static void AF((string world, float start, float end) at)
		{
			GameObject root = Art.Object("AF");
			AF af = root.AddComponent<AF>();
			af.startTime = at.start;
			af.endTime = at.end;
			GameObject fog = Art.Object("AFFog", root.transform);
			fog.AddComponent<ParticleSystem>();
			af.fog = fog.AddComponent<NLShowFog>();
			af.lipstick = Art.Object("Lipstick", root.transform, Lipstick.x, Lipstick.y);
			af.blush = Art.Object("Blush", root.transform, Blush.x, Blush.y);
			af.mascara = Art.Object("Mascara", root.transform, Mascara.x, Mascara.y);
			// Four unparented faces, each placed at y -24.5.
			af.faces = Enumerable.Range(0, 4).Select(i =>
			{
				GameObject face = Art.Object("Face" + i, null, 0, -24.5f, 3);
				return new Face
				{
					face = face,
					lipstickObjects = new[] { Renderer("Lips", face.transform, 0, -1.5f) },
					blushObjects = new[] { Renderer("BlushLeft", face.transform, -1.5f, 0), Renderer("BlushRight", face.transform, 1.5f, 0) },
					mascaraObjects = new[] { Renderer("MascaraLeft", face.transform, -1, 1.2f), Renderer("MascaraRight", face.transform, 1, 1.2f) },
				};
			}).ToArray();
		}

		public static void MO((string world, float start, float end) at)
		{
			GameObject root = Art.Object("MO");
			MO mo = root.AddComponent<MO>();
			// Active from one second after the start to one second before the end.
			mo.startTime = at.start + 1;
			mo.endTime = at.end - 1;
			// The spotlight and the figure share the same spot, (0, -1).
			mo.spotLight = Art.Object("Spotlight", root.transform, 0, -1);
			mo.joel = Art.Object("Joel", root.transform, 0, -1);
		}

		public static void MH((string world, float start, float end) at)
		{
			GameObject root = Art.Object("MH");
			MH mh = root.AddComponent<MH>();
			mh.startTime = at.start + 1;
			mh.endTime = at.end - 1;
			// Tinkerbell's renderer sits three units above the root.
			mh.tinkerbell = Renderer("Tinkerbell", root.transform, 0, 3);
			// The sparkles are a ParticleSystem on a child object.
			mh.particleThing = Art.Object("Sparkles", root.transform).AddComponent<ParticleSystem>();
		}
	}
}
