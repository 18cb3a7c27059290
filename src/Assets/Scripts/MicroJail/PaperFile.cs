/*
 * Runs a timed paper-sorting minigame. Start builds a pile of 5 + difficulty papers, each randomly
 * green, red or (above difficulty 2) trash, and lets only the first one be dragged. Update keeps
 * the current paper on screen and highlighted, detects papers that reach the zone matching their
 * kind, slides sorted papers onto their pile and unlocks the next paper. A countdown set from pile
 * size and speed drives a twelve-frame clock. Finish reports success or failure once to the
 * scene's controller, and each failure also advances a per-object hint counter kept in
 * PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class PaperFile : MonoBehaviour {
	[HideInInspector]
	public Component controller;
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
	public GameObject[] greenPapers;
	public GameObject[] redPapers;
	public GameObject[] trashPapers;
	[HideInInspector]
	public GameObject[] paperPile;
	[HideInInspector]
	public int[] paperValue;
	public GameObject highlight;
	[HideInInspector]
	public Vector2 startLocation;
	[HideInInspector]
	public Vector2 greenLocation;
	[HideInInspector]
	public Vector2 redLocation;
	[HideInInspector]
	public Vector2 trashLocation;
	public GameObject clockHand;
	public Sprite[] clockSprites;
	[HideInInspector]
	public float distance;
	public int successNumber;
    public AudioClip paperStick;
	
	public virtual void Start(){
        if (Application.loadedLevelName == "MicroTester")
        {
            speed = (int)MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }
        else
        {
            speed = (int)GameManager.speed;
            difficulty = GameManager.difficulty;
        }
		distance = 2.7f;
		successNumber = 0;
		// Pile size grows with difficulty: difficulty 3 gives 8 papers; paperValue runs parallel
		// and holds each paper's kind code (0 green, 1 red, 2 trash).
		paperPile = new GameObject[5 + difficulty];
		paperValue = new int[paperPile.Length];
		startLocation = new Vector2(-2.35f, -4.3f);
		greenLocation = new Vector2(-7f, -4.3f);
		redLocation = new Vector2(2.3f, -4.3f);
		trashLocation = new Vector2(7f, -6f);
		for (var a = 0; a < paperPile.Length; a++){
			// Random.Range with ints excludes the upper bound, so trash (2) can appear only when
			// difficulty is above 2.
			var value = (difficulty > 2) ? Random.Range(0,3) : Random.Range(0,2);
			switch(value){
			case 0:
				// Papers are spread along z from transform z - 3.5 in steps of 3 / pileLength;
				// with 8 papers the steps are 0.375, ending at -0.875.
				paperPile[a] = (GameObject)Instantiate(greenPapers[Random.Range(0,greenPapers.Length)],new Vector3(startLocation.x,startLocation.y,transform.position.z - 3.5f + (a * (3f / paperPile.Length))),Quaternion.identity);
				paperValue[a] = 0;
				break;
			case 1:
				paperPile[a] = (GameObject)Instantiate(redPapers[Random.Range(0,redPapers.Length)],new Vector3(startLocation.x,startLocation.y,transform.position.z - 3.5f + (a * (3f / paperPile.Length))),Quaternion.identity);
				paperValue[a] = 1;
				break;
			case 2:
				paperPile[a] = (GameObject)Instantiate(trashPapers[Random.Range(0,trashPapers.Length)],new Vector3(startLocation.x,startLocation.y,transform.position.z - 3.5f + (a * (3f / paperPile.Length))),Quaternion.identity);
				paperValue[a] = 2;
				break;
			default:
				break;
			}
			// Movement is disabled for every paper here and re-enabled below only for index 0, so
			// papers must be sorted in pile order.
			paperPile[a].transform.parent = transform;
			(paperPile[a].GetComponent(typeof(ObjectMovementManager)) as ObjectMovementManager).allowMovement = false;
			(paperPile[a].GetComponent(typeof(ObjectMovementManager)) as ObjectMovementManager).fingerRange = 2;
		}
		(paperPile[0].GetComponent(typeof(ObjectMovementManager)) as ObjectMovementManager).allowMovement = true;
		// Time per paper is 1.2 - 0.12 * speed, floored at 0.7: speed 1 gives 1.08 s, so 8 papers
		// get 8.64 s; speed 5 would give 0.6 and is raised to 0.7.
		length = paperPile.Length * Mathf.Max(1.2f - (speed * 0.12f),0.7f);
		// UITimer reads this shared target, and its counter is reset for the new round.
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		timer = length;
	}
	
	public virtual void Update(){
		// Once every paper is sorted successNumber equals the pile length, so this guard stops the
		// index from running past the array.
		if (successNumber < paperPile.Length){
			// These four checks clamp the dragged paper inside a box from -8.5 to 8.5 on x and y.
			if (paperPile[successNumber].transform.position.x > 8.5f){
				var pos = paperPile[successNumber].transform.position;
				pos.x = 8.5f;
				paperPile[successNumber].transform.position = pos;
			}
			
			if (paperPile[successNumber].transform.position.x < -8.5f){
				var pos = paperPile[successNumber].transform.position;
				pos.x = -8.5f;
				paperPile[successNumber].transform.position = pos;
			}
			
			if (paperPile[successNumber].transform.position.y > 8.5f){
				var pos = paperPile[successNumber].transform.position;
				pos.y = 8.5f;
				paperPile[successNumber].transform.position = pos;
			}
			
			if (paperPile[successNumber].transform.position.y < -8.5f){
				var pos = paperPile[successNumber].transform.position;
				pos.y = -8.5f;
				paperPile[successNumber].transform.position = pos;
			}
			
			// The highlight follows the current paper, offset by 0.01 on z.
			highlight.transform.position = paperPile[successNumber].transform.position + new Vector3(0,0,0.01f);
			// Alpha pulses between 0.3 and about 0.97, since |sin| / 1.5 tops out near 0.67.
			var alpha = Mathf.Abs(Mathf.Sin(Time.time * 2) / 1.5f) + 0.3f;
			var color = (highlight.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
			color.a = alpha;
			(highlight.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = color;
		}
		
		for (var a = 0; a < paperPile.Length; a++){
			// A paper counts only when it is within distance (2.7) of the zone for its own kind;
			// recoding it to 10, 11 or 12 keeps this from firing again and marks it as sorted.
			if (Vector2.Distance(paperPile[a].transform.position,greenLocation) < distance && paperValue[a] == 0){
				AudioManager.PlaySound(paperStick, 0.07f, Random.Range(0.9f,1.1f));
				(paperPile[successNumber].GetComponent(typeof(ObjectMovementManager)) as ObjectMovementManager).allowMovement = false;
				paperValue[a] = 10;
				successNumber++;
			}
			if (Vector2.Distance(paperPile[a].transform.position,redLocation) < distance && paperValue[a] == 1){		
				AudioManager.PlaySound(paperStick, 0.07f, Random.Range(0.9f,1.1f));
				(paperPile[successNumber].GetComponent(typeof(ObjectMovementManager)) as ObjectMovementManager).allowMovement = false;
				paperValue[a] = 11;
				successNumber++;
			}
			if (Vector2.Distance(paperPile[a].transform.position,trashLocation) < distance && paperValue[a] == 2){	
				AudioManager.PlaySound(paperStick, 0.07f, Random.Range(0.9f,1.1f));
				(paperPile[successNumber].GetComponent(typeof(ObjectMovementManager)) as ObjectMovementManager).allowMovement = false;
				paperValue[a] = 12;
				successNumber++;
			}
			
			// Sorted papers glide at 5 units per second to their pile, with z stepped by index so
			// the pile stacks in order.
			if (paperValue[a] == 10)
				paperPile[a].transform.position = Vector3.MoveTowards(paperPile[a].transform.position,new Vector3(greenLocation.x,greenLocation.y,transform.position.z - (a * (3f / paperPile.Length))),Time.deltaTime * 5);
			if (paperValue[a] == 11)
				paperPile[a].transform.position = Vector3.MoveTowards(paperPile[a].transform.position,new Vector3(redLocation.x,redLocation.y,transform.position.z - (a * (3f / paperPile.Length))),Time.deltaTime * 5);
			if (paperValue[a] == 12)
				paperPile[a].transform.position = Vector3.MoveTowards(paperPile[a].transform.position,new Vector3(trashLocation.x,trashLocation.y,transform.position.z - (a * (3f / paperPile.Length))),Time.deltaTime * 5);
			
		}
		
		// After a paper is sorted this unlocks the next one in the pile.
		if (successNumber < paperPile.Length)
			(paperPile[successNumber].GetComponent(typeof(ObjectMovementManager)) as ObjectMovementManager).allowMovement = true;
		
		timer -= Time.deltaTime;
		// The finished flag makes Finish run once. Timeout is checked first, so if the last paper
		// lands on the frame the timer drops below zero, the round counts as failed.
		if (timer < 0 && !finished)
			Finish(false);
		if (successNumber >= paperPile.Length && !finished)
			Finish(true);
		
		// The clock cycles through twelve equal slices of length, from sprite 0 in the first
		// twelfth to sprite 11 in the last. A timer exactly on a boundary matches no branch and
		// keeps the previous sprite. After timeout it shows sprite 0.
		if (timer < length && timer > 0.9166667f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[0];
		else if (timer < 0.9166667f * length && timer > 0.8333333f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[1];
		else if (timer < 0.8333333f * length && timer > 0.75f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[2];
		else if (timer < 0.75f * length && timer > 0.6666667f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[3];
		else if (timer < 0.6666667f * length && timer > 0.5833333f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[4];
		else if (timer < 0.5833333f * length && timer > 0.5f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[5];
		else if (timer < 0.5f * length && timer > 0.41666666f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[6];
		else if (timer < 0.41666666f * length && timer > 0.33333334f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[7];
		else if (timer < 0.33333334f * length && timer > 0.25f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[8];
		else if (timer < 0.25f * length && timer > 0.16666667f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[9];
		else if (timer < 0.16666667f * length && timer > 0.083333336f * length)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[10];
		else if (timer < 0.083333336f * length && timer > 0)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[11];
		else if (timer < 0)
			(clockHand.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clockSprites[0];
	}
	
	public virtual void Finish(bool completionStatus){
		// UITimer sounds are turned on after a failure and off after a success.
		UITimer.soundsOn = !completionStatus;
		if (completionStatus == false)
			SendTutorial();
        // The controller is found by the GameController tag, and its type depends on the loaded
        // scene.
        if (Application.loadedLevelName == "MicroTester")
            (GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester)) as MicroTester).GameComplete(completionStatus);
        else
		    (GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager)) as GameManager).GameComplete(completionStatus);
		finished = true;
	}
	
	public virtual void SendTutorial(){
	    // The counter key is per object name and counts failed rounds; it starts at 1 on the first
	    // failure.
	    if (PlayerPrefs.HasKey("TutorialFor:" + transform.name))
			PlayerPrefs.SetInt("TutorialFor:" + transform.name, PlayerPrefs.GetInt("TutorialFor:" + transform.name) + 1);
		else
			PlayerPrefs.SetInt("TutorialFor:" + transform.name, 1);
			
        // From the second failure on, in MicroGameLauncher outside hard mode and while the world's
        // BeatEndPlayed value is 0, the hint is shown and the counter set to -1. Later failures
        // then count -1, 0, 1, 2, so the hint can show again on the third failure after that.
        if (PlayerPrefs.GetInt("TutorialFor:" + transform.name) > 1 && Application.loadedLevelName == "MicroGameLauncher" && PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "BeatEndPlayed") == 0 && !Master.hardMode){
            (GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager)) as GameManager).TurnOnNotification("Drag each paper into the correct pile!");
		    PlayerPrefs.SetInt("TutorialFor:" + transform.name, -1);
        }
	}
}
