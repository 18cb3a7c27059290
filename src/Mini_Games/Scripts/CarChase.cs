/*
 * Runs a three-lane dodging mini-game. Start spawns a column of enemy cars and trucks at
 * increasing heights, sizes the round timer from the last car's height, and starts the optional
 * background-color coroutine. Each frame, Update takes a lane from the first in-game finger or
 * from keys 1 to 3, steers and tilts the player toward that lane, scrolls the roads and every
 * enemy downward, and starts Die when an enemy overlaps the player. Finish is reached either when
 * the timer runs out (a win) or from Die (a loss). It sets the shared finished flag before
 * anything else, so later Die and Finish calls do nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class CarChase : MonoBehaviour {
	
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
	
	[HideInInspector]
	public bool clicked;
	

	//Main Variables
	public GameObject enemyCarPrefab;
	public GameObject enemyTruckPrefab;

	public GameObject explosionPrefab;
	
	public GameObject[] roads;
	
	[HideInInspector]
	public GameObject[] enemyCars;
	[HideInInspector]
	public GameObject[] enemyTrucks;
	public GameObject player;
	
	[HideInInspector]
	public int currentPlayerLane;
	
	[HideInInspector]
	public float carHitDistance;
	[HideInInspector]
	public float truckHitDistance;
	
	/// <summary>
	/// Lane centers sit 4.5 units apart, so an enemy centered in a neighbouring lane falls outside
	/// both the car and the truck x hit windows (2.6 and 2.25).
	/// </summary>
	[HideInInspector]
	public float lane0Location;//-4.5
	[HideInInspector]
	public float lane1Location;//0
	[HideInInspector]
	public float lane2Location;//4.5
	
	[HideInInspector]
	public float carSpeed;
	[HideInInspector]
	public int numberOfVehicles;
	
	[HideInInspector]
	public float distanceBetweenCars;
	

	public AudioClip explodeSound;

	public virtual void  Start (){
		importantFinger = -1;
		clicked = false;


		lane0Location = -4.5f;
		lane1Location = 0;
		lane2Location = 4.5f;
		
		distanceBetweenCars = 20;
		
		currentPlayerLane = 1;
		carHitDistance = 4f;
		truckHitDistance = 5f;

		speed = 1;
		
		float startingYPosition = 20;

		// Each difficulty level adds three vehicles: difficulty 0 gives 12 vehicles (7 cars and 5
		// trucks), and difficulty 2 gives 18 (13 cars and 5 trucks).
		numberOfVehicles = 12 + difficulty*3;


		int trucksLeft = 0;
		
		enemyCars = new GameObject[numberOfVehicles];

		enemyTrucks = new GameObject[0];
		
		// These final sizes reserve exactly five truck slots. Each pass of the loop below fills
		// one slot in one of the two arrays, so after numberOfVehicles passes both arrays are
		// full.
		enemyCars = new GameObject[numberOfVehicles - 5];

		enemyTrucks = new GameObject[5];

		trucksLeft = 5;
		
		int trucksSpawned = 0;
		int carsSpawned = 0;
		
		for (int i = 0; i < numberOfVehicles; i++){
			//spawn truck or car
			int lane = Random.Range(0, 3);
			
			// A roll under 0.3 picks a truck while trucks remain. Once every car slot is used, the
			// roll is forced under 0.3, and from then on the trucks left always equal the passes
			// remaining, so neither array is indexed past its end.
			float type = Random.value;
			
			//overshooted?
			if(carsSpawned >= enemyCars.Length)
				type = 0.01f;
			
			if(type < 0.3f && trucksLeft > 0){
				trucksLeft--;
				
				// Vehicle i starts 20 * i units above y 20, at z 4, so vehicles stay 20 units
				// apart vertically whatever their type.
				enemyTrucks[trucksSpawned] = (GameObject)Instantiate(enemyTruckPrefab, new Vector3(0, (startingYPosition + (distanceBetweenCars*i)), 4), Quaternion.identity);

				enemyTrucks[trucksSpawned].transform.parent = transform;

				enemyTrucks[trucksSpawned].transform.localScale = new Vector3(1f, 1f, 1f);
			
				//truck moves in lane
				if(lane == 0){
					Vector3 newTruckLocation = enemyTrucks[trucksSpawned].transform.position;

					newTruckLocation.x = lane0Location;

					enemyTrucks[trucksSpawned].transform.position = newTruckLocation;
				}
				//middle truck goes to the left or right lane at random
				if(lane == 1){
					if(Random.value < 0.5f){
						Vector3 newTruckLocation = enemyTrucks[trucksSpawned].transform.position;
					
						newTruckLocation.x = lane0Location;
					
						enemyTrucks[trucksSpawned].transform.position = newTruckLocation;
					}else{
						Vector3 newTruckLocation = enemyTrucks[trucksSpawned].transform.position;
					
						newTruckLocation.x = lane2Location;
					
						enemyTrucks[trucksSpawned].transform.position = newTruckLocation;
					}
				}
				if(lane == 2){
					Vector3 newTruckLocation = enemyTrucks[trucksSpawned].transform.position;

					newTruckLocation.x = lane2Location;

					enemyTrucks[trucksSpawned].transform.position = newTruckLocation;
				}
				
				// Trucks only ever occupy the outer lanes, at x -4.5 or 4.5; a middle-lane roll is
				// pushed to one side or the other with equal odds.
				trucksSpawned++;
			}
			else{
				// Cars are placed the same way, plus whatever carSpeed holds at this point. A
				// middle-lane car keeps the x of 0 it is spawned with, so lane 1 needs no branch.
				enemyCars[carsSpawned] = (GameObject)Instantiate(enemyCarPrefab, new Vector3(0, carSpeed + startingYPosition + (distanceBetweenCars*i), 4), Quaternion.identity);
				
				enemyCars[carsSpawned].transform.parent = transform;
				
				enemyCars[carsSpawned].transform.localScale = new Vector3(1f, 1f, 1f);
				
				
				//car moves in lane
				if(lane == 0){
					Vector3 newCarLocation = enemyCars[carsSpawned].transform.position;

					newCarLocation.x = lane0Location;

					enemyCars[carsSpawned].transform.position = newCarLocation;
				}
				if(lane == 2){
					Vector3 newCarLocation = enemyCars[carsSpawned].transform.position;

					newCarLocation.x = lane2Location;

					enemyCars[carsSpawned].transform.position = newCarLocation;
				}
				
				carsSpawned++;
			}
		}

		carSpeed = 20 + speed*5;

		// The round lasts as many seconds as the last element of enemyCars needs to fall its y
		// plus 10 units at the enemy rate of 0.6 * carSpeed. Example: a car at y 240 with carSpeed
		// 25 gives (240 + 10) / 15, about 16.7 seconds.
		length = (enemyCars[enemyCars.Length - 1].transform.position.y + 10)/(carSpeed*0.6f);

		timer = length;

		// The shared UI timer is pointed at this round's length and restarted from zero.
		UITimer.currentTarget = length;
		UITimer.counter = 0;

		if(colorChange)
			StartCoroutine("ColorChange");

		Play();
	}
	
	public virtual void  Update (){
		carSpeed = 20 + speed*5;

		speed = (int)(speed + Time.deltaTime*0.1f);

		timer -= Time.deltaTime;
		
		// Surviving until the timer runs out is reported as a win, with no delay.
		if(timer < 0 && !finished)
			StartCoroutine(Finish(true, 0));
		
		
		// While no finger is tracked, the lowest-index finger that exists and is in game takes
		// control.
		if(importantFinger == -1){
			for(int i = 0; i < Finger.identity.Length; i++){
				if(Finger.GetExists(i) && Finger.GetInGame(i)){
					importantFinger = i;
					break;
				}
			}
		}
		
		if(Finger.GetExists(importantFinger) && !Master.paused){
			
			//right here: start input check
			if(!clicked){
				// The screen splits at x = ±2.3: left of -2.3 picks lane 0, right of 2.3 picks
				// lane 2, and anything in between picks the middle lane. This is re-read every
				// frame, so the car follows a sliding finger.
				if(Finger.GetPosition(importantFinger).x < -2.3f)
					currentPlayerLane = 0;
				else if(Finger.GetPosition(importantFinger).x > 2.3f)
					currentPlayerLane = 2;
				else
					currentPlayerLane = 1;
			}
		}
		else if(!Finger.GetExists(importantFinger)){
			// Dropping the lost finger lets the next frame pick up any in-game finger.
			clicked = false;
			
			importantFinger = -1;
		}
		
		float rotationAmount = 10;
		
		// Starting from the current x means a lane value outside 0 to 2 leaves the car where it
		// is.
		float xWanted = player.transform.position.x;
		
		if(currentPlayerLane == 0)
			xWanted = lane0Location;
		else if(currentPlayerLane == 1)
			xWanted = lane1Location;
		else if(currentPlayerLane == 2)
			xWanted = lane2Location;
		
		// A 0.3-unit dead zone decides the tilt. The car leans toward +20 degrees on z while
		// moving left and -20 while moving right, and eases back upright near its target.
		if(xWanted < player.transform.position.x - 0.3f)
			player.transform.rotation = Quaternion.Lerp(player.transform.rotation, Quaternion.Euler(0,0,rotationAmount*2), Time.deltaTime*11);
		else if(xWanted > player.transform.position.x + 0.3f)
			player.transform.rotation = Quaternion.Lerp(player.transform.rotation, Quaternion.Euler(0,0,-rotationAmount*2), Time.deltaTime*11);
		else
			player.transform.rotation = Quaternion.Lerp(player.transform.rotation, Quaternion.Euler(0,0,0), Time.deltaTime*11);
		
		// The car slides at 30 units per second, so changing one lane (4.5 units) takes 0.15
		// seconds.
		float newX = Mathf.MoveTowards(player.transform.position.x, xWanted, Time.deltaTime*30);
		
		Vector3 newPlayerPosition = player.transform.position;
		
		newPlayerPosition.x = newX;
		
		player.transform.position = newPlayerPosition;
		
		//key controls
		if(Input.GetKeyDown("1"))
			currentPlayerLane = 0;
		// Key presses are read after this frame's move, so they take effect from the next frame.
		// While a finger is tracked and the game is not paused, the finger's position overrides
		// them.
		if(Input.GetKeyDown("2"))
			currentPlayerLane = 1;
		if(Input.GetKeyDown("3"))
			currentPlayerLane = 2;
		
		
		//MOVE STUFF
		for(int i = 0; i < roads.Length; i++){
			// Roads scroll at the full carSpeed, while enemies move at 0.6 of it.
			float newY = roads[i].transform.position.y - Time.deltaTime*carSpeed;
			
			Vector3 newRoadPosition = roads[i].transform.position;
			
			newRoadPosition.y = newY;
			
			roads[i].transform.position = newRoadPosition;
			
			// A road piece that passes below -35.7 jumps up 71.4248 units, so the pieces keep
			// cycling.
			if(roads[i].transform.position.y < -35.7f){
				Vector3 roadPosition = roads[i].transform.position;
				
				roadPosition.y = roads[i].transform.position.y + 71.4248f;
				
				roads[i].transform.position = roadPosition;
			}
		}
		
		// The truck hit test runs after the move and uses an x window of 5 * 0.45 = 2.25 and a y
		// window of 5.
		for(int i = 0; i < enemyTrucks.Length; i++){
			if(enemyTrucks[i].transform.position.y > 11.5f){
				float newY = enemyTrucks[i].transform.position.y - Time.deltaTime*carSpeed*0.6f;
				
				Vector3 newTruckPosition = enemyTrucks[i].transform.position;
				
				newTruckPosition.y = newY;
				
				enemyTrucks[i].transform.position = newTruckPosition;
			}
			else{
				float newY = enemyTrucks[i].transform.position.y - Time.deltaTime*carSpeed*0.6f;
				
				Vector3 newTruckPosition = enemyTrucks[i].transform.position;
				
				newTruckPosition.y = newY;
				
				enemyTrucks[i].transform.position = newTruckPosition;
			}
			
			//TruckCollision
			if(Mathf.Abs(enemyTrucks[i].transform.position.x - player.transform.position.x) < truckHitDistance*0.45f)
				if(Mathf.Abs(enemyTrucks[i].transform.position.y - player.transform.position.y) < truckHitDistance)
					StartCoroutine("Die");
		}
		
		// Cars use a wider x window (4 * 0.65 = 2.6) but a shorter y window of 4. An overlap on
		// each frame starts another Die, which does nothing once finished is set.
		for (int i = 0; i < enemyCars.Length; i++){
			float newY = enemyCars[i].transform.position.y - Time.deltaTime*carSpeed*0.6f;
			
			Vector3 newCarPosition = enemyCars[i].transform.position;
			
			newCarPosition.y = newY;
			
			enemyCars[i].transform.position = newCarPosition;
			
			//CarCollision
			if(Mathf.Abs(enemyCars[i].transform.position.x - player.transform.position.x) < carHitDistance*0.65f)
				if(Mathf.Abs(enemyCars[i].transform.position.y - player.transform.position.y) < carHitDistance){
					StartCoroutine("Die");
				}
		}
	}
	
	public virtual void  Play (){
		
	}
	
	public virtual IEnumerator Die (){
		if(!finished){
			AudioManager.PlaySound(explodeSound, 0.3f);

			// StartCoroutine runs Finish up to its first yield right away, so finished is already
			// true when this call returns.
			StartCoroutine(Finish(false, 1));
			
			GameObject newExplosion;
			
			// The explosion spawns just in front of the player, is then parented, scaled to 1.5
			// and set to local z -0.38.
			newExplosion = (GameObject)Instantiate(explosionPrefab, player.transform.position - new Vector3(0,0,0.1f), Quaternion.identity);

			newExplosion.transform.parent = transform;

			newExplosion.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			
			Vector3 deadPosition = newExplosion.transform.localPosition;
			
			deadPosition.z = -0.38f;
			
			newExplosion.transform.localPosition = deadPosition;
			
			((delet)newExplosion.GetComponent(typeof(delet))).waitTime = 0.07f;
			
			// The wreck falls 30 units per second and spins 20 * 40 = 800 degrees per second
			// around z, every frame, in a loop with no exit.
			while(true){
				float newY = player.transform.position.y - Time.deltaTime*30;
				
				Vector3 newPlayerPosition = player.transform.position;
				
				newPlayerPosition.y = newY;
				
				player.transform.position = newPlayerPosition;
				
				player.transform.Rotate(new Vector3(0,0,20) * Time.deltaTime * 40);
				
				yield return null;
			}
			
		}
		
	}

	/// <summary>
	/// Setting finished before the wait means a win and a loss can never both be reported. The
	/// result is broadcast waitTime seconds later: 0 on timeout, 1 after a crash.
	/// </summary>
	public virtual IEnumerator Finish (bool completionStatus ,   float waitTime  ){
		if(!finished){
			finished = true;
			
			yield return new WaitForSeconds(waitTime);

			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
				
			// Transparent black is sent to undo the background color that ColorChange set.
			if(colorChange)
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Waits until half a second of the round has passed, then sends colorForChange to the
	/// WorldUI-tagged object once.
	/// </summary>
	public virtual IEnumerator ColorChange (){
		while(timer > length-0.5f){
			yield return null;
		}
		
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		
		yield return null;
	}
	
}
