using UnityEngine;
using System.Collections;

[System.Serializable]
public class RocketLaunch : MonoBehaviour
{
private int speed;
private int difficulty; //From 1-3, determines number of rockets.
private bool finished;
private float length;
private float timer;
private object darknessObject;

//Public Variables
	//GameObjects
public GameObject failBack; //The JUST IN TIME failback.
public bool failBackMove;
public Color darknessAmount;
public GameObject slider1;
public GameObject slider2;
	
public GameObject[] rockets;
public ParticleSystem[] particles;
public int[] rocketOrder; //RocketOrder will describe which rocket will launch after each other, depending on difficulty.
	
	//Explosions
[HideInInspector]
public float explodeHeightMinimum;
[HideInInspector]
public float explodeHeightMaximum;
[HideInInspector]
public float launchHeight; //Which rocket heights launch the next.
[HideInInspector]
public float leftLimit;
[HideInInspector]
public float centerLimit;
[HideInInspector]
public float rightLimit;
[HideInInspector]
public bool[] exploded; //Whether or not each rocket has exploded.

//Finger and Player Interactions
public int importantFinger; //The first finger found on the screen that is assigned to the game.
public bool[] doneness;

//Slider Controls
[HideInInspector]
public int whichSlider; //Which slider the player is controlling. -1 is left and 1 is right.

	//Audio
public AudioClip launchSound;
public AudioClip explodeSound;
	
	////Methods

