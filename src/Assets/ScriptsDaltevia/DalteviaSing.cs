using UnityEngine;
using System.Collections;

/// <summary>
/// The main selection process for 'Daltevia' variant games.
/// 
/// A game that involves a relatively positional hold gesture.
/// </summary>
[System.Serializable]
public class DalteviaSing : MonoBehaviour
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
	public bool clicked; //a boolean checking to see if the user is touching the screen

	//variables that specifically belong to the DalteviaSing algorithm
	public SpriteRenderer lifeBar;
	public Sprite[] lifeSprites;
	public SpriteRenderer successMeter;
	public Sprite[] successSprites;
	public GameObject goalPointer;
	public GameObject playerPointer;
	public SpriteRenderer character;
	[HideInInspector]
	public float goalPointerLimitTop;
	[HideInInspector]
	public float goalPointerLimitBottom;
	[HideInInspector]
	public float playerPointerLimitTop;
	[HideInInspector]
	public float playerPointerLimitBottom;
	[HideInInspector]
	public float gameSpeed;
	[HideInInspector]
	public float health;
	[HideInInspector]
	public float levelGoal;
	[HideInInspector]
	public float waitTime; //how long between each change of the goal
	[HideInInspector]
	public float damageTime;
	[HideInInspector]
	public float resetTime;
	
	//The main start method that rules the scene
	public void Start(){
		importantFinger = -1;
		clicked = false;
		
		goalPointerLimitTop = 5.5f;
		goalPointerLimitBottom = 2.1f;
		playerPointerLimitTop = 7.5f;
		playerPointerLimitBottom = -7.3f;
		
		levelGoal = Random.value;
		
		health = 1;
		
		//accounts for different ways a game is started
		if(Application.loadedLevelName == "MicroTester"){
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}else{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		//sets the length of the game
		length = 10;

		//resets needed variables
		timer = length; 
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		//sets the time between each change of the lower white bar
		waitTime = 1 - 0.1f*speed;
		
		//how long the player has before he begins to lose life
		resetTime = 0.35f - 0.05f*difficulty;
		
		//sets the life meter to the amount of time the player has before he begins to lose life
		damageTime = resetTime;
		
		//initiates IEnumerators depending on options settings
		if(colorChange) StartCoroutine(ColorChange());
		StartCoroutine(Play()); //plays the code that changes the lower white position
	}

	public void Update(){
		timer -= Time.deltaTime; //decreases the timer
		
		if(timer < 0 && !finished) StartCoroutine(Finish(true, 0)); //if the game has not been finished when the timer hits zero, call the finish formula indicating a success to the game
		
		//finds the most important finger if there is not currently one
		if(importantFinger == -1){
			for(int i = 0; i < Finger.identity.Length; i++){
				if(Finger.GetExists(i) && Finger.GetInGame(i)){
					importantFinger = i;
					break;
				}
			}
		}
		
		//gets the position of the touch and then moves the red player holder to that location
		if(Finger.GetExists(importantFinger) && !Master.paused){
			Vector3 tempPlayerPosition = playerPointer.transform.position;
			tempPlayerPosition.y = Mathf.Clamp(Finger.GetPosition(importantFinger).y, playerPointerLimitBottom, playerPointerLimitTop);
			playerPointer.transform.position = tempPlayerPosition;
			if(!clicked) clicked = true;
		}else if(!Finger.GetExists(importantFinger)){
			clicked = false;
			importantFinger = -1;
		}
		
		//makes the black bar smoothly change between where the black position is and where it is suppose to be all ease-out 
		Vector3 tempGoalPosition = goalPointer.transform.position;
		tempGoalPosition.y = Mathf.MoveTowards(goalPointer.transform.position.y
		                                                     , Mathf.Lerp(goalPointerLimitBottom, goalPointerLimitTop, levelGoal)
		                                                     , Time.deltaTime * 5);
		goalPointer.transform.position = tempGoalPosition;
		
		//local varaibles for calculating a grade for a player
		float diff = 0;
		float goalPosition = 0;
		float playerPosition = 0;
		float resultingSprite = 0;
		
		//finds the position in percentage of the red bar and the blue bar within their own enviroments
		goalPosition = (goalPointer.transform.position.y - goalPointerLimitBottom)/(goalPointerLimitTop - goalPointerLimitBottom);
		playerPosition = (playerPointer.transform.position.y - playerPointerLimitBottom)/(playerPointerLimitTop - playerPointerLimitBottom);
		
		//gets a value to use as an index on the success meter
		diff = (goalPosition - playerPosition)*5;
		resultingSprite = Mathf.Round(2.5f + diff);

		//sets the success sign to the sprite based on the percent the player was off by
		successMeter.sprite = successSprites[(int)Mathf.Clamp(resultingSprite, 0, successSprites.Length-1)];
		
		//resets the timer until the player begins to lose health. If the player was off by more than 1.2f, start reducing the time, else reset the timer
		if(Mathf.Abs(diff) > 1.2f){
			damageTime -= Time.deltaTime;
		}else{
			damageTime = resetTime;
		}
		
		//once the damageTime timer hits zero, start reducing the life meter
		if(damageTime < 0){
			health = Mathf.MoveTowards(health, 0, Time.deltaTime * 0.6f);
		}
		
		//sets the life meter's icon to its proper sprite
		lifeBar.sprite = lifeSprites[(int)Mathf.Round(Mathf.Lerp(0, lifeSprites.Length - 1, health))];
		
		//if the health is reduced by enough, begin the 'loss' sequence
		if(health <= 0){
			if(!finished) StartCoroutine(BadEnd()); //turns the character sideways
			StartCoroutine(Finish(false, 1)); //sets the game to lose & finish after one second
		}
	}
	
	//Bad End... turns the character sideways and begins to move him upward
	public virtual IEnumerator BadEnd(){
		while(true){
			Vector3 tempPosition = character.transform.position;
			tempPosition.y += Time.deltaTime * 4;
			character.transform.position = tempPosition;
			character.transform.rotation = Quaternion.Lerp(character.transform.rotation, Quaternion.Euler(0, 0, 170), Time.deltaTime * 1);
			yield return null;
		}
	}

	//begins to change the lower white bar every time the waitTime has passed
	public virtual IEnumerator Play(){
		while(true){
			yield return new WaitForSeconds(waitTime);
			levelGoal = Random.value;
			yield return null;
		}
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
