/*
 * A touch-drag dodging minigame. The first in-game finger found moves the player, but only while
 * it touches within 2.5 units of the player. Play starts ShootArms every few seconds. ShootArms
 * marks 3+difficulty random tentacles and steps the shared stage field from ready to attack and
 * back to hidden. Update slides each marked tentacle toward the x for the current stage and sends
 * unmarked ones home. Touching any tentacle, foreground or background, starts Kill and reports
 * failure after 1 second. Outlasting the 11-second timer reports success, and the finished flag
 * lets only the first outcome through.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DemonShowdown : MonoBehaviour {

	public bool colorChange;
	public Color colorForChange;
	[HideInInspector] public int importantFinger;
	[HideInInspector] public int speed;
	[HideInInspector] public int difficulty;
	[HideInInspector] public bool finished;
	[HideInInspector] public float length;
	[HideInInspector] public float timer;
	[HideInInspector] public bool clicked;
	public GameObject player;
	[HideInInspector] public float allowableDistance;
	[HideInInspector] public float hiddenLocation;
	[HideInInspector] public float readyLocation;
	[HideInInspector] public float attackLocation;
	public GameObject[] tentacles;
	[HideInInspector] public bool[] tentacleGoing;
	[HideInInspector] public float gameSpeed;
	public GameObject[] backgroundTentacles;
	[HideInInspector] public float backgroundLocation;
	[HideInInspector] public float tentacleWidthHit;
	[HideInInspector] public float tentacleHeightHit;
	[HideInInspector] public bool dead;
	[HideInInspector] public int stage;

	public virtual void Start(){
		// -1 means no finger is tracked, so Update will adopt the first finger that exists and is
		// in the game.
		importantFinger = -1;
		clicked = false;
		allowableDistance = 2.5f;
		hiddenLocation = 25;
		readyLocation = 14;
		attackLocation = 0;
		backgroundLocation = -35;
		tentacleWidthHit = 10;
		tentacleHeightHit = 1;
		dead = false;
		stage = 0;
		// In the MicroTester scene, speed and difficulty come from MicroTester; otherwise they
		// come from GameManager.
		if(Application.loadedLevelName=="MicroTester"){
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}

		length = 11;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		gameSpeed = 10+3*speed;
		tentacleGoing = new bool[tentacles.Length];
		for(int i=0;i<tentacles.Length;i++)tentacleGoing[i]=false;
		if(colorChange)StartCoroutine(ColorChange());
		StartCoroutine(Play());
	}

	public virtual void Update(){
		timer -= Time.deltaTime;
		// The finished check, here and inside Finish, keeps a late hit from overriding a win once
		// time has run out.
		if(timer<0&&!finished)StartCoroutine(Finish(true,0f));
		if(importantFinger==-1){
			for(int i=0;i<Finger.identity.Length;i++){
				if(Finger.GetExists(i)&&Finger.GetInGame(i)){
					importantFinger=i;
					break;
				}
			}
		}
		if(Finger.GetExists(importantFinger)&&!Master.paused){
			// A finger that is not near the player does not move it, so the player must be
			// grabbed; for example, a finger at (10, 3) over a player at (8.8, 3) keeps x clamped
			// at 8.8.
			if(Vector2.Distance(Finger.GetPosition(importantFinger),player.transform.position)<allowableDistance&&!dead){
				Vector3 playerPosition = player.transform.position;
				playerPosition.x = Mathf.Clamp(Finger.GetPosition(importantFinger).x,-8.8f,8.8f);
				player.transform.position = playerPosition;
				playerPosition = player.transform.position;
				playerPosition.y = Mathf.Clamp(Finger.GetPosition(importantFinger).y,-8.5f,8.5f);
				player.transform.position = playerPosition;
			}
			if(!clicked)clicked = true;
		}
		else if(!Finger.GetExists(importantFinger)){
			clicked = false;
			importantFinger = -1;
		}

		for(int i=0;i<tentacles.Length;i++){
			// The hit box is a wide, thin band: |dx| < 10 and |dy| < 1; for example, a player at
			// (3, 2) and a tentacle at (12, 2.5) give dx 9 and dy 0.5, which is a hit.
			if(Mathf.Abs(player.transform.position.x-tentacles[i].transform.position.x)<tentacleWidthHit){
				if(Mathf.Abs(player.transform.position.y-tentacles[i].transform.position.y)<tentacleHeightHit){
					// Kill starts only before finished is set; the repeated Finish calls on later
					// frames do nothing.
					if(!finished)StartCoroutine(Kill());
					StartCoroutine(Finish(false,1f));
				}
			}
			Vector3 tentaclePosition = tentacles[i].transform.position;
			// At 30 units per second, the move from hidden (25) to ready (14) takes about 0.37 s,
			// inside the 1-second stage.
			if(tentacleGoing[i]){
				if(stage==0)tentaclePosition.x = Mathf.MoveTowards(tentaclePosition.x,hiddenLocation,Time.deltaTime*30);
				else if(stage==1)tentaclePosition.x = Mathf.MoveTowards(tentaclePosition.x,readyLocation,Time.deltaTime*30);
				else if(stage==2)tentaclePosition.x = Mathf.MoveTowards(tentaclePosition.x,attackLocation,Time.deltaTime*30);
			}
			else{
				tentaclePosition.x = Mathf.MoveTowards(tentaclePosition.x,hiddenLocation,Time.deltaTime*30);
			}
			tentacles[i].transform.position = tentaclePosition;
		}
		for(int i=0;i<backgroundTentacles.Length;i++){
			if(Mathf.Abs(player.transform.position.x-backgroundTentacles[i].transform.position.x)<tentacleWidthHit){
				if(Mathf.Abs(player.transform.position.y-backgroundTentacles[i].transform.position.y)<tentacleHeightHit){
					if(!finished)StartCoroutine(Kill());
					StartCoroutine(Finish(false,1f));
				}
			}
			Vector3 backgroundPosition = backgroundTentacles[i].transform.position;
			// Sin stays within [-1, 1], so the background tentacles sway between x -36 and -34.
			backgroundPosition.x = backgroundLocation+Mathf.Sin(Time.deltaTime+backgroundPosition.y);
			backgroundTentacles[i].transform.position = backgroundPosition;
		}
	}

	/// <summary>
	/// Runs without end: the fall speeds up by 20 per second squared, the player drifts left at 10
	/// units per second and eases toward a 170° roll.
	/// </summary>
	public virtual IEnumerator Kill(){
		float amount = 2;
		dead = true;
		while(true){
			amount+=Time.deltaTime*20;
			Vector3 playerPosition = player.transform.position;
			playerPosition.y = playerPosition.y-Time.deltaTime*amount;
			player.transform.position = playerPosition;
			playerPosition = player.transform.position;
			playerPosition.x = playerPosition.x-Time.deltaTime*10;
			player.transform.position = playerPosition;
			player.transform.rotation = Quaternion.Lerp(player.transform.rotation,Quaternion.Euler(0,0,170),Time.deltaTime*5);
			yield return null;
		}
	}

	/// <summary>
	/// Volleys land at 1, 5 and 9 seconds; the fourth, at 13 s, falls after the 11-second limit.
	/// </summary>
	public virtual IEnumerator Play(){
		while(true){
			yield return new WaitForSeconds(1);
			StartCoroutine(ShootArms());
			yield return new WaitForSeconds(4);
			StartCoroutine(ShootArms());
			yield return new WaitForSeconds(4);
			StartCoroutine(ShootArms());
			yield return new WaitForSeconds(4);
			StartCoroutine(ShootArms());
			yield return null;
		}
	}

	/// <summary>
	/// The picks are distinct because a busy index is rerolled a frame at a time; this needs
	/// tentacles.Length to be at least 3+difficulty.
	/// </summary>
	public virtual IEnumerator ShootArms(){
		int number = 3+difficulty;
		int which;
		for(int i=0;i<number;i++){
			which = Random.Range(0,tentacles.Length);
			while(tentacleGoing[which]){
				which = Random.Range(0,tentacles.Length);
				yield return null;
			}
			tentacleGoing[which] = true;
		}
		// Stage 1 holds for 1 s at the ready x and stage 2 for 1 s at the attack x; then every
		// flag is cleared so all tentacles retreat.
		stage = 1;
		yield return new WaitForSeconds(1);
		stage = 2;
		yield return new WaitForSeconds(1);
		stage = 0;
		for(int i=0;i<tentacles.Length;i++)tentacleGoing[i] = false;
	}

	/// <summary>
	/// After waitTime, GameComplete is broadcast to the object tagged GameController; with
	/// colorChange set, the background is reset to transparent black.
	/// </summary>
	public virtual IEnumerator Finish(bool completionStatus, float waitTime){
		if(!finished){
			finished = true;
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete",completionStatus,SendMessageOptions.DontRequireReceiver);
			if (colorChange) GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",new Color(0, 0, 0, 0) ,SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Waits until 0.5 s of play has passed (timer under 10.5), then broadcasts colorForChange to
	/// WorldUI.
	/// </summary>
	public virtual IEnumerator ColorChange(){
		while (timer > length - 0.5f){
			yield return null;
		}
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",colorForChange ,SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
