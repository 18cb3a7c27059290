/*
 * Runs a touch mini-game in which the player taps groups of three bottles while a sprite character
 * runs along three rows to the group at `marker`. `Start` sets up state and launches coroutines
 * for group advance, character movement, character animation, per-bottle breaking and an optional
 * background tint. `Update` turns each new touch into a hit on the nearest bunch and updates
 * `bottlesExist`, `bottleHit` and `groupsExist`. `Play` advances `marker` past cleared groups, and
 * `CEOMovement` follows it. The round ends through `Finish`, which reports only once: a loss when
 * `timer` runs out, a win when `marker` passes the last bunch.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RideShoot : MonoBehaviour{
	public bool colorChange;
	public Color colorForChange;
	
	[HideInInspector]
	public int importantFinger;
	
	[HideInInspector]
	public int speed;
	
	[HideInInspector]
	public int difficulty;
	
	[HideInInspector]
	public bool finished;
	
	[HideInInspector]
	public float length;
	[HideInInspector]
	public float timer;
	/// <summary>
	/// Bunch j owns bottles 3j, 3j+1 and 3j+2, so `bottles` must hold three entries per bunch.
	/// </summary>
	public GameObject[] bottles;
	public GameObject[] bunches;
	
	public bool[] difficulty1Bottles;
	public bool[] difficulty2Bottles;
	public bool[] difficulty3Bottles;
	
	[HideInInspector]
	public bool[] bottlesExist;
	[HideInInspector]
	public bool[] groupsExist;
	/// <summary>
	/// Index of the bunch the character is heading for; `Play` moves it forward and `CEOMovement`
	/// reads it to pick a row.
	/// </summary>
	[HideInInspector]
	public int marker;
	
	[HideInInspector]
	public bool running;
	[HideInInspector]
	public float movementSpeed;
	public GameObject CEO;
	
	public Sprite CEOStandingSprite;
	
	public Sprite[] CEORunningSprites;
	public Sprite[] bottleSprites;
	[HideInInspector]
	public bool[] bottleHit;
	
	[HideInInspector]
	public float CEOLeftLimit;
	
	[HideInInspector]
	public float CEORightLimit;
	
	[HideInInspector]
	public float CEOZ1;
	[HideInInspector]
	public float CEOZ2;
	[HideInInspector]
	public float CEOZ3;
	[HideInInspector]
	public float CEOHeight1;
	[HideInInspector]
	public float CEOHeight2;
	[HideInInspector]
	public float CEOHeight3;
	
	
	/// <summary>
	/// One flag per finger, so a touch that is held counts as a single tap until it lifts.
	/// </summary>
	[HideInInspector]
	public bool[] clicked;
	public AudioClip crashSound;
	
	public virtual void  Start (){
		importantFinger = -1;
		CEOLeftLimit = -8.3f;
		CEORightLimit = 8.3f;
		CEOZ1 = 3.599f;
		CEOZ2 = 6.1f;
		CEOZ3 = 15;
		CEOHeight1 = -6.46f;
		CEOHeight2 = -4.22f;
		CEOHeight3 = -1.96f;
		clicked = new bool[5];
		clicked = new bool[5];
		groupsExist = new bool[bunches.Length];
		movementSpeed = 20;
		marker = 0;
		Vector3 tempVector = CEO.transform.position;
		tempVector.y = CEOHeight1;
		CEO.transform.position = tempVector;
		tempVector = CEO.transform.position;
		tempVector.x = CEOLeftLimit;
		CEO.transform.position = tempVector;
		tempVector = CEO.transform.position;
		tempVector.z = CEOZ1;
		CEO.transform.position = tempVector;
		running = false;
		bottleHit = new bool[69];
		if(Application.loadedLevelName == "MicroTester"){
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		} else {
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		// Round time starts at 7 s, moves toward 5 by 0.4 per speed step, then adds the
		// difficulty. For example, speed 2 gives 7 → 6.6 → 6.2, and difficulty 2 makes it 8.2. Any
		// speed of 5 or more stays at 5.
		length = 7;
		for(int i = 0; i < speed;i++)
			length = Mathf.MoveTowards(length, 5, .4f);
		length = length + difficulty;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		// This assigns the array itself rather than a copy, so later writes to `bottlesExist` also
		// change the chosen difficulty array.
		if(difficulty == 1)
			bottlesExist = difficulty1Bottles;
		else if(difficulty == 2)
			bottlesExist = difficulty2Bottles;
		else if (difficulty == 3)
			bottlesExist = difficulty3Bottles;
		else {}
		for(int i = 0; i < bottles.Length; i++)
			bottleHit[i] = false;
		// This runs before the `BottleAnimate` coroutines start, so bottles in empty groups are
		// already marked hit. Their `BottleAnimate` then skips, with no sound or animation.
		CheckGroups(true);
		
		if(colorChange)
			StartCoroutine(ColorChange());
			
		StartCoroutine(Play());
		StartCoroutine(CEOMovement());
		StartCoroutine(CEOAnimate());
		for(int i = 0; i < bottles.Length; i++)
			StartCoroutine(BottleAnimate(i));
		
	}
	
	public virtual void  Update (){
		// The space key clears the current group directly, so `Play` moves past it without any
		// bottles being hit.
		if(Input.GetKeyDown("space") && marker < groupsExist.Length)
			groupsExist[marker] = false;
		
		timer -= Time.deltaTime;
		// `finished` is set inside `Finish` before its first yield, so this starts only one
		// coroutine even though the timer stays negative.
		if(timer < 0 && !finished)
			StartCoroutine(Finish(false, 0));
		for(int i = 0; i < Finger.identity.Length; i++){
			if(Finger.GetExists(i) && !Master.paused && !clicked[i]){
				clicked[i] = true;
				float tempDistance = 1000; int finalGroup = -1;
				for(int j = 0; j < bunches.Length; j++){
					// Only touches below y = 2 count. The nearest bunch is measured against the
					// bunch's x and y with z set to 0. Already cleared bunches can still be
					// picked.
					if(Finger.GetPosition(i).y < 2
					&& Vector3.Distance(Finger.GetPosition(i), new Vector3(bunches[j].transform.position.x, bunches[j].transform.position.y, 0)) < tempDistance){
						tempDistance = (Vector3.Distance(Finger.GetPosition(i), new Vector3(bunches[j].transform.position.x, bunches[j].transform.position.y, 0)));
						finalGroup = j;
					}
				}
				if(finalGroup != -1){
					// A hit clears all three bottles of the bunch at once. Setting `bottleHit`
					// releases their waiting `BottleAnimate` coroutines.
					bottlesExist[finalGroup * 3] = false;
					bottlesExist[finalGroup * 3 + 1] = false;
					bottlesExist[finalGroup * 3 + 2] = false;
					
					bottleHit[finalGroup * 3] = true;
					bottleHit[finalGroup * 3 + 1] = true;
					bottleHit[finalGroup * 3 + 2] = true;
				}
				CheckGroups(false);
			} else if((!Finger.GetExists(i))
			|| !Finger.GetInGame(i))
				clicked[i] = false;
		}
	}
	
	/// <summary>
	/// A bunch counts as present while any of its three bottles exists. With `clean`, empty bunches
	/// are also hidden (alpha 0) and marked hit, so their break animation never plays.
	/// </summary>
	public virtual void  CheckGroups ( bool clean  ){
		for(int i = 0; i < bunches.Length; i++){
			if(!bottlesExist[i * 3] && !bottlesExist[i * 3 + 1] && !bottlesExist[i * 3 + 2]){
				if(groupsExist[i])
					groupsExist[i] = false;
				if(clean){
					Color tempColor = bottles[i * 3].GetComponent<SpriteRenderer>().color;
					tempColor.a = 0;
					bottles[i * 3].GetComponent<SpriteRenderer>().color = tempColor;
					tempColor = bottles[i * 3 + 1].GetComponent<SpriteRenderer>().color;
					tempColor.a = 0;
					bottles[i * 3 + 1].GetComponent<SpriteRenderer>().color = tempColor;
					tempColor = bottles[i * 3 + 2].GetComponent<SpriteRenderer>().color;
					tempColor.a = 0;
					bottles[i * 3 + 2].GetComponent<SpriteRenderer>().color = tempColor;
					bottleHit[i * 3] = true;
					bottleHit[i * 3 + 1] = true;
					bottleHit[i * 3 + 2] = true;
				}
			} else {
				groupsExist[i] = true;
			}
		}
	}
	
	
	/// <summary>
	/// This waits on each bunch until it is cleared, then moves on one bunch per frame at most.
	/// </summary>
	public virtual IEnumerator  Play (){
		while(marker < groupsExist.Length){
			while(groupsExist[marker])
				yield return null;
			marker++;
			yield return null;
		}
	}
	
	public virtual IEnumerator  CEOMovement (){
		while(true){
			// Bunches 0–7 are on the first row, 8–14 on the second and 15 onward on the third. The
			// character stands 0.5 to the right of the target bunch's x.
			if(marker < 8){
				float tempFloat = Mathf.MoveTowards(CEO.transform.position.x, bunches[marker].transform.position.x + .5f, Time.deltaTime * movementSpeed);
				Vector3 tempVector = CEO.transform.position;
				tempVector.x = tempFloat;
				CEO.transform.position = tempVector;
				// Within 0.1 of the target counts as arrived, which switches the sprite to
				// standing.
				if(Mathf.Abs(CEO.transform.position.x - (bunches[marker].transform.position.x + .5f)) > .1f)
					running = true;
				else
					running = false;
			} else if(marker < 15){
				// While the character is still at row 1 height, it first runs off the right edge.
				// It then jumps to the left edge of row 2 at that row's height and depth, and only
				// after that chases the bunch.
				if(Mathf.Abs(CEO.transform.position.y - CEOHeight1) < .1f){
					if(Mathf.Abs(CEO.transform.position.x - CEORightLimit) > .01f){
						running = true;
						float tempFloat = Mathf.MoveTowards(CEO.transform.position.x, CEORightLimit, Time.deltaTime * movementSpeed);
						Vector3 tempVector = CEO.transform.position;
						tempVector.x = tempFloat;
						CEO.transform.position = tempVector;
					} else {
						Vector3 tempVector = CEO.transform.position;
						tempVector.x = CEOLeftLimit;
						CEO.transform.position = tempVector;
						tempVector = CEO.transform.position;
						tempVector.y = CEOHeight2;
						CEO.transform.position = tempVector;
						tempVector = CEO.transform.position;
						tempVector.z = CEOZ2;
						CEO.transform.position = tempVector;
					}
				} else {
					float tempFloat = Mathf.MoveTowards(CEO.transform.position.x, bunches[marker].transform.position.x + .5f, Time.deltaTime * movementSpeed);
					Vector3 tempVector = CEO.transform.position;
					tempVector.x = tempFloat;
					CEO.transform.position = tempVector;
					if(Mathf.Abs(CEO.transform.position.x - (bunches[marker].transform.position.x + .5f)) > .1f)
						running = true;
					else
						running = false;
				}
			} else if(marker < bunches.Length){
				// This is the same row change as above, from row 2 to row 3.
				if(Mathf.Abs(CEO.transform.position.y - CEOHeight2) < .1f){
					if(Mathf.Abs(CEO.transform.position.x - CEORightLimit) > .01f){
						float tempFloat = Mathf.MoveTowards(CEO.transform.position.x, CEORightLimit, Time.deltaTime * movementSpeed);
						Vector3 tempVector = CEO.transform.position;
						tempVector.x = tempFloat;
						CEO.transform.position = tempVector;
					} else {
						Vector3 tempVector = CEO.transform.position;
						tempVector.x = CEOLeftLimit;
						CEO.transform.position = tempVector;
						tempVector = CEO.transform.position;
						tempVector.y = CEOHeight3;
						CEO.transform.position = tempVector;
						tempVector = CEO.transform.position;
						tempVector.z = CEOZ3;
						CEO.transform.position = tempVector;
					}
				} else {
					float tempFloat = Mathf.MoveTowards(CEO.transform.position.x, bunches[marker].transform.position.x + .5f, Time.deltaTime * movementSpeed);
					Vector3 tempVector = CEO.transform.position;
					tempVector.x = tempFloat;
					CEO.transform.position = tempVector;
				}
			} else{
				// Once every bunch is passed, this starts a win every frame. Only the first call
				// does anything, because `Finish` checks `finished`.
				running = true;
				StartCoroutine(Finish(true, .5f));
			}
			yield return null;
		}
	}
	
	
	public virtual IEnumerator  CEOAnimate (){
		int count = 0;
		while(true){
			// `count` is increased before it is used, so the first running frame shown is index 1.
			// Index 0 appears only after the count wraps.
			yield return new WaitForSeconds(.05f);
			count++;
			if(running){
				if(count >= CEORunningSprites.Length)
					count = 0;
				CEO.GetComponent<SpriteRenderer>().sprite = CEORunningSprites[count];
			} else
				CEO.GetComponent<SpriteRenderer>().sprite = CEOStandingSprite;
		}
	}
	
	public virtual void  Finish ( bool completionStatus  ){
		StartCoroutine(Finish(completionStatus, 0));
	}
	
	public virtual IEnumerator  Finish ( bool completionStatus ,   float waitTime  ){
		// This is written on every call, including calls made after the round has already
		// finished.
		UITimer.soundsOn = !completionStatus;
		if(!finished){
			finished = true;
			yield return new WaitForSeconds(waitTime);
			// Only the first `Finish` call reaches this. A later win or loss is ignored, even
			// while the first call is still waiting out `waitTime`.
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if(colorChange)
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual IEnumerator  BottleAnimate ( int thisBottle  ){
		// This waits until the bottle is hit, then plays the crash sound with a random value from
		// 0.7 to 1.3. It starts the flight and steps through seven break sprites 0.05 s apart.
		if(!bottleHit[thisBottle]){
			while(!bottleHit[thisBottle])
				yield return null;
			AudioManager.PlaySound(crashSound, 0.03f, Random.Range(0.7f, 1.3f));
			StartCoroutine(BottleFly(bottles[thisBottle].transform));
			bottles[thisBottle].GetComponent<SpriteRenderer>().sprite = bottleSprites[0];
			yield return new WaitForSeconds(.05f);
			bottles[thisBottle].GetComponent<SpriteRenderer>().sprite = bottleSprites[1];
			yield return new WaitForSeconds(.05f);
			bottles[thisBottle].GetComponent<SpriteRenderer>().sprite = bottleSprites[2];
			yield return new WaitForSeconds(.05f);
			bottles[thisBottle].GetComponent<SpriteRenderer>().sprite = bottleSprites[3];
			yield return new WaitForSeconds(.05f);
			bottles[thisBottle].GetComponent<SpriteRenderer>().sprite = bottleSprites[4];
			yield return new WaitForSeconds(.05f);
			bottles[thisBottle].GetComponent<SpriteRenderer>().sprite = bottleSprites[5];
			yield return new WaitForSeconds(.05f);
			bottles[thisBottle].GetComponent<SpriteRenderer>().sprite = bottleSprites[6];
		}
	}
	
	
	public virtual IEnumerator  BottleFly ( Transform bottle  ){
		float originHeight = bottle.position.y;
		float counter = 0;
		// `counter` grows at 9 per second up to π, about 0.35 s. Adding sin(counter) lifts the
		// bottle up to one unit and returns it to its starting height, after which it is hidden.
		while(counter < Mathf.PI){
			counter = counter + Time.deltaTime * 9;
			float tempFloat = originHeight + Mathf.Sin(counter);
			Vector3 tempVector = bottle.position;
			tempVector.y = tempFloat;
			bottle.position = tempVector;
			yield return null;
		}
		Color tempColor = bottle.GetComponent<SpriteRenderer>().color;
		tempColor.a = 0;
		bottle.GetComponent<SpriteRenderer>().color = tempColor;
	}
	
	public virtual IEnumerator  ColorChange (){
		// This applies the tint once half a second of round time has passed.
		while(timer > length - .5f)
			yield return null;
		
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
	
	public virtual void Main (){}
}
