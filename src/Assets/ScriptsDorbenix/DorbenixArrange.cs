using UnityEngine;
using System.Collections;

/// <summary>
/// The main selection process for 'Dorbenix' variant games.
/// 
/// Puts preset locations/colors into holders and puts the rest into preset locations and colors that do not match the holders.
/// </summary>
[System.Serializable]
public class DorbenixArrange : MonoBehaviour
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

	//variables that specifically belong to the DorbenixArrange algorithm
	public SpriteRenderer[] seats;
	[HideInInspector]
	public Vector3[] locations;
	[HideInInspector]
	public Vector3[] badLocations;
	[HideInInspector]
	public bool[] locationUsed;
	[HideInInspector]
	public bool[] done;
	public SpriteRenderer[] loose;
	[HideInInspector]
	public Vector3[] unsetLocations;
	[HideInInspector]
	public int attached;
	public Color[] colors;
	public SpriteRenderer front; //the patern used at the beginning of the game for the 'seats' object

	//The main start method that rules the scene
	public void Start(){
		importantFinger = -1;
		clicked = false;

		locations = new Vector3[seats.Length];
		done = new bool[seats.Length];

		badLocations = new Vector3[seats.Length];
		locationUsed = new bool[seats.Length];

		bool[] selectedLocations = new bool[seats.Length];
		attached = -1;

		Color frontColor = front.color;
		// front starts hidden and is shown only at the end of GoodEnd.
		frontColor.a = 0;
		front.color = frontColor;

		//accounts for different ways a game is started
		if(Application.loadedLevelName == "MicroTester"){
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}else{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		//sets the time depending on how fast the game is
		length = 12 - speed;

		//resets needed variables
		timer = length; 
		UITimer.currentTarget = length;
		UITimer.counter = 0;

		int tempRan; //a temporary number to hold onto to avoid re-using methods and to avoid re-creating the random seed a bunch of times
		// This must not exceed seats.Length, or the selection loop below never ends. Difficulty 1
		// with five seats marks four seats bad.
		int badStartingPoints = 3 + difficulty; //how many seats should be a 'bad' color

		//Sets most of the stuff to the initial state
		for(int i = 0; i < seats.Length; i++){
			selectedLocations[i] = false;
			// Bad positions are the discs' starting scene positions, so loose needs at least as
			// many entries as seats.
			badLocations[i] = loose[i].transform.position;
			locationUsed[i] = false;
		}
		
		//tells which seats need to be bad denoted with a true boolean and which are goot denoted with a false boolean
		for(int i = 0; i < badStartingPoints; i++){
			// Redraws until an unpicked seat comes up, so exactly badStartingPoints distinct seats
			// are marked.
			tempRan = Random.Range(0, seats.Length);
			while(selectedLocations[tempRan]){
				tempRan = Random.Range(0, seats.Length);
			}
			selectedLocations[tempRan] = true;
		}
		
		//Setting the main colors, styles, and locations
		for(int i = 0; i < seats.Length; i++){
			locations[i] = seats[i].transform.position;
			// Each seat and its disc share one color, which is how the player matches them. Colors
			// may repeat across seats.
			Color tempColor = colors[Random.Range(0, colors.Length)]; //randomly selects a holder-type color

			//changes both the loose and the seat colors
			seats[i].color = tempColor;
			loose[i].color = tempColor;

			//Replicates the front color pattern for the beginning of the game. one is an alpha decription and the other is for clearance.
			Color disc = loose[i].color;
			// The disc is fully opaque and the seat is at 0.75 alpha, so the empty holder reads
			// fainter.
			disc.a = 1;
			loose[i].color = disc;
			
			Color discCing = seats[i].color;
			discCing.a = 0.75f;
			seats[i].color = discCing;

			//setting the object to the proper 'bad' seat or the proper 'good' seat

			//if the pressed seat was bad...
			if(selectedLocations[i]){
				
				//selects a bad seat and makes sure that seat is not used yet
				tempRan = Random.Range(0, badLocations.Length);
				// Each bad disc takes a distinct starting position. There are as many positions as
				// seats, so a free one is always found.
				while(locationUsed[tempRan]){
					tempRan = Random.Range(0, badLocations.Length);
				}
				
				//tags that seat as used
				locationUsed[tempRan] = true; 

				//and sets the pressed seat to that proper bad seat
				loose[i].transform.position = badLocations[tempRan];
				done[i] = false;
				
			}else{ //if the pressed seat was good ...

				// Good discs start seated and done, so the nearest-disc search never picks them
				// up.
				done[i] = true; //tags it as done - not until makes sense
				loose[i].transform.position = locations[i]; //and sets the pressed seat to the desired good seat
			}
		}
		
		//initiates IEnumerators depending on options settings
		if(colorChange) StartCoroutine(ColorChange());
		Play();
	}

	public void Update(){
		timer -= Time.deltaTime; //decreases the timer
		
		if(timer < 0 && !finished) StartCoroutine(Finish(false, 0)); //if the game has not been finished when the timer hits zero, call the finish formula indicating a failure to the game
		
		//finds the most important finger if there is not currently one
		if(importantFinger == -1){
			// Takes the lowest-indexed finger that is present and in game, and stays -1 if there
			// is none.
			for(int i = 0; i < Finger.identity.Length; i++){
				if(Finger.GetExists(i) && Finger.GetInGame(i)){
					importantFinger = i;
					break;
				}
			}
		}
		
		//gets the position of the touch and then moves the red player holder to that location
		if(Finger.GetExists(importantFinger) && !Master.paused){
			if(attached == -1){ //this code runs ONLY if the player is not already attaching a disc to a hand
				// This only needs to exceed the 2-unit pickup radius used below.
				float currentLowestDistance = 1000; //starts the lowest distance counter
				int currentLowest = -1; //starts the disc most likely selected
				
				//cycles through the different disks, if the distance between the closest disc is closer than the last closest disc...remember it.
				for(int i = 0; i < loose.Length; i++){
					// Picks the nearest disc within 2 units that is not yet done. A done disc
					// can't be picked up again.
					if(Vector2.Distance(Finger.GetPosition(importantFinger), loose[i].transform.position) < currentLowestDistance && Vector2.Distance(Finger.GetPosition(importantFinger), loose[i].transform.position) < 2 && !done[i]){
						currentLowestDistance = Vector2.Distance(Finger.GetPosition(importantFinger), loose[i].transform.position);
						currentLowest = i;
					}
				}
				
				//if there is a closest disk, select that disk
				if(currentLowest != -1) attached = currentLowest;
				
			}else{ //if the user already has a disk selected, move that disk to his finger
				(loose[attached]).transform.position = Finger.GetPosition(importantFinger);
			}
			
			//makes sure that the game has actually began and the player has begun to play it
			if(!clicked) clicked = true;
			
		}else if(!Finger.GetExists(importantFinger)){
			
			bool allDone = true; //a boolean value to return if there are any more discs that aren't in the right spots
			for(int i = 0; i < loose.Length; i++){
				//if the player let go of a disk while close (1f) to the correct sticking location, move the disk a little closer automatically
				if(Vector2.Distance(loose[i].transform.position, locations[i]) < 1){
					loose[i].transform.position = locations[i];
					done[i] = true;
				}
				if(!done[i]) allDone = false; //if the disk is not in the right spot, makes sure to tag allDone as false
			}
			
			//if after checking for more left over disks, the game is complete, finish the game
			if(allDone) StartCoroutine(Finish(true, 1.50f));
			
			//resets certain important variables
			attached = -1;
			// The next touch picks the finger and disc from scratch.
			clicked = false;
			importantFinger = -1;
		}
	}

	public void Play(){
		return;
	}

	public virtual IEnumerator GoodEnd(){ //change the pattern from the 'non-filled' one to the filled one over 1/2 of a second
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < loose.Length; i++){ //sets the front back to its filled alpha and sets the seats and loose to be their normal ones defined at the beginning
			// A white tint shows the sprites' own colors.
			loose[i].color = Color.white;
			seats[i].color = Color.white;
		}
		yield return new WaitForSeconds(0.5f);

		//sets the front pattern to show that it is filled back up
		Color disp = front.color;
		disp.a = 1; 
		front.color = disp;
	}

	public virtual IEnumerator Finish(bool completionStatus, float waitTime){ //finish code. takes the active game and tells it to replicate completion status -- true = success & false = failure -- after a predetermined amount of time (wait time)
		if(!finished){ //checks to make sure this function is never called twice. If it were to run again, it would crash the game and move the game stopping process far beyond the initial allowed WaitForSeconds time.
			//Sets that the game is finished, thus preventing more important variables from changing (i.e. the length of the game soon to be un-needed
			if(completionStatus) StartCoroutine(GoodEnd());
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
