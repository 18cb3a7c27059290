using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class PianoPlay : MonoBehaviour {
	public bool colorChange;
	public Color colorForChange;
    public AudioClip[] worldIntros;

    [HideInInspector]
	public int importantFinger;//needed for when multiple fingers are used to determine which is important.
	
	[HideInInspector]
	public int speed;
	
	[HideInInspector]
	public int difficulty;

	[HideInInspector]
	public bool finished;//is the game over?
	
	[HideInInspector]
	public float length;
	
	[HideInInspector]
	public float timer;//the timer counts down to 0, if not finished and it hits 0, the game gets a failed completion.

	
	[HideInInspector]
	public float keysAllowed;
	public GameObject[] keys;
	public GameObject[] lights;
	public Sprite[] keyUpSprites;
	public Sprite[] keyDownSprites;
	public Sprite[] page1Sprites;
	public Sprite[] page2Sprites;
	public Sprite[] page3Sprites;
	public SpriteRenderer page1;
	public SpriteRenderer page2;
	public SpriteRenderer page3;
	public AudioClip[] keyNotes;
	public float correctKeyTimer;

	[HideInInspector]
	public Array notes;

	[HideInInspector]
	public int[] desiredKey;
	
	[HideInInspector]
	public int[] pressedKeys;
	
	[HideInInspector]
	public int[] leftKeys;
	
	[HideInInspector]
	public int[] rightKeys;

	[HideInInspector]
	public int gameProgress;

	[HideInInspector]
	public bool[] clicked;
	

	//Start is called before the first frame update
	public virtual void Start () {
        // One start in four, on average, plays a random world intro cutscene.
        if (Random.Range(0f, 10f) < 2.5f)
            AudioManager.PlayCutscene(worldIntros[Random.Range(0, worldIntros.Length)]);

		
		// -1 means no finger has been chosen yet. Update picks one as soon as a finger exists.
		importantFinger = -1;

		pressedKeys = new int[5];
		// There is one slot per finger index, 0 to 4. A value of -1 means that finger presses no
		// key.
		pressedKeys = new int[] {-1, -1, -1, -1, -1};
		gameProgress = 0;

		leftKeys = new int[5];
		rightKeys = new int[4];

		// Key indices are split into a left group and a right group. A two-key chord at difficulty
		// 3 takes one key from each.
		leftKeys = new int[] {0, 1, 6, 7, 8};
		rightKeys = new int[] {4, 5, 9, 10};

		// The song has five notes. Each entry holds the key index array for one step, and
		// gameProgress indexes into it.
		notes = (Array)(System.Array)new Array[5];
		correctKeyTimer = 0.5f;

		clicked = new bool[5];

		//trying to flash cross-browser
		clicked = new bool[5];

		if (Application.loadedLevelName == "MicroTester") {
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else {
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}

		// Each speed step moves the factor 0.3 toward 1. That makes length 10, 8.5, 7 and 5.5
		// seconds for speeds 0 to 3, and 5 seconds from speed 4 up.
		var setUpMove = 2f;

		for (var i = 0; i < speed; i++)
			setUpMove = Mathf.MoveTowards(setUpMove, 1, 0.3f);

		length = setUpMove * 5; //10 on easiest speed

		timer = length;

		//send the maxTime variable out into the world, which will read and update the player on their time remaining.
		UITimer.currentTarget = length;
		UITimer.counter = 0;

		// Difficulty 1 limits play to keys 0 to 5. The keys array must hold at least keysAllowed
		// entries, since touches search that many.
		if (difficulty == 1)
			keysAllowed = 6;
		else
			keysAllowed = 11;

		if (difficulty > 2) {
			desiredKey = new int[2];
			desiredKey = new int[] {3, 5};
		}
		else {
			desiredKey = new int[1];
			desiredKey[0] = 3;
		}

		for (var a = 0; a < notes.length; a++)
			notes[a] = PickNewKeys();
		
		if(colorChange)
			StartCoroutine(ColorChange());

		Play();
	}
	
	//Update is called once per frame
	public virtual void Update () {
		// Right after a correct chord this is above 0, and while it stays there a wrong key costs
		// nothing.
		correctKeyTimer -= Time.deltaTime;
		
		if(gameProgress < notes.length) {
			page1.sprite = page1Sprites[gameProgress];
			page2.sprite = page2Sprites[gameProgress];
			page3.sprite = page3Sprites[gameProgress];
			
			// Each frame the target keys come from the current note, replacing whatever Start set.
			desiredKey = (int[])notes[gameProgress];
		}
		else {
			// Past the last note the pages show index notes.length. Each page sprite array
			// therefore needs one more entry than notes.
			page1.sprite = page1Sprites[notes.length];
			page2.sprite = page2Sprites[notes.length];
			page3.sprite = page3Sprites[notes.length];
		}
		
        timer -= Time.deltaTime;

        // Running out of time before the last chord is a failure.
        if (timer < 0 && !finished)
			Finish(false, 0);
		
		// The loop has no break, so the highest-index finger that exists becomes the important
		// one.
		if (importantFinger == -1)
			for (var i = 0; i < Finger.identity.Length; i++)
				if (Finger.GetExists(i))
					importantFinger = i;
				
		//stop updating input if any of the various pause options are happening.  things keep happening though.
		if (Finger.GetExists(importantFinger) && !Master.paused) { }
		else if (!Finger.GetExists(importantFinger))
			importantFinger = -1;

		for (var i = 0; i < pressedKeys.Length; i++) {
			// A key is chosen only on the frame a finger first touches. It stays latched until
			// that finger lifts.
			if (Finger.GetExists(i) && !clicked[i]) {
				clicked[i] = true;

				var closestKey = -1;

				for (var k = 0; k < keysAllowed; k++) {
					var dist = Vector2.Distance(Finger.GetPosition(i), keys[k].transform.position);
					
					var isDesired = false;

					for (var m = 0; m < desiredKey.Length; m++)
						if (k == desiredKey[m])
							isDesired = true;

					// A target key counts as up to 1.6 units nearer, so a touch between keys snaps
					// to the target.
					if (isDesired)
						dist = Mathf.MoveTowards(dist, 0, 1.6f);

					// A finger that is not in the game leaves closestKey at -1 and presses
					// nothing.
					if (Finger.GetInGame(i))
						if (closestKey == -1 || dist < Vector2.Distance(Finger.GetPosition(i), keys[closestKey].transform.position))
							closestKey = k;
				}
				pressedKeys[i] = closestKey;
			}
			else if(!Finger.GetExists(i)) {
				clicked[i] = false;
				
				pressedKeys[i] = -1;
			}
		}

		// Adds one per pressed target key. Once correctKeyTimer runs out, it also subtracts one
		// per pressed wrong key.
		var numberRight = 0;

		for (var currentKey = 0; currentKey < keys.Length; currentKey++) {//updating each key, first we determine which keys the fingers are pressing
			var isPressed = false;

			for (var j = 0; j < pressedKeys.Length; j++)
				if (pressedKeys[j] == currentKey)
					isPressed = true;

			if (isPressed && gameProgress < notes.length) {//if the currentKey is being pressed by any finger:
				// The note sounds only when the key changes to its down sprite, so a held key
				// plays once.
				if ((keys[currentKey].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite != keyDownSprites[currentKey]) {
					AudioManager.PlaySound(keyNotes[currentKey], 0.3f);
					(keys[currentKey].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = keyDownSprites[currentKey];
				}
				var givingPoint = false;

				for (var k = 0; k < desiredKey.Length; k++)
					if (currentKey == desiredKey[k])
						givingPoint = true;

				if (givingPoint) {
					numberRight += 1;

					(lights[currentKey].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.green;
					(keys[currentKey].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.green;
				}
				else if(correctKeyTimer < 0)
					numberRight -= 1;
			} else {//if not being pressed
				(lights[currentKey].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = new Color(.17f, .17f, .17f, 1);
				(keys[currentKey].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = keyUpSprites[currentKey];
				
				var on = false;
				
				for (var k = 0; k < desiredKey.Length; k++)
					if (currentKey == desiredKey[k])
						on = true;
				
				if(on) {
					(lights[currentKey].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.red;
					(keys[currentKey].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = new Color(1f, .6f, .6f, 1);
				}
				else
					(keys[currentKey].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.white;
			}
		}

		// A chord counts only when every target key is down with no penalty. With two targets and
		// the grace time over, both plus one wrong key total 1 and do not advance. A negative
		// total restarts the song from the first note.
		if (numberRight == desiredKey.Length) {
			correctKeyTimer = 0.5f;
			
			gameProgress += 1;

			// Five matches the five notes, so the fifth correct chord wins the game.
			if (gameProgress < 5)
				PickNewKeys();
			else
				Finish(true, 0);
		}
		else if (numberRight < 0)
			gameProgress = 0;
	}
	
	//the play function is a "major" function after the Start() function sets things, that does things for the duration of the game, unless it's finished.
	public virtual void Play () {

	}
	
	public virtual void Finish(bool completionStatus, float waitTime) {
		// The finished flag makes the end broadcast happen at most once.
		if (!finished) {
			finished = true;
			
			//Do end-of-game duties on everything that listens, including the GameManager and the AudioManager.
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			
			//change the background color of the game
			if(colorChange)
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual IEnumerator ColorChange () {
		// Waits until half a second of the timer has passed before changing the background.
		while (timer > length - 0.5f)
			yield return null;
		
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		
		yield return null;
	}
	
	public virtual int[] PickNewKeys () {
		var ret = new int[1];

		// Difficulty 3 picks a two-key chord, one key from each group. Otherwise it picks one key
		// from a float draw up to keysAllowed, truncated to an index.
		if (difficulty == 3) {
			ret = new int[2];
			ret[0] = leftKeys[Random.Range(0, leftKeys.Length)];
			ret[1] = rightKeys[Random.Range(0, rightKeys.Length)];
		}
		else {
			ret = new int[1];
			ret[0] = (int)Random.Range(0, keysAllowed);
		}
		return ret;
	}
}
