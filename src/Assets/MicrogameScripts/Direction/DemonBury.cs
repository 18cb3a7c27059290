/*
 * Runs a three-stage candle-lighting microgame: the player taps the highlighted candle on each
 * board in turn, either by tapping near the highlight or by pressing space. Start hides the art,
 * sets the time limit from speed and launches two coroutines. Play raises each board and waits for
 * Update and AddOne to advance that board's counter. It then lights the board's fire, advances the
 * demon sprite and lowers the board. Update picks the tracked finger, moves the highlight and
 * fails the game if the timer runs out first. Finish reports the result once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DemonBury : MonoBehaviour {
	/// <summary>
	/// Truncated from MicroTester.timeMultiplier; used only to derive length.
	/// </summary>
	int speed;
	int difficulty;
	/// <summary>
	/// Set by the first Finish call so the result is reported once and Play's final sprite loop can
	/// stop early.
	/// </summary>
	bool finished = false;

	/// <summary>
	/// length is the total time limit; timer counts down from half a second less.
	/// </summary>
	float length;
	float timer;

	object darknessObject;
	public Color darknessAmount;
	/// <summary>
	/// -1 means no finger is tracked; Update then picks the first finger that exists and is in
	/// game.
	/// </summary>
	[HideInInspector] public int importantFinger;

	public GameObject boardBase;
	public SpriteRenderer[] boards;
	/// <summary>
	/// Parallel to boards: Start and TurnOff index fire with each boards index, and Play uses
	/// boards and fire entries 0 to 2.
	/// </summary>
	public SpriteRenderer[] fire;
	public GameObject[] candles1;
	public GameObject[] candles2;
	public GameObject[] candles3;
	/// <summary>
	/// AddOne indexes these with counters up to the candle count, so each needs one more entry than
	/// its candle array.
	/// </summary>
	public Sprite[] board1Sprites;
	public Sprite[] board2Sprites;
	public Sprite[] board3Sprites;
	public GameObject highlight;

	public SpriteRenderer demon;
	public Sprite[] demonSprites;
	/// <summary>
	/// Indexes demonSprites every frame. Play raises it to 4 before its final loop steps it to the
	/// last index, so demonSprites needs at least five entries.
	/// </summary>
	[HideInInspector] public int demonSpriteCount;

	[HideInInspector] public float movementSpeed;
	[HideInInspector] public float upPosition;
	[HideInInspector] public float downPosition;

	[HideInInspector] public bool[] candles1Pressed;
	[HideInInspector] public bool[] candles2Pressed;
	[HideInInspector] public bool[] candles3Pressed;

	/// <summary>
	/// Each counter runs from 0 to its array length plus one. A board is finished only when its
	/// counter passes the length, which takes one tap per candle plus one extra tap.
	/// </summary>
	[HideInInspector] public int candles1Counter = 0;
	[HideInInspector] public int candles2Counter = 0;
	[HideInInspector] public int candles3Counter = 0;

	/// <summary>
	/// Seconds left before a held or new touch near the highlight counts again.
	/// </summary>
	[HideInInspector] public float clickCounter;
	[HideInInspector] public float maxDistance;

	public AudioClip flameSound;

	// Use this for initialization
	public virtual void Start () {
		demonSpriteCount = 0;
		// Touch cooldown of 0.2 s and a touch radius of 3 world units around the highlight.
		clickCounter = 0.2f;
		maxDistance = 3;

		movementSpeed = 17;
		upPosition = 0;
		downPosition = -9.5f;

		// The board base starts hidden at downPosition, and Play raises it to upPosition for each
		// board.
		boardBase.transform.position = new Vector3(boardBase.transform.position.x, downPosition, boardBase.transform.position.z);

		// In the tester scene both values come from MicroTester; otherwise both use the boss
		// difficulty.
		if(Application.loadedLevelName == "MicroTester"){
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else{
			speed = GameManager.bossDifficulty;
			difficulty = GameManager.bossDifficulty;
		}

		candles1Counter = 0;
		candles2Counter = 0;
		candles3Counter = 0;

		candles1Pressed = new bool[candles1.Length];
		candles2Pressed = new bool[candles2.Length];
		candles3Pressed = new bool[candles3.Length];

		for(int i = 0; i < candles1.Length; i++){
			candles1Pressed[i] = false;

			Color color = candles1[i].GetComponent<SpriteRenderer>().color;
			color.a = 0;
			candles1[i].GetComponent<SpriteRenderer>().color = color;
		}

		for(int i = 0; i < candles2.Length; i++){
			candles2Pressed[i] = false;

			Color color = candles2[i].GetComponent<SpriteRenderer>().color;
			color.a = 0;
			candles2[i].GetComponent<SpriteRenderer>().color = color;
		}

		for(int i = 0; i < candles3.Length; i++){
			candles3Pressed[i] = false;

			Color color = candles3[i].GetComponent<SpriteRenderer>().color;
			color.a = 0;
			candles3[i].GetComponent<SpriteRenderer>().color = color;
		}
		
		for(int i = 0; i < boards.Length; i++){
			Color color = boards[i].color;
			color.a = 0;
			boards[i].color = color;

			color = fire[i].color;
			color.a = 0;
			fire[i].color = color;
		}

		// The time limit shrinks with speed but never below 18 s: speed 1 gives 6 - 1 = 5 and
		// length 20, while speed 4 gives 2, clamped to 3, so length is 18.
		int result = 6 - speed;
		if(result < 3)
			result = 3;

		length = 15 + result;
		timer = length - 0.5f;

		// Keeps the on-screen timer in step with length.
		UITimer.currentTarget = length;
		UITimer.counter = 0;

		// timer is already set, so ColorChange's wait is skipped and the darkness tint is
		// broadcast during Start.
		StartCoroutine(ColorChange());
		StartCoroutine(Play());
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Play only moves demonSpriteCount forward; the sprite is applied here each frame.
		demon.sprite = demonSprites[demonSpriteCount];

		if(Input.GetKeyDown("space"))
			AddOne();

		if(importantFinger == -1){
			for(int i = 0; i < Finger.identity.Length; i++){
				if(Finger.GetExists(i) && Finger.GetInGame(i)){
					importantFinger = i; break;
				}
			}
		}
		
		// A touch counts only after the cooldown ends and within maxDistance of the highlight. A
		// finger held there adds a tap about every 0.2 s.
		if(Finger.GetExists(importantFinger)){
			if(clickCounter <= 0 && Vector2.Distance(Finger.GetPosition(importantFinger), highlight.transform.position) < maxDistance){
				AddOne();
				clickCounter = 0.2f;
			}
			else if (clickCounter > 0){
					clickCounter -= Time.deltaTime;
				}
		}
		else if(!Finger.GetExists(importantFinger)){
			// Clearing the cooldown when the finger lifts lets the next touch count at once.
			clickCounter = 0;
			importantFinger = -1;
		}

		// The highlight sits 1.8 units below the next unlit candle of the first unfinished board.
		// When every candle on that board is lit, it returns to that board's first candle to wait
		// for the extra tap.
		if(candles1Counter < candles1.Length){
			float posX = candles1[candles1Counter].transform.position.x;
			highlight.transform.position = new Vector3(posX, highlight.transform.position.y, highlight.transform.position.z);
			float posY = candles1[candles1Counter].transform.position.y - 1.8f;
			highlight.transform.position = new Vector3(highlight.transform.position.x, posY, highlight.transform.position.z);
		}
		else if(candles1Counter == candles1.Length){
			float posX = candles1[0].transform.position.x;
			highlight.transform.position = new Vector3(posX, highlight.transform.position.y, highlight.transform.position.z);
			float posY = candles1[0].transform.position.y - 1.8f;
			highlight.transform.position = new Vector3(highlight.transform.position.x, posY, highlight.transform.position.z);
		}
		else if(candles2Counter < candles2.Length){
			float posX = candles2[candles2Counter].transform.position.x;
			highlight.transform.position = new Vector3(posX, highlight.transform.position.y, highlight.transform.position.z);
			float posY = candles2[candles2Counter].transform.position.y - 1.8f;
			highlight.transform.position = new Vector3(highlight.transform.position.x, posY, highlight.transform.position.z);
		}
		else if(candles2Counter == candles2.Length){
			float posX = candles2[0].transform.position.x;
			highlight.transform.position = new Vector3(posX, highlight.transform.position.y, highlight.transform.position.z);
			float posY = candles2[0].transform.position.y - 1.8f;
			highlight.transform.position = new Vector3(highlight.transform.position.x, posY, highlight.transform.position.z);
		}
		else if(candles3Counter < candles3.Length){
			float posX = candles3[candles3Counter].transform.position.x;
			highlight.transform.position = new Vector3(posX, highlight.transform.position.y, highlight.transform.position.z);
			float posY = candles3[candles3Counter].transform.position.y - 1.8f;
			highlight.transform.position = new Vector3(highlight.transform.position.x, posY, highlight.transform.position.z);
		}
		else if(candles3Counter == candles3.Length){
			float posX = candles3[0].transform.position.x;
			highlight.transform.position = new Vector3(posX, highlight.transform.position.y, highlight.transform.position.z);
			float posY = candles3[0].transform.position.y - 1.8f;
			highlight.transform.position = new Vector3(highlight.transform.position.x, posY, highlight.transform.position.z);
		}

		timer -= Time.deltaTime;

		// The game is won on timeout only if the third board's counter has passed its length,
		// meaning all three boards were finished.
		if(timer < 0 && !finished){
			if(candles3Counter <= candles3.Length)
				Finish(false);
			else
				Finish(true);
		}
	}

	/// <summary>
	/// Each stage shows a board, raises the base and waits for that board's counter to pass its
	/// length. It then lights the fire, lowers the base and clears the art with TurnOff before the
	/// next board.
	/// </summary>
	public virtual IEnumerator Play(){
		yield return new WaitForSeconds(0.5f);

		Color color = boards[0].color;
		color.a = 1;
		boards[0].color = color;

		yield return new WaitForSeconds(0.5f);

		while (Mathf.Abs(boardBase.transform.position.y - upPosition) > 0.1f){
			// MoveTowards at movementSpeed units per second; the loop stops within 0.1 of the
			// target.
			float newPos = Mathf.MoveTowards(boardBase.transform.position.y, upPosition, Time.deltaTime * movementSpeed);
			boardBase.transform.position = new Vector3(boardBase.transform.position.x, newPos, boardBase.transform.position.z);
			yield return null;
		}
		
		while(candles1Counter <= candles1.Length) yield return null;

		// Reached once candles1Counter exceeds candles1.Length, so the highlight is hidden until
		// TurnOff shows it again.
		color = highlight.GetComponent<SpriteRenderer>().color;
		color.a = 0;
		highlight.GetComponent<SpriteRenderer>().color = color;

		AudioManager.PlaySound(flameSound, 0.6f);
		// Fades the flame in at 5 alpha per second. MoveTowards lands exactly on 1, so the
		// inequality test ends the loop.
		while(fire[0].color.a != 1){
			float newDark = Mathf.MoveTowards(fire[0].color.a, 1, Time.deltaTime * 5);
			Color darkFlame = fire[0].color;
			darkFlame.a = newDark;
			fire[0].color = darkFlame;

			yield return null;
		}
		demonSpriteCount += 1;

		yield return new WaitForSeconds(0.5f);

		while (Mathf.Abs(boardBase.transform.position.y - downPosition) > 0.1f){
			float newPos = Mathf.MoveTowards(boardBase.transform.position.y, downPosition, Time.deltaTime * movementSpeed);
			boardBase.transform.position = new Vector3(boardBase.transform.position.x, newPos, boardBase.transform.position.z);
			yield return null;
		}

		// AddOne does not wait for this animation, so taps made while the base is lowering already
		// count toward the next board.
		TurnOff();

		yield return new WaitForSeconds(0.2f);

		color = boards[1].color;
		color.a = 1;
		boards[1].color = color;

		while (Mathf.Abs(boardBase.transform.position.y - upPosition) > 0.1f){
			float newPos = Mathf.MoveTowards(boardBase.transform.position.y, upPosition, Time.deltaTime * movementSpeed);
			boardBase.transform.position = new Vector3(boardBase.transform.position.x, newPos, boardBase.transform.position.z);
			yield return null;
		}

		while(candles2Counter <= candles2.Length) yield return null;

		// Same sequence for the second board, after candles2Counter passes its length.
		color = highlight.GetComponent<SpriteRenderer>().color;
		color.a = 0;
		highlight.GetComponent<SpriteRenderer>().color = color;

		AudioManager.PlaySound(flameSound, 0.6f);
		while(fire[1].color.a != 1){
			float newDark = Mathf.MoveTowards(fire[1].color.a, 1, Time.deltaTime * 5);
			Color darkFlame = fire[1].color;
			darkFlame.a = newDark;
			fire[1].color = darkFlame;

			yield return null;
		}
		demonSpriteCount += 1;

		yield return new WaitForSeconds(0.5f);

		while (Mathf.Abs(boardBase.transform.position.y - downPosition) > 0.1f){
			float newPos = Mathf.MoveTowards(boardBase.transform.position.y, downPosition, Time.deltaTime * movementSpeed);
			boardBase.transform.position = new Vector3(boardBase.transform.position.x, newPos, boardBase.transform.position.z);
			yield return null;
		}

		TurnOff();

		yield return new WaitForSeconds(0.2f);

		color = boards[2].color;
		color.a = 1;
		boards[2].color = color;

		while (Mathf.Abs(boardBase.transform.position.y - upPosition) > 0.1f){
			float newPos = Mathf.MoveTowards(boardBase.transform.position.y, upPosition, Time.deltaTime * movementSpeed);
			boardBase.transform.position = new Vector3(boardBase.transform.position.x, newPos, boardBase.transform.position.z);
			yield return null;
		}

		while(candles3Counter <= candles3.Length) yield return null;

		// Same sequence for the third board; after this point Update's timeout check reports a
		// win.
		color = highlight.GetComponent<SpriteRenderer>().color;
		color.a = 0;
		highlight.GetComponent<SpriteRenderer>().color = color;

		AudioManager.PlaySound(flameSound, 0.6f);
		while(fire[2].color.a != 1){
			float newDark = Mathf.MoveTowards(fire[2].color.a, 1, Time.deltaTime * 5);
			Color darkFlame = fire[2].color;
			darkFlame.a = newDark;
			fire[2].color = darkFlame;

			yield return null;
		}
		demonSpriteCount += 1;

		yield return new WaitForSeconds(0.5f);

		while (Mathf.Abs(boardBase.transform.position.y - downPosition) > 0.1f){
			float newPos = Mathf.MoveTowards(boardBase.transform.position.y, downPosition, Time.deltaTime * movementSpeed);
			boardBase.transform.position = new Vector3(boardBase.transform.position.x, newPos, boardBase.transform.position.z);
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		// Plays the remaining demon sprites at 0.5 s each up to the last index, then reports
		// success.
		demonSpriteCount += 1;
		while(demonSpriteCount < demonSprites.Length -1 && !finished){
			yield return new WaitForSeconds(0.5f);
			demonSpriteCount += 1;
		}
		Finish(true);
	}

	/// <summary>
	/// The first call reports the result to the tester or game manager and resets the background to
	/// white; later calls only update UITimer.soundsOn.
	/// </summary>
	public virtual void Finish(bool completionStatus){
		// Runs on every call, even after the game has finished.
		UITimer.soundsOn = !completionStatus;

		if(!finished){
			finished = true;
			if(Application.loadedLevelName == "MicroTester")
				GameObject.FindGameObjectWithTag("GameController").GetComponent<MicroTester>().GameComplete(completionStatus);
			else
				GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>().GameComplete(completionStatus);
			GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(1, 1, 1, 1), SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Advances the first board whose counter has not passed its length. A counter below the length
	/// lights that candle. Every tap, including the extra one, shows the board sprite at the old
	/// counter value and then increments. With 4 candles, taps 1 to 4 light candles and show
	/// sprites 0 to 3, and tap 5 shows sprite 4 and sets the counter to 5, which releases Play.
	/// </summary>
	public virtual void AddOne(){
		if(candles1Counter <= candles1.Length){
			if(candles1Counter < candles1.Length){
				Color color = candles1[candles1Counter].GetComponent<SpriteRenderer>().color;
				color.a = 1;
				candles1[candles1Counter].GetComponent<SpriteRenderer>().color = color;
			}
			boards[0].sprite = board1Sprites[candles1Counter];
			candles1Counter++;
		}
		else if(candles2Counter <= candles2.Length){
			if(candles2Counter < candles2.Length){
				Color color = candles2[candles2Counter].GetComponent<SpriteRenderer>().color;
				color.a = 1;
				candles2[candles2Counter].GetComponent<SpriteRenderer>().color = color;
			}
			boards[1].sprite = board2Sprites[candles2Counter];
			candles2Counter++;
		}
		else if(candles3Counter <= candles3.Length){
			if(candles3Counter < candles3.Length){
				Color color = candles3[candles3Counter].GetComponent<SpriteRenderer>().color;
				color.a = 1;
				candles3[candles3Counter].GetComponent<SpriteRenderer>().color = color;
			}
			boards[2].sprite = board3Sprites[candles3Counter];
			candles3Counter++;
		}
	}

	/// <summary>
	/// Hides every candle, board and flame between stages, then shows the highlight again for the
	/// next board.
	/// </summary>
	public virtual void TurnOff(){
		for(int i = 0; i < candles1.Length; i++){
			Color color = candles1[i].GetComponent<SpriteRenderer>().color;
			color.a = 0;
			candles1[i].GetComponent<SpriteRenderer>().color = color;
		}

		for(int i = 0; i < candles2.Length; i++){
			Color color = candles2[i].GetComponent<SpriteRenderer>().color;
			color.a = 0;
			candles2[i].GetComponent<SpriteRenderer>().color = color;
		}

		for(int i = 0; i < candles3.Length; i++){
			Color color = candles3[i].GetComponent<SpriteRenderer>().color;
			color.a = 0;
			candles3[i].GetComponent<SpriteRenderer>().color = color;
		}
		
		for(int i = 0; i < boards.Length; i++){
			Color color = boards[i].color;
			color.a = 0;
			boards[i].color = color;

			color = fire[i].color;
			color.a = 0;
			fire[i].color = color;
		}

		Color newColor = highlight.GetComponent<SpriteRenderer>().color;
		newColor.a = 1;
		highlight.GetComponent<SpriteRenderer>().color = newColor;
	}

	/// <summary>
	/// Broadcasts darknessAmount to the world UI once timer is no longer above length minus 0.5.
	/// </summary>
	public virtual IEnumerator ColorChange(){
		while(timer > length - 0.5f)
			yield return null;

		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", darknessAmount, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
