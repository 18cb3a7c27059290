/*
 * Runs a stamping minigame in which a queue of platforms slides in one at a time and each must be
 * handled by the kind of item it carries. Start builds the platforms and items and derives the
 * time limit. Update chooses a tracked finger or the space key to launch the Clicked coroutine,
 * counts the timer down and slides the current platform toward x = 0. Clicked lowers the stamper,
 * calls Stamp and raises it again. Stamp advances currentPlatform or ends the round, and Finish
 * reports the result to whichever controller matches the loaded scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PeanutStamp : MonoBehaviour {

	// Global Game Vars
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
	
	// Gameobjects
	public GameObject platformPrefab;
	public GameObject[] objectPrefab;
	public Sprite[] oreSprite;
	[HideInInspector]
	public int stamperUp;
	[HideInInspector]
	public int stamperDown;
	public GameObject shards;
	public GameObject peanuts;
	public GameObject stamper;
	[HideInInspector]
	public GameObject[] platforms;
	[HideInInspector]
	public GameObject[] @object;
	[HideInInspector]
	public int[] objectValues;
	
	// For reset
	[HideInInspector]
	public int currentPlatform;
	[HideInInspector]
	public int oreCount;
	[HideInInspector]
	public float skipTimer;
	[HideInInspector]
	public bool moving;
	[HideInInspector]
	public int goal;
	[HideInInspector]
	public bool clicked;
	[HideInInspector]
	public int importantFinger;
	
	//time for smack
	[HideInInspector]
	public float itemTime;
	
	public AudioClip peanutSmash;
	public AudioClip metalHit;

	public AudioClip shatter;

	public void Start () {

		// Start Values
		float setStamperUp = 5.25f;
		float setStamperDown = 1.2f;
		
		// Gets
		if (Application.loadedLevelName == "MicroTester") {
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		} else {
			speed = (int) GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		// Reset instances
		currentPlatform = 0;
		// Two platforms plus two per difficulty level, so difficulty 2 gives 6; the item arrays
		// are sized to match so one index addresses all three.
		platforms = new GameObject[2 + difficulty*2];
		@object = new GameObject[platforms.Length];
		objectValues = new int[platforms.Length];
		
		//slap timing adjust
		float additionalTime = 0;
		
		for (int i = 0; i < platforms.Length; i++) {
			// Integer Random.Range excludes the upper bound, so item kinds run from 0 to
			// difficulty-1, and difficulty 1 yields only kind 0.
			int newObject = Random.Range(0,difficulty);
			int tries = 0;
			if (i > 1) {
				// Rerolls only when the pick equals both of the two previous values, capped at 15
				// tries, so three identical items in a row are unlikely but still possible.
				while (newObject == objectValues[i-1] && (newObject == objectValues[i-2] && tries < 15)) {
					newObject = Random.Range(0,difficulty);
					tries++;
				}
			}
			// Kind 1 must be waited out rather than stamped, so each one adds 0.9 seconds to the
			// limit.
			if(newObject == 1) { additionalTime += 0.9f; }
			
			// Platforms
			platforms[i] = (GameObject)Instantiate(platformPrefab, this.transform.position - new Vector3((10 + (i*12) + (speed*2)),3.4f,2), Quaternion.identity);
			
			// Platforms Contents-  Registers the object and then sets it to the platform
			@object[i] = (GameObject)Instantiate(objectPrefab[newObject], this.transform.position - new Vector3((10 + (i*12) + (speed*2)),0.4f,1.8f), Quaternion.identity);
			@object[i].transform.parent = platforms[i].transform;
			objectValues[i] = newObject;
			
		}	
		
		// Start values
		stamperUp = (int)setStamperUp;
		stamperDown = (int)setStamperDown;
		moving = false;
		oreCount = 0;
		skipTimer = 0;
		goal = platforms.Length;
			
		 // TIMING
		 itemTime = 1.35f;
		 
		 //overall pquickness
		 for(int i = 0; i < speed; i++) {
		 	// Each speed step cuts 0.2 seconds, with a floor at 0.2: speed 1 gives 1.15, speed 3
		 	// gives 0.75, and speed 6 or more gives 0.2.
		 	itemTime = Mathf.MoveTowards(itemTime, 0.2f, 0.2f);
		 }
		 
		// Example at difficulty 1 and speed 1 with no kind-1 items: 1.15 × (4 + 1) = 5.75 seconds,
		// which is above both floors below.
		length = itemTime*(@object.Length+1) + additionalTime;
		
		if(length < @object.Length*0.7f) { length = @object.Length*0.7f; }
		if(length < 4) { length = 4; }

		// Kind 2 needs three stamps, so each one starts on the first ore sprite and adds 0.35
		// seconds.
		for (int i = 0; i< platforms.Length; i++){
			if(objectValues[i] == 2) { 
				@object[i].GetComponent<SpriteRenderer>().sprite = oreSprite[oreCount] ; 
				length += 0.35f;
			}
		}	
		
		//timer
		UITimer.currentTarget = length;
		UITimer.counter = 0;
			timer = length;
	}	
		
	
	public void Update () {
		Debug.Log(timer);
		// IMPORTANT FINGER
		if(importantFinger == -1) {
			clicked = false;
			for(int i = 0; i < Finger.identity.Length; i++){
				if(Finger.GetExists(i) && Finger.GetInGame(i)){
					importantFinger = i;
					break;					
				}	
				
			}	
		}
		
		// A tracked finger fires once: clicked stays true until that finger disappears,
		// importantFinger drops to -1 and the next scan clears it. The space key below skips both
		// this guard and the pause check.
		if(Finger.GetExists(importantFinger) && Finger.GetInGame(importantFinger) && !Master.paused && !clicked) {	
			StartCoroutine(Clicked());  
			clicked = true;
		} else if(!Finger.GetExists(importantFinger)){
			importantFinger = -1;
		}
		
		// UI + TIMER
		if(Input.GetKeyDown("space")) {	
			StartCoroutine(Clicked());
		}
		timer -= Time.deltaTime;
		if (timer < 0 && !finished) {
			finished = true;
			this.Finish(false);	
		}
		
		// FINAL CHECK
		if (currentPlatform == platforms.Length) {
			if (!finished) {
				finished = true;
				this.Finish(true);	
			}
		} else {
			
			// Parenting the queue to the current platform makes the single move in SHUNT drag the
			// following platforms along with it.
			foreach(GameObject thisPlatform in platforms) {
				thisPlatform.transform.parent = this.transform;
				thisPlatform.transform.parent = platforms[currentPlatform].transform;	
			}	
		}
		
		// SKIPPING
		if (currentPlatform < objectValues.Length) {
			// The skip clock runs only while the current item is kind 1, which must be let
			// through.
			if (objectValues[currentPlatform] == 1) {
				skipTimer += Time.deltaTime;
			}
		}
		
		// Once a kind-1 item has waited longer than itemTime + 0.4, Stamp(false) moves past it and
		// resets skipTimer, provided the platform has reached x > -2.
		if (skipTimer > (itemTime+0.4f)){
			this.Stamp(false);	
		}
		
		// SHUNT
		if (!finished && currentPlatform < platforms.Length) {
			// The slide speed is speed·5 + 17 units per second, which is 22 at speed 1.
			float setX = Mathf.MoveTowards(platforms[currentPlatform].transform.position.x, 0, Time.deltaTime * (speed*5 + 17));
			Vector3 tempPos = platforms[currentPlatform].transform.position;
			tempPos.x = setX;
			platforms[currentPlatform].transform.position = tempPos;
		} else if (!finished) {
			if(currentPlatform > 0) {
				float setX = Mathf.MoveTowards(platforms[currentPlatform-1].transform.position.x, 10, Time.deltaTime * (speed*5 + 17));
				Vector3 tempPos = platforms[currentPlatform-1].transform.position;
				tempPos.x = setX;
				platforms[currentPlatform-1].transform.position = tempPos;	
			}else{
				float setX = Mathf.MoveTowards(platforms[currentPlatform].transform.position.x, 10, Time.deltaTime * (speed*5 + 17));
				Vector3 tempPos = platforms[currentPlatform].transform.position;
				tempPos.x = setX;
				platforms[currentPlatform].transform.position = tempPos;	
			}				
		}
	}
	
	
	
	public IEnumerator Clicked(){
		float setStamperPos;
		Vector3 tempPos;
		
		for(int i = 0; i < platforms.Length; i++){
			// Pressing while any kind-1 item is within 0.3 units of x = 0 loses at once, before
			// the stamper even moves.
			if(Mathf.Abs(platforms[i].transform.position.x) < 0.3f && !finished){
				if(objectValues[i] == 1){
					finished = true;
					AudioManager.PlaySound(shatter,0.2f, Random.Range(0.9f,1.1f));
					this.Finish(false);	
				}
			}
		}
		
		//STAMP
		// Do it
		moving = true;
		//Down
		while(stamper.transform.position.y > stamperDown && moving){
			// Move
			setStamperPos = Mathf.MoveTowards(stamper.transform.position.y, stamperDown,Time.deltaTime * (speed*5 + 25));
			tempPos = stamper.transform.position;
			tempPos.y = setStamperPos;
			stamper.transform.position = tempPos;			
			yield return null;
		}
		
		AudioManager.PlaySound(metalHit,0.2f, Random.Range(0.9f,1.1f));
	
		// Stamp
		Stamp(true);
		moving = false;
		// Up
		while (stamper.transform.position.y < stamperUp && !moving && !finished){
			setStamperPos = Mathf.MoveTowards(stamper.transform.position.y, stamperUp,Time.deltaTime * (speed*5 + 25));
			tempPos = stamper.transform.position;
			tempPos.y = setStamperPos;
			stamper.transform.position = tempPos;  
			yield return null;
		}
		
	}
	
	public void Stamp(bool skip){
		if (currentPlatform < platforms.Length) {
			// Stamps only count once the current platform is within 2 units of its stop at x = 0,
			// because platforms approach from negative x.
			if (platforms[currentPlatform].transform.position.x > -2) {
				
				// Hit Correct
				if (objectValues[currentPlatform] == 0) {
					peanuts.GetComponent<ParticleSystem>().Emit(10);
					if (currentPlatform != platforms.Length) {
						@object[currentPlatform].GetComponent<SpriteRenderer>().sprite = oreSprite[3] ;
						currentPlatform++;
						AudioManager.PlaySound(peanutSmash,0.2f, Random.Range(0.9f,1.1f));
					}
				}
				
				// Hit Weird
				
				else if (objectValues[currentPlatform] == 1) {
					// A real stamp on kind 1 loses. The timed pass from Update arrives with skip
					// false and just advances.
					if(skip){
						shards.GetComponent<ParticleSystem>().Emit(10);
						if(!finished){
							AudioManager.PlaySound(peanutSmash,0.2f, Random.Range(0.9f,1.1f));
							finished = true;
							this.Finish(false);		
						}
					} else {
						skipTimer = 0;
						currentPlatform++;
					}
					
				} 
				
				// Ore Stamp
				else if (objectValues[currentPlatform] == 2) {
					peanuts.GetComponent<ParticleSystem>().Emit(5);
					AudioManager.PlaySound(peanutSmash,0.2f, Random.Range(0.9f,1.1f));
					// oreCount steps through 0 → 1 → 2 across the first two stamps, changing the
					// sprite each time. The third stamp sets the final sprite, advances the queue
					// and resets the count for the next ore.
					if (oreCount < 2) {
						@object[currentPlatform].GetComponent<SpriteRenderer>().sprite = oreSprite[oreCount + 1] ;
						oreCount++;
					} else {
						@object[currentPlatform].GetComponent<SpriteRenderer>().sprite = oreSprite[3] ;
						currentPlatform++;
						oreCount = 0;
					}
				}
			}
		}
	}
	
	public void Finish(bool completionStatus) {
		// Timer sounds are turned off on a win and left on on a loss.
		UITimer.soundsOn = !completionStatus;
		if(!completionStatus) { SendTutorial();	}
		
		if (Application.loadedLevelName == "MicroTester"){
			((MicroTester)(GameObject.FindGameObjectWithTag("GameController").GetComponent( typeof(MicroTester)))).GameComplete(completionStatus);
		} else {
			((GameManager)(GameObject.FindGameObjectWithTag("GameController").GetComponent( typeof(GameManager)))).GameComplete(completionStatus);
		}
		finished = true;
	}
	
	// Actions to be completed every time this game looses
	public void SendTutorial(){
		// The loss counter is keyed by this object's name.
		if(PlayerPrefs.HasKey("TutorialFor:" +transform.name)){
			PlayerPrefs.SetInt("TutorialFor:" +transform.name, (PlayerPrefs.GetInt("TutorialFor:" +transform.name) + 1));
		} else {
			PlayerPrefs.SetInt("TutorialFor:" +transform.name, 1);
		}	
		// A hint appears from the second loss onward, only in MicroGameLauncher, before the
		// world's end beat has played and outside hard mode. Resetting the counter to -1 means the
		// next three losses count it to 0, 1 and 2 before the hint shows again.
		if(PlayerPrefs.GetInt(("TutorialFor:" +transform.name)) > 1 && (Application.loadedLevelName == "MicroGameLauncher") && PlayerPrefs.GetInt((Master.currentWorld.basic.worldNameVar + "BeatEndPlayed")) == 0 && !Master.hardMode) {
			((GameManager)(GameObject.FindGameObjectWithTag("GameController").GetComponent( typeof(GameManager)))).TurnOnNotification("Stamp the foam, don't stamp the vases!");
			PlayerPrefs.SetInt(("TutorialFor:" +transform.name), -1);	
		}
		
	}
}
