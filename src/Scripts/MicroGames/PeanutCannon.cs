/*
 * Runs a dodge microgame in which three cannons fire peanuts down three lanes while the player
 * drags the character between the left, middle and right lanes. Start spawns the player, reads
 * speed and difficulty, sets the round length and timer, and launches Play, which calls Choice at
 * fixed fractions of the length. Choice starts one or two fireCannon coroutines per volley, and
 * each of them fails the round if the chosen lane matches its cannon's lane. Update moves the
 * player, tracks one finger, and reports a win when the timer runs out. The shared finished flag
 * lets only the first outcome reach Finish.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PeanutCannon : MonoBehaviour {
	
	public GameObject cannon1;
	public GameObject cannon2;
	public GameObject cannon3;
	public GameObject playerPrefab;
	[HideInInspector]
	public GameObject player;
	public GameObject peanut;

	//Cannon Sprites
	public Sprite cannonStep1;//Visible in inspector
	public Sprite cannonStep2;//Visible in inspector
	public Sprite cannonStep3;//Visible in inspector

	[HideInInspector]
	public int speed;
	[HideInInspector]
	public int difficulty;

	[HideInInspector]
	public int playerLocation; //1 = Left, 2 = middle, 3 = right
	[HideInInspector]
	public PlayerManager playerManager;

	//The X value of the player
	[HideInInspector]
	public int target = 0;
	//The length of the microgame
	[HideInInspector]
	public float length;
	//The timer of the microgame
	[HideInInspector]
	public float timer;
	//If the microgame is complete
	[HideInInspector]
	public bool finished = false;
	//Where the previous shot was. -1 = none
	[HideInInspector]
	public int previous;

	//The finger that can change the microgame
	[HideInInspector]
	public int importantFinger;

	public AudioClip peanutShot;

	//*****************RUNNING METHODS*****************
	//Runs when the game is enabled
	public void Start () {

		// -1 means no finger is tracked yet. Update then picks the first finger that exists and is
		// in the game.
		importantFinger = -1;

		//Instantiate the player
		player = Instantiate(playerPrefab, new Vector3(0, -6.5f, 0), Quaternion.identity) as GameObject;
		player.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		player.transform.parent = transform;

		var playerLocationholder = player.transform.localPosition;
		playerLocationholder.z = -0.1f;
		player.transform.localPosition = playerLocationholder;

		playerManager = player.GetComponent(typeof(PlayerManager)) as PlayerManager;

		//Set variables
		finished = false;
		// The player starts in the middle lane at x 0. A previous value of -1 lets the first
		// volley pick any cannon.
		playerLocation = 2;
		target = 0;
		previous = -1;

		if(Application.loadedLevelName == "MicroTester"){
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}else{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		// The speed is cast to an int, so 3 / speed is integer division. A speed of 1 gives a
		// length of 6 seconds, 2 or 3 give 4, and 4 or more give 3. The speed must not be 0.
		length = 3 + 3 / speed;


		//Set the timer
		if(difficulty == 3){
			// Difficulty 3 adds half a second to both the UI countdown and the local timer, so a
			// length of 4 gives a 4.5-second round.
			UITimer.currentTarget = length + 0.5f;
			timer = length + 0.5f;
		}else{
			UITimer.currentTarget = length;
			timer = length;
		}
		UITimer.counter = 0;

		//Set the speed of the player
		PlayerManager.speed = 0.05f;

		//Start the game
		StartCoroutine(Play());

		
	}

	//Runs once every frame
	public void Update () {
		//Set the players destination
		var playerPositionHolder = player.transform.position;
		// The Lerp factor deltaTime*speed*10 closes a share of the remaining gap each frame. The
		// player eases in and never lands exactly on target, so the 0.3 test below counts as
		// arrival.
		playerPositionHolder.x = Mathf.Lerp(player.transform.position.x, target, Time.deltaTime * speed * 10);
		player.transform.position = playerPositionHolder;

		//If the player isnt at said destination
		if(Mathf.Abs(player.transform.position.x - target) < 0.3f){
			playerManager.currentState = PlayerState.StandingBack;
		}else if(player.transform.position.x > target){
			// The player is right of target and walking left, so flipped is -1. The next branch
			// uses 1 for walking right.
			playerManager.currentState = PlayerState.WalkingBack;
			(playerManager.transform.GetComponent(typeof(AnimationManager)) as AnimationManager).flipped = -1;
		}else if(player.transform.position.x < target){
			playerManager.currentState = PlayerState.WalkingBack;
			(playerManager.transform.GetComponent(typeof(AnimationManager)) as AnimationManager).flipped = 1;
		}else{
			playerManager.currentState = PlayerState.StandingBack;
		}

		//Run while the time limit isnt met
		timer-=Time.deltaTime;
		// Outlasting the timer without a hit counts as a win. The finished flag blocks a second
		// report after a hit or on later frames.
		if(timer < 0 && !finished){
			Finish(true);
		}

		//Find the index of the first finger that is in the game
		if (importantFinger == -1) {
			// This search runs only while no finger is tracked, so the first qualifying finger
			// keeps control until it disappears.
			for (int loop=0; loop < Finger.identity.Length; loop++) {
				if(Finger.GetExists(loop) && Finger.GetInGame(loop)){
					importantFinger = loop;
					break;
				}
			}
		}

		//Move the player
		if (Finger.GetExists(importantFinger) && !Master.paused) {
			// Finger x bands map to lanes: 3 to 9 is right, -9 to -3 is left, and -3 to 3 is
			// middle. A finger at exactly ±3, or beyond ±9, keeps the previous lane.
			if(Finger.GetPosition(importantFinger).x > 3 && Finger.GetPosition(importantFinger).x < 9){
				playerLocation = 3;
			}else if(Finger.GetPosition(importantFinger).x < -3 && Finger.GetPosition(importantFinger).x > -9){
				playerLocation = 1;
			}else if(Finger.GetPosition(importantFinger).x > -3 && Finger.GetPosition(importantFinger).x < 3){
				playerLocation = 2;
			}

			// This runs every frame the finger is held and turns the lane into target.
			SetDestination();
		} else if(!Finger.GetExists(importantFinger)){
			//If finger isnt active anymore OR else INDEX OUT OF BOUNDS!!!
			importantFinger = -1;
		}
	}

	//*****************SUB METHODS*****************
	public IEnumerator Play () {
		//If difficulty isnt 3 then use one cannon pulse 
		if(difficulty < 3){
			// Three volleys start at 10%, 40% and 70% of the length. With a length of 4, that is
			// 0.4, 1.6 and 2.8 seconds.
			yield return new WaitForSeconds(length * 0.1f);
			Choice();
			yield return new WaitForSeconds(length * 0.3f);
			Choice();
			yield return new WaitForSeconds(length * 0.3f);
			Choice();
		}else{
			// Six volleys start at 10%, 25%, 40%, 55%, 70% and 85% of the length. Each cannon then
			// needs another 20% of the length before its peanut leaves.
			yield return new WaitForSeconds(length * 0.1f);
			Choice();
			yield return new WaitForSeconds(length * 0.15f);
			Choice();
			yield return new WaitForSeconds(length * 0.15f);
			Choice();
			yield return new WaitForSeconds(length * 0.15f);
			Choice();
			yield return new WaitForSeconds(length * 0.15f);
			Choice();
			yield return new WaitForSeconds(length * 0.15f);
			Choice();
		}
	}
	public void Choice () {
		int repetitions = 0;

		// Integer Random.Range excludes 4, so choices run from 1 to 3. repetitions is never raised
		// in the first loop, so it redraws until the choice differs from previous.
		int randomChoice;

		//Make sure the choice is different from the previous one
		for(randomChoice = Random.Range(1, 4); randomChoice == previous && repetitions < 10; randomChoice = Random.Range(1, 4)){
			//Run no code
		}
		// Only the first cannon is remembered. The next volley avoids it but may repeat the extra
		// cannon fired on difficulty 2.
		previous = randomChoice;
		
		//Send a random cannon
		switch (randomChoice){
		case 1:
			StartCoroutine(fireCannon1());
			break;
		case 2:
			StartCoroutine(fireCannon2());
			break;
		case 3:
			StartCoroutine(fireCannon3());
			break;
		default:
			break;
		}


		//Shoot a second cannon on difficulty 2
		if(difficulty == 2){
			int firstChoice = randomChoice;
			// This allows up to ten redraws for a different cannon. If all ten match the first
			// choice, the same cannon is started twice.
			for(repetitions = 0; randomChoice == firstChoice && repetitions < 10; randomChoice = Random.Range(1, 4), repetitions++){
				//Run no code
			}
			switch (randomChoice){
				case 1:
					StartCoroutine(fireCannon1());
					break;
				case 2:
					StartCoroutine(fireCannon2());
					break;
				case 3:
					StartCoroutine(fireCannon3());
					break;
				default:
					break;
				}
		}
	}

	//These coroutines are very similar, I could stick it in a function but that would actually make more lines than doing this
	public IEnumerator fireCannon1 () {
		// The wind-up takes two steps of 0.1 of the length each, with stronger shakes and sprites.
		// The peanut then spawns 1.8 units below the cannon and the sprite resets, so with a
		// length of 4 the shot leaves 0.8 seconds after Choice.
		GameObject newNut1 = null;

		// DontRequireReceiver lets the shake message pass silently if nothing on the cannon
		// handles it.
		cannon1.SendMessage("ShakeSmall", length * 0.1f, SendMessageOptions.DontRequireReceiver);
		cannon1.GetComponent<SpriteRenderer>().sprite = cannonStep2;

		yield return new WaitForSeconds(length * 0.1f);

		cannon1.SendMessage("ShakeMedium", length * 0.05f, SendMessageOptions.DontRequireReceiver);
		cannon1.GetComponent<SpriteRenderer>().sprite = cannonStep3;

		yield return new WaitForSeconds(length * 0.1f);

		newNut1 = Instantiate(peanut, cannon1.transform.position - new Vector3(0, 1.8f, 0), Quaternion.identity) as GameObject;
		newNut1.transform.parent = transform;
		cannon1.GetComponent<SpriteRenderer>().sprite = cannonStep1;
		AudioManager.PlaySound(peanutShot, .9f, Random.Range(0.5f, 0.8f));

		// This waits one frame at a time until the peanut's y is at or below the player's y. The
		// hit test then checks the chosen lane, not the player's actual x, so a player still
		// walking out of lane 1 is safe once another lane is chosen.
		while(newNut1.transform.position.y > player.transform.position.y){
			yield return null;
		}
		if (playerLocation == 1 && !finished) {
			finished = true;
			Finish(false);
		}
	}
	/// <summary>
	/// The steps match fireCannon1, but use cannon2 and fail only on the middle lane.
	/// </summary>
	public IEnumerator fireCannon2 () {
		GameObject newNut2 = null;

		cannon2.SendMessage("ShakeSmall", length * 0.1f, SendMessageOptions.DontRequireReceiver);
		cannon2.GetComponent<SpriteRenderer>().sprite = cannonStep2;

		yield return new WaitForSeconds(length * 0.1f);

		cannon2.SendMessage("ShakeMedium", length * 0.05f, SendMessageOptions.DontRequireReceiver);
		cannon2.GetComponent<SpriteRenderer>().sprite = cannonStep3;

		yield return new WaitForSeconds(length * 0.1f);

		newNut2 = Instantiate(peanut, cannon2.transform.position - new Vector3(0, 1.8f, 0), Quaternion.identity) as GameObject;
		newNut2.transform.parent = transform;
		cannon2.GetComponent<SpriteRenderer>().sprite = cannonStep1;
		AudioManager.PlaySound(peanutShot, .9f, Random.Range(0.5f, 0.8f));

		while(newNut2.transform.position.y > player.transform.position.y){
			yield return null;
		}
		if (playerLocation == 2 && !finished) {
			finished = true;
			Finish(false);
		}
	}
	/// <summary>
	/// The same steps use cannon3 and fail only on the right lane.
	/// </summary>
	public IEnumerator fireCannon3 () {
		GameObject newNut3 = null;

		cannon3.SendMessage("ShakeSmall", length * 0.1f, SendMessageOptions.DontRequireReceiver);
		cannon3.GetComponent<SpriteRenderer>().sprite = cannonStep2;

		yield return new WaitForSeconds(length * 0.1f);

		cannon3.SendMessage("ShakeMedium", length * 0.05f, SendMessageOptions.DontRequireReceiver);
		cannon3.GetComponent<SpriteRenderer>().sprite = cannonStep3;

		yield return new WaitForSeconds(length * 0.1f);

		newNut3 = Instantiate(peanut, cannon3.transform.position - new Vector3(0, 1.8f, 0), Quaternion.identity) as GameObject;
		newNut3.transform.parent = transform;
		cannon3.GetComponent<SpriteRenderer>().sprite = cannonStep1;
		AudioManager.PlaySound(peanutShot, .9f, Random.Range(0.5f, 0.8f));

		while(newNut3.transform.position.y > player.transform.position.y){
			yield return null;
		}
		if (playerLocation == 3 && !finished) {
			finished = true;
			Finish(false);
		}
	}
	/// <summary>
	/// Float-to-int casts truncate toward zero, so left becomes -5 and right becomes 5. Any lane
	/// outside 1 to 3 leaves target unchanged.
	/// </summary>
	public void SetDestination () {
		float left = -5.5f;
		float right = 5.5f;
		switch (playerLocation) {
			case 1:
				target = (int)left;
				break;
			case 2:
				target = 0;
				break;
			case 3:
				target = (int)right;
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// True reports a win and false a loss. Only losses feed the tutorial hint.
	/// </summary>
	public void Finish (bool completionStatus) {
		//If the game was failed
		if(!completionStatus){
			SendTutorial();
		}

		// The result goes to whichever controller runs the scene, found through the GameController
		// tag.
		if(Application.loadedLevelName == "MicroTester"){
			(GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester)) as MicroTester).GameComplete(completionStatus);
		}else{
			(GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager)) as GameManager).GameComplete(completionStatus);
		}

		finished = true;
	}
	/// <summary>
	/// This counts losses per microgame in PlayerPrefs, keyed by this object's name.
	/// </summary>
	public void SendTutorial () {
		//Find out what the world tutorial byte is
		if(PlayerPrefs.HasKey("TutorialFor:" + transform.name)){
			PlayerPrefs.SetInt("TutorialFor:" + transform.name, PlayerPrefs.GetInt("TutorialFor:" + transform.name) + 1);
		}else{
			PlayerPrefs.SetInt("TutorialFor:" + transform.name, 1);
		}

		// The hint shows from the second counted loss on. It appears only in the launcher scene,
		// while the world's BeatEndPlayed value is 0, and outside hard mode.
		if(PlayerPrefs.GetInt("TutorialFor:" + transform.name) > 1 && Application.loadedLevelName == "MicroGameLauncher" && PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "BeatEndPlayed") == 0 && !Master.hardMode){
			(GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager)) as GameManager).TurnOnNotification("Drag Peter out of the way of the peanut cannons!");
			// With the counter at -1, the hint next needs three more losses: -1 becomes 0, then 1,
			// then 2, which passes the > 1 test.
			PlayerPrefs.SetInt("TutorialFor:" + transform.name, -1);
		}
	}
}
