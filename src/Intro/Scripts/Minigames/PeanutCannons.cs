/*
 * Runs a three-lane dodging minigame: each tracked finger's x position picks a lane and a left,
 * center or right spot in it, and that lane's character slides there while cannons above it fire
 * peanuts. Start reads speed and difficulty, derives the round length and launches the firing
 * schedule, the per-lane target coroutines and the optional background colour change. Update
 * counts down the shared timer, maps fingers to playerLocation and eases each character toward
 * target, which CharMove keeps in step with playerLocation. A cannon whose peanut reaches a
 * character standing under it ends the round as a loss through Finish, while the timer running out
 * ends it as a win.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PeanutCannons : MonoBehaviour {

	public bool colorChange; //Will the background change colors?
	public Color colorForChange; //What color?

	[HideInInspector] public int importantFinger = -1; //Which finger matters

	[HideInInspector] public int speed = 0; //For internal use in game mechanics
	[HideInInspector] public int difficulty = 0; //For internal use in game mechanics

	[HideInInspector] public bool finished = false; //Am I finished?

	[HideInInspector] public float length; //How long will the triggers show for?
	[HideInInspector] public float timer; //Same as above, used for internal calcs
	
	/// <summary>
	/// Indexed by finger id; Update skips fingers marked true and clears the mark once a finger no
	/// longer exists or leaves the game.
	/// </summary>
	[HideInInspector] public bool[] clicked = new bool[5];  //Which finger has triggered a cannon?
	
	/// <summary>
	/// Each array holds one cannon per lane, indexed 0 to 2; cannon1 hits spot 0 (left), cannon2
	/// spot 1 (center), cannon3 spot 2 (right).
	/// </summary>
	public GameObject[] cannon1, cannon2, cannon3; //The cannon objects
	public GameObject playerPrefab; //player character
	public GameObject[] characters; //for access to the players once I copy them
	public GameObject peanut; //peanut prefab
	
	public Sprite cannonStep1;
	public Sprite cannonStep2;
	public Sprite cannonStep3;

	/// <summary>
	/// playerLocation holds spot 0, 1 or 2 for each lane, target the x its character eases toward,
	/// previous the cannon number (1 to 3) last chosen first for the lane, with -1 meaning none
	/// yet.
	/// </summary>
	[HideInInspector] public int[] playerLocation = new int[3]; //For internal movement
	[HideInInspector] public float[] target = new float[3]; //Same here
	[HideInInspector] public int[] previous = new int[3]; //Same here

	/// <summary>
	/// Indexed by lane, giving the x of each spot that CharMove copies into target.
	/// </summary>
	public float [] leftLimit, center, rightLimit; //Character's movement points

	public AudioClip peanutShot;

	void Start () {
		playerLocation = new int[] {1,1,1}; //Initialize
		previous = new int[] {-1,-1,-1};
		// Every lane starts aimed at x 1 until its CharMove's first pass replaces it.
		target = new float[] {1,1,1};
		
		//Init characters
		characters[1] = Instantiate(playerPrefab, new Vector3(0,0.4f,0), Quaternion.identity) as GameObject;
		characters[1].transform.parent = transform;
		characters[1].transform.localScale = new Vector3(0.05f,0.05f,0.05f);
		characters[1].transform.localPosition = characters[1].transform.localPosition.SetLocZ(-0.1f);
		
		// In the MicroTester scene the settings come from MicroTester, otherwise from GameManager;
		// speed is truncated to an int.
		if(Application.loadedLevelName == "MicroTester") {
			speed =  (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else {
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}

		//Setup scale
		length = (10 - (speed*1) + difficulty*2);
		
		//Since last cannon has the anticipation, need to set it slightly higher
		if(difficulty == 3)
		{	UITimer.currentTarget = length + 0.5f;
			// length is 10 - speed + 2 * difficulty seconds: speed 2 with difficulty 3 gives 14,
			// so the timer and UI target start at 14.5.
			timer = length + 0.5f;
		}
		else
		{
			UITimer.currentTarget = length;
			timer = length;
		}
		UITimer.counter = 0;
		
		if(colorChange)
			StartCoroutine(ColorChange());
		// One CharMove runs per lane, indexed 0 to 2 like the cannon arrays.
		StartCoroutine(Play());
		StartCoroutine(CharMove(0));
		StartCoroutine(CharMove(1));
		StartCoroutine(CharMove(2));
	}
	
	void Update () {
		// Finish(true) runs the first frame the timer passes zero, unless a hit has already set
		// finished.
		timer -= Time.deltaTime;
		if(timer < 0 && !finished)
			StartCoroutine(Finish(true,0f));
		
		//Movement
		for(int i = 0; i < Finger.identity.Length; i++)
		{
			// A finger steers only when the game is unpaused, the finger exists and is in game, is
			// not marked in clicked, and the round is unfinished; x below -3.22 steers the left
			// lane, above 3.22 the right lane, otherwise the middle lane.
			if(!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished) //If they're ok
			{				
				if(Finger.GetPosition(i).x < -3.22f)
				{
					// Left lane: x below -7.44 gives spot 0, above -5.44 spot 2, so x = -6 gives
					// spot 1.
					if(Finger.GetPosition(i).x < -7.44f)
						playerLocation[0] = 0;
					else if(Finger.GetPosition(i).x > -5.44f)
						playerLocation[0] = 2;
					else
						playerLocation[0] = 1;
				}
				else if(Finger.GetPosition(i).x > 3.22f)
				{
					// Right lane: x below 5.44 gives spot 0, above 7.44 spot 2, so x = 6 gives
					// spot 1.
					if(Finger.GetPosition(i).x < 5.44f)
						playerLocation[2] = 0;
					else if(Finger.GetPosition(i).x > 7.44f)
						playerLocation[2] = 2;
					else
						playerLocation[2] = 1;
				}
				else
				{
					// Middle lane: x between -1 and 1 gives spot 1.
					if(Finger.GetPosition(i).x < -1)
						playerLocation[1] = 0;
					else if(Finger.GetPosition(i).x > 1)
						playerLocation[1] = 2;
					else
						playerLocation[1] = 1;
				}
			}
			//If they left, they can't be the person who clicked
			else if(!Finger.GetExists(i) || !Finger.GetInGame(i))
				clicked[i] = false;
		}		
		
		//Move the guys to the intended spot smoothly
		for(int x = 0; x < 3; x++){
			// Mathf.Lerp clamps its factor to 0..1; at 60 frames a second with speed 2 the factor
			// is about 0.33, so a third of the remaining gap closes each frame.
			characters[x].transform.position = characters[x].transform.position.SetLocX(Mathf.Lerp(characters[x].transform.position.x,target[x],Time.deltaTime * speed * 10));
		}
	}
	
	/*
	 * Moves the character smooth towards the target
	 * 0: left, 1: center, 2: right
	 */
	IEnumerator CharMove(int which) {
		// Runs every frame for the life of the object; a location outside 0 to 2 leaves target
		// unchanged.
		while(true){
			if(playerLocation[which] == 0)
				target[which] = leftLimit[which]; 
			else if(playerLocation[which] == 1)
				target[which] = center[which];
			else if(playerLocation[which] == 2)
				target[which] = rightLimit[which];
			yield return null;
		}
	}
	
	/*
	 * Plays a number of cannon shots, depending on difficulty
	 */
	IEnumerator Play() {
		// Each volley calls Choice for all three lanes; below difficulty 3 the three volleys start
		// at 0.1, 0.4 and 0.7 of length, and at difficulty 3 six volleys start at 0.1, 0.25, 0.4,
		// 0.55, 0.7 and 0.85 of length, each then taking 0.2 of length before its peanut spawns.
		if(difficulty < 3) {
			yield return new WaitForSeconds(length*0.1f); //1 shot
			Choice(0);
			Choice(1);
			Choice(2);
			yield return new WaitForSeconds(length*0.3f); //2 shots
			Choice(0);
			Choice(1);
			Choice(2);
			yield return new WaitForSeconds(length*0.3f); //3 shots
			Choice(0);
			Choice(1);
			Choice(2);
		}
		else {
			yield return new WaitForSeconds(length*0.1f); //1 shot
			Choice(0);
			Choice(1);
			Choice(2);
			yield return new WaitForSeconds(length*0.15f); //2 shots
			Choice(0);
			Choice(1);
			Choice(2);
			yield return new WaitForSeconds(length*0.15f); //3 shots
			Choice(0);
			Choice(1);
			Choice(2);
			yield return new WaitForSeconds(length*0.15f); //3 shots
			Choice(0);
			Choice(1);
			Choice(2);
			yield return new WaitForSeconds(length*0.15f); //2 shots
			Choice(0);
			Choice(1);
			Choice(2);
			yield return new WaitForSeconds(length*0.15f); //1 shot
			Choice(0);
			Choice(1);
			Choice(2);
		}
	}
	
	/*
	 * Coordinate the inevitable cluster of bullets heading for Eggbert's brains
	 * Single shots are intended
	 */
	public void Choice (int which) {
		int safety = 0;
		// Random.Range with ints excludes the upper bound, so the cannon is 1, 2 or 3, rerolled
		// while it matches the lane's previous first pick.
		int firstchoice = Random.Range(1,4);
		while(firstchoice == previous[which] && safety < 10){
			firstchoice = Random.Range(1,4);
		}
		previous[which] = firstchoice;
		
		if(firstchoice == 1)
			StartCoroutine(fireCannon1(which));
		else if(firstchoice == 2)
			StartCoroutine(fireCannon2(which));
		else if(firstchoice == 3)
			StartCoroutine(fireCannon3(which));
		
		// At difficulty 2 a second, different cannon fires in the same lane, leaving one safe
		// spot; previous records only the first pick.
		if(difficulty == 2){ 
			int oldchoice = firstchoice;
			safety = 0;
			while(firstchoice == oldchoice && safety < 10){
				firstchoice = Random.Range(1,4); safety++; 
			}
			
			if(firstchoice == 1)
				StartCoroutine(fireCannon1(which));
			else if(firstchoice == 2)
				StartCoroutine(fireCannon2(which));
			else if(firstchoice == 3)
				StartCoroutine(fireCannon3(which));
		}
	}
	
	/// <summary>
	/// Shows the wind-up: sprite step 2 with a small shake, after 0.1 of length step 3 with a
	/// medium shake, after another 0.1 of length a peanut spawns 1.8 units below the cannon and the
	/// sprite returns to step 1.
	/// </summary>
	IEnumerator fireCannon1 (int which) {
		GameObject newNut1 = null;
		cannon1[which].SendMessage("ShakeSmall",length*0.1f, SendMessageOptions.DontRequireReceiver);
		((SpriteRenderer)cannon1[which].GetComponent (typeof(SpriteRenderer))).sprite = cannonStep2;

		yield return new WaitForSeconds(length*0.1f);
		cannon1[which].SendMessage("ShakeMedium",length*0.05f, SendMessageOptions.DontRequireReceiver);
		((SpriteRenderer)cannon1[which].GetComponent (typeof(SpriteRenderer))).sprite = cannonStep3;
		
		yield return new WaitForSeconds(length*0.1f);
		newNut1 = Instantiate(peanut, cannon1[which].transform.position - new Vector3(0,1.8f,0), Quaternion.identity) as GameObject;
		newNut1.transform.parent = transform;
		((SpriteRenderer)cannon1[which].GetComponent (typeof(SpriteRenderer))).sprite = cannonStep1;

		AudioManager.PlaySound(peanutShot,0.9f,Random.Range(0.5f,0.8f));
		// Waits until the peanut is no higher than the lane's character, then tests whether the
		// character is on this cannon's spot.
		while(newNut1.transform.position.y > characters[which].transform.position.y)
			yield return null;
		
		Debug.Log("Cannon 1 Player " + which + " location: " + playerLocation[which]);
		if(playerLocation[which] == 0) {
			// A hit reports a loss after 0.2 s and drops the character at 15 units a second in a
			// loop that never exits, keeping the coroutine running.
			StartCoroutine(Finish(false, 0.2f));
			while(true){
				characters[which].transform.position = characters[which].transform.position.SetLocY(characters[which].transform.position.y - Time.deltaTime * 15);
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Same sequence as fireCannon1, but it hits spot 1 and drops the character at 5 units a
	/// second.
	/// </summary>
	IEnumerator fireCannon2 (int which) {
		GameObject newNut2 = null;
		cannon2[which].SendMessage("ShakeSmall",length*0.1f, SendMessageOptions.DontRequireReceiver);
		((SpriteRenderer)cannon2[which].GetComponent (typeof(SpriteRenderer))).sprite = cannonStep2;

		yield return new WaitForSeconds(length*0.1f);
		
		cannon2[which].SendMessage("ShakeMedium",length*0.05f, SendMessageOptions.DontRequireReceiver);
		((SpriteRenderer)cannon2[which].GetComponent (typeof(SpriteRenderer))).sprite = cannonStep3;
		
		yield return new WaitForSeconds(length*0.1f);

		newNut2 = Instantiate(peanut, cannon2[which].transform.position - new Vector3(0,1.8f,0), Quaternion.identity) as GameObject;
		newNut2.transform.parent = transform;
		((SpriteRenderer)cannon2[which].GetComponent (typeof(SpriteRenderer))).sprite = cannonStep1;

		AudioManager.PlaySound(peanutShot,0.9f,Random.Range(0.5f,0.8f));
		while(newNut2.transform.position.y > characters[which].transform.position.y)
			yield return null;
		
		Debug.Log("Cannon 2 Player " + which + " location: " + playerLocation[which]);
		if(playerLocation[which] == 1) {
			StartCoroutine(Finish(false, 0.2f));
			while(true){
				characters[which].transform.position = characters[which].transform.position.SetLocY(characters[which].transform.position.y - Time.deltaTime * 5);
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Same sequence again, hitting spot 2 with a fall of 5 units a second.
	/// </summary>
	IEnumerator fireCannon3 (int which) {
		GameObject newNut3 = null;
		cannon3[which].SendMessage("ShakeSmall",length*0.1f, SendMessageOptions.DontRequireReceiver);
		((SpriteRenderer)cannon3[which].GetComponent (typeof(SpriteRenderer))).sprite = cannonStep2;

		yield return new WaitForSeconds(length*0.1f);
		
		cannon3[which].SendMessage("ShakeMedium",length*0.05f, SendMessageOptions.DontRequireReceiver);
		((SpriteRenderer)cannon3[which].GetComponent (typeof(SpriteRenderer))).sprite = cannonStep3;
		
		yield return new WaitForSeconds(length*0.1f);

		newNut3 = Instantiate(peanut, cannon3[which].transform.position - new Vector3(0,1.8f,0), Quaternion.identity) as GameObject;
		newNut3.transform.parent = transform;
		((SpriteRenderer)cannon3[which].GetComponent (typeof(SpriteRenderer))).sprite = cannonStep1;
		
		AudioManager.PlaySound(peanutShot,0.9f,Random.Range(0.5f,0.8f));
		while(newNut3.transform.position.y > characters[which].transform.position.y)
			yield return null;
		
		Debug.Log("Cannon 3 Player " + which + " location: " + playerLocation[which]);
		if(playerLocation[which] == 2) {
			StartCoroutine(Finish(false, 0.2f));
			while(true){
				characters[which].transform.position = characters[which].transform.position.SetLocY(characters[which].transform.position.y - Time.deltaTime * 5);
				yield return null;
			}
		}
	}
	
	IEnumerator Finish(bool completionStatus, float waitTime) {
		if(!finished) {
			// finished is set before the wait, so later calls from the timer or other hits do
			// nothing and Update stops steering at once.
			finished = true;
			yield return new WaitForSeconds(waitTime);
			// Sends the result to objects under the GameController-tagged object, then, if
			// colorChange is on, sends a transparent black to the WorldUI-tagged object.
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if(colorChange)
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",new Color(0f,0f,0f,0f), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	IEnumerator ColorChange() {
		// The timer starts at length or length + 0.5, so the colour changes 0.5 s into the round,
		// or 1 s in at difficulty 3.
		while(timer > length - 0.5f)
			yield return null;
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}	
}
