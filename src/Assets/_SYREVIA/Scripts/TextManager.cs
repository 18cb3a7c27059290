/*
 * Runs a dialogue cutscene timed against the song position from AudioManager.GetLocation. Start
 * formats every Line, cuts the current one into three-row boxes with BoxCut, spawns the left,
 * right and center sprite prefabs and the background through UpdateSprites and UpdateBackground,
 * and then starts the coroutines. IncreaseLetters reveals the current box while CountDown raises
 * doneLine once the song reaches the line's targetTime; NextLine then moves to the next box or
 * line, and UpdateSet writes the text each frame and removes the object once finished is set.
 * MouthShape coroutines replay recorded mouth states per slot, while Record captures them, and
 * other per-line settings, from key presses when options selects a recording type. Update fades
 * the background color, and Credits with CreditsMovement slide credit strings in three named
 * scenes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class TextManager : MonoBehaviour {

	public bool automatic;
	public bool notification;
	public Line[] lines;
	/// <summary>
	/// Row width passed to Format for every line; Start sets it to 16, or 18 when notification is
	/// on.
	/// </summary>
	[HideInInspector]
	public int lineLength;
	/// <summary>
	/// Rows per text box; BoxCut starts a new box after this many newline-separated rows.
	/// </summary>
	[HideInInspector]
	public int numberOfLines;

	[HideInInspector]
	public GameObject[] spriteObjects; // [0] is left; [1] is right; [2] is center.
	[HideInInspector]
	public GameObject currentBackground;

	/// <summary>
	/// Set by NextLine after the last box of the last line, or by Clicked; it makes UpdateSet clear
	/// the text and slide the box away, and Update fade the background to clear.
	/// </summary>
	[HideInInspector]
	public bool finished;

	public AudioClip song;

	public SpriteRenderer background;
	[HideInInspector]
	public Color currentBackgroundColor;
	public RecordOptions options;
	/// <summary>
	/// Copied from the current background's backgroundChangeMultiplier; Update scales the color
	/// fade rate by (1 + this value).
	/// </summary>
	[HideInInspector]
	public float backgroundChangeSpeed;
	/// <summary>
	/// Static, so the values are shared by every TextManager; Start resets both to 0.
	/// </summary>
	[System.NonSerialized]
	public static int leftSpriteNumber =0;
	[System.NonSerialized]
	public static int rightSpriteNumber =0;

	/// <summary>
	/// Index into lines of the line being shown; NextLine only increases it.
	/// </summary>
	[HideInInspector]
	public int lineMarker = 0;
	/// <summary>
	/// The boxes of the current line as produced by BoxCut; current indexes into it.
	/// </summary>
	[HideInInspector]
	public UnityScript.Lang.Array currentDialogue;
	/// <summary>
	/// How many characters of the current box UpdateSet shows.
	/// </summary>
	[HideInInspector]
	public int numberOfLetters = 0;
	/// <summary>
	/// Index of the shown box inside currentDialogue; it is reset to 0 whenever lineMarker
	/// advances.
	/// </summary>
	[HideInInspector]
	public int current = 0;
	/// <summary>
	/// Raised by CountDown when the song passes the line's targetTime; it stops the letter reveal
	/// and, in automatic mode, is cleared by IncreaseLetters before it calls NextLine.
	/// </summary>
	[HideInInspector]
	public bool doneLine = false;

	/// <summary>
	/// Target color that Update moves background.color towards.
	/// </summary>
	[HideInInspector]
	public Color newColor;
	/// <summary>
	/// Read from PlayerPrefs in Start; when on, UpdateSprites gives every spawned sprite a negative
	/// y scale.
	/// </summary>
	[HideInInspector]
	public bool topsyTurvy;

	public CreditsInfo credits;

	public void Awake () {
		finished = false;
	}

	public IEnumerator Start () {
		// The cheat counts as on only when the stored value is exactly 1; a missing key reads as
		// 0.
		if(PlayerPrefs.GetInt("CHEAT:TOPSYTURVY") == 1)
			topsyTurvy = true;
		else
			topsyTurvy = false;

		// Credits run only in these three scenes; elsewhere the Credits child, if present, is
		// destroyed so CreditsMovement never has an object to move.
		if(Application.loadedLevelName == "LyricsTest" || Application.loadedLevelName == "MicroGameLauncher" || Application.loadedLevelName == "Theater")
		StartCoroutine(Credits());

		else {
			if(transform.Find("Credits") != null) {
				credits.creditObject = transform.Find("Credits").gameObject;
				credits.text = (TextMesh)credits.creditObject.transform.Find("CreditsText").GetComponent(typeof(TextMesh));
			}
			Destroy(credits.creditObject);
		}

		//Sprite Table
		spriteObjects = new GameObject[3];
		//Current line sentence/line
		lineMarker = 0;
		numberOfLetters = 0;
		current = 0;
		doneLine = false;

		// CORE VALUES, DO NOT MESS WITH THESE
		PlayerManager.speed = 1000000;

		// Notification boxes get two extra characters per row before Format wraps the text.
		lineLength = 16;
		if (notification) lineLength = 18;
		numberOfLines = 3;

		leftSpriteNumber = 0;
		rightSpriteNumber = 0;

		backgroundChangeSpeed = 0;

		Master.inCutscene = true;

		// With no clip assigned the current music keeps playing and all timing follows its
		// position.
		if(song != null) {
			AudioManager.StopSong();
			if(Application.loadedLevelName == "TitleScreen")
				AudioManager.PlaySong(song);
			else
				AudioManager.PlayCutscene(song);
		}

		// Slides the box in from the left at 60 units per second until it reaches x = -7.74;
		// MoveTowards lands exactly on the target, so the loop ends. A box already at or right of
		// -7.74 skips the slide.
		while(transform.position.x < -7.74f) {
			transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, -7.74f, Time.deltaTime*60), transform.position.y, transform.position.z);
			yield return null;
		}

		//Line conversion
		if(lines.Length != 0) {
			// Every line is formatted once up front, so later BoxCut calls only split on the
			// newlines that Format leaves.
			for(int i = 0; i < lines.Length; i++)
				lines[i].dialogue = Format(lines[i].dialogue, lineLength);

			currentDialogue = BoxCut(lines[lineMarker].dialogue,numberOfLines);
			// A Start with an empty lines array destroys the object and ends the cutscene flag at
			// once.
			StartCoroutine(IncreaseLetters());
		} else {
			Destroy(gameObject);
			Master.inCutscene = false;
		}

		Line[] newLines = null;
		// pushLines builds an array one entry longer. Traced with lines A, B, C and whichLine 0:
		// slots 0 and 1 both take A, slot 2 takes B, and the last slot is filled after the loop
		// with C.
		if(options.pushLines) {
			newLines = new Line[lines.Length + 1];
		}
		// rebalance shifts every stored time of every line, its targetTime and the mouth times of
		// all three sides and the background, by options.difference seconds.
		if(options.rebalance) {
			for(int i = 0; i < lines.Length; i++) {
				if(options.pushLines) {
					if(i > options.whichLine)
						newLines[i] = lines[i-1];
					else
						newLines[i] = lines[i];
				}

				lines[i].targetTime += options.difference;

				for(int j = 0; j < lines[i].leftSide.mouth.Length; j++)
					lines[i].leftSide.mouth[j].time += options.difference;
				for(int j = 0; j < lines[i].rightSide.mouth.Length; j++)
					lines[i].rightSide.mouth[j].time += options.difference;
				for(int j = 0; j < lines[i].center.mouth.Length; j++)
					lines[i].center.mouth[j].time += options.difference;
				for(int j = 0; j < lines[i].background.mouth.Length; j++)
					lines[i].background.mouth[j].time += options.difference;
			}

			if(options.pushLines) {
				// The last slot is never reached by the loop, since the loop only runs to
				// lines.Length - 1, so it is set here before the longer array replaces lines.
				newLines[newLines.Length-1] = lines[lines.Length-1];
				lines = newLines;
			}
		}
		// FlushSprites resets the sprite prefab and every per-side flag on the left, center and
		// right sides of all lines before recording begins.
		if(options.recordingType == RecordType.FlushSprites) {
			for(int i = 0; i < lines.Length; i++) {
				lines[i].leftSide.sprite = null;
				lines[i].center.sprite = null;
				lines[i].rightSide.sprite = null;

				lines[i].leftSide.flip = false;
				lines[i].center.flip = false;
				lines[i].rightSide.flip = false;

				lines[i].leftSide.frown = false;
				lines[i].center.frown = false;
				lines[i].rightSide.frown = false;

				lines[i].leftSide.spriteType = 0;
				lines[i].center.spriteType = 0;
				lines[i].rightSide.spriteType = 0;

				lines[i].leftSide.isSpeaking = false;
				lines[i].center.isSpeaking = false;
				lines[i].rightSide.isSpeaking = false;

				lines[i].leftSide.empty = false;
				lines[i].center.empty = false;
				lines[i].rightSide.empty = false;
			}
		}

		if(options.recordingType == RecordType.BackgroundSpeed) {
			for(int i = 0; i < lines.Length; i++) {
				// Gives every line the same background fade multiplier from options.
				lines[i].background.backgroundChangeMultiplier = options.setAllBackgroundSpeeds;
			}
		}

		if(options.recordingType == RecordType.DeleteLines) {
			Line[] trimmedLines = new Line[lines.Length - options.howManyLinesToDelete];

			int trimmedLineCount = 0;

			for(int i = 0; i < lines.Length; i++) {
				if(i >= options.deleteStartingAt && i < options.deleteStartingAt + options.howManyLinesToDelete)
					trimmedLineCount++;
				else
					trimmedLines[i - trimmedLineCount] = lines[i];
			}

			lines = trimmedLines;
		}

		if(options.recordingType != RecordType.None) {
			for(int i = 0; i < lines.Length; i++) {
				// For the Left, Center, Right and Background mouth recordings, the old mouth
				// states of the side being recorded are wiped on every line, so Record rebuilds
				// them from scratch.
				if(options.recordingType == RecordType.Left && options.toChange == SideChange.MouthStates) {
					if(options.toChange == SideChange.MouthStates)
						lines[i].leftSide.mouth = new MouthState[0];
					if(options.toChange == SideChange.Speaking)
						lines[lineMarker].leftSide.isSpeaking = false;
					if(options.toChange == SideChange.Flipped)
						lines[lineMarker].leftSide.flip = false;
				}

				if(options.recordingType == RecordType.Center && options.toChange == SideChange.MouthStates) {
					if(options.toChange == SideChange.MouthStates)
						lines[i].center.mouth = new MouthState[0];
					if(options.toChange == SideChange.Speaking)
						lines[lineMarker].center.isSpeaking = false;
					if(options.toChange == SideChange.Flipped)
						lines[lineMarker].center.flip = false;
				}

				if(options.recordingType == RecordType.Right && options.toChange == SideChange.MouthStates) {
					if(options.toChange == SideChange.MouthStates)
						lines[i].rightSide.mouth = new MouthState[0];
					if(options.toChange == SideChange.Speaking)
						lines[lineMarker].rightSide.isSpeaking = false;
					if(options.toChange == SideChange.Flipped)
						lines[lineMarker].rightSide.flip = false;
				}

				if(options.recordingType == RecordType.Background && options.toChange == SideChange.MouthStates) {
					lines[i].background.mouth = new MouthState[0];
				}

				if(options.recordingType == RecordType.MusicTiming) {
					// Pushes every target time out to 1000 so lines are not advanced by CountDown
					// until Record stores a real time for them.
					lines[i].targetTime = 1000;
				}
			}

			// Recording replaces playback: Record runs instead of the MouthShape coroutines, so
			// stored mouth states are not replayed while recording.
			StartCoroutine(Record());
		} else {
			// One replay coroutine per sprite slot (0 left, 1 right, 2 center) plus one for the
			// background; position is ignored when isBackground is true.
			StartCoroutine(MouthShape(0, false));
			StartCoroutine(MouthShape(1, false));
			StartCoroutine(MouthShape(2, false));
			StartCoroutine(MouthShape(0, true));
		}

		// On the first line Mathf.Max makes the previous data the same line, so UpdateSprites and
		// UpdateBackground rely on their lineMarker == 0 checks to spawn the first objects.
		UpdateSprites(0, lines[lineMarker].leftSide,lines[Mathf.Max(0,lineMarker-1)].leftSide);
		UpdateSprites(1, lines[lineMarker].rightSide,lines[Mathf.Max(0,lineMarker-1)].rightSide);
		UpdateSprites(2, lines[lineMarker].center,lines[Mathf.Max(0,lineMarker-1)].center);

		UpdateBackground(lines[lineMarker].background,lines[Mathf.Max(0,lineMarker-1)].background);

		// UpdateSet starts last so currentDialogue has already been filled by BoxCut above.
		StartCoroutine(UpdateSet());
	}

	public void KillObject(GameObject @object){
		Destroy(@object);
	}

	public void Update () {

		// Base fade rate in color units per second; with a multiplier of 1 each channel moves 1.2
		// per second, so a 0 to 1 change takes under a second.
		float fadeSpeed = 0.6f;

		// lineMarker never goes below 0, so the target always follows the current line's
		// backgroundColor until finished overrides it.
		if(lineMarker >= 0) newColor = lines[lineMarker].backgroundColor;
		if(finished) {
			fadeSpeed = 1.5f;
			newColor = Color.clear;
		}
		// Each channel, alpha included, moves independently at the same rate, so channels with
		// smaller gaps arrive first.
		background.color = new Color(	Mathf.MoveTowards(background.color.r, newColor.r, Time.deltaTime * fadeSpeed * (1 + backgroundChangeSpeed)),
		                             	Mathf.MoveTowards(background.color.g, newColor.g, Time.deltaTime * fadeSpeed * (1 + backgroundChangeSpeed)),
		                             	Mathf.MoveTowards(background.color.b, newColor.b, Time.deltaTime * fadeSpeed * (1 + backgroundChangeSpeed)),
		                             	Mathf.MoveTowards(background.color.a, newColor.a, Time.deltaTime * fadeSpeed * (1 + backgroundChangeSpeed)));
	}

	# region Recording and Timing Code

	/// <summary>
	/// Runs every frame for the rest of the object's life; each key press writes into
	/// lines[lineMarker] and mirrors the change on the live sprite so the result can be seen while
	/// recording.
	/// </summary>
	public IEnumerator Record() {
		while(true) {
			// Space down records mouth value 1 for the chosen side and, for the other modes, sets
			// that mode's flag on the current line.
			if(Input.GetKeyDown("space")) {
				if(options.recordingType == RecordType.Left) {
					if(options.toChange == SideChange.MouthStates) {
						SetSprite(spriteObjects[0],1, Phoneme.type1);

						lines[lineMarker].leftSide.mouth = ChangeMouthValue(lines[lineMarker].leftSide.mouth,1);
					}

					if(options.toChange == SideChange.Speaking) {
						lines[lineMarker].leftSide.isSpeaking = true;
						// Raises the sprite one unit, matching the +1 y offset UpdateSprites
						// applies when isSpeaking is true.
						spriteObjects[0].transform.position = new Vector3(spriteObjects[0].transform.position.x,spriteObjects[0].transform.position.y + 1,spriteObjects[0].transform.position.z);
					}

					if(options.toChange == SideChange.Flipped) {
						// The stored flag toggles, while the displayed sprite is always given a
						// negative x scale.
						lines[lineMarker].leftSide.flip = !lines[lineMarker].leftSide.flip;
						if(spriteObjects[0].transform.tag == "Player") ((AnimationManager)spriteObjects[0].GetComponent(typeof(AnimationManager))).flipped = -1;
						spriteObjects[0].transform.localScale = new Vector3(Mathf.Abs(spriteObjects[0].transform.localScale.x)*-1, spriteObjects[0].transform.localScale.y, spriteObjects[0].transform.localScale.z);
					}

					if(options.toChange == SideChange.ClearMouth) {
						lines[lineMarker].leftSide.mouth = new MouthState[0];
					}

					if(options.toChange == SideChange.Frown) {
						lines[lineMarker].leftSide.frown = true;
						spriteObjects[0].BroadcastMessage("Frown",true,SendMessageOptions.DontRequireReceiver);
					}
				}

				if(options.recordingType == RecordType.Center) {
					if(options.toChange == SideChange.MouthStates) {
						SetSprite(spriteObjects[2],1, Phoneme.type1);

						lines[lineMarker].center.mouth = ChangeMouthValue(lines[lineMarker].center.mouth,1);
					}

					if(options.toChange == SideChange.Speaking) {
						lines[lineMarker].center.isSpeaking = true;
						spriteObjects[2].transform.position = new Vector3(spriteObjects[2].transform.position.x,spriteObjects[2].transform.position.y + 1,spriteObjects[2].transform.position.z);
					}

					if(options.toChange == SideChange.Flipped) {
						lines[lineMarker].center.flip = !lines[lineMarker].center.flip;
						if(spriteObjects[2].transform.tag == "Player") ((AnimationManager)spriteObjects[2].GetComponent(typeof(AnimationManager))).flipped = -1;
						spriteObjects[2].transform.localScale = new Vector3(Mathf.Abs(spriteObjects[2].transform.localScale.x)*-1, spriteObjects[2].transform.localScale.y, spriteObjects[2].transform.localScale.z);
					}

					if(options.toChange == SideChange.ClearMouth) {
						lines[lineMarker].center.mouth = new MouthState[0];
					}

					if(options.toChange == SideChange.Frown) {
						lines[lineMarker].center.frown = true;
						spriteObjects[2].BroadcastMessage("Frown",true,SendMessageOptions.DontRequireReceiver);
					}
				}

				if(options.recordingType == RecordType.Right) {
					if(options.toChange == SideChange.MouthStates) {
						SetSprite(spriteObjects[1],1, Phoneme.type1);

						lines[lineMarker].rightSide.mouth = ChangeMouthValue(lines[lineMarker].rightSide.mouth,1);
					}

					if(options.toChange == SideChange.Speaking) {
						lines[lineMarker].rightSide.isSpeaking = true;
						spriteObjects[1].transform.position = new Vector3(spriteObjects[1].transform.position.x,spriteObjects[1].transform.position.y + 1,spriteObjects[1].transform.position.z);
					}

					if(options.toChange == SideChange.Flipped) {
						lines[lineMarker].rightSide.flip = !lines[lineMarker].rightSide.flip;
						if(spriteObjects[1].transform.tag == "Player") ((AnimationManager)spriteObjects[1].GetComponent(typeof(AnimationManager))).flipped = -1;
						spriteObjects[1].transform.localScale = new Vector3(Mathf.Abs(spriteObjects[1].transform.localScale.x)*-1, spriteObjects[1].transform.localScale.y, spriteObjects[1].transform.localScale.z);
					}

					if(options.toChange == SideChange.ClearMouth) {
						lines[lineMarker].rightSide.mouth = new MouthState[0];
					}

					if(options.toChange == SideChange.Frown) {
						lines[lineMarker].rightSide.frown = true;
						spriteObjects[1].BroadcastMessage("Frown",true,SendMessageOptions.DontRequireReceiver);
					}
				}

				if(options.recordingType == RecordType.Background && options.toChange == SideChange.MouthStates) {
					SetSprite(currentBackground,1, Phoneme.type1);
					lines[lineMarker].background.mouth = ChangeMouthValue(lines[lineMarker].background.mouth,1);
				}

				if(options.recordingType == RecordType.MusicTiming) {
					// Stores the song position at the press as the line's target time; the new
					// CountDown sets doneLine right away since that position has already been
					// reached.
					lines[lineMarker].targetTime = AudioManager.GetLocation();
					StartCoroutine(CountDown(lines[lineMarker].targetTime));
				}
			} else if(Input.GetKeyUp("space")) {
				if(options.recordingType == RecordType.Left && options.toChange == SideChange.MouthStates) {
					SetSprite(spriteObjects[0],0, Phoneme.type1);
					lines[lineMarker].leftSide.mouth = ChangeMouthValue(lines[lineMarker].leftSide.mouth,0);
				}

				if(options.recordingType == RecordType.Center && options.toChange == SideChange.MouthStates) {
					SetSprite(spriteObjects[2],0, Phoneme.type1);
					lines[lineMarker].center.mouth = ChangeMouthValue(lines[lineMarker].center.mouth,0);
				}

				if(options.recordingType == RecordType.Right && options.toChange == SideChange.MouthStates) {
					SetSprite(spriteObjects[1],0, Phoneme.type1);
					lines[lineMarker].rightSide.mouth = ChangeMouthValue(lines[lineMarker].rightSide.mouth,0);
				}

				if(options.recordingType == RecordType.Background && options.toChange == SideChange.MouthStates) {
					SetSprite(currentBackground,0, Phoneme.type1);
					lines[lineMarker].background.mouth = ChangeMouthValue(lines[lineMarker].background.mouth,0);
				}
			}

			// Mouth value 3 is recorded only for the center and background slots.
			if(Input.GetKeyDown(KeyCode.C)) {
				if(options.recordingType == RecordType.Center && options.toChange == SideChange.MouthStates) {
					SetSprite(spriteObjects[2],3, Phoneme.type1);
					lines[lineMarker].center.mouth = ChangeMouthValue(lines[lineMarker].center.mouth, 3);
				}

				if(options.recordingType == RecordType.Background && options.toChange == SideChange.MouthStates) {
					SetSprite(currentBackground,3, Phoneme.type1);
					lines[lineMarker].background.mouth = ChangeMouthValue(lines[lineMarker].background.mouth, 3);
				}
			}

			// Holding space and pressing left shift records mouth value 2.
			if(Input.GetKeyDown(KeyCode.LeftShift) && Input.GetKey("space")) {
				if(options.recordingType == RecordType.Left && options.toChange == SideChange.MouthStates) {
					SetSprite(spriteObjects[0],2, Phoneme.type1);
					lines[lineMarker].leftSide.mouth = ChangeMouthValue(lines[lineMarker].leftSide.mouth,2);
				}

				if(options.recordingType == RecordType.Center && options.toChange == SideChange.MouthStates) {
					SetSprite(spriteObjects[2],2, Phoneme.type1);
					lines[lineMarker].center.mouth = ChangeMouthValue(lines[lineMarker].center.mouth,2);
				}

				if(options.recordingType == RecordType.Right && options.toChange == SideChange.MouthStates) {
					SetSprite(spriteObjects[1],2, Phoneme.type1);
					lines[lineMarker].rightSide.mouth = ChangeMouthValue(lines[lineMarker].rightSide.mouth,2);
				}

				if(options.recordingType == RecordType.Background && options.toChange == SideChange.MouthStates) {
					SetSprite(currentBackground,2, Phoneme.type1);
					lines[lineMarker].background.mouth = ChangeMouthValue(lines[lineMarker].background.mouth,2);
				}
			}

			// Digit keys 0 to 9 set the sprite type of the recorded side; if several are pressed
			// in one frame the highest digit wins, since later checks overwrite.
			if(options.toChange == SideChange.SpriteType) {
				int newSpriteType = -1;

				if(Input.GetKeyDown("0"))
					newSpriteType = 0;
				if(Input.GetKeyDown("1"))
					newSpriteType = 1;
				if(Input.GetKeyDown("2"))
					newSpriteType = 2;
				if(Input.GetKeyDown("3"))
					newSpriteType = 3;
				if(Input.GetKeyDown("4"))
					newSpriteType = 4;
				if(Input.GetKeyDown("5"))
					newSpriteType = 5;
				if(Input.GetKeyDown("6"))
					newSpriteType = 6;
				if(Input.GetKeyDown("7"))
					newSpriteType = 7;
				if(Input.GetKeyDown("8"))
					newSpriteType = 8;
				if(Input.GetKeyDown("9"))
					newSpriteType = 9;

				if(newSpriteType >= 0) {
					if(options.recordingType == RecordType.Left) {
						lines[lineMarker].leftSide.spriteType = newSpriteType;

						spriteObjects[0].BroadcastMessage("SpriteChange",newSpriteType,SendMessageOptions.DontRequireReceiver);
					}

					if(options.recordingType == RecordType.Center) {
						lines[lineMarker].center.spriteType = newSpriteType;

						spriteObjects[2].BroadcastMessage("SpriteChange",newSpriteType,SendMessageOptions.DontRequireReceiver);
					}

					if(options.recordingType == RecordType.Right) {
						lines[lineMarker].rightSide.spriteType = newSpriteType;

						spriteObjects[1].BroadcastMessage("SpriteChange",newSpriteType,SendMessageOptions.DontRequireReceiver);
					}
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Sends the sprite set, phoneme and mouth value as messages to the object and all its
	/// children; objects without receivers ignore them, and a null object sends nothing.
	/// </summary>
	public virtual void SetSprite(GameObject @object, int spriteSetNumber, Phoneme phoneme){
		if(@object!=null) {
			@object.BroadcastMessage("SetSongSprite",spriteSetNumber,SendMessageOptions.DontRequireReceiver);
			@object.BroadcastMessage("PhonemeState",phoneme, SendMessageOptions.DontRequireReceiver);
			@object.BroadcastMessage("MouthState",spriteSetNumber, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion

	#region Sprite and Timing Code
	/// <summary>
	/// Returns a new array one longer than the input, with the old entries kept in order and a new
	/// last entry stamped with the current song position. For example, two entries plus value 1 at
	/// 12.5 s gives three entries, the last being (12.5, 1); an empty input gives one entry.
	/// </summary>
	public MouthState[] ChangeMouthValue(MouthState[] mouthArray, int spriteValue){
		MouthState[] oldMouthArray = mouthArray;
		mouthArray = new MouthState[oldMouthArray.Length + 1];
		mouthArray[mouthArray.Length-1] = new MouthState();

		for(int i=0; i< oldMouthArray.Length; i++)
			mouthArray[i] = oldMouthArray[i];

		mouthArray[mouthArray.Length-1].time = AudioManager.GetLocation();
		mouthArray[mouthArray.Length-1].sprite = spriteValue;

		return mouthArray;
	}

	/// <summary>
	/// Replays one slot's mouth states in order: count is the next state to show, and each state is
	/// applied once the song reaches its time.
	/// </summary>
	public IEnumerator MouthShape(int position, bool isBackground) {
		int count = 0;
		int shownLine = 0;

		while (true) {
			// A new lineMarker restarts from the first state of the new line; the check runs only
			// between states, so a wait already in progress still waits for the old line's time.
			if (shownLine != lineMarker) {
				count = 0;
				shownLine = lineMarker;
			}

			if (isBackground) {
				if (lines[shownLine].background.mouth.Length > count) {
					while (AudioManager.GetLocation() < lines[shownLine].background.mouth[count].time) yield return null;

					if (lines[shownLine].background.mouth.Length > count) SetSprite(currentBackground , lines[shownLine].background.mouth[count].sprite, lines[shownLine].background.mouth[count].phoneme);

					count++;
				}
			}
			if (!isBackground) {
				if (position == 0 && lines[shownLine].leftSide.mouth.Length > count)  {
					while (AudioManager.GetLocation() < lines[shownLine].leftSide.mouth[count].time) yield return null;
					if (lines[shownLine].leftSide.mouth.Length > count) SetSprite(spriteObjects[0], lines[shownLine].leftSide.mouth[count].sprite, lines[shownLine].leftSide.mouth[count].phoneme);

					count++;
				}
				if (position == 1 && lines[shownLine].rightSide.mouth.Length > count) {
					while (AudioManager.GetLocation() + 0.015f < lines[shownLine].rightSide.mouth[count].time) yield return null;
					if (lines[shownLine].rightSide.mouth.Length > count) SetSprite(spriteObjects[1], lines[shownLine].rightSide.mouth[count].sprite, lines[shownLine].rightSide.mouth[count].phoneme);

					count++;
				}
				if (position == 2 && lines[shownLine].center.mouth.Length > count) {
					while (AudioManager.GetLocation() + 0.015f < lines[shownLine].center.mouth[count].time) yield return null;
					if (lines[shownLine].center.mouth.Length > count) SetSprite(spriteObjects[2], lines[shownLine].center.mouth[count].sprite, lines[shownLine].center.mouth[count].phoneme);

					count++;
				}
			}
			yield return null;
		}
	}		

	public IEnumerator UpdateSet () {

		while(true) {
			// Remove(numberOfLetters) keeps only the first numberOfLetters characters, so "hello"
			// with 2 letters shows "he".
			if(numberOfLetters < currentDialogue[current].ToString().Length)
				((TextMesh)GetComponent(typeof(TextMesh))).text = currentDialogue[current].ToString().Remove(numberOfLetters);
			else
				((TextMesh)GetComponent(typeof(TextMesh))).text = currentDialogue[current].ToString();

			if(finished) {
				((TextMesh)GetComponent(typeof(TextMesh))).text = string.Empty;

				// After finishing, the box slides right at 60 units per second; non-automatic
				// boxes are destroyed on the first finished frame instead.
				transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, 30, Time.deltaTime * 60),transform.position.y,transform.position.z);

				if(!automatic) {
					Destroy(gameObject);
					Master.inCutscene = false;
				}
			}

			// Reaching exactly x = 30 ends the cutscene, but only in plain playback: while
			// recording or rebalancing the object stays alive.
			if(transform.position.x == 30 && options.recordingType == RecordType.None && !options.rebalance) {
				Destroy(gameObject);
				Master.inCutscene = false;
			}
			
			yield return null;
		}
	}
	#endregion

	#region Sprite Assignment Code
	public virtual void UpdateSprites(int spritePosition, SideInfo data, SideInfo previousData) {
		// Runs only while three slots exist and the cutscene has not finished.
		if(lines.Length >= lineMarker && spriteObjects.Length == 3 && !finished) {
			if(data.sprite != null) {
				// A new instance is made only when the prefab differs from the previous line's or
				// on the first line; the same prefab keeps its instance and state across lines.
				if(lineMarker >= 1 && previousData.sprite != data.sprite) {
					KillObject(spriteObjects[spritePosition]);
					spriteObjects[spritePosition] = Instantiate(data.sprite) as GameObject;
					if(topsyTurvy) {
						Vector3 newScale = spriteObjects[spritePosition].transform.localScale;
						newScale.y = Mathf.Abs(spriteObjects[spritePosition].transform.localScale.y) * -1;
						spriteObjects[spritePosition].transform.localScale = newScale;
					}
				}
				else if(lineMarker == 0) {
					spriteObjects[spritePosition] = Instantiate(data.sprite) as GameObject;
					if(topsyTurvy) {
						Vector3 newScale = spriteObjects[spritePosition].transform.localScale;
						newScale.y = Mathf.Abs(spriteObjects[spritePosition].transform.localScale.y) * -1;
						spriteObjects[spritePosition].transform.localScale = newScale;
					}
				}
			} else
			if(data.empty)
				KillObject(spriteObjects[spritePosition]);
			
			if(spriteObjects[spritePosition]!=null) {
				spriteObjects[spritePosition].BroadcastMessage("SpriteChange", data.spriteType, SendMessageOptions.DontRequireReceiver);
				spriteObjects[spritePosition].BroadcastMessage("Frown", data.frown, SendMessageOptions.DontRequireReceiver);
				spriteObjects[spritePosition].BroadcastMessage("Cutscene", SendMessageOptions.DontRequireReceiver);

				if(data.flip){
					// Player objects also get their AnimationManager flipped value set to -1 when
					// flipped.
					if(spriteObjects[spritePosition].transform.tag == "Player")	((AnimationManager)spriteObjects[spritePosition].GetComponent(typeof(AnimationManager))).flipped = -1;
					spriteObjects[spritePosition].transform.localScale = new Vector3(Mathf.Abs(spriteObjects[spritePosition].transform.localScale.x) * -1, spriteObjects[spritePosition].transform.localScale.y, spriteObjects[spritePosition].transform.localScale.z);
				} else {
					spriteObjects[spritePosition].transform.localScale = new Vector3(Mathf.Abs(spriteObjects[spritePosition].transform.localScale.x), spriteObjects[spritePosition].transform.localScale.y, spriteObjects[spritePosition].transform.localScale.z);
				}

				// StandingFront is shown as the Cutscene state; any other state is passed to the
				// PlayerManager as given.
				if(lines.Length >= lineMarker)
				if(spriteObjects[spritePosition].transform.tag == "Player")
					if(data.state == PlayerState.StandingFront)
						((PlayerManager)spriteObjects[spritePosition].GetComponent(typeof(PlayerManager))).currentState = PlayerState.Cutscene;
					else
						((PlayerManager)spriteObjects[spritePosition].GetComponent(typeof(PlayerManager))).currentState = data.state;
			}
			
			float positionX = default(float);
			float positionZ = default(float);
			// Slots sit at x -6, 6 and 0, each slightly behind the text box in z (1, 1.5 and 1.25)
			// so they draw in a fixed order.
			switch(spritePosition) {
			case 0: positionX = -6; positionZ = transform.position.z + 1; break;
			case 1: positionX = 6; positionZ = transform.position.z + 1.5f; break;
			case 2: positionX = 0; positionZ = transform.position.z + 1.25f; break;
			}
			
			float tempY = 0;
			if(data.isSpeaking)
				tempY+=1;
			
			// The world position is set before parenting, and assigning transform.parent keeps
			// that world position.
			if(spriteObjects[spritePosition]!=null)
				spriteObjects[spritePosition].transform.position = new Vector3(positionX, tempY, positionZ);

			if (spriteObjects[spritePosition] != null) 
				spriteObjects[spritePosition].transform.parent = transform;
		}
	}

	/// <summary>
	/// Reads data before previousData; on the first line both are the same line, so only the
	/// lineMarker == 0 check spawns the background.
	/// </summary>
	public virtual void UpdateBackground (Background data, Background previousData) {
		backgroundChangeSpeed = data.backgroundChangeMultiplier;

		// A change of prefab, including to none, removes the old background.
		if (data.@object != previousData.@object) KillObject(currentBackground);

		if (data.@object != null) {
			if(data.@object != previousData.@object || lineMarker == 0) {
				currentBackground = Instantiate(data.@object, Vector3.zero, Quaternion.identity) as GameObject;
				// The multiplier is added to the prefab scale, not multiplied: a scale of (1, 1,
				// 1) with (0.5, 0, 0) becomes (1.5, 1, 1).
				currentBackground.transform.localScale = currentBackground.transform.localScale + new Vector3(data.scaleMultiplier.x,data.scaleMultiplier.y,data.scaleMultiplier.z);
				currentBackground.transform.parent = transform;
				// Offset from the box's own position, which rests at x = -7.74 after the slide in.
				currentBackground.transform.localPosition = data.position + new Vector3(7.4f,0,2.1f);
			}
		}

		// specialDirection is used as a message name sent to the background and to the object
		// tagged WorldUI; either may ignore it.
		if(currentBackground != null)
			currentBackground.BroadcastMessage(data.specialDirection,SendMessageOptions.DontRequireReceiver);
	
		if(GameObject.FindGameObjectWithTag("WorldUI") != null)
			GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage(data.specialDirection,SendMessageOptions.DontRequireReceiver);
	}
	#endregion

	#region Text Box Drawing Code
	/// <summary>
	/// Moves to the next box of the current line, else to the next line with its sprites and
	/// background, else marks the cutscene finished; each path except the last starts a fresh
	/// IncreaseLetters.
	/// </summary>
	public virtual void NextLine () {
		if(current < currentDialogue.length - 1) {
			current++;
			numberOfLetters = 0;
			StartCoroutine(IncreaseLetters());
		} else if(lineMarker < lines.Length - 1) {
			current = 0;
			numberOfLetters = 0;
			lineMarker++;
			currentDialogue = BoxCut(lines[lineMarker].dialogue,numberOfLines);

			UpdateSprites(0, lines[lineMarker].leftSide, lines[lineMarker - 1].leftSide);
			UpdateSprites(1, lines[lineMarker].rightSide, lines[lineMarker - 1].rightSide);
			UpdateSprites(2, lines[lineMarker].center, lines[lineMarker - 1].center);
			UpdateBackground(lines[lineMarker].background, lines[lineMarker - 1].background);
			StartCoroutine(IncreaseLetters());
		} else if(lineMarker == lines.Length - 1){
			finished = true;
		}
	}

	public IEnumerator IncreaseLetters () {
		StartCoroutine(CountDown(lines[lineMarker].targetTime));
		// Without automatic this loop never yields, so the whole box appears in one frame; with
		// automatic it adds one letter per frame until the box is full or doneLine is set.
		while(numberOfLetters < currentDialogue[current].ToString().Length && !doneLine) {
			numberOfLetters++; 
			if(automatic)
				yield return null;
		}

		// Automatic mode waits for CountDown, clears the flag so the next box starts fresh, then
		// advances by itself.
		if(automatic) {
			while(doneLine == false)
				yield return null;

			doneLine = false;
			NextLine();
		}
		
		yield return null;
	}

	/// <summary>
	/// If the song is already past counter, doneLine is set within the StartCoroutine call itself,
	/// before the caller continues.
	/// </summary>
	public IEnumerator CountDown (float counter) {	
		while(AudioManager.GetLocation() < counter)
			yield return null;

		doneLine = true;
		yield return null;
	}

	public virtual string Format(string text, int lineLength) {
		// Delegates with a starting value of 0.
		return Format(text, lineLength, 0);
	}

	public virtual UnityScript.Lang.Array BoxCut(string text, int lines) {
		return BoxCut(text, lines, 0, 0);
	}
	
	public virtual UnityScript.Lang.Array BoxCut (string text, int lines, int curLine) {
		return BoxCut(text, lines, curLine, 0);
	}

	/// <summary>
	/// Skips ahead lines newlines, cuts the text before that newline into one box and recurses on
	/// the rest. With "ab\ncd\nef\ngh\nij" and 3 rows, the third newline is at index 8, so the
	/// boxes are "ab\ncd\nef" and "gh\nij"; text with fewer newlines comes back as a single box,
	/// and empty text as one empty box.
	/// </summary>
	public virtual UnityScript.Lang.Array BoxCut (string text, int lines, int curLine, int stringNo) {
		int i = 1;
		UnityScript.Lang.Array boxes = new UnityScript.Lang.Array();
		
		// The search starts two characters on from the last newline found, clamped to the text
		// length, and stops early once no newline is left.
		for(; curLine < lines && i > 0; curLine++, i = text.IndexOf("\n",Mathf.Min(i+1, text.Length)))
			;
		
		if(i >= 0) {
			boxes.Push(text.Remove(i));
			return boxes.Concat(BoxCut(text.Remove(0,i+1), lines, 0,0));
		} else {
			boxes.Push(text);
			return boxes;
		}
	}

	public void Clicked() {
		// On the title screen only a non-notification box stops the song; everywhere else the
		// cutscene music is ended through AudioManager.EndCutscene.
		if(Application.loadedLevelName == "TitleScreen" && !notification)
			AudioManager.StopSong();
		else
			StartCoroutine(AudioManager.EndCutscene());
		finished = true;
	}

	public void Next () {
		NextLine();
	}

	public IEnumerator Credits () {
		if(transform.Find("Credits") != null) {
			credits.creditObject = transform.Find("Credits").gameObject;
			credits.text = (TextMesh)credits.creditObject.transform.Find("CreditsText").GetComponent(typeof(TextMesh));
		}

		// Picks the credit rest and slide-in positions for the screen ratio in Master.device; an
		// unknown ratio uses the 16:9 values with a slightly lower bottom.
		if (Master.device == "16:9") {
			credits.topVertical = new Vector3(14.5f, 11.8f, -0.1f);
			credits.bottomVertical = new Vector3(14.5f, 9.5f, -0.1f);
			credits.topHorizontal = new Vector3(7.74f, 4.8f, -0.1f);
			credits.bottomHorizontal = new Vector3(7.74f, 2.5f, -0.1f);
		} else if (Master.device == "4:3") {
			credits.topVertical = new Vector3(11.7f, 11.8f, -0.1f);
			credits.bottomVertical = new Vector3(11.7f, 9.7f, -0.1f);
			credits.topHorizontal = new Vector3(7.74f, 7.8f, -0.1f);
			credits.bottomHorizontal = new Vector3(7.74f, 5.7f, -0.1f);
		} else if (Master.device == "3:2") {
			credits.topVertical = new Vector3(12.9f, 11.8f, -0.1f);
			credits.bottomVertical = new Vector3(12.9f, 9.7f, -0.1f);
			credits.topHorizontal = new Vector3(7.1f, 6.8f, -0.1f);
			credits.bottomHorizontal = new Vector3(7.1f, 4.8f, -0.1f);
		} else if (Master.device == "8:5") {
			credits.topVertical = new Vector3(13.4f, 11.8f, -0.1f);
			credits.bottomVertical = new Vector3(13.4f, 9.7f, -0.1f);
			credits.topHorizontal = new Vector3(7.6f, 5.8f, -0.1f);
			credits.bottomHorizontal = new Vector3(7.6f, 3.8f, -0.1f);
		} else if (Master.device == "5:3") {
			credits.topVertical = new Vector3(14.0f, 11.8f, -0.1f);
			credits.bottomVertical = new Vector3(14.0f, 9.7f, -0.1f);
			credits.topHorizontal = new Vector3(7.6f, 5.2f, -0.1f);
			credits.bottomHorizontal = new Vector3(7.6f, 3.2f, -0.1f);
		} else {
			credits.topVertical = new Vector3(14.5f, 11.8f, -0.1f);
			credits.bottomVertical = new Vector3(14.5f, 9.7f, -0.1f);
			credits.topHorizontal = new Vector3(7.74f, 4.8f, -0.1f);
			credits.bottomHorizontal = new Vector3(7.74f, 2.7f, -0.1f);
		}

		credits.currentTop = credits.topVertical;
		credits.currentBottom = credits.bottomVertical;
		credits.distanceProgress = 0;

		StartCoroutine(CreditsMovement());

		// Waits until the song position falls in the one-second window starting at
		// credits.waitTime.
		while(AudioManager.GetLocation() < credits.waitTime || AudioManager.GetLocation() > credits.waitTime + 1)
			yield return null;
			
		for(int i = 0; i < credits.credits.Length; i++) {
			// Longer strings get a smaller font: over 27 characters 0.044, 23 to 27 characters
			// 0.048, else 0.052.
			if(credits.credits[i].Length > 27)
				credits.text.characterSize = 0.044f;
			else if(credits.credits[i].Length > 22)
				credits.text.characterSize = 0.048f;
			else
				credits.text.characterSize = 0.052f;
				
			credits.text.text = credits.credits[i];
			
			// The slide in takes a quarter second of scaled time; progress stays at 1 afterwards,
			// so later credits only swap their text.
			while(credits.distanceProgress != 1)
			{
				credits.distanceProgress = Mathf.MoveTowards(credits.distanceProgress, 1, Time.deltaTime * 4 * Time.timeScale);
				yield return null;
			}
			
			// Each credit stays on screen for 1.4 seconds of scaled time.
			float _waitTime = 1.4f;
			
			while(_waitTime > 0)
			{
				_waitTime -= Time.deltaTime * Time.timeScale;
				yield return null;
			}
		}

		while(credits.distanceProgress != 0)
		{
			credits.distanceProgress = Mathf.MoveTowards(credits.distanceProgress, 0, Time.deltaTime * 4 * Time.timeScale);
			yield return null;
		}
	}

	public IEnumerator CreditsMovement () {
		// The loop ends once the credit object is destroyed, which Unity's null check reports as
		// null.
		while(credits.creditObject != null) {
			if(Master.vertical) {
				credits.currentTop = credits.topVertical;
				credits.currentBottom = credits.bottomVertical;
			} else {
				credits.currentTop = credits.topHorizontal;
				credits.currentBottom = credits.bottomHorizontal;
			}
			
			// Progress 0 places the credit at the top position and 1 at the bottom; the pair is
			// chosen again each frame so a change of orientation takes effect at once.
			credits.creditObject.transform.localPosition = Vector3.Lerp(credits.currentTop, credits.currentBottom, credits.distanceProgress);
			yield return null;
		}
	}
	#endregion
}
