using UnityEngine;
using System.Collections;

/// <summary>
/// The main selection process for 'Demon' variant games.
/// 
/// Basically count to eight... as fast as you can :)
/// </summary>
[System.Serializable]
public class DemonAct : MonoBehaviour
{
	//public variables that can be edited in the Unity scene
	public bool colorChange; //if the game changes the similar colors background
	public Color colorForChange; //what the game changes it to at the start
	
	//variables hidden from the inspector, set by the game itself
	[HideInInspector]
	public int importantFinger; //the finger that has most control over the life meter
	[HideInInspector]
	public int speed; //how fast the game is
	[HideInInspector]
	public int difficulty; //the difficulty level, how accurate the player needs to be
	[HideInInspector]
	public bool finished; //if the game has ended
	[HideInInspector]
	public float length; //the length of the game
	[HideInInspector]
	public float timer; //a timer counting down 
	[HideInInspector]
	public bool[] clicked; //a boolean array referencing if the player is touching the screen (and of which finger)
	public GameObject character;
	[HideInInspector]
	public float startLocation;
	[HideInInspector]
	public float endLocation;
	[HideInInspector]
	public float progress;
	[HideInInspector]
	public float gameSpeed;
	public SpriteRenderer spotLight;
	public void Start(){
		importantFinger = -1;
		clicked = new bool[5];
		clicked = new bool[5];

		startLocation = -3.1f;
		endLocation = 0;

		Vector3 tempPosition = character.transform.position;
		tempPosition.x = startLocation;
		character.transform.position = tempPosition;
		progress = 0;

		Color tempColor = spotLight.color;
		tempColor.a = 0;
		spotLight.color = tempColor;

		//accounts for different ways a game is started
		if(Application.loadedLevelName == "MicroTester"){
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}else{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		//sets the length of the game
		length = 8;

		// Drain rate per second pulling progress back to 0. Speed 1 gives 0.31, so about 4.1 hits
		// per second (0.31 / 0.075) are needed just to hold still.
		gameSpeed = 0.23f + 0.08f * speed;

		//resets needed variables
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		//initiates IEnumerators depending on options settings
		if(colorChange) StartCoroutine(ColorChange());

		Play();
	}

	public void Update(){
		// Progress stops draining once finished, so a success at 1 stays there while Finish waits.
		if(!finished) progress = Mathf.MoveTowards(progress, 0, Time.deltaTime * gameSpeed);

		timer -= Time.deltaTime; //decreases the timer

		// StartCoroutine runs Finish up to its first yield at once, so finished is set this frame
		// and a later success check in the same frame does nothing.
		if(timer < 0 && !finished) StartCoroutine(Finish(false, 0)); //if the game has not been finished when the timer hits zero, call the finish formula indicating a failure to the game

		if(Input.GetKeyDown("space")) Hit();

		// clicked needs an entry for every finger index, and it holds five.
		for(int i = 0; i < Finger.identity.Length; i++){
			// A touch counts once. clicked stays true while the finger stays and clears only when
			// it lifts or leaves the game.
			if(!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished){
				Hit();
				clicked[i] = true;
			}else if(!Finger.GetExists(i) || !Finger.GetInGame(i)){
				clicked[i] = false;
			}
		}

		Vector3 tempPosition = character.transform.position;
		// Lerp clamps progress to 0..1, so x stays between -3.1 and 0.
		tempPosition.x = Mathf.Lerp(startLocation, endLocation, progress);
		character.transform.position = tempPosition;

		// This stays true every frame after success. The finished guard in Finish makes the
		// repeated calls do nothing.
		if(progress >= 1){
			Color tempColor = spotLight.color;
			tempColor.a = 1;
			spotLight.color = tempColor;

			StartCoroutine(Finish(true, 0.5f)); //once the character reaches the end, the game is completed
		}
	}

	public void Hit(){
		// Progress is capped at 1. From 0 with no drain it takes 14 hits, since 13 reach only
		// 0.975.
		progress = Mathf.MoveTowards(progress, 1, 0.075f);
	}

	public void Play(){
		return;
	}

	public virtual IEnumerator Finish(bool completionStatus, float waitTime){ //finish code. takes the active game and tells it to replicate completion status -- true = success & false = failure -- after a predetermined amount of time (wait time)
		if(!finished){ //checks to make sure this function is never called twice. If it were to run again, it would crash the game and move the game stopping process far beyond the initial allowed WaitForSeconds time.
			//Sets that the game is finished, thus preventing more important variables from changing (i.e. the length of the game soon to be un-needed
			finished = true;
			
			yield return new WaitForSeconds(waitTime); //waits a predetermined amount of time
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver); //the message is taken over by the GameController which runs the rest of the process. It has the GameController complete.
			
			//replicates original game color to keep consistancy when more than one similar color game is played at once.
			if(colorChange) GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver); 
		}
	}

	public virtual IEnumerator ColorChange(){ //changes the color of the background
		while(timer > (length-0.5f)) yield return null; //waits a half of a second so the user knows what color the scene will change to
		
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver); //changes the color by inferring the changecolor function placed the WorldUIManager
		yield return null;
	}

	public void Main(){
		return;
	} //put holder
}