	//Functions

public virtual void  Start (){
	failBackMove = false;
	var failHeight = 12;
	var failPos = failBack.transform.position;
	failPos.y = failHeight;
	// Parks the fail graphic off screen at y = 12. After a failure it slides down to y = 0 at 10
	// units per second.
	failBack.transform.position = failPos; //BackUI is offscreen
	
	//How much speed and difficulty matter into game length.
	whichSlider = 0;
	rocketOrder = new int[3];
	rocketOrder[0] = Random.Range(0, 3);
	
	// The first rocket is always one of the outer ones (0 or 2), never the middle one.
	if(Random.value < 0.5f)
	{
		rocketOrder[0] = 2; //Launch 3 first.
		if(Random.value < 0.5f){
			rocketOrder[1] = 0;
			rocketOrder[2] = 1;
		}
		else{
			rocketOrder[1] = 1;
			rocketOrder[2] = 0;
		}
	}
	else
	{
		rocketOrder[0] = 0; //Launch 1 first.
		if(Random.value < 0.5f){
			rocketOrder[1] = 1;
			rocketOrder[2] = 2;
		}
		else{
			rocketOrder[1] = 2;
			rocketOrder[2] = 1;
		}
	}

	exploded = new bool[3];
	exploded = new bool[3];
	importantFinger = -1;
	
	explodeHeightMinimum = 0.2f;
	explodeHeightMaximum = 6;
	launchHeight = 1.25f;
	leftLimit = slider1.gameObject.transform.position.x;
	centerLimit = 0;
	rightLimit = slider2.gameObject.transform.position.x;
	
	if(Application.loadedLevelName == "MicroTester")
	{	
		speed = (int)MicroTester.timeMultiplier;
		difficulty = MicroTester.difficulty;
	}
	else
	{
		speed = (int)GameManager.speed;
		difficulty = GameManager.difficulty;
	}
		
	// Integer division applies before the multiply: speed 1, difficulty 3 gives 3 + 5*3 = 18
	// seconds; speed 2 gives 5/2 = 2, so 3 + 2*3 = 9; any speed above 5 leaves a flat 3. Speed
	// must be at least 1 after the int cast.
	length = 3 + (5/speed * difficulty);
	timer = length;
	
	// The on-screen timer is given the same length as the round.
	UITimer.currentTarget = length;
	UITimer.counter = 0;
	
	// One entry per rocket in play.
	doneness = new bool[difficulty];
	
	StartCoroutine(ColorChange());
	StartCoroutine(Play());
}

public virtual void  Update (){	


	if(failBackMove){
		var failY = Mathf.MoveTowards(failBack.transform.position.y, 0, Time.deltaTime * 10);
		var failPos = failBack.transform.position;
		failPos.y = failY;
		failBack.transform.position = failPos;
	}

//Relative Player Movement********

	//If there is no important finger, set one.
	if(importantFinger == -1){
		// Takes the lowest-numbered finger that exists and is in the game.
		for(var q = 0; q < Finger.identity.Length; q++)
		{
			if(Finger.GetExists(q) && Finger.GetInGame(q)){importantFinger = q; break;} 
		//Done! importantFinger has been found. :)
		}
	
		// With no finger, a slider within 2 units of its outer limit or of center drifts back to
		// it at 4 units per second.
		if(Mathf.Abs(slider1.transform.position.x - leftLimit) < 2)
		{
			var xPos = Mathf.MoveTowards(slider1.transform.position.x, leftLimit, Time.deltaTime * 4);
			var pos = slider1.transform.position;
			pos.x = xPos;
			slider1.transform.position = pos;
		}
		
		else if(Mathf.Abs(slider1.transform.position.x - centerLimit) < 2)
		{
			var xPos2 = Mathf.MoveTowards(slider1.transform.position.x, centerLimit, Time.deltaTime * 4);
			var pos2 = slider1.transform.position;
			pos2.x = xPos2;
			slider1.transform.position = pos2;
		}
		
		if(Mathf.Abs(slider2.transform.position.x - rightLimit) < 2)
		{
			var xPos3 = Mathf.MoveTowards(slider2.transform.position.x, rightLimit, Time.deltaTime * 4);
			var pos3 = slider2.transform.position;
			pos3.x = xPos3;
			slider2.transform.position = pos3;
		}
		
		else if(Mathf.Abs(slider2.transform.position.x - centerLimit) < 2)
		{
			var xPos4 = Mathf.MoveTowards(slider2.transform.position.x, centerLimit, Time.deltaTime * 4);
			var pos4 = slider2.transform.position;
			pos4.x = xPos4;
			slider2.transform.position = pos4;
		}
	}
	
	//If there IS an important finger and the game is unfinished.
	if(Finger.GetExists(importantFinger) && finished == false && Master.paused == false){
	//Check if the player is ready for one of the sliders to turn on.
		if(Mathf.Abs(Finger.GetPosition(importantFinger).x - slider1.transform.position.x) < Mathf.Abs(Finger.GetPosition(importantFinger).x - slider2.transform.position.x) && whichSlider == 0){whichSlider = -1;}
		else if(whichSlider == 0){whichSlider = 1;}
		
		if(whichSlider == -1){ //If the player is reaching towards the left slider.
			if(Mathf.Abs(Finger.GetPosition(importantFinger).x - slider1.transform.position.x) < 9){ //If the slider is within the reach of the player.
						if(Finger.GetPosition(importantFinger).y > 0){ //If the slider is onscreen...
							// The slider follows the finger only while it is inside its own rack
							// and at least 4.5 units from the other slider, which keeps the two
							// sliders apart. Outside that it eases toward the rack edge at 5 units
							// per second.
							if(Finger.GetPosition(importantFinger).x > leftLimit && Finger.GetPosition(importantFinger).x < centerLimit + 0.2f && Mathf.Abs(slider2.transform.position.x - Finger.GetPosition(importantFinger).x) > 4.5f){ //If the position is within the racks...
								var xPos5 = Finger.GetPosition(importantFinger).x; //...move to the position of the finger!
								var pos5 = slider1.transform.position;
								pos5.x = xPos5;
								slider1.transform.position = pos5;
							}
							else{ //Move towards the position of the finger BUT not past the limits.
								if(Finger.GetPosition(importantFinger).x <= leftLimit){
									var pos6 = slider1.transform.position;
									var xPos6 = Mathf.MoveTowards(slider1.transform.position.x, leftLimit, Time.deltaTime * 5);
									pos6.x = xPos6;
									slider1.transform.position = pos6;
								}
								else if(Finger.GetPosition(importantFinger).x >= centerLimit + 0.2f){
									var pos7 = slider1.transform.position;
									// It stops 0.5 past center, a little further than the 0.2
									// allowed when following the finger directly.
									var xPos7 = Mathf.MoveTowards(slider1.transform.position.x, centerLimit + 0.5f, Time.deltaTime * 5);
									pos7.x = xPos7;
									slider1.transform.position = pos7;
								}							
							}
						}
			}
		}
		if(whichSlider == 1){ //If the player is reaching towards the right slider.
			if(Mathf.Abs(Finger.GetPosition(importantFinger).x - slider2.transform.position.x) < 9){ //If the slider is within the reach of the player.
				if(Finger.GetPosition(importantFinger).y > 0){ //If the slider ISN'T offscreen...
					if(Finger.GetPosition(importantFinger).x > centerLimit - 0.2f
					&& Finger.GetPosition(importantFinger).x < rightLimit
					&& Mathf.Abs(slider1.transform.position.x - Finger.GetPosition(importantFinger).x) > 4.5f
					){ //If the position is within the racks...
						var xPos8 = Finger.GetPosition(importantFinger).x; //...move to the position of the finger!
						var pos8 = slider2.transform.position;
						pos8.x = xPos8;
						slider2.transform.position = pos8;
					}
					else{ //Move towards the position of the finger BUT not past the limits.
					if(Finger.GetPosition(importantFinger).x >= rightLimit){
									var pos9 = slider2.transform.position;
									var xPos9 = Mathf.MoveTowards(slider2.transform.position.x, rightLimit, Time.deltaTime * 5);
									pos9.x =  xPos9;
									slider2.transform.position = pos9;
								}
								else if(Finger.GetPosition(importantFinger).x <= centerLimit - 0.2f){
									var pos10 = slider2.transform.position;
									var xPos10 = Mathf.MoveTowards(slider2.transform.position.x, centerLimit - 0.5f, Time.deltaTime * 5);
									pos10.x = xPos10;
									slider2.transform.position = pos10;
								}
					}
				}
			}
		}
	}
	else if(!Finger.GetExists(importantFinger)) //If the important finger is lost
	{ //Reset positions:
		whichSlider = 0;
		importantFinger = -1;
	}
	
	timer -= Time.deltaTime;
	
	// Running out the clock without an explosion counts as a success.
	if(timer < 0 && finished == false){
		finished = true;
		Finish(true);
	}


	// A rocket inside the height band (0.2 to 6) and within 2 units horizontally of either slider
	// explodes and ends the round as a failure. The finished check makes sure only the first hit
	// reports.
	for(var i = 0; i < 3; i++) //Checking whether or not players have left rockets. The game must wait until each one launches to know whether or not to end the game.
	{	
		if(rockets[i].transform.position.y > explodeHeightMinimum && rockets[i].transform.position.y < explodeHeightMaximum && Mathf.Abs(rockets[i].transform.position.x - slider1.transform.position.x) < 2 && finished == false){
			AudioManager.PlaySound(explodeSound, 0.3f);
			exploded[i] = true;
			finished = true;
			failBackMove = true;
			Finish(false);
		}
		
		if(rockets[i].transform.position.y > explodeHeightMinimum && rockets[i].transform.position.y < explodeHeightMaximum && Mathf.Abs(rockets[i].transform.position.x - slider2.transform.position.x) < 2 && finished == false)
		{
			exploded[i] = true;
			finished = true;
			failBackMove = true;
			Finish(false); //Explode! :O
		}
	}
}

public virtual IEnumerator  Play (){
	float emissionAmount = 100;
	
	yield return new WaitForSeconds(1); //Be ready.
	
	if(difficulty == 1)
	{
		StartCoroutine(Launch(rockets[rocketOrder[0]], rocketOrder[0]));
		particles[rocketOrder[0]].emissionRate = emissionAmount;
		
		// The round only succeeds once the last rocket clears the top of the explosion band
		// untouched.
		while(rockets[rocketOrder[0]].transform.position.y < explodeHeightMaximum){
			yield return null;
		} //Then do nothing!
		
		if(finished == false){ //Stop the game.
			finished = true; 
			Finish(true);
		}

		yield return null;
	}
	
	else if(difficulty == 2){
		StartCoroutine(Launch(rockets[rocketOrder[0]], rocketOrder[0]));
		particles[rocketOrder[0]].emissionRate = emissionAmount;
	
		// Each later rocket launches as soon as the one before passes launchHeight, so rockets
		// overlap in flight.
		while(rockets[rocketOrder[0]].transform.position.y < launchHeight){
			yield return null;
		} //Second rocket
	
		StartCoroutine(Launch(rockets[rocketOrder[1]], rocketOrder[1]));
		particles[rocketOrder[1]].emissionRate = emissionAmount;
	
		while(rockets[rocketOrder[1]].transform.position.y < explodeHeightMaximum){
			yield return null;
		} //Then do nothing!
	
		if(finished == false){ //Stop the game.
			finished = true; 
			Finish(true);
		}
	
		yield return null;
	}
	
	else{ 
		StartCoroutine(Launch(rockets[rocketOrder[0]], rocketOrder[0]));
		particles[rocketOrder[0]].emissionRate = emissionAmount;
	
		while(rockets[rocketOrder[0]].transform.position.y < launchHeight){ //Second rocket
			yield return null;
		} 
	
		StartCoroutine(Launch(rockets[rocketOrder[1]], rocketOrder[1]));
		particles[rocketOrder[1]].emissionRate = emissionAmount;
	
		while(rockets[rocketOrder[1]].transform.position.y < launchHeight){ //Third rocket
			yield return null;
		} 
	
		StartCoroutine(Launch(rockets[rocketOrder[2]], rocketOrder[2]));
		particles[rocketOrder[2]].emissionRate = emissionAmount;
	
		while(rockets[rocketOrder[2]].transform.position.y < explodeHeightMaximum){ //Then do nothing!
			yield return null;
		} 
	
		if(finished == false){ //Stop the game.
			finished = true; 
			Finish(true);
		}
	
		yield return null;
		yield return null;
	}
	
	yield return null;
}
	
public virtual IEnumerator  Launch ( GameObject rocket ,   int rocketNumber ){
	var rocketSpeed = 0.2f;
	
	var origin = rocket.transform.position.x;
	
	AudioManager.PlaySound(launchSound);
	// The climb speed grows by deltaTime * (1 + 1.5 * speed) each frame, so at speed 2 it gains 4
	// units per second every second. The sideways shake also grows with that speed.
	while(rocket.transform.position.y < 30)
	{
		if(exploded[rocketNumber] == false){ //rocketNumber is number from 0-2 denoting which rocket to launch.
			var shakePos = rocket.transform.position;
			shakePos.x = origin + (Random.Range(-0.01f, 0.01f) * rocketSpeed); //Shake the rocket a little bit as it gains momentum.
			rocket.transform.position = shakePos;
			rocketSpeed += Time.deltaTime * (1 + (speed*1.5f));
			var risePos = rocket.transform.position;
			risePos.y = rocket.transform.position.y + (Time.deltaTime * rocketSpeed);
			rocket.transform.position = risePos;
		}
	
		else{ //If it has exploded...
			var shakePos2 = rocket.transform.position;
			shakePos2.x = origin + (Random.Range(-0.03f, 0.03f) * rocketSpeed); //Shake the rocket a little bit as it gains momentum.
			rocket.transform.position = shakePos2;
			rocketSpeed += Time.deltaTime * (1.9f + (speed*0.9f));
			particles[rocketNumber].startColor = new Color(0, 0, 0);
			particles[rocketNumber].emissionRate = 200;
	
		}
	yield return null;
		}
	yield return null;
}

/// <summary>
/// Callers set finished before calling, so each round reports its result once.
/// </summary>
public virtual void  Finish ( bool completionStatus ){
	if(Application.loadedLevelName == "MicroTester"){GameObject.FindGameObjectWithTag("GameController").GetComponent<MicroTester>().GameComplete(completionStatus);}
	else{GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>().GameComplete(completionStatus);}
		//Change background to white.
	GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(1,1,1,1), SendMessageOptions.DontRequireReceiver);
	finished = true;
}

public virtual IEnumerator  ColorChange (){
	// Waits the first half second of the round before darkening the background. Finish turns it
	// white again.
	while(timer > length - 0.5f) //At the beginning of the game,
	{
	yield return null;
	}
	
			//Change background to black.
	GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", darknessAmount, SendMessageOptions.DontRequireReceiver);
	yield return null;
}
}
