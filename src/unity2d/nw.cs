/*
 * Runs a catching round. Deployment spawns falling objects at shrinking intervals, and Update
 * drops them, moves a crate toward the tracked touch, and counts an object as caught when it
 * passes through a band near the crate's x. objectsOnScreen and objectsOnScreenTarget are parallel
 * arrays grown together, one entry per spawn, in which the bool marks a caught object. An uncaught
 * object that falls to y -10 ends the round through Finish, which destroys the spawned objects and
 * reports the elapsed-time score.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class nw : MonoBehaviour {
	
	public GameObject fallingObject;
	public GameObject crate;
	
	public GameObject[] objectsOnScreen;
	public bool[] objectsOnScreenTarget;
	
	[HideInInspector]public float speed;
	
	[HideInInspector]public int difficulty;
	[HideInInspector]public bool finished;

	[HideInInspector]public float newPosition;
	
	[HideInInspector]public int importantFinger;
	
	public GameObject tutorialNotification;
	
	[HideInInspector]public float score;
	[HideInInspector]public float waitTime;
	[HideInInspector]public float moveTimer;
	public AudioClip catchSound;
	
	public virtual void  Start (){
	    moveTimer = 0;
	    waitTime = 2.5f;
	    speed = 1;
	    difficulty = 1;
	    finished = false;
		newPosition = 0;
		score = 0;
		StartCoroutine(Deployment());
	}
	
	public virtual void  Update (){
	    if (finished){
	        
	    } else {
	        score+= Time.deltaTime;
	        ArcadeTimer.currentTime = score;
	        // Speed climbs faster once the spawn interval has reached its 0.3 s floor.
	        if (waitTime > 0.3f){
	            speed+= Time.deltaTime * (0.04f);
	        } else {
	            speed+= Time.deltaTime * (0.075f);
	        }
	    }
	
		// -1 means no finger is tracked; the first existing in-game finger is adopted and kept
		// until it disappears.
		if (importantFinger == -1){
			for (int i = 0; i<Finger.identity.Length; i++){
				if (Finger.GetExists(i) && Finger.GetInGame(i)){
					importantFinger = i; 
					break;
				}
			}
		} 
		
		
		if (Finger.GetExists(importantFinger) && Finger.GetInGame(importantFinger) && !Master.paused) { 
			// The crate only follows a touch within 5 units of it, so a touch elsewhere does not
			// drag it.
			if (Vector2.Distance(Finger.GetPosition(importantFinger), crate.transform.position) < 5){
				newPosition = Finger.GetPosition(importantFinger).x; 
			}
		} else if (!Finger.GetExists(importantFinger)){
			importantFinger = -1;
		} 
		
 
 		var index = 0;
		while (index < System.Linq.Enumerable.Count(objectsOnScreen))
		{ 
			if (objectsOnScreen[index] != null && !finished){
				objectsOnScreen[index].transform.parent = transform;
				if (objectsOnScreen[index].transform.position.y <= -10 && !finished){
					Finish();
				} else {
					// An object is caught only while between y -4 and -2.5 and within 4 units of
					// the crate in x; once marked, it is not tested again.
					if (objectsOnScreen[index].transform.position.y < -2.5f) {
						if (objectsOnScreen[index].transform.position.y > -4) {
							if (!objectsOnScreenTarget[index]) {
								if (Mathf.Abs(objectsOnScreen[index].transform.position.x-crate.transform.position.x) <4) {
									objectsOnScreenTarget[index] = true;
									objectsOnScreen[index].GetComponent<ParticleSystem>().Emit(15);
								}
							}
						}
					}
				}
				if (!objectsOnScreenTarget[index]) {
                    var objectPosition = objectsOnScreen[index].transform.position;
                    // Uncaught objects fall at 5 + 5 × speed units per second: at speed 1 that is
                    // 10, so a spawn at y 10 reaches -10 in 2 s.
                    objectPosition.y = objectsOnScreen[index].transform.position.y - (Time.deltaTime * (5 + (speed * 5)));
                    objectsOnScreen[index].transform.position = objectPosition;
				} else {
					// Caught objects more than ten entries behind the newest spawn are destroyed;
					// Unity defers Destroy to the end of the frame, so the move below still runs,
					// and on later frames the entry compares equal to null and is skipped.
					if (index<System.Linq.Enumerable.Count(objectsOnScreen)-10 && objectsOnScreen[index] != null) {
						Destroy(objectsOnScreen[index]);
					}
					objectsOnScreen[index].transform.position = Vector3.MoveTowards(objectsOnScreen[index].transform.position, new Vector3(crate.transform.position.x, crate.transform.position.y, objectsOnScreen[index].transform.position.z), Time.deltaTime * 10);
				    // Alpha serves as a once-only flag: the first frame after a catch hides the
				    // sprite and plays the catch sound.
				    if (((SpriteRenderer) objectsOnScreen[index].GetComponent(typeof(SpriteRenderer))).color.a != 0)
				    {
                        var color = ((SpriteRenderer) objectsOnScreen[index].GetComponent(typeof(SpriteRenderer))).color;
                        color.a = 0;
                        ((SpriteRenderer)objectsOnScreen[index].GetComponent(typeof(SpriteRenderer))).color = color;
					    
					    AudioManager.PlaySound(catchSound, 0.17f, Random.Range(0.5f, 0.7f));
				    }
				}
			}
			index++;
		}
		 
  
		// Clamps the crate target to x between -7 and 7.
		if (newPosition > 7) {
			newPosition = 7;
		} 
		if (newPosition < -7){
			newPosition = -7;
		} 
		

		// Dividing by deltaTime turns this frame's jump into a speed; above 0.2 units per second
		// the crate tilts -10 degrees about z when moving right and 10 when moving left, and
		// moveTimer resets, so it straightens only after 0.05 s without movement.
		if ((Mathf.Abs(newPosition-crate.transform.position.x)) / Time.deltaTime > 0.2f){
			moveTimer = 0.05f;
			if (newPosition > crate.transform.position.x) {
				crate.transform.rotation = Quaternion.Lerp(crate.transform.rotation, Quaternion.Euler(0, 0,-10), Time.deltaTime  * 7);
			} else { 
				crate.transform.rotation = Quaternion.Lerp(crate.transform.rotation, Quaternion.Euler(0, 0, 10), Time.deltaTime * 7);
			}
		} else {
			moveTimer -= Time.deltaTime;
			if (!(moveTimer >= 0)) {
				crate.transform.rotation = Quaternion.Lerp(crate.transform.rotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 30);
			}
		}
		
        var cratePosition = crate.transform.position;
        // The crate snaps to the target x; only its rotation is smoothed.
        cratePosition.x = newPosition / 1;
        crate.transform.position = cratePosition;
	}
	
	public virtual IEnumerator  Deployment (){
			while (!finished) {
				if (!finished){
					objectsOnScreen = AddObject(objectsOnScreen, (GameObject) Instantiate(fallingObject, new Vector3(Random.Range(-8.5f, 8.5f), 10, 4.8f), Quaternion.identity));
				} 
				// Appending here keeps objectsOnScreenTarget the same length as objectsOnScreen,
				// so their indices match.
				objectsOnScreenTarget = AddBoolean(objectsOnScreenTarget, false);
				// The interval shrinks by 6% per spawn: from 2.5 s it reaches the 0.3 s floor
				// after 35 spawns.
				waitTime *= 0.94f;
				if (waitTime < 0.3f) {
					waitTime = 0.3f;
				}
				yield return new WaitForSeconds(waitTime);
			}
	}
	
	public virtual GameObject[] AddObject (GameObject[] original, GameObject addition)  { 
		// Builds a new array one longer, copies the old entries and puts the addition last;
		// AddBoolean does the same for bools.
		GameObject[] tempArray = new GameObject[System.Linq.Enumerable.Count(original) + 1];
		for ( int i = 0; i < original.Length; i++ ) {
     			tempArray[i] = original[i];
		}
		tempArray[System.Linq.Enumerable.Count(tempArray) - 1] = addition;
		return tempArray;
	}
	
	public virtual bool[] AddBoolean (bool[] original, bool addition)  { 
		bool[] tempArray = new bool[System.Linq.Enumerable.Count(original) + 1];
		
	    for (var i = 0; i < original.Length; i++){
	        tempArray[i] = original[i];
	    }

		tempArray[System.Linq.Enumerable.Count(tempArray) - 1] = addition;
		return tempArray;
	}
	
	public virtual void  Finish (){
		// Setting finished first stops Deployment's loop and the per-object checks in Update.
		finished = true;
		for (int i = 0; i<objectsOnScreen.Length; i++){
			Destroy(objectsOnScreen[i]);
		} 
        ((ArcadeManager) GameObject.FindGameObjectWithTag("ArcadeManager").GetComponent(typeof(ArcadeManager))).FinishGame(score);
	}
}
