/*
 * Runs an endless-runner minigame in which the player sprite runs across a row of train cars that
 * scroll left, and jumps while a tracked finger is held down. Start resets state and launches
 * three coroutines: Play, which spawns cars and checks for collisions every frame; Character,
 * which cycles the run animation; and, optionally, ColorChange. Update raises score, speed and
 * difficulty, scrolls the materials and trainHolder, picks the controlling finger and animates a
 * death. The shared flags jumping, dead, finished and clicked link the coroutines together. Finish
 * hands the score to ArcadeManager.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
 public class ne : MonoBehaviour
{

	public bool colorChange;
	public Color colorForChange;
	[HideInInspector]public  int importantFinger;
	[HideInInspector]public  int speed ;
	[HideInInspector]public  int difficulty ;
	[HideInInspector]public  bool finished ;
	[HideInInspector]public  float length ;
	[HideInInspector]public  float timer ;
	[HideInInspector]public  bool clicked ;
	public Material buildingsBack ;
	public Material buildingsFront ;
	public Material tracks ;
	public SpriteRenderer laserWarning ;
	public SpriteRenderer laser ;
	public SpriteRenderer player ;
	public Sprite[] playerSprites ;
	public Sprite hitSprite ;
	public GameObject trainPrefab ;
	[HideInInspector]public  Train[] trains ;
	[HideInInspector]public  int currentSprite ;
	[HideInInspector]public  float regularHeight ;
	[HideInInspector]public  float jumpHeight ;
	[HideInInspector]public  float gameSpeed ;
	[HideInInspector]public  bool jumping ;
	[HideInInspector]public  bool dead ;
	[HideInInspector]public  int whichTrainNumber ;
	[HideInInspector]public  float trainHeight ;
	[HideInInspector]public  float startingLocation ;
	[HideInInspector]public  float distanceBetweenTrains ;
	[HideInInspector]public  float screenLimit ;
	[HideInInspector]public  float deathDirection ;
	public GameObject trainHolder ;
	public Sprite evilCarSpriteOn ;
	public Sprite evilCarSpriteOff ;
	public Texture[] normalTextures ;
	public Texture[] bwTextures ;
	public SpriteRenderer front ;
	public float score ;
	
	/// <summary>
	/// Empty constructor; every field is set up in Start instead.
	/// </summary>
	public ne(){
	}
	
	public virtual void Start(){
		importantFinger =  - 1 ;
		clicked =  false ;
		jumping =  false ;
		regularHeight =  - 0.6327f ;
		jumpHeight =  3.2f ;
		currentSprite =  0 ;
		dead =  false ;
		deathDirection =  3 ;
		// Hides both laser sprites by setting alpha to 0; Laser restores alpha 1 on a hit.
		Color warningColor = laserWarning.color ;
		warningColor.a = 0;
		laserWarning.color = warningColor;
		Color laserColor = laser.color ;
		laserColor.a = 0;
		laser.color = laserColor;
		buildingsBack.mainTexture = normalTextures[0] ;
		buildingsFront.mainTexture = normalTextures[1] ;
		whichTrainNumber =  0 ;
		trainHeight =  - 0.175f ;
		startingLocation =  - 0.5f ;
		distanceBetweenTrains =  0.3f ;
		screenLimit =  11.25f ;
		score =  0 ;
		speed =  1 ;
		difficulty =  1 ;
		// With speed 1 this gives 5.2, the scroll and jump multiplier used across the class.
		gameSpeed =  5 + (0.2F * speed) ;
		if (colorChange)
		{
			StartCoroutine(ColorChange());
		}
		StartCoroutine(Play());
		StartCoroutine(Character());
	}
	
	public virtual void Update(){
		if(!finished){
			// Speed rises by one every 10 seconds of score, so a score of 25 gives (int)3.5 = 3
			// and a gameSpeed of 5.6; difficulty rises every 100 seconds.
			speed = (int)(1 + (score + Time.deltaTime) * 0.1f);
			gameSpeed = 5 + (0.2F * speed);
			score += Time.deltaTime;
			ArcadeTimer.currentTime = score;
			difficulty = (int)(1 + score * 0.01f);
		}
		timer -= Time.deltaTime;
		Vector2 tracksOffset = tracks.mainTextureOffset;
		tracksOffset.x += Time.deltaTime * gameSpeed * 0.5f ;
		tracks.mainTextureOffset = tracksOffset;
		if (tracks.mainTextureOffset.x < -1){
			tracksOffset = tracks.mainTextureOffset;
			tracksOffset.x += 2 ;
			tracks.mainTextureOffset = tracksOffset;
		}
		Vector2 frontOffset = buildingsFront.mainTextureOffset;
		frontOffset.x += Time.deltaTime * gameSpeed * 0.2f ;
		buildingsFront.mainTextureOffset = frontOffset;
		if (buildingsFront.mainTextureOffset.x < -1){
			tracksOffset = tracks.mainTextureOffset;
			tracksOffset.x += 2 ;
			tracks.mainTextureOffset = tracksOffset;
		}
		Vector2 backOffset = buildingsBack.mainTextureOffset;
		backOffset.x += Time.deltaTime * gameSpeed * 0.1f ;
		buildingsBack.mainTextureOffset = backOffset;
		if (buildingsBack.mainTextureOffset.x < -1){
			tracksOffset = tracks.mainTextureOffset;
			tracksOffset.x += 2 ;
			tracks.mainTextureOffset = tracksOffset;
		}
		// Pulls the player back to ground height while neither a jump nor a death animation is
		// moving it.
		if (!jumping && !dead && !finished){
			Vector3 playerPosition = player.transform.position;
			playerPosition.y = Mathf.MoveTowards(player.transform.position.y, regularHeight, Time.deltaTime * gameSpeed * 5.2f);
			player.transform.position = playerPosition;
		}
		// Adopts the first finger index that exists and is in the game, and keeps it until that
		// finger disappears.
		if (importantFinger ==  - 1){
			int index;
			for (index = 0; index < Finger.identity.Length; index++){
				if (Finger.GetExists(index) && Finger.GetInGame(index)){
					importantFinger = index ;
					break;
				}
			}
		}
		if (Finger.GetExists(importantFinger) && !Master.paused){
			// clicked blocks a second jump until the finger lifts, and Jump reads its clearing as
			// the signal to cut the rise short.
			if (!clicked && !dead && !jumping){
				clicked = true;
				StartCoroutine(Jump());
			}
		}
		else if (!Finger.GetExists(importantFinger)){
			clicked = false ;
			importantFinger =  - 1 ;
		}
		if (jumping){
			player.sprite = hitSprite ;
		}
		else if (dead){
			Vector3 deathPosition = player.transform.position;
			deathPosition.y += Time.deltaTime * deathDirection;
			player.transform.position = deathPosition;
			deathPosition = player.transform.position;
			deathPosition.x -= Time.deltaTime * 2;
			player.transform.position = deathPosition;
			// deathDirection starts at 3 and drops 9 per second, so the player rises for about a
			// third of a second, then falls while rotating toward 170 degrees.
			deathDirection -= Time.deltaTime * 9;
			player.transform.rotation = Quaternion.Lerp(player.transform.rotation, Quaternion.Euler(0, 0, 170), Time.deltaTime * 5);
		}
		else{
			player.sprite = playerSprites[currentSprite] ;
		}
		Vector3 holderPosition = trainHolder.transform.position;
		// Cars are children of trainHolder, so moving the holder left scrolls every car at three
		// times gameSpeed.
		holderPosition.x -= Time.deltaTime * gameSpeed * 3;
		trainHolder.transform.position = holderPosition;
	}
	
	public virtual IEnumerator Play(){
		while(true){
			// A new car is spawned once the newest car has scrolled left of screenLimit (11.25),
			// which keeps the row filled off the right edge. This dereferences trains, so the
			// array must be non-null.
			if (trains.Length ==  0 || trains[trains.Length - 1].piece.transform.position.x < screenLimit){
				// The chance of a solid car: 0.6 at difficulty 1, 0.5 at difficulty 2.
				float threshold = 0.7f - 0.1f * difficulty ;
				Train newTrain = new Train() ;
				float whichTrain = Random.value ;
				newTrain.piece = Instantiate(trainPrefab) as GameObject;
				newTrain.piece.transform.parent = trainHolder.transform;
				newTrain.piece.transform.localScale = new Vector3(1, 1, 1);
				Vector3 localPosition = newTrain.piece.transform.localPosition;
				localPosition.y = trainHeight ;
				newTrain.piece.transform.localPosition = localPosition;
				localPosition = newTrain.piece.transform.localPosition;
				// Cars sit 0.3 apart in holder space, indexed by spawn count, so the row stays
				// contiguous while the holder moves.
				localPosition.x = startingLocation + distanceBetweenTrains * whichTrainNumber;
				newTrain.piece.transform.localPosition = localPosition;
				localPosition = newTrain.piece.transform.localPosition;
				localPosition.z = 0 ;
				newTrain.piece.transform.localPosition = localPosition;
				if (whichTrainNumber > 0){
					// Forcing 0 after a gap or laser car guarantees a solid car next, so no two
					// hazards are ever adjacent.
					if (!trains[whichTrainNumber - 1].exists || trains[whichTrainNumber - 1].laser){
						whichTrain = 0 ;
					}
				}
				// After 12 cars, three solid cars in a row force 1, which is never below the
				// threshold, so a gap or laser follows.
				if (whichTrainNumber > 12 && trains[whichTrainNumber - 1].exists && trains[whichTrainNumber - 2].exists && trains[whichTrainNumber - 3].exists && !trains[whichTrainNumber - 1].laser && !trains[whichTrainNumber - 2].laser && !trains[whichTrainNumber - 3].laser){
					whichTrain = 1 ;
				}
				// The first 8 cars are always solid, giving a safe run-up.
				if (whichTrainNumber < 8 || whichTrain < threshold){
					newTrain.exists = true ;
				}
				else{
					float isLaser = Random.value ;
					// Laser cars appear only from difficulty 3 (score of 200 or more); otherwise
					// the slot becomes a gap with its renderer hidden.
					if (isLaser > 0.5f && difficulty > 2){
						((SpriteRenderer)newTrain.piece.GetComponent(typeof(SpriteRenderer))).sprite = evilCarSpriteOn ;
						newTrain.laser = true ;
						newTrain.exists = true ;
					}
					else{
						((SpriteRenderer)newTrain.piece.GetComponent(typeof(SpriteRenderer))).enabled = false ;
						newTrain.exists = false ;
					}
				}
				whichTrainNumber++;
				trains = AddTrackPiece(trains, newTrain);
			}
			bool collide = false ;
			bool laserHit = false ;
			int laserTrainIndex = 0 ;
			int i = 0 ;
			while(i < trains.Length){
				// Cars left of -screenLimit are hidden but kept in the array.
				if (!(trains[i].piece.transform.position.x >= - screenLimit)){
					((SpriteRenderer)trains[i].piece.GetComponent(typeof(SpriteRenderer))).enabled = false ;
				}
				// The player counts as standing only if some existing car lies between world x
				// -3.6 and -8.3.
				if ((trains[i].piece.transform.position.x < - 3.6f && trains[i].piece.transform.position.x > - 8.3f && trains[i].exists)){
					collide = true ;
					if (trains[i].laser){
						laserHit = true ;
						laserTrainIndex = i ;
					}
				}
				// The laser window (-4.1 to -7.8) is narrower than the standing window, so a laser
				// car near the edges counts as ground without firing.
				if ((trains[i].piece.transform.position.x < - 4.1f && trains[i].piece.transform.position.x > - 7.8f && trains[i].exists && trains[i].laser)){
					laserHit = true ;
					laserTrainIndex = i ;
				}
				i += 1;
			}
			// Being over a gap while on the ground ends the game. This check repeats every frame,
			// so Finish relies on its finished guard to report once.
			if (!collide && !jumping){
				dead = true ;
				StartCoroutine(Finish());
			}
			if (laserHit && !jumping && !finished){
				((SpriteRenderer)trains[laserTrainIndex].piece.GetComponent(typeof(SpriteRenderer))).sprite = evilCarSpriteOff ;
				Laser();
				dead = true ;
				StartCoroutine(Finish());
			}
			yield return null;
		}
	}
	
	public virtual IEnumerator Character(){
		currentSprite = 0 ;
		float waitTime = 0.06f ;
		while(true){
			yield return new WaitForSeconds(waitTime) ;
			currentSprite++;
			if (currentSprite >= playerSprites.Length){
				currentSprite = 0 ;
			}
		}
	}
	
	public virtual void Laser(){
		Color laserColor = laser.color ;
		laserColor.a = 1;
		laser.color = laserColor;
		Color warningColor = laserWarning.color ;
		warningColor.a = 1;
		laserWarning.color = warningColor;
	}
	
	public virtual IEnumerator Jump(){
		jumping = true ;
		bool end = false ;
		float endTimer = 0 ;
		float thisSpeed;
		while(Mathf.Abs(player.transform.position.y - jumpHeight) > 0.1f){
			if (!clicked){
				end = true ;
			}
			// The rise speed factor falls from 2.6 at ground to 0.6 at the top of the jump, so the
			// jump slows near its peak.
			thisSpeed = 2.6f - ((player.transform.position.y - regularHeight) / (jumpHeight - regularHeight)) * 2 ;
			if (end){
				// Once the finger lifts, endTimer grows and subtracts endTimer × gameSpeed from
				// the speed. After 0.15 s the rise stops, giving a shorter hop.
				endTimer += Time.deltaTime;
			}
			thisSpeed -= endTimer * gameSpeed;
			if (endTimer > 0.15f){
				break;
			}
			Vector3 upPosition = player.transform.position;
			upPosition.y = Mathf.MoveTowards(player.transform.position.y, jumpHeight, Time.deltaTime * thisSpeed * gameSpeed * 2);
			player.transform.position = upPosition;
			yield return null;
		}
		thisSpeed = 0 ;
		// The fall accelerates, and the loop exits within 0.5 + speed × 0.1 of the ground (0.8 at
		// speed 3). Update then finishes the landing, so the player can land sooner at higher
		// speeds.
		while(Mathf.Abs(player.transform.position.y - regularHeight) > 0.5f + speed * 0.1f){
			thisSpeed += Time.deltaTime * gameSpeed * 2;
			Vector3 downPosition = player.transform.position;
			downPosition.y = Mathf.MoveTowards(player.transform.position.y, regularHeight, Time.deltaTime * thisSpeed * gameSpeed * 2);
			player.transform.position = downPosition;
			yield return null;
		}
		jumping = false ;
	}
	
	public virtual IEnumerator Finish(){
		// The finished guard makes repeated calls report the score only once, after a 0.35 s pause
		// for the death animation.
		if (!finished){
			finished = true ;
			yield return new WaitForSeconds(0.35f) ;
			((ArcadeManager)(GameObject.FindGameObjectWithTag("ArcadeManager").GetComponent(typeof(ArcadeManager)))).FinishGame(score);
		}
	}
	
	public virtual IEnumerator ColorChange(){
		while(timer > length - 0.5f)yield return null;
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver) ;
		yield return null ;
	}
	
	public virtual Train[] AddTrackPiece(Train[]original, Train addition){
		// Builds a copy one element longer with the new car last; each spawn reallocates the whole
		// array.
		Train[] newArray = new Train[original.Length + 1] ;
		float index;
		for (index = 0; index < original.Length; index += 1){
			newArray[(int)index] = original[(int)index];
		}
		newArray[newArray.Length - 1] = addition;
		return newArray;
	}
	
	public virtual void Main(){}
}
