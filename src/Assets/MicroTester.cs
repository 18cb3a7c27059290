/*
 * Runs an endless loop of micro-games. Start reads lives from the TestMaster on the main camera,
 * resets the shared static state and launches the first game. LaunchLevel slides the covers away
 * and spawns the game, its instructions and two controls objects. GameComplete must be called when
 * a game ends: it records the result, and BetweenGame slides the covers back, changes speed, and
 * starts the next game or GameOver once lives run out. Clicked opens the pause menu only while
 * pausable and no menu is open.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MicroTester : MonoBehaviour{
	public float speed;
	public int difficultyAmount;
	public TestMaster controller;
	public GameObject notification;
	public String notificationText;
	public float timeBeforeResponse;
	public float timeBeforeSpeedChange;
	public float timeIfSpeedChange;
	[NonSerialized]
	public static float timeMultiplier;
	[NonSerialized]
	public static int speedProgress;
	[NonSerialized]
	public static int difficultyProgress;
	[NonSerialized]
	public static int difficulty;
	[NonSerialized]
	public static int speedChange;
	[NonSerialized]
	public static bool failure;
	[NonSerialized]
	public static GameObject currentGame;
	[NonSerialized]
	public static int lives;
	[NonSerialized]
	public static int gameNumber;
	[NonSerialized]
	public static bool movingBack;
	public GameObject[] gameCovers;
	public GameObject instructions;
	public GameObject controls;
	public GameObject game;
	public MicroGameManager gameInstructions;
	public GameObject currentlyLoaded;
	public GameObject speedUp;
	[NonSerialized]
	public static bool pausable;
	public bool paused;
	public GameObject menu;
	public GameObject currentMenu;
	public Renderer fade;
	public GameObject openingText;
	public GameObject loadedText;

	// Use this for initialization
	public virtual void Start (){
		controller = (TestMaster) Camera.main.GetComponent(typeof(TestMaster));
		lives = controller.lives;
		timeMultiplier = speed;
		// Starting at 2 means three successes reach 5 and trigger the first speed-up; after each
		// reset to 0, five successes are needed.
		speedProgress = 2;
		gameNumber = 1;
		difficulty = difficultyAmount;
		pausable = true;
		paused = false;
		movingBack = false;
		// A zero here is treated as unset, so the defaults below apply.
		if(speedChange == 0) speedChange = 3;
		if(timeBeforeResponse == 0) timeBeforeResponse = 0.4f;
		if(timeBeforeSpeedChange == 0) timeBeforeSpeedChange = 0.4f;
		if(timeIfSpeedChange == 0) timeIfSpeedChange = 0.4f;
		fade = (Renderer) Camera.main.GetComponentInChildren(typeof(Renderer));
		StartCoroutine(BeforeGames());
	}

	public IEnumerator BeforeGames(){
		StartCoroutine(LaunchLevel(0.0f));
		yield return null;
	}

	public IEnumerator BetweenGame() {
		StartCoroutine(MoveBack());		
		yield return new WaitForSeconds(timeBeforeResponse);
		yield return new WaitForSeconds(timeBeforeSpeedChange);
		
		if(failure){
			// A failure lowers speed only while it is above 7; for example, 9 drops to 6 when
			// speedChange is 3, and then stays there.
			if (timeMultiplier > 7) timeMultiplier-= speedChange;
			yield return new WaitForSeconds(timeIfSpeedChange);
		}else if(speedProgress > 4){
			timeMultiplier+= speedChange;
			speedProgress = 0;
			yield return new WaitForSeconds(timeIfSpeedChange);
		}
		
				// Lives are checked only after every wait, so the covers finish returning before
				// the next game or game over.
				if(lives > 0) 
					StartCoroutine(LaunchLevel(0.0f));
				else 
					StartCoroutine(GameOver());
	}
	
	public void GameComplete(bool success) {
		if(success){
			failure = false;
			// A success raises progress toward the next speed-up; a failure clears it and costs a
			// life.
			speedProgress++;
		}else{
			speedProgress = 0;
			failure = true;
			lives--;
		}
		pausable = true;
		StartCoroutine(BetweenGame());
	}
	
	public IEnumerator GameOver() {
		yield return new WaitForSeconds (1);
		
	}
	
	/// <summary>
	/// MoveAway and MoveBack share movingBack, so starting either one ends the other's loop on its
	/// next pass. Each cover moves 40 units per second and counts as done once it sits on its
	/// target.
	/// </summary>
	public IEnumerator MoveAway() {
		int gameCoversDone = 0;
		movingBack = false;
		while(gameCoversDone < gameCovers.Length && !movingBack){
			gameCoversDone = 0;
		    for (int i = 0; i < gameCovers.Length; ++i){
		    	if(gameCovers[i].transform.position == ((GameCover)gameCovers[i].GetComponent(typeof(GameCover))).destination){
		    		gameCoversDone++;
		    	}else{
		    		gameCovers[i].transform.position = Vector3.MoveTowards(gameCovers[i].transform.position, ((GameCover)gameCovers[i].GetComponent(typeof(GameCover))).destination, Time.deltaTime * 40);
		    	}
		    }
		    yield return null;
		}
		yield return null;
	}

	public IEnumerator MoveBack() {
		int gameCoversDone = 0;
		movingBack = true;
		while(gameCoversDone < gameCovers.Length && movingBack){
			gameCoversDone = 0;
		    for (int i = 0; i < gameCovers.Length; ++i){
		    	if(gameCovers[i].transform.position == ((GameCover)gameCovers[i].GetComponent(typeof(GameCover))).origin){
		    		gameCoversDone++;
		    	}else{
		    		gameCovers[i].transform.position = Vector3.MoveTowards(gameCovers[i].transform.position, ((GameCover)gameCovers[i].GetComponent(typeof(GameCover))).origin, Time.deltaTime * 40);
		    	}
		    }
		    yield return null;
		}
		movingBack = false;
		yield return null;
	}
	
	public IEnumerator LaunchLevel(float wait){
		// Blocks pausing until GameComplete allows it again.
		pausable = false;

		if(currentlyLoaded != null) Destroy(currentlyLoaded);
		// While paused, the old game is still destroyed but no new one is spawned.
		if(!paused){
			yield return new WaitForSeconds(wait);
			StartCoroutine(MoveAway());
			currentlyLoaded = (GameObject) Instantiate(game, new Vector3(0, 0, 5), Quaternion.identity);
			GameManager.currentGame = currentlyLoaded;
			// The short wait lets the new game exist before the instructions appear.
			yield return new WaitForSeconds(0.05f);
			Instantiate(instructions);
			Instantiate(controls, new Vector3(-7.3f, 20, 0), Quaternion.identity);
			Instantiate(controls, new Vector3(7.3f, 20, 0), Quaternion.identity);
		}
		
	}

	public void Clicked(){
		if(pausable && currentMenu == null){
			paused = true;
			// The fade renderer is set to half opacity to dim the scene behind the menu.
			Color temp = fade.material.color;
			temp.a = 0.5f;
			fade.material.color = temp;
			currentMenu = (GameObject) Instantiate(menu, new Vector3(0, -24, -3), Quaternion.identity);
		}
	}
}
