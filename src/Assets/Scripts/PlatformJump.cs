using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlatformJump : MonoBehaviour {
	public bool colorChange = false;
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
	public Color colorForChange;
	//variables
	public GameObject brickPrefab;
	public GameObject cloudPrefab;
	public GameObject groundPrefab;
	public GameObject badGuyPrefab;
	public GameObject markerPrefab;
	[HideInInspector]	
	public GameObject player; //This is the thing the player controlls
	[HideInInspector]
	public float deathMovement;
	[HideInInspector]
	public float distanceBetweenBlocks; //This is the distance in between marker blocks, basically the length of each section
	[HideInInspector]
	public float groundHeight;
	[HideInInspector]
	public float enemyHeight; //How high a enemy is
	[HideInInspector]
	public float platformHeight; //How high a platform is
	[HideInInspector]	
	public float cloudHeightMinimum; //Means the lowest that a cloud can be
	[HideInInspector]
	public float cloudHeightMaximum; //Means the highest that a cloud can be
	[HideInInspector]
	public float firstBlock; //Where the first marker block is, inside of the manager
	[HideInInspector]
	public int numberOfBlocks; //How many marker blocks there are
	[HideInInspector]
	public GameObject[] floors; //This list keeps track of all of the ground pieces. They are parented to the marker blocks
	[HideInInspector]
	public GameObject[] clouds; //This list keeps track of all of the cloud pieces. They are parented to the marker blocks
	[HideInInspector]
	public GameObject[] enemies;
	[HideInInspector]
	public GameObject[] platforms;
	[HideInInspector]
	public GameObject[] markers; //The marker blocks
	[HideInInspector]
	public int nearestBlock; //The nearest marker block
	[HideInInspector]
	public float bottom; //This is how low the player can go at any given time. It is determined based on what piece of the level the player is over.
	[HideInInspector]
	public float velocity; //Velocity that the player has on the y axis
	[HideInInspector]
	public bool canJump; //This is a variable used internally to determine if the player can jump
	[HideInInspector]
	public bool badEnd;
	[HideInInspector]
	public bool clicked;	
	[HideInInspector]
	public float movementSpeed; //How fast the platforms are moving
	[HideInInspector]
	public float endLocation;
	public GameObject playerPrefab; //The player prefab
	public Material customMaterial; //The placeholder material
	public AudioClip jump; //The jumping sound
	public AudioClip squish; //The sound made by destroying a enemy
	
	public virtual void Awake () {
		player = Instantiate(playerPrefab);
		player.transform.position = new Vector3(-5.624f, -5.639f, transform.position.z - 1.406f);
		player.transform.localScale = new Vector3(1.406f, 1.406f, 1.406f);
		player.transform.parent = transform;
		
		player.GetComponent<PlayerManager>().currentState = PlayerState.WalkingFront;
		player.GetComponent<PlayerManager>().speedOverride = true;
		player.GetComponent<PlayerManager>().thisSpeed = 0.2f;
		player.AddComponent<ChangeObjectColor>();
		player.GetComponent<ChangeObjectColor>().doToChildren = true;
		player.GetComponent<ChangeObjectColor>().ChangeHue(player.transform, new Color(0.5f,0.85f,1,1));
	}
	
	// Use this for initialization
	public virtual void Start () {
		importantFinger = -1;
		distanceBetweenBlocks = 4.5f;
		groundHeight = -10;
		enemyHeight = -6.2f;
		platformHeight = -5.5f;
		cloudHeightMinimum = 4;
		cloudHeightMaximum = 7.6f;
		firstBlock = -9;
		numberOfBlocks = 50;
		nearestBlock = 0;
		//The bottom float is the minimum height that the player can be; inside of this prefab the height that is set is specific to the first block; hence(?) why you offset it based on the block that is nearest
		bottom = groundHeight + 4.376f; // 4.376 - The necessary height offset to get it to work
		velocity = 0;
		deathMovement = 30;
		canJump = true;
		badEnd = false;
		floors = new GameObject[numberOfBlocks];
		clouds = new GameObject[numberOfBlocks];
		enemies = new GameObject[numberOfBlocks];
		platforms = new GameObject[numberOfBlocks];
		markers = new GameObject[numberOfBlocks];
		clicked = false;
		endLocation = 0;
		
		// The MicroTester scene takes its speed and difficulty from MicroTester instead of
		// GameManager.
		if(Application.loadedLevelName == "MicroTester")
		{
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}else{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		length = 10 + (5/speed); //length in seconds
		length = 8;
		timer = length;
		
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		if(colorChange)StartCoroutine(ColorChange());
		
		int lastSection = 0; //This is here because of the platform state
		int sectionBeforeLast = 0;
		for(int g = 0; g < numberOfBlocks; g++){ //go through each block
			// Markers start at x = -9 and sit 4.5 apart, so block 49 is at 211.5.
			float idealX = firstBlock + (g * distanceBetweenBlocks);
			markers[g] = (GameObject)Instantiate(markerPrefab, new Vector3(idealX, 0, transform.position.z), Quaternion.identity);
			markers[g].transform.parent = transform; //The object this code is attached to
			markers[g].transform.name = "Space: " + g;

			int section = Random.Range(0, difficulty + 1);
			// Random.Range with ints excludes the upper bound, so section runs from 0 to
			// difficulty. Section 4 can only appear on difficulty 3, after block 5, straight after
			// a platform, and then only half of the time.
			if(g > 5 && lastSection == 3 && Random.Range(0,2) == 0 && difficulty == 3) section = 4; //Random.Range returns an int (Int32) if you put in integers, so { if(Random... == 0 && difficulty == 3 (medium difficulty)) section = 4 } means that if it's at a point where originally the platform spawn chance was less than 25%, if it returns a 0 from {Random.Range(0, 2)}, then it has a 50% of spawning a platform, otherwise will spawn the default value of ground
			else if(g > 5 && difficulty == 1 && lastSection == 0 && sectionBeforeLast == 0) section = 1; //If not platforms, just make sure that ground is not going to spawn consecutively on hard mode
			else if(g < 4 || lastSection != 0) section = 0; //If not ground, just make sure that we have ground spawning
			
			switch (section){ //throw up a random object
			case 0: //just throw some ground
				floors[g] = (GameObject)Instantiate(groundPrefab, new Vector3(idealX, groundHeight, transform.position.z), Quaternion.identity);
				if(Random.value > 0.7f){ //cloud chance
					clouds[g] = (GameObject)Instantiate(cloudPrefab, new Vector3(idealX, Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity);
				}else{
					clouds[g] = null;
				}
				enemies[g] = null;
				platforms[g] = null;
				break;
			case 1: //throw some ground with a bad guy
				floors[g] = (GameObject)Instantiate(groundPrefab, new Vector3(idealX, groundHeight, transform.position.z), Quaternion.identity);
				if(Random.value > 0.5f){ //cloud chance
					clouds[g] = (GameObject)Instantiate(cloudPrefab, new Vector3(idealX, Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity);
				}else{
					clouds[g] = null;
				}
				enemies[g] = (GameObject)Instantiate(badGuyPrefab, new Vector3(idealX, enemyHeight, transform.position.z), Quaternion.identity);
				platforms[g] = null;
				break;
			case 2: //throw an empty section
				floors[g] = null;
				if(Random.value > 0.5f){ //cloud chance
					clouds[g] = (GameObject)Instantiate(cloudPrefab, new Vector3(idealX, Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity);
				}else{
					clouds[g] = null;
				}
				enemies[g] = null;
				platforms[g] = null;
				break;
			case 3: //throw an empty section with a platform
				floors[g] = null;
				if(Random.value > 0.5f){ //cloud chance
					clouds[g] = (GameObject)Instantiate(cloudPrefab, new Vector3(idealX, Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity);
				}else{
					clouds[g] = null;
				}
				enemies[g] = null;
				platforms[g] = (GameObject)Instantiate(brickPrefab, new Vector3(idealX, platformHeight, transform.position.z), Quaternion.identity);
				break;
			case 4: //An empty section that follows a platform on the higher difficulty
				floors[g] = null;
				if(Random.value > 0.5f){ //cloud chance
					clouds[g] = (GameObject)Instantiate(cloudPrefab, new Vector3(idealX, Random.Range(cloudHeightMinimum, cloudHeightMaximum), transform.position.z), Quaternion.identity);
				}else{
					clouds[g] = null;
				}
				enemies[g] = null;
				platforms[g] = null;
				break;
			default:
				break;
			}
			//parenting comes last
			//this is because the platforms are nulled out by default so any additional objects need to be put inside each of the previous ifs
			if(floors[g] != null)floors[g].transform.parent = markers[g].transform;
			if(clouds[g] != null)clouds[g].transform.parent = markers[g].transform;
			if(enemies[g] != null)enemies[g].transform.parent = markers[g].transform;			
			if(platforms[g] != null)platforms[g].transform.parent = markers[g].transform;
			
			sectionBeforeLast = lastSection;
			lastSection = section;
		}
		// movementSpeed is the scroll speed in units per second and also scales gravity.
		movementSpeed = 12 + (speed * 1);
		Play();
	}
	
	// Update is called once per frame
	public virtual void Update (){
		//just move everything the thing along the ground at a constant speed

		for(int i = 0; i < markers.Length; i++){
			if(!finished){
				// Markers stop scrolling once the run is finished, but the nearest block is still
				// tracked.
				Vector3 markerPosition = markers[i].transform.position;
				markerPosition.x = (markers[i].transform.position.x - (movementSpeed * Time.deltaTime));
				markers[i].transform.position = markerPosition;
			}
			// Picks the marker whose x, offset by 0.5, lies within half a block spacing of the
			// player. If several match, the last one wins. If none match, the previous
			// nearestBlock is kept.
			if(Mathf.Abs((markers[i].transform.position.x - player.transform.position.x) + 0.5f) < distanceBetweenBlocks / 2)	nearestBlock = i;
		}
		//find the nearest object to the right of the player...somehow
		//because i'm doing intermittent spawning it's dumb to try to apply difficulty level to the bottom
		//instead some more magic is in order
		
		/*
This sets height restrictions
*/
//If you are (above the platform but some height) AND you're moving up; or (above platform but some height) and you're not moving up
		if((player.transform.position.y >= (platformHeight + 3) && velocity > 0 || player.transform.position.y >= (platformHeight + 4) && velocity <= 0) && platforms[nearestBlock] != null){
			bottom = platformHeight + 4.376f;
		}else if(platforms[nearestBlock] != null){
			Finish(false, 1);
		}else if(floors[nearestBlock] == null && Mathf.Abs(player.transform.position.x - markers[nearestBlock].transform.position.x) <= 1.5f){
			bottom = -30;
		}else{
			bottom = groundHeight + 4.376f;
		}
		
		/*
So this takes care of bad guys and their squishing
*/
		if(enemies[nearestBlock] != null){ //is this an enemy
			// Below enemy y + 2 is a body hit. Between +2 and +3.5 is a stomp, which bounces only
			// if the player is falling. Above +3.5 nothing happens.
			if(Mathf.Abs(player.transform.position.x - enemies[nearestBlock].transform.position.x) < 1.5f){ //you are within the radius distance of a badguy; body collider stuff
				if(player.transform.position.y < enemies[nearestBlock].transform.position.y + 2){
					Finish(false, 1);
				}else if(player.transform.position.y < enemies[nearestBlock].transform.position.y + 3.5f){
					Destroy(enemies[nearestBlock]);
					enemies[nearestBlock] = null;
				
					AudioManager.PlaySound(squish, 0.6f);
				
					if(velocity < 0)velocity = 30 + (speed * 2.5f);
				}
			}
		}
		
		//this manages gravity
		velocity = Mathf.MoveTowards(velocity, -movementSpeed * 4, (movementSpeed * 22) * Time.deltaTime); //move towards the maximum falling speed
		// Letting go while rising applies the same pull a second time, so short presses give short
		// jumps.
		if(!(Input.GetKey("space") || Finger.GetExists(0)) && velocity > 0)velocity = Mathf.MoveTowards(velocity, 0, (movementSpeed * 22) * Time.deltaTime); //If you're not trying to hold the jump "button" then you always fall faster
		// With speed 2, the jump starts at 62.5 upward.
		if(Input.GetKeyDown("space") && canJump && !finished)velocity = 59.5f + (speed * 1.5f); //list this shit a bit higher in case or lag

		//if not, then do a exit animation of sorts
		if(finished && badEnd){
			velocity = 0;
			player.GetComponent<PlayerManager>().currentState = PlayerState.Cutscene;
			player.GetComponent<PlayerManager>().SetSongSprite(3);
			
			Vector3 deathPosition = player.transform.position;
			deathPosition.y = player.transform.position.y + (deathMovement * Time.deltaTime);
			player.transform.position = deathPosition;
			player.transform.Rotate(0,0,50 * Time.deltaTime);
			deathMovement = deathMovement - (Time.deltaTime * 80);
		}

//You go below the floor and didnt finish
		if(player.transform.position.y + (velocity * Time.deltaTime) < bottom && !finished){ //This checks to see if the player has gone outside the bottom of the player; this should be altered to match what the avatar is
			Vector3 groundedPosition = player.transform.position;
			groundedPosition.y = bottom;
			player.transform.position = groundedPosition;
			velocity = 0;
		}else{
			canJump = false;
			Vector3 airPosition = player.transform.position;
			airPosition.y = player.transform.position.y + (velocity * Time.deltaTime);
			player.transform.position = airPosition;
		}
		// Jumping is allowed only within 0.6 of the current floor.
		if(Mathf.Abs((player.transform.position.y - bottom)) < 0.6f)	canJump = true; else canJump = false;
		
		// groundHeight + 3.5 is -6.5. The normal floor is -5.624, so only falling into a gap
		// reaches this.
		if(player.transform.position.y < groundHeight + 3.5f){ //this checks to see if the player has fallen off the bottom of the level
			Finish(false, 1);
		}

		//this checks to see if the level has ended in a victory
		timer -= Time.deltaTime;
		// The run ends as a win when the countdown passes zero, unless it already ended.
		if(timer < 0 && !finished){
			Finish(true, 0);
		}

		// Claims the first finger that exists and is in game, and keeps it until it lifts.
		if(importantFinger == -1){
			for(int g = 0; g < Finger.identity.Length; g++){
				if(Finger.GetExists(g) && Finger.GetInGame(g)){
					importantFinger = g;
					break;
				}
			}
		}
		
		// clicked stops a held finger from jumping again; it is cleared once that finger is gone.
		if(Finger.GetExists(importantFinger) && !Master.paused && !clicked && canJump && !finished){
			clicked = true;
			AudioManager.PlaySound(jump, 0.25f);
			velocity = 59.5f + (speed * 1.5f); //like before, list this shit a bit higher in case or lag
		}else if(!Finger.GetExists(importantFinger)){ //The jump fix and slowing down the player problem
			clicked = false;
			importantFinger = -1;
		}
		

		
		// After a win, the player's height stays where it was when Finish ran.
		if(finished && !badEnd){ //Setting near the end wher the player has clinched a victory, but has not fallen down off a cliff
			Vector3 endPosition = player.transform.position;
			endPosition.y = endLocation;
			player.transform.position = endPosition;
		}
	}
	
	public virtual void Play (){
	}
	
	public virtual void Finish (bool completionStatus, float waitTime){
		// Only the first call has any effect. A loss after a win, or a win after a loss, is
		// ignored.
		if(!finished){
			endLocation = player.transform.position.y;
			badEnd = !completionStatus;
			finished = true;
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if(colorChange)GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual IEnumerator ColorChange () {
		while(timer > length - 0.5f)yield return null;
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
