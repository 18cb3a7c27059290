/*
 * Runs a side-scrolling microgame in which the player runs along a row of train cars and must jump
 * over gaps and, at higher difficulty, over laser cars. Start sets constants, reads speed and
 * difficulty, and launches the Play, Character and optional ColorChange coroutines. Update scrolls
 * the scenery and the train holder, counts the timer down and turns a new touch into a Jump. Play
 * spawns cars ahead of the player and checks each frame what lies under him, and both a timeout
 * and a fall lead to Finish. The shared flags jumping, dead, finished and clicked coordinate these
 * loops.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrainRun : MonoBehaviour
{
	public bool colorChange;
	public Color colorForChange;
	[HideInInspector]
	public int importantFinger;
	public SpriteRenderer laserWarning, laser;
	public GameObject trainHolder, trainPrefab;
	[HideInInspector]
	public int speed, difficulty;
	[HideInInspector]
	public bool finished;
	[HideInInspector]
	public float length, timer;
	[HideInInspector]
	public bool clicked;
	public Material buildingsBack, buildingsFront, tracks;
	public SpriteRenderer player, front;
	public Sprite[] playerSprites;
	public Sprite hitSprite;
	[HideInInspector]
	public Train[] trains;
	[HideInInspector]
	public int currentSprite;
	[HideInInspector]
	public float regularHeight, jumpHeight, gameSpeed;
	[HideInInspector]
	public bool jumping, dead;
	// For Generation: 
	[HideInInspector]
	public int whichTrainNumber;
	[HideInInspector]
	public float trainHeight, startingLocation, distanceBetweenTrains;
	[HideInInspector]
	public float screenLimit, deathDirection;
	public Sprite evilCarSpriteOn, evilCarSpriteOff;
	public Texture[] normalTextures, bwTextures;
	
	public AudioClip jumpSound, deathSound;
	
	public virtual void Start()
	{
		importantFinger = -1;
		clicked = false;
		jumping = false;
		regularHeight = -0.6327f;
		jumpHeight = 3.2f;
		currentSprite = 0;
		dead = false;
		deathDirection = 3;
		// Both laser renderers start fully transparent, so they only appear once Laser raises
		// their alpha to 1.
		laserWarning.color = new Color(laserWarning.color.r,laserWarning.color.g,laserWarning.color.b, 0);
		laser.color = new Color(laser.color.r,laser.color.g,laser.color.b, 0);
		buildingsBack.mainTexture = normalTextures[0];
		buildingsFront.mainTexture = normalTextures[1];
		whichTrainNumber = 0;
		trainHeight = -0.175f;
		startingLocation = -0.5f;
		distanceBetweenTrains = 0.3f;
		screenLimit = 11.25f;
		// Speed and difficulty come from the tester's static values when that scene is loaded,
		// otherwise from GameManager.
		if (Application.loadedLevelName == "MicroTester")//Developement/Microgame Tester 
		{
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else
		{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		// timer and length both become 13 seconds, and the speed term adds nothing; gameSpeed
		// grows 0.2 per speed step, so speed 2 gives 5.4.
		length = (timer = 13) + (speed * (0));
		gameSpeed = 5 + 0.2f * speed;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		if(colorChange)
			StartCoroutine(ColorChange());
		StartCoroutine(Play());
		StartCoroutine(Character());
	}
	
	public virtual void Update()
	{
		// The tracks scroll at 0.5, the front buildings at 0.2 and the back buildings at 0.1 times
		// gameSpeed, so nearer layers move faster.
		tracks.mainTextureOffset = new Vector2(tracks.mainTextureOffset.x + Time.deltaTime * gameSpeed * 0.5f, tracks.mainTextureOffset.y);
		// Theoretically if you wanted to draw waht's supposed to be an infinite looping scene, you could just make the reset loop the size of the image. But this way they're different. 
		if(tracks.mainTextureOffset.x < -1)
			tracks.mainTextureOffset = new Vector2(tracks.mainTextureOffset.x + 2, tracks.mainTextureOffset.y);
		
		buildingsFront.mainTextureOffset = new Vector2(buildingsFront.mainTextureOffset.x + Time.deltaTime * gameSpeed * 0.2f, buildingsFront.mainTextureOffset.y);
		if(buildingsFront.mainTextureOffset.x < -1)
			tracks.mainTextureOffset = new Vector2(tracks.mainTextureOffset.x + 2, tracks.mainTextureOffset.y);
		
		buildingsBack.mainTextureOffset = new Vector2(buildingsBack.mainTextureOffset.x + Time.deltaTime * gameSpeed * 0.1f, buildingsBack.mainTextureOffset.y);
		if(buildingsBack.mainTextureOffset.x < -1)
			tracks.mainTextureOffset = new Vector2(tracks.mainTextureOffset.x + 2, tracks.mainTextureOffset.y);
		
		// When the timer runs out, the round ends as a win with no delay; Finish ignores repeat
		// calls once finished is set.
		timer -= Time.deltaTime;
		if(timer < 0 && !finished)
			StartCoroutine(Finish(true,0));
		
		// To make him always run: 
		if(!jumping && !dead && !finished)
			player.transform.position = new Vector3(player.transform.position.x, Mathf.MoveTowards(player.transform.position.y, regularHeight, Time.deltaTime * gameSpeed * 5.2f), player.transform.position.z);
		
		// With no finger tracked, the first finger that exists and is in game becomes
		// importantFinger.
		if(importantFinger == -1)
			for(int i = 0; i < Finger.identity.Length; i++)
				if(Finger.GetExists(i) && Finger.GetInGame(i))
				{
	            	importantFinger = i;
					break;
				}
		// A held finger starts one jump. clicked stays true until that finger lifts, so holding
		// does not repeat jumps, and Jump reads clicked to cut the rise short on release.
		if(Finger.GetExists(importantFinger))
		{
			if(!Master.paused)
			{
				if(!clicked && !dead && !jumping)
				{
					clicked = true;
					StartCoroutine(Jump());
				}
			}
		}
		else if(!Finger.GetExists(importantFinger))
		{
			// Lifting the finger clears clicked and importantFinger, so the next touch is picked
			// up afresh.
			clicked = false;
			importantFinger = -1;
		}
		
		if(jumping)
		{
			player.sprite = hitSprite;
		}
		else if(dead)
		{
			// deathDirection starts at 3 and drops 9 per second, so the dead player rises for
			// about a third of a second and then falls, while drifting left and turning toward 170
			// degrees.
			player.transform.position = new Vector3(player.transform.position.x,player.transform.position.y + Time.deltaTime * deathDirection, player.transform.position.z);
			player.transform.position = new Vector3(player.transform.position.x - Time.deltaTime * 2, player.transform.position.y, player.transform.position.z);
			deathDirection -= Time.deltaTime * 9;
			player.transform.rotation = Quaternion.Lerp(player.transform.rotation,Quaternion.Euler(0,0,170),Time.deltaTime*5);
		}
		else
		
			player.sprite = playerSprites[currentSprite];
		
		
		
			// So that it looks like the player stays in the same position while the track moves: 
		trainHolder.transform.position -= new Vector3(Time.deltaTime * gameSpeed * 3,0,0);
	}
	
	public virtual IEnumerator Play()
	{
		while(true)
		{
			// A new car is spawned when there are none or when the last car's world x has scrolled
			// left of screenLimit (11.25), which keeps the row filled to the right edge.
			if(trains.Length == 0 || trains[(trains.Length) - 1].piece.transform.position.x < screenLimit)
			{
				// rarityConstant is the chance that a random slot is a normal car: 0.7 at
				// difficulty 0 and 0.5 at difficulty 2.
				float rarityConstant= 0.7f - 0.1f * difficulty;
				Train trainAdd = new Train();
				float randomNum = Random.value;
				
				trainAdd.piece = Instantiate(trainPrefab) as GameObject;
				trainAdd.piece.transform.parent = trainHolder.transform;
				// Configure the prefab placement: 
				
				trainAdd.piece.transform.localScale = new Vector3(1,1,1);
				var p1 = trainHeight;
				var p2 = trainAdd.piece.transform.localPosition;
				p2.y = p1;
				trainAdd.piece.transform.localPosition = p2;
				// Put it behind the player: 
				p1 = startingLocation + distanceBetweenTrains * whichTrainNumber;
				p2 = trainAdd.piece.transform.localPosition;
				p2.x = p1;
				trainAdd.piece.transform.localPosition = p2;
				p2 = trainAdd.piece.transform.localPosition;
				p2.z = 0;
				trainAdd.piece.transform.localPosition = p2;
				
				
				// After a gap or a laser car, randomNum 0 falls under rarityConstant while that
				// stays above zero, forcing a normal car.
				if(whichTrainNumber > 0)
					if(!trains[whichTrainNumber - 1].exists || trains[whichTrainNumber - 1].laser)
						randomNum = 0;
				// Past car 12, three normal cars in a row set randomNum to 1, which is above
				// rarityConstant and so forces a hazard.
				if(whichTrainNumber > 12 && trains[whichTrainNumber-1].exists && trains[whichTrainNumber-2].exists && trains[whichTrainNumber-3].exists && !trains[whichTrainNumber-1].laser && !trains[whichTrainNumber-2].laser && !trains[whichTrainNumber-3].laser)
					randomNum = 1;
				
				// The first eight cars are always normal, so the run starts on solid track.
				if(whichTrainNumber < 8 || randomNum < rarityConstant)
					trainAdd.exists = true;
				else
				{
					float randomNumEvil = Random.value;
					// To decide to bail at it while you're doing the jump: 
					if(randomNumEvil > 0.5f && difficulty > 2)
					{
						trainAdd.piece.GetComponent<SpriteRenderer>().sprite = evilCarSpriteOn;
						trainAdd.laser = true;
						trainAdd.exists = true;
					}
					else
					{
						trainAdd.piece.GetComponent<SpriteRenderer>().enabled = false;
						trainAdd.exists = false;
					}
				
				}
				// whichTrainNumber both places the next car and indexes trains, because each car
				// is appended exactly once.
				whichTrainNumber++;
				trains = AddTrackPiece(trains, trainAdd);
			}
			
			bool onTrain = false;
			bool hitLaser = false;
			int laserIndex = 0;
			for(int i = 0; i < trains.Length; i++)
			{
				float trainX = trains[i].piece.transform.position.x;
				// A car between world x -8.3 and -3.6 counts as under the player. A laser car in
				// the narrower window from -7.8 to -4.1 counts as a hit.
				if(trainX < -screenLimit)
					trains[i].piece.GetComponent<SpriteRenderer>().enabled = false;
				if(trainX < -3.6f)
					if(trainX > -8.3f && trains[i].exists)
					{
						onTrain = true;
						if(trains[i].laser)
						{
							hitLaser = true;
							laserIndex = i;
						}
					}
				if(trainX < -4.1f)
					if(trainX > -7.8f && trains[i].exists && trains[i].laser)
					{
						hitLaser = true;
						laserIndex = i;
					}
			}
			
			// With no car underneath and no jump in progress, the player falls; Finish reports the
			// loss after 0.5 s.
			if(!onTrain && !jumping && !finished)
			{
				dead = true;
				StartCoroutine(Finish(false, 0.5f));
				AudioManager.PlaySound(deathSound, 1, 1.4f);
			}
			if(hitLaser && !jumping && !finished)
			{
				// A laser hit switches that car's sprite off, shows the beam, and reports the loss
				// after 1 s.
				trains[laserIndex].piece.GetComponent<SpriteRenderer>().sprite = evilCarSpriteOff;
				Laser();
				dead = true;
				StartCoroutine(Finish(false, 1));
				AudioManager.PlaySound(deathSound, 1, 1.4f);
			}
			yield return null;
		}
	}
	
	public virtual IEnumerator Character()
	{
		currentSprite = 0;
		float waitTime = 0.06f;
		while(true)
		{
			// Advances the run animation every 0.06 s and wraps to the first sprite; Update shows
			// it only while the player is neither jumping nor dead.
			yield return new WaitForSeconds(waitTime);
			currentSprite ++;
			if(currentSprite >= playerSprites.Length)
				currentSprite = 0;
		}
	}
	
	public virtual void Laser()
	{
		laser.color = new Color(laser.color.r,laser.color.g,laser.color.b, 1);
		laserWarning.color = new Color(laserWarning.color.r,laserWarning.color.g,laserWarning.color.b, 1);
	}
	
	public virtual IEnumerator Jump()
	{
		AudioManager.PlaySound(jumpSound, 0.3f, 0.7f);
		jumping = true;
		bool end = false;
		float endTimer = 0;
		float thisSpeed;
		while(Mathf.Abs(player.transform.position.y - jumpHeight) > 0.1f)
		{
			if(!clicked)
				end = true;
			// The rise speed factor is 2.6 at ground height and falls linearly to 0.6 at
			// jumpHeight, for example 1.6 halfway up.
			thisSpeed = 2.6f - ((player.transform.position.y - regularHeight)/(jumpHeight - regularHeight) * 2);
			
			// To allow for quick gesturing: 
			if(end)
				endTimer += Time.deltaTime;
			thisSpeed -= endTimer * gameSpeed;
			if(endTimer > 0.15f)
				break;
			
				
			player.transform.position = new Vector3(player.transform.position.x,Mathf.MoveTowards(player.transform.position.y, jumpHeight,Time.deltaTime * thisSpeed * gameSpeed * 2), player.transform.position.z);
			yield return null;
		}
		
		thisSpeed = 0;
		// The descent accelerates from zero. jumping clears once the player is within 0.5 + 0.1 ×
		// speed of regularHeight; from then on Play checks for a car, and Update finishes the
		// landing.
		while(Mathf.Abs(player.transform.position.y - regularHeight) > 0.5f + speed * 0.1f)
			{
				thisSpeed += Time.deltaTime * gameSpeed * 2;
				player.transform.position = new Vector3(player.transform.position.x,Mathf.MoveTowards(player.transform.position.y, regularHeight,Time.deltaTime * thisSpeed * gameSpeed * 2), player.transform.position.z);
				yield return null;
			}
		jumping = false;
	}
	
	public virtual IEnumerator Finish(bool completionStatus, float waitTime)
	{
		if(!finished)
		{
		// On a loss, the scene is tinted, switched to the black-and-white textures and slowed to
		// gameSpeed 0.25.
		if(!completionStatus)
		{
			GetComponent<SpriteRenderer>().color = Color.red;
			front.color = Color.black;
			var p2 = front.color;
			p2.a = 0.6f;
			front.color = p2;
			buildingsBack.mainTexture = bwTextures[0];
			buildingsFront.mainTexture = bwTextures[1];
			gameSpeed = 0.25f;
			player.sprite = hitSprite;
		}
		// finished is set before the wait, so Play and Update stop reacting during the delay.
		finished = true;
		
		yield return new WaitForSeconds(waitTime);
		// Tells the object tagged GameController the result and, with colorChange on, resets the
		// background to transparent black.
		GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete",completionStatus, SendMessageOptions.DontRequireReceiver);
		if(colorChange)
			GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual IEnumerator ColorChange()
	{
		// Waits until half a second of the round has passed before sending colorForChange to the
		// WorldUI object.
		while(timer > length - 0.5f)
			yield return null;
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		
		yield return null;
	}
	
	public virtual Train[]  AddTrackPiece(Train[]  original, Train addition)
	{
		// Returns a new array that is one element longer with the addition at the end; each spawn
		// copies the whole array.
		Train[]  newArray  = new Train[(original.Length) + 1];
		for(var i = 0; i < original.Length; i++)
			newArray[i] = original[i];
		newArray[newArray.Length -1] = addition;
		return newArray;
	}
	
}
