/*
 * A Unity side-scrolling dig minigame: each press of space, or each new finger entering the game,
 * clears the next column of a five-row block grid and slides the grid left. Start builds five
 * parallel arrays of numberOfLayers block objects, one array per row. Update counts down the
 * timer, reads input, eases every block toward a target x derived from currentDepth, and swaps
 * sprites along the tunnel's frontier. HitBlocks hides the blocks at the current depth and
 * advances it, Animate plays one axe swing per queued hit, and Finish reports the win or loss
 * once, guarded by the finished flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PeanutMine:MonoBehaviour{
	public virtual void Start(){
		this.importantFinger = (-1);
		// One flag per finger slot; Update indexes this by Finger.identity, so its length must
		// cover that many slots.
		this.clicked = (new bool[5] );
		this.clicked = (new bool[5] );
		// Serves as both the column spacing and the row spacing: Start places the rows at y = 2,
		// 1, 0, -1 and -2 times this value, so from 8.9 down to -8.9.
		this.blockDistance = (4.45f);
		this.currentDepth = 0;
		this.animationNumber = 0;
		// Inside the MicroTester scene, speed and difficulty come from that tester instead of
		// GameManager; the int cast truncates any fractional speed.
		if(Application.loadedLevelName == "MicroTester"){
			this.speed = (int)(MicroTester.timeMultiplier);
			this.difficulty = MicroTester.difficulty;
		}else{
			this.speed = (int)(GameManager.speed);
			this.difficulty = GameManager.difficulty;
		}
		// Column count grows with difficulty: difficulty 0 gives 24 columns, and difficulty 2
		// gives 24 + 14 = 38.
		this.numberOfLayers = 24 + 7 * (this.difficulty);
		// Seconds allowed: with 24 columns at speed 1, 24 * 0.19 = 4.56 s. At speed 20 or above
		// the per-column factor is zero or negative, so the first Update already drops the timer
		// below zero and finishes with a loss.
		this.length = this.numberOfLayers * (0.2f - (float)(this.speed) * 0.01f);
		this.timer = this.length;
		// UITimer is given the full length and a zeroed counter here, so it is reset in the same
		// frame the countdown begins.
		UITimer.currentTarget = this.length;
		UITimer.counter = 0;
		this.blocksLayer0 = new GameObject[this.numberOfLayers];
		this.blocksLayer1 = new GameObject[this.numberOfLayers];
		this.blocksLayer2 = new GameObject[this.numberOfLayers];
		this.blocksLayer3 = new GameObject[this.numberOfLayers];
		this.blocksLayer4 = new GameObject[this.numberOfLayers];
		// Each pass builds column i, one block per row, all at x = 6 + i * blockDistance; column
		// 2, for example, sits at 6 + 8.9 = 14.9. Row 0 is the top row, row 2 the middle row that
		// the player digs along, and row 4 the bottom row.
		for(var i = 0;i < this.numberOfLayers;i = i + 1){
			this.blocksLayer0[i] = GameObject.Instantiate(this.blockPrefab);
			// The block is parented first, then its scale is reset and its world position set, so
			// the parent's transform decides only the hierarchy and not where the block lands.
			this.blocksLayer0[i].transform.parent = this.transform;
			this.blocksLayer0[i].transform.localScale = new Vector3(1,1,1);
			// Transform.position returns a Vector3 struct copy, so each axis change is made on the
			// copy and written back.
			var otherPos = this.blocksLayer0[i].transform.position ;
			otherPos.y = this.blockDistance * 2;
			this.blocksLayer0[i].transform.position = otherPos;
			float pos = 6 + i * this.blockDistance;
			otherPos = this.blocksLayer0[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer0[i].transform.position = otherPos;
			this.blocksLayer1[i] = GameObject.Instantiate(this.blockPrefab);
			this.blocksLayer1[i].transform.parent = this.transform;
			this.blocksLayer1[i].transform.localScale = new Vector3(1,1,1);
			otherPos = this.blocksLayer1[i].transform.position ;
			otherPos.y = this.blockDistance * 1;
			this.blocksLayer1[i].transform.position = otherPos;
			pos = 6 + i * this.blockDistance;
			otherPos = this.blocksLayer1[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer1[i].transform.position = otherPos;
			this.blocksLayer2[i] = GameObject.Instantiate(this.blockPrefab);
			this.blocksLayer2[i].transform.parent = this.transform;
			this.blocksLayer2[i].transform.localScale = new Vector3(1,1,1);
			otherPos = this.blocksLayer2[i].transform.position ;
			otherPos.y = this.blockDistance * 0;
			this.blocksLayer2[i].transform.position = otherPos;
			pos = 6 + i * this.blockDistance;
			otherPos = this.blocksLayer2[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer2[i].transform.position = otherPos;
			this.blocksLayer3[i] = GameObject.Instantiate(this.blockPrefab);
			this.blocksLayer3[i].transform.parent = this.transform;
			this.blocksLayer3[i].transform.localScale = new Vector3(1,1,1);
			otherPos = this.blocksLayer3[i].transform.position ;
			otherPos.y = this.blockDistance * (-1);
			this.blocksLayer3[i].transform.position = otherPos;
			pos = 6 + i * this.blockDistance;
			otherPos = this.blocksLayer3[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer3[i].transform.position = otherPos;
			this.blocksLayer4[i] = GameObject.Instantiate(this.blockPrefab);
			this.blocksLayer4[i].transform.parent = this.transform;
			this.blocksLayer4[i].transform.localScale = new Vector3(1,1,1);
			otherPos = this.blocksLayer4[i].transform.position ;
			otherPos.y = this.blockDistance * (-2);
			this.blocksLayer4[i].transform.position = otherPos;
			pos = 6 + i * this.blockDistance;
			otherPos = this.blocksLayer4[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer4[i].transform.position = otherPos;
		}
		// The background colour change is scheduled only when the inspector flag is set; Finish
		// undoes it under the same flag.
		if(this.colorChange){
			this.StartCoroutine(this.ColorChange());
		}
		// Play is empty here but virtual, so a subclass can hook in after the grid exists.
		this.Play();
		// Animate runs for the component's whole life and idles until HitBlocks queues a swing.
		this.StartCoroutine_Auto(this.Animate());
	}
	public virtual void Update(){
		this.timer = this.timer - (Time.deltaTime);
		// Both this check and Finish's own flag keep a timeout after the game has ended from
		// reporting a second result.
		if(!(this.timer >= 0) && !this.finished){
			this.StartCoroutine_Auto(this.Finish(false,0.0f));
		}
		if(Input.GetKeyDown("space")){
			this.HitBlocks();
		}
		// A finger triggers one hit when it first appears in game and then stays latched in
		// clicked until it leaves or drops out of the game, so holding a finger down does not dig
		// repeatedly. While paused, a present finger is neither counted nor unlatched.
		for(var i = 0;i < Finger.identity.Length;i = i + 1){
			if(!(Master.paused) && Finger.GetExists(i) && Finger.GetInGame(i) && !this.clicked[i] && !this.finished){
				this.HitBlocks();
				this.clicked[i] = true;
			}else{
				if(!Finger.GetExists(i) || !Finger.GetInGame(i)){
					this.clicked[i] = false;
				}
			}
		}
		for(var i = 0;i < this.numberOfLayers;i = i + 1){
			// Target x is 6 + (i - currentDepth) * blockDistance, which brings the column being
			// dug to x = 6. Each frame the block covers deltaTime * 3.5 of the remaining gap,
			// about 5.8% at 60 fps, so the grid eases rather than jumps.
			var pos = Mathf.Lerp(this.blocksLayer0[i].transform.position.x,6 + i * this.blockDistance - this.blockDistance * this.currentDepth,Time.deltaTime * 3.5f);
			var otherPos = this.blocksLayer0[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer0[i].transform.position = otherPos;
			pos = Mathf.Lerp(this.blocksLayer1[i].transform.position.x,6 + i * this.blockDistance - this.blockDistance * this.currentDepth,Time.deltaTime * 3.5f);
			otherPos = this.blocksLayer1[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer1[i].transform.position = otherPos;
			pos = Mathf.Lerp(this.blocksLayer2[i].transform.position.x,6 + i * this.blockDistance - this.blockDistance * this.currentDepth,Time.deltaTime * 3.5f);
			otherPos = this.blocksLayer2[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer2[i].transform.position = otherPos;
			pos = Mathf.Lerp(this.blocksLayer3[i].transform.position.x,6 + i * this.blockDistance - this.blockDistance * this.currentDepth,Time.deltaTime * 3.5f);
			otherPos = this.blocksLayer3[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer3[i].transform.position = otherPos;
			pos = Mathf.Lerp(this.blocksLayer4[i].transform.position.x,6 + i * this.blockDistance - this.blockDistance * this.currentDepth,Time.deltaTime * 3.5f);
			otherPos = this.blocksLayer4[i].transform.position ;
			otherPos.x = pos;
			this.blocksLayer4[i].transform.position = otherPos;
		}
		// Once every column is dug, the frontier indices below would run past the arrays, so the
		// sprite pass stops here.
		if(this.currentDepth >= this.numberOfLayers){
			return;
		}
		// The frontier follows the tunnel's taper. At depth 3 the middle row shows the front
		// sprite at column 3, rows 1 and 3 at column 2, and rows 0 and 4 at column 1. At depth 1
		// the outer rows fall back to column 0, and at depth 0 the whole first column shows it.
		if(this.currentDepth > 0){
			(this.blocksLayer1[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
			(this.blocksLayer3[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
			if(this.currentDepth > 1){
				(this.blocksLayer0[this.currentDepth - 2].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
				(this.blocksLayer4[this.currentDepth - 2].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
			}else{
				(this.blocksLayer0[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
				(this.blocksLayer4[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
			}
		}else{
			(this.blocksLayer0[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
			(this.blocksLayer1[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
			(this.blocksLayer3[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
			(this.blocksLayer4[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
		}
		(this.blocksLayer2[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).sprite = this.frontBlock;
	}
	public virtual void Play(){
	}
	public virtual void HitBlocks(){
		// After the game has finished, no block is touched, but currentDepth still advances and
		// Finish may be started again, which its own flag ignores.
		if(!(this.finished)){
			// Blocks are never destroyed: each hit sets alpha to 0 and emits 200 particles from
			// the block's own ParticleSystem, so the prefab must carry both a SpriteRenderer and a
			// ParticleSystem.
			var color = (this.blocksLayer2[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
			color.a = 0;
			(this.blocksLayer2[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
			(this.blocksLayer2[this.currentDepth].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
			// The random pitch between 0.8 and 1.2 keeps repeated crumbles from sounding
			// identical.
			AudioManager.PlaySound(this.crumbleSound,0.1f,Random.Range(0.8f,1.2f));
			// The tunnel widens behind the dig point: rows 1 and 3 open one column behind the
			// middle row, and rows 0 and 4 open two behind.
			if(this.currentDepth > 0){
				color = (this.blocksLayer1[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer1[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer1[this.currentDepth - 1].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
				AudioManager.PlaySound(this.crumbleSound,0.1f,Random.Range(0.8f,1.2f));
				color = (this.blocksLayer3[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer3[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer3[this.currentDepth - 1].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
				AudioManager.PlaySound(this.crumbleSound,0.1f,Random.Range(0.8f,1.2f));
			}
			if(this.currentDepth > 1){
				color = (this.blocksLayer0[this.currentDepth - 2].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer0[this.currentDepth - 2].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer0[this.currentDepth - 2].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
				AudioManager.PlaySound(this.crumbleSound,0.1f,Random.Range(0.8f,1.2f));
				color = (this.blocksLayer4[this.currentDepth - 2].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer4[this.currentDepth - 2].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer4[this.currentDepth - 2].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
				AudioManager.PlaySound(this.crumbleSound,0.1f,Random.Range(0.8f,1.2f));
			}
			// On the last column the taper is closed off. With 24 columns at depth 23, rows 1 and
			// 3 also open column 23, and rows 0 and 4 open columns 23 and 22, so no block is left
			// standing in the tunnel.
			if(this.currentDepth == this.numberOfLayers - 1){
				color = (this.blocksLayer1[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer1[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer1[this.currentDepth].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
				AudioManager.PlaySound(this.crumbleSound,0.1f,Random.Range(0.8f,1.2f));
				color = (this.blocksLayer3[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer3[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer3[this.currentDepth].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
				AudioManager.PlaySound(this.crumbleSound,0.1f,Random.Range(0.8f,1.2f));
				color = (this.blocksLayer0[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer0[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer0[this.currentDepth].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
				color = (this.blocksLayer4[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer4[this.currentDepth].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer4[this.currentDepth].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
				AudioManager.PlaySound(this.crumbleSound,0.1f,Random.Range(0.8f,1.2f));
				color = (this.blocksLayer0[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer0[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer0[this.currentDepth - 1].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
				AudioManager.PlaySound(this.crumbleSound,0.1f,Random.Range(0.8f,1.2f));
				color = (this.blocksLayer4[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color ;
				color.a = 0;
				(this.blocksLayer4[this.currentDepth - 1].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer ).color = color;
				(this.blocksLayer4[this.currentDepth - 1].GetComponent(typeof(ParticleSystem)) as ParticleSystem ).Emit(200);
			}
			// Each hit queues one axe swing, and Animate drains the count one swing at a time.
			this.animationNumber = this.animationNumber + 1;
		}
		this.currentDepth = this.currentDepth + 1;
		// Finish sets finished before its first yield, and StartCoroutine runs it up to that point
		// at once, so no later hit can index past the last column.
		if(this.currentDepth >= this.numberOfLayers){
			this.StartCoroutine_Auto(this.Finish(true,0.2f));
		}
	}
	/// <summary>
	/// Each queued swing shows sprites 1 and 2 for 0.05 s each, then returns to sprite 0 and
	/// decrements the count. Fast hits therefore play back to back, and sprites needs at least
	/// three entries.
	/// </summary>
	public virtual IEnumerator Animate(){
		while(true){
			while(this.animationNumber == 0){
				yield return null;
			}
			this.axe.sprite = this.sprites[1];
			yield return new WaitForSeconds(0.05f);
			this.axe.sprite = this.sprites[2];
			yield return new WaitForSeconds(0.05f);
			this.axe.sprite = this.sprites[0];
			this.animationNumber = this.animationNumber - 1;
			yield return null;
		}
	}
	public virtual IEnumerator Finish(bool completionStatus,float waitTime){
		if(!(this.finished)){
			this.finished = true;
			// finished is set before this wait, so calls made during the delay do nothing; a win
			// waits 0.2 s and a timeout loss reports immediately.
			yield return new WaitForSeconds(waitTime);
			// The result goes to every object under the GameController-tagged object, and objects
			// without a GameComplete method are skipped without error.
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete",completionStatus,SendMessageOptions.DontRequireReceiver);
			if(this.colorChange){
				// Sends transparent black to the WorldUI as the reset colour after the colour that
				// ColorChange applied.
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",new Color (0,0,0,0),SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	public virtual IEnumerator ColorChange(){
		// Waits until half a second of the countdown has passed, then asks the WorldUI once to
		// change the background to colorForChange.
		while(this.timer > this.length - 0.5f){
			yield return null;
		}
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",colorForChange,SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
	public virtual void Main(){
	}
	public bool colorChange = false;
	public Color colorForChange;
	[HideInInspector]
	public int importantFinger;
	[HideInInspector]
	public int speed;
	[HideInInspector]
	public int difficulty;
	[HideInInspector]
	public bool finished = false;
	[HideInInspector]
	public float length;
	[HideInInspector]
	public float timer;
	[HideInInspector]
	public bool[] clicked;
	public GameObject blockPrefab;
	[HideInInspector]
	public int numberOfLayers;
	[HideInInspector]
	public GameObject[] blocksLayer0;
	[HideInInspector]
	public GameObject[] blocksLayer1;
	[HideInInspector]
	public GameObject[] blocksLayer2;
	[HideInInspector]
	public GameObject[] blocksLayer3;
	[HideInInspector]
	public GameObject[] blocksLayer4;
	[HideInInspector]
	public float blockDistance;
	[HideInInspector]
	public int animationNumber;
	[HideInInspector]
	public int currentDepth;
	public Sprite frontBlock;
	public SpriteRenderer axe;
	/// <summary>
	/// Index 0 is the resting axe, and indices 1 and 2 are the two swing frames.
	/// </summary>
	public Sprite[] sprites;
	public AudioClip crumbleSound;
}
//class PeanutMine ends here.

[System.Serializable]
public class Droppable {
	/// <summary>
	/// Serializable data holder pairing a clamp object with an item and an integer value, plus a
	/// clamped flag that starts false.
	/// </summary>
	public GameObject clamp;
	public GameObject item;
	public bool clamped = false;
	public int itemValue = (0);
}
//class Droppable ends here.
