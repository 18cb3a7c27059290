/*
 * Runs a three-lane dodging microgame. Start reads speed and difficulty (from MicroTester in the
 * "MicroTester" scene, otherwise from GameManager), spawns a column of enemy cars and, at
 * difficulty 3, five trucks up the road, and derives the round length from the last car. Update
 * counts the timer down, picks the player's lane from one tracked finger or the number keys,
 * slides and tilts the player, scrolls roads and vehicles, and tests for hits. Die and Finish
 * share the finished flag, so only the first outcome is broadcast: the timer expiring reports
 * success at once, and a hit reports failure after one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mx : MonoBehaviour
{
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
	
	[HideInInspector]
	public float lane0Location;
	[HideInInspector]
	public float lane1Location;
	[HideInInspector]
	public float lane2Location;
	[HideInInspector]
	public float carSpeed;
	[HideInInspector]
	public int numberOfVehicles;
	[HideInInspector]
	public float distanceBetweenCars;

	public void Start ()
	{
		// -1 means no finger is tracked yet; Update searches for one while it stays -1.
		importantFinger = -1;
		clicked = false;

		// Lane x positions; Update's ±2.3 finger thresholds fall roughly halfway between them.
		lane0Location = -4.5f;
		lane1Location = 0;
		lane2Location = 4.5f;
		// Vehicle i spawns at a y that grows by this spacing per vehicle, so spawn order is also
		// distance order.
		distanceBetweenCars = 20;
		currentPlayerLane = 1;
		carHitDistance = 4;
		truckHitDistance = 5;

		//Set speed and new distance apart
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

		// Worked example: difficulty 3 and speed 2 give 21 vehicles and a carSpeed of 30.
		numberOfVehicles = 12 + difficulty * 3;

		carSpeed = 20 + speed * 5;

		//Determine if any of the vehicles are trucks
		int numberOfTrucks = 0;

		enemyCars = new GameObject[numberOfVehicles];
		enemyTrucks = new GameObject[0];

		// Only difficulty 3 has trucks. The car array shrinks by the same five, so the car and
		// truck slots add up to numberOfVehicles and both arrays end up full.
		if(difficulty == 3)
		{
			enemyCars = new GameObject[numberOfVehicles - 5];
			enemyTrucks = new GameObject[5];
			numberOfTrucks = 5;

		}


		int currentTruck = 0;
		int currentCar = 0;

		//Generate enemy cars
		for(int i = 0; i < numberOfVehicles; i++)
		{
			// The integer overload excludes the maximum, so lane is 0, 1 or 2.
			int lane = Random.Range(0, 3);

			//Determine whether to spawn
			float rand2 = Random.value;

			//Force truck if enemyCars is full
			if(currentCar >= enemyCars.Length)
				rand2 = 0.01f;


			if(rand2 >= 0.3f || numberOfTrucks <= 0) //Determine whether to send a car
			{
				//Send car
				enemyCars[currentCar] = (GameObject)Object.Instantiate (enemyCarPrefab, new Vector3(0, carSpeed + distanceBetweenCars * i), Quaternion.identity);
				enemyCars[currentCar].transform.parent = transform;
				enemyCars[currentCar].transform.localScale = new Vector3(1, 1, 1);

				//Determine starting lane
				if(lane == 0)
					enemyCars[currentCar].transform.position = new Vector3(lane0Location, enemyCars[currentCar].transform.position.y, enemyCars[currentCar].transform.position.z);

				if(lane == 2)
					enemyCars[currentCar].transform.position = new Vector3(lane2Location, enemyCars[currentCar].transform.position.y, enemyCars[currentCar].transform.position.z);

				currentCar++;
			}
			else //Send truck
			{
				numberOfTrucks--;

				//Send truck
				enemyTrucks[currentTruck] = (GameObject)Object.Instantiate (enemyTruckPrefab, new Vector3(0, 15 + distanceBetweenCars * i, 1), Quaternion.identity);
				enemyTrucks[currentTruck].transform.parent = transform;
				enemyTrucks[currentTruck].transform.localScale = new Vector3(1, 1, 1);

				//Determine starting lane
				if(lane == 0)
					enemyTrucks[currentTruck].transform.position = new Vector3(lane0Location, enemyTrucks[currentTruck].transform.position.y, enemyTrucks[currentTruck].transform.position.z);

				if(lane == 1)
				{
					if(Random.value < 0.5f)
						enemyTrucks[currentTruck].transform.position = new Vector3(lane0Location, enemyTrucks[currentTruck].transform.position.y, enemyTrucks[currentTruck].transform.position.z);
					else
						enemyTrucks[currentTruck].transform.position = new Vector3(lane2Location, enemyTrucks[currentTruck].transform.position.y, enemyTrucks[currentTruck].transform.position.z);
				}

				if(lane == 2)
					enemyTrucks[currentTruck].transform.position = new Vector3(lane2Location, enemyTrucks[currentTruck].transform.position.y, enemyTrucks[currentTruck].transform.position.z);

				currentTruck++;
			}


		}


		//Determine length
		length = (enemyCars[enemyCars.Length - 1].transform.position.y + 10) / (carSpeed * 0.6f);

		timer = length;


		// The on-screen timer gets the same target and is restarted from zero.
		UITimer.currentTarget = length;
		UITimer.counter = 0;

		if(colorChange)
			StartCoroutine(ColorChange());

		Play ();
	}

	public void Update ()
	{
		timer -= Time.deltaTime;

		if(timer< 0 && !finished)
		{
			// Running out of time counts as success, with no delay.
			StartCoroutine(Finish(true, 0));
		}

		//Determine the important finger if needed
		if(importantFinger == -1)
		{
			//Determine a valid finger
			for(int i = 0; i < Finger.identity.Length; i++)
			{
				if(Finger.GetExists (i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}

		// While the game is paused, the finger is not read and the lane stays as it is.
		if(Finger.GetExists (importantFinger) && !Master.paused)
		{
			if(!clicked)
			{
				//Determine what to set it to
				if(Finger.GetPosition(importantFinger).x < -2.3f)
					currentPlayerLane = 0;
				else if(Finger.GetPosition(importantFinger).x > 2.3f)
					currentPlayerLane = 2;
				else
					currentPlayerLane = 1;
			}
		}
		else if(!Finger.GetExists(importantFinger)) //Reset important finger if removed
		{
			// Clearing the index lets the next frame pick another finger.
			clicked = false;
			importantFinger = -1;
		}


		//Move player minding only the x position
		float destination = 10;

		// The current x is kept as the target only if the lane is not 0, 1 or 2.
		destination = player.transform.position.x;

		if(currentPlayerLane == 0)
			destination = lane0Location;

		if(currentPlayerLane == 1)
			destination = lane1Location;
		
		if(currentPlayerLane == 2)
			destination = lane2Location;


		
		
		//Tilt
		if(destination < player.transform.position.x - 0.3f)
		{
			player.transform.rotation = Quaternion.Lerp (player.transform.rotation, Quaternion.Euler(0, 0, 20), Time.deltaTime * 11);
		}
		else if(destination > player.transform.position.x + 0.3f)
		{
			player.transform.rotation = Quaternion.Lerp (player.transform.rotation, Quaternion.Euler(0, 0, -20), Time.deltaTime * 11);
		}
		else
		{
			player.transform.rotation = Quaternion.Lerp (player.transform.rotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 11);
		}


		// Horizontal speed is capped at 30 units per second.
		float newX = Mathf.MoveTowards(player.transform.position.x, destination, Time.deltaTime * 30);
		player.transform.position = new Vector3(newX, player.transform.position.y, player.transform.position.z);



		// Key presses come after this frame's movement, so they take effect on the next frame.
		if(Input.GetKeyDown ("1"))
			currentPlayerLane = 0;

		if(Input.GetKeyDown ("2"))
			currentPlayerLane = 1;

		if(Input.GetKeyDown ("3"))
			currentPlayerLane = 2;


		//Move roads
		for(int i = 0; i < roads.Length; i++)
		{
			// Roads scroll at the full carSpeed, and cars at 0.6 of it.
			float newPosition = roads[i].transform.position.y - Time.deltaTime * carSpeed;
			roads[i].transform.position = new Vector3(roads[i].transform.position.x, newPosition, roads[i].transform.position.z);

			if(roads[i].transform.position.y < -35.7F)
			{
				// A road piece that passes y = -35.7 jumps up 71.4248 units, so the road pieces
				// loop.
				roads[i].transform.position = new Vector3(roads[i].transform.position.x, roads[i].transform.position.y + 71.4248F, roads[i].transform.position.z);
			}
		}

		//Move Trucks
		for(int i = 0; i < enemyTrucks.Length; i++)
		{
			// Trucks slow from 0.6 to 0.45 of carSpeed once they reach y = 11.5.
			if(enemyTrucks[i].transform.position.y > 11.5f)
			{
				float newY = enemyTrucks[i].transform.position.y - Time.deltaTime * carSpeed * 0.6f;
				enemyTrucks[i].transform.position = new Vector3(enemyTrucks[i].transform.position.x, newY, enemyTrucks[i].transform.position.z);
			}
			
			else
			{
				float newY = enemyTrucks[i].transform.position.y - Time.deltaTime * carSpeed * 0.45f;
				enemyTrucks[i].transform.position = new Vector3(enemyTrucks[i].transform.position.x, newY, enemyTrucks[i].transform.position.z);
			}				
			

			// The truck hit box is 0.45 × 5 = 2.25 in x and 5 in y. For cars it is 0.65 × 4 = 2.6
			// by 4. Both widths are under the 4.5 lane spacing, so a settled player isn't hit by
			// vehicles in neighbouring lanes.
			if(Mathf.Abs (enemyTrucks[i].transform.position.x - player.transform.position.x) < truckHitDistance * 0.45f)
			{
				if(Mathf.Abs (enemyTrucks[i].transform.position.y - player.transform.position.y) < truckHitDistance)
				{
					// Die starts again on every overlapping frame. Only the first call acts,
					// because the Finish it starts sets finished before yielding.
					StartCoroutine(Die());
				}
			}
		}

		//Move Cars
		for(int i = 0; i < enemyCars.Length; i++)
		{
			float newY = enemyCars[i].transform.position.y - Time.deltaTime * carSpeed * 0.6f;
			enemyCars[i].transform.position = new Vector3(enemyCars[i].transform.position.x, newY, enemyCars[i].transform.position.z);

			if(Mathf.Abs (enemyCars[i].transform.position.x - player.transform.position.x) < carHitDistance * 0.65f)			
			{
				if(Mathf.Abs (enemyCars[i].transform.position.y - player.transform.position.y) < carHitDistance)
				{
					StartCoroutine(Die());
				}
			}
		}
	}



	public void Play ()
	{
	}
	
	public IEnumerator Die ()
	{
		if(!finished)
		{
			//Finish as a failure
			StartCoroutine(Finish (false, 1f));

			//Instantiate explosion
			GameObject newExplosion = null;
			// The explosion is placed at the player, slightly toward the camera. It is then
			// parented and its local z is fixed at -0.38.
			newExplosion = (GameObject)Instantiate (explosionPrefab, player.transform.position - new Vector3(0, 0, .1f), Quaternion.identity);
			newExplosion.transform.parent = transform;
			newExplosion.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			newExplosion.transform.localPosition = new Vector3(newExplosion.transform.localPosition.x, newExplosion.transform.localPosition.y, -0.38f);
			((ExplosionManager)newExplosion.GetComponent (typeof(ExplosionManager))).waitTime = 0.07f;

			//Animate player off the screen
			while(true)
			{
				player.transform.position = new Vector3(player.transform.position.x,
				                                        player.transform.position.y - Time.deltaTime * 30,
				                                        player.transform.position.z);

				player.transform.Rotate(new Vector3(0, 0, 20) * Time.deltaTime * 40);

				yield return null;
			}
		}
	}


	
	public IEnumerator Finish (bool completionStatus, float waitTime)
	{
		if(!finished)
		{
			//Finish microgame
			finished = true;
			// finished is set before the wait, so any Finish or Die call during the delay does
			// nothing.
			yield return new WaitForSeconds(waitTime);


			GameObject.FindGameObjectWithTag ("GameController").BroadcastMessage ("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

			// Clears the background back to transparent black when the colour change was used.
			if(colorChange)
				GameObject.FindGameObjectWithTag ("WorldUI").BroadcastMessage ("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
		}
	}

	public IEnumerator ColorChange()
	{
		// Waits until half a second of the round has elapsed before tinting the background.
		while(timer > length - 0.5f)
			yield return null;
		
		GameObject.FindGameObjectWithTag ("WorldUI").BroadcastMessage ("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);

		yield return null;
	}

	public void Main ()
	{
	}
}
