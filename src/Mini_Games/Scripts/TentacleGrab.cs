/*
 * Runs a mini-game in which tentacles creep toward a person and the player taps them back. Start
 * reads speed and difficulty from MicroTester when that scene is loaded and from GameManager
 * otherwise, sets the round length and tentacle rate, and starts the Play and Shake loops. Each
 * frame, Play advances every tentacle and reveals its shot mark past 0.7 progress, where the
 * tentacle also becomes shootable. Play reports a loss once some tentacle has stayed fully
 * extended for more than 0.3 seconds. Update turns each new touch near a shootable mark into a
 * reset of that tentacle, and a timeout reports a win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]

public class TentacleGrab : MonoBehaviour {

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
	public bool[] clicked;

	//PUBLIC
	public Tentacle[] tentacles;
	
	public GameObject person;

	[HideInInspector]
	public float shakeAmount;
	
	//tentacles
	[HideInInspector]
	public float startLocation;
	[HideInInspector]
	public float endLocation;
	
	[HideInInspector]
	public float allowableDistance;
	
	[HideInInspector]
	public float tentacleSpeed;
	
	//debug
	[HideInInspector]
	public float life;

	public AudioClip shotgunSound;

	public virtual void  Start (){
		importantFinger = -1;
		clicked = new bool[5];
		
		// One flag per finger slot, so each touch fires at most one shot until that finger lifts
		// or leaves the game.
		clicked = new bool[Finger.identity.Length];     		

		startLocation = 1.2f;
		endLocation = 0.25f;
		allowableDistance = 3;

		shakeAmount = 0;

		if(Application.loadedLevelName == "MicroTester"){
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}


		// Difficulty 1 gives a 10-second round. Speed 1 gives a rate of 0.30, so a tentacle with
		// randomAmount 1.5 reaches full extension in about 2.2 seconds, and one with 0.5 in about
		// 6.7.
		length = 7 + 3*difficulty;
		tentacleSpeed = 0.26f + 0.04f*speed;

		timer = length;

		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		//start the tentacles with random amounts to wait

		for(int i = 0; i < tentacles.Length; i++){
			// Each tentacle gets its own rate factor, so the tentacles arrive out of step.
			tentacles[i].randomAmount = Random.Range(0.5f, 1.5f);
			tentacles[i].progress = 0;
			tentacles[i].shootable = false;
		}

		if(colorChange)
			StartCoroutine("ColorChange");

		StartCoroutine("Play");
		StartCoroutine("Shake");
	}
	
	public virtual void  Update (){
		timer -= Time.deltaTime;
		
		if(timer < 0 && !finished)
			Finish(true, 0);
		
		for(int i = 0; i < Finger.identity.Length; i++){
			if(!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished){
				//GetShotMark
				float shortestDistance = 1000;
				int markID = -1;
				
				for(int j = 0; j < tentacles.Length; j++){
					if(Vector2.Distance(Finger.GetPosition(i), tentacles[j].shotMark.transform.position) < shortestDistance){
						shortestDistance = Vector2.Distance(Finger.GetPosition(i), tentacles[j].shotMark.transform.position);
						markID = j;
					}
				}
				
				//GO IN
				if(markID != -1 && Vector2.Distance(Finger.GetPosition(i), tentacles[markID].shotMark.transform.position) < allowableDistance && tentacles[markID].shootable && !finished){
					AudioManager.PlaySound(shotgunSound, 0.4f, Random.Range(0.2f, 0.4f));
					
					// A hit sends the tentacle back to its start, at progress 0.
					tentacles[markID].progress = 0;
				}
				
				// This is set for hits and misses alike, so holding a finger down cannot fire
				// again.
				clicked[i] = true;
			}
			else if(!Finger.GetExists(i) || !Finger.GetInGame(i)){
				clicked[i] = false;
			}
		}
	}
	
	//TentacleStuff
	public virtual IEnumerator Play (){
		// A loss needs at least one tentacle to stay fully extended for more than 0.3 seconds in a
		// row. Any frame with no fully extended tentacle restores the full 0.3.
		float grabTimeLeft = 0.3f;
		
		while(true){
			bool grabbing = false;
			bool shake = false;
			
			for(int i = 0; i < tentacles.Length; i++){
				tentacles[i].progress = Mathf.MoveTowards(tentacles[i].progress, 1, tentacleSpeed*tentacles[i].randomAmount*Time.deltaTime);
				
				float yPos;
				
				// Progress 0 puts the tentacle at local y 1.2, and progress 1 puts it at 0.25.
				yPos = Mathf.Lerp(startLocation, endLocation, tentacles[i].progress);
				
				Vector3 tentaclePosition = tentacles[i].tentacle.transform.localPosition;
				
				tentaclePosition.y = yPos;
				
				tentacles[i].tentacle.transform.localPosition = tentaclePosition;
				
				//shotMARK stuff
				float markAlpha = -14 + tentacles[i].progress*20;
				
				// The alpha, -14 + 20 * progress, stays at or below zero until progress 0.7 (the
				// same point where the tentacle becomes shootable) and reaches 1 at 0.75.
				Color shotMarkColor = tentacles[i].shotMark.color;
				
				shotMarkColor.a = markAlpha;
				
				tentacles[i].shotMark.color = shotMarkColor;
				
				if(tentacles[i].progress > 0.7f){
					tentacles[i].shootable = true;
					shake = true;
				}
				else{
					tentacles[i].shootable = false;
				}

				// A fully extended tentacle fades toward red at rate 2; the others fade back
				// toward white at rate 3.
				if(tentacles[i].progress >= 1){
					((SpriteRenderer)tentacles[i].tentacle.GetComponent(typeof(SpriteRenderer))).color = Color.Lerp(((SpriteRenderer)tentacles[i].tentacle.GetComponent(typeof(SpriteRenderer))).color, Color.red, Time.deltaTime*2);
				
					grabbing = true;
				}
				else{
					((SpriteRenderer)tentacles[i].tentacle.GetComponent(typeof(SpriteRenderer))).color = Color.Lerp(((SpriteRenderer)tentacles[i].tentacle.GetComponent(typeof(SpriteRenderer))).color, Color.white, Time.deltaTime*3);
				}
			}
			
			// Any shootable tentacle makes the person tremble.
			if(shake)
				shakeAmount = 0.2f;
			else
				shakeAmount = 0;
			
			if(grabbing)
				grabTimeLeft -= Time.deltaTime;
			else
				grabTimeLeft = 0.3f;
			
			if(grabTimeLeft < 0)
				Finish(false, 1);
			
			yield return null;
		}
	}
	
	public virtual IEnumerator Shake (){
		Vector3 origin = person.transform.localPosition;
		
		while(true){
			// Every 0.01 seconds, the person is moved to a random offset of up to shakeAmount *
			// 0.01 (0.002 units while shaking) around the spot where it stood when Shake started.
			float difference = (shakeAmount*0.01f);
			
			person.transform.localPosition = new Vector3(Random.Range(origin.x - difference, origin.x + difference), Random.Range(origin.y - difference, origin.y + difference), origin.z);
		
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	/// <summary>
	/// The finished guard lets only the first call send the result to the GameController-tagged
	/// object.
	/// </summary>
	public virtual void  Finish ( bool completionStatus ,   float waitTime  ){
		if(!finished){
			finished = true;
			
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			
			if(colorChange)
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Waits until half a second of the round has passed, then sends colorForChange once.
	/// </summary>
	public virtual IEnumerator ColorChange (){
		while(timer > length-0.5f){
			yield return null;
		}
		
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		
		yield return null;
	}
}
