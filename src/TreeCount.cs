/*
 * Runs a tree-sorting minigame. Start stacks 5 + difficulty trees at one spot, each with a random
 * sprite type that fixes its ring count at 2, 3 or 4. Update lets the tracked finger drag only the
 * current tree into one of three lanes at x -4.92, 0 and 4.92, which stand for those counts.
 * Raising the tree to goalHeight near a lane records the choice and advances currentTree.
 * Submitted trees then glide to their lane, where a right lane plays wood particles, swaps sprites
 * and destroys the tree, while a wrong one smokes and fails the round through EndGame. Success
 * needs every tree done before the timer ends, and meanwhile FirstTime cycles
 * MicroGameManager.choice to match the current tree.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TreeCount : MonoBehaviour {
	private int speed;
	private int difficulty;
	private bool finished;
	
	private float length;
	private float timer;
	private object darknessObject;

	/// <summary>
	/// Starts at y 12 and slides down to 0 once failBackMove is set by a wrong placement.
	/// </summary>
	public GameObject failBack;
	public bool failBackMove;
	
	public Color darknessAmount;
	public GameObject treePrefab;
	private GameObject[] trees;
	public Sprite[] treeSprites1;
	public Sprite[] treeSprites2;
	public Sprite[] treeSprites3;
	public Sprite[] treeSprites4;
	private int numberOfTrees;
	private int currentTree;
	/// <summary>
	/// Sprite type per tree, used as the index into all four treeSprites arrays.
	/// </summary>
	private int[] treeSpriteValues;
	/// <summary>
	/// Correct ring count per tree, compared against the lane the player chose.
	/// </summary>
	private int[] treeRingValues;
	/// <summary>
	/// Lane value (2, 3 or 4) the player submitted for each tree.
	/// </summary>
	private int[] treeRingSubmitted;
	[HideInInspector]
	public bool[] treeDone;
	/// <summary>
	/// X position of the lane each submitted tree glides to.
	/// </summary>
	private float[] treeGoal;
	private Vector3 treeStartValue;
	/// <summary>
	/// Lane x positions, named after the ring count each lane accepts.
	/// </summary>
	private float goal2;
	private float goal3;
	private float goal4;
	private float goalHeight;
	private float moveHeight;
	/// <summary>
	/// Half the 4.92 lane spacing, so the submit zones of neighbouring lanes meet without
	/// overlapping.
	/// </summary>
	private float distance;
	
	/// <summary>
	/// Exclusive upper bound for the random sprite type.
	/// </summary>
	private int allowable;
	
	public ParticleSystem[] woodParts;
	public ParticleSystem[] smokeParts;
	
	private int importantFinger;
	
	public AudioClip mulchSound;
	
	public void Start(){
		failBackMove = false;
	
		Vector3 failBackPosition = failBack.transform.position;
		failBackPosition.y = 12;
		failBack.transform.position = failBackPosition;
	
		currentTree = 0;
		importantFinger = -1;
		
		treeStartValue = new Vector3(-1.41f, -4.78f, 2.5f);
		
		goal2 = -4.92f;
		goal3 = 0;
		goal4 = 4.92f;
		goalHeight = -0.57f;
		moveHeight = -3;
		distance = 2.46f;
		
		if(Application.loadedLevelName == "MicroTester"){
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
			
		numberOfTrees = 5 + difficulty;
		// Time per tree shrinks with speed but never below 0.9 s: at speed 3 it is 1.4, so
		// difficulty 2 gives 7 trees and 9.8 s; at speed 6, 0.8 is raised to 0.9.
		float time = 2 - speed * 0.2f;
		if (time < 0.9f)
			time = 0.9f;
		
		length = numberOfTrees * time;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		trees = new GameObject[numberOfTrees];
		treeSpriteValues = new int[numberOfTrees];
		treeRingValues = new int[numberOfTrees];
		treeRingSubmitted = new int[numberOfTrees];
		treeGoal = new float[numberOfTrees];
		treeDone = new bool[numberOfTrees];
		
		// Difficulty 1 allows types 0-2, one per ring count; difficulty 2 allows 0-5; higher
		// difficulties allow every sprite.
		if (difficulty == 1)
			allowable = 3;
		else if (difficulty == 2)
			allowable = 6;
		else
			allowable = treeSprites1.Length;
		for (int i = 0; i < numberOfTrees; i++){
			treeDone[i] = false;
			
			int treeType;
			treeType = Random.Range(0, allowable);
			// Trees share a start position, and a 0.01 z step per index gives each one its own
			// depth in the stack.
			trees[i] = (GameObject)Instantiate(treePrefab, treeStartValue + new Vector3(0, 0, 0.01f * i), Quaternion.identity);
			
			// For types 0-8, the three switches map the type's remainder mod 3 to a ring count: 0,
			// 3 and 6 give 2; 1, 4 and 7 give 3; 2, 5 and 8 give 4.
			switch(treeType){
			case 0:
			case 3:
			case 6:
				treeRingValues[i] = 2;
				break;
			}
			
			switch(treeType){
			case 1:
			case 4:
			case 7:
				treeRingValues[i] = 3;
				break;
			}
			
			switch(treeType){
			case 2:
			case 5:
			case 8:
				treeRingValues[i] = 4;
				break;
			}
			
			treeSpriteValues[i] = treeType;
			trees[i].GetComponent<SpriteRenderer>().sprite = treeSprites1[treeType];
			trees[i].transform.parent = transform;
		}
		
		StartCoroutine(ColorChange());
		Play();
		StartCoroutine(FirstTime());
	}
	
	public void Update () {
		if(failBackMove){
			Vector3 failBackPosition = failBack.transform.position;
			failBackPosition.y = Mathf.MoveTowards(failBack.transform.position.y, 0, Time.deltaTime * 10);
			failBack.transform.position = failBackPosition;
		}
	
		timer -= Time.deltaTime;
		// Timeout fails the round. Success needs currentTree past the end, no failBack slide and
		// no false in treeDone, which IndexOf reports as a negative result.
		if (timer < 0 && finished == false)
			Finish(false);
		else if (currentTree >= numberOfTrees && finished == false && !failBackMove && System.Array.IndexOf(treeDone, false) < 0)
			Finish(true);

		for (int i = 0; i < numberOfTrees; i++){
			// Waiting trees are greyed and the current one is white, while submitted trees keep
			// white. Only indices at or after currentTree are touched here, and SpriteRotate never
			// destroys those.
			if (currentTree < i)
				trees[i].GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.6f, 0.6f, 1);
			else if (currentTree == i)
				trees[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
		
			if (trees[i] != null){
				if (i <= currentTree){
					// A tree lifted above moveHeight (-3) but still below goalHeight is pulled up
					// at 9 per second, and its x snaps toward any lane within 2.5.
					if (trees[i].transform.position.y > moveHeight){
						if (trees[i].transform.position.y < goalHeight){
							Vector3 treePosition = trees[i].transform.position;
							treePosition.y = Mathf.MoveTowards(trees[i].transform.position.y, goalHeight + 0.1f, Time.deltaTime * 9);
							trees[i].transform.position = treePosition;
							
							if (Mathf.Abs(trees[i].transform.position.x - goal2) < 2.5f){
								Vector3 treePos = trees[i].transform.position;
								treePos.x = Mathf.MoveTowards(trees[i].transform.position.x, goal2, Time.deltaTime * 9);
								trees[i].transform.position = treePos;
							}
							else if (Mathf.Abs(trees[i].transform.position.x - goal3) < 2.5f){
								Vector3 treePos = trees[i].transform.position;
								treePos.x = Mathf.MoveTowards(trees[i].transform.position.x, goal3, Time.deltaTime * 9);
								trees[i].transform.position = treePos;
							}
							else if (Mathf.Abs(trees[i].transform.position.x - goal4) < 2.5f){
								Vector3 treePos = trees[i].transform.position;
								treePos.x = Mathf.MoveTowards(trees[i].transform.position.x, goal4, Time.deltaTime * 9);
								trees[i].transform.position = treePos;
							}
						}
					}
				}
				
				if (i < currentTree){
					// Exact equality works because MoveTowards returns the target itself once it
					// is within one step.
					if (treeDone[i] == false || trees[i].transform.position.x != treeGoal[i]){
						Vector3 treePos4 = trees[i].transform.position;
						treePos4.y = Mathf.MoveTowards(trees[i].transform.position.y, goalHeight, Time.deltaTime*2);
						trees[i].transform.position = treePos4;
						
						Vector3 treePos5 = trees[i].transform.position;
						treePos5.x = Mathf.MoveTowards(trees[i].transform.position.x, treeGoal[i], Time.deltaTime*6);
						trees[i].transform.position = treePos5;
		
						// On arrival the tree is marked done and its sprite sequence starts. A
						// wrong lane smokes and starts EndGame; a right one emits wood.
						if (trees[i].transform.position.x == treeGoal[i]){
							treeDone[i] = true;
							StartCoroutine(SpriteRotate(trees[i], treeSpriteValues[i], i));
							if (treeRingValues[i] != treeRingSubmitted[i]){
								StartCoroutine(SmokeEmit(treeRingSubmitted[i]));
								StartCoroutine(EndGame(treeRingSubmitted[i]));
							}
							else
								StartCoroutine(WoodEmit(treeRingSubmitted[i]));
						}
					}
					else if (i < currentTree){
						// Once done, a correct tree rises toward y 3 while SpriteRotate destroys
						// it, and a wrong tree parks at y 1.12.
						if (treeRingValues[i] == treeRingSubmitted[i]){
							Vector3 treePos3 = trees[i].transform.position;
							treePos3.y = Mathf.MoveTowards(trees[i].transform.position.y, 3, Time.deltaTime*6);
							trees[i].transform.position = treePos3;
						}
						else {
							Vector3 treePos2 = trees[i].transform.position;
							treePos2.y = Mathf.MoveTowards(trees[i].transform.position.y, 1.12f, Time.deltaTime*6);
							trees[i].transform.position = treePos2;
						}
					}
				}
			}
		}
		
		// Submission picks the lane whose x is within 2.46 of the tree: x 3.0 is 3 from lane 0 but
		// 1.92 from 4.92, so 4 is submitted.
		if (currentTree < trees.Length){
			if (trees[currentTree].transform.position.y >= goalHeight){
				if (Mathf.Abs(trees[currentTree].transform.position.x - goal2) < distance){
					treeRingSubmitted[currentTree] = 2;
					treeGoal[currentTree] = goal2;
					currentTree++;
					
					AudioManager.PlaySound(mulchSound, 0.5f, Random.Range(0.9f, 1.1f));
				}
				else if (Mathf.Abs(trees[currentTree].transform.position.x - goal3) < distance){
					treeRingSubmitted[currentTree] = 3;
					treeGoal[currentTree] = goal3;
					currentTree++;
					
					AudioManager.PlaySound(mulchSound, 0.5f, Random.Range(0.9f, 1.1f));
				}
				else if (Mathf.Abs(trees[currentTree].transform.position.x - goal4) < distance){
					treeRingSubmitted[currentTree] = 4;
					treeGoal[currentTree] = goal4;
					currentTree++;
					
					AudioManager.PlaySound(mulchSound, 0.5f, Random.Range(0.9f, 1.1f));
				}
			}
		}
		
		// Adopts the first finger that exists and is in game, and drops it when it disappears.
		if (importantFinger == -1){
			for (int i = 0; i < Finger.identity.Length; i++){
				if (Finger.GetExists(i) && Finger.GetInGame(i)){
					importantFinger = i;
					break;
				}
			}
		}
		
		if (Finger.GetExists(importantFinger) && !Master.paused){
			// The current tree follows the finger only while the finger is within 3.1 of it,
			// clamped to x -9 to 9 and y -6 to goalHeight + 0.1.
			if (currentTree < trees.Length && Vector2.Distance(Finger.GetPosition(importantFinger), trees[currentTree].transform.position) < 3.1f){
				Vector3 dragPosition = trees[currentTree].transform.position;
				dragPosition.x = Finger.GetPosition(importantFinger).x;
				trees[currentTree].transform.position = dragPosition;
				dragPosition = trees[currentTree].transform.position;
				dragPosition.y = Finger.GetPosition(importantFinger).y;
				trees[currentTree].transform.position = dragPosition;
				if (trees[currentTree].transform.position.x > 9){
					dragPosition = trees[currentTree].transform.position;
					dragPosition.x = 9;
					trees[currentTree].transform.position = dragPosition;
				}
				if (trees[currentTree].transform.position.x < -9){
					dragPosition = trees[currentTree].transform.position;
					dragPosition.x = -9;
					trees[currentTree].transform.position = dragPosition;
				}
				if (trees[currentTree].transform.position.y < -6){
					dragPosition = trees[currentTree].transform.position;
					dragPosition.y = -6;
					trees[currentTree].transform.position = dragPosition;
				}
				// The cap still reaches the submit threshold, so a tree dragged up is submitted by
				// the check above on the next frame.
				if (trees[currentTree].transform.position.y >= goalHeight + 0.1f){
					dragPosition = trees[currentTree].transform.position;
					dragPosition.y = goalHeight + 0.1f;
					trees[currentTree].transform.position = dragPosition;
				}
			}
		}
		else if (!Finger.GetExists(importantFinger))
			importantFinger = -1;
	}
	
	public void Play(){
	}
	
	/// <summary>
	/// Has no guard of its own; callers check finished first. Losing turns UITimer sounds on and
	/// winning turns them off.
	/// </summary>
	public void Finish(bool completionStatus){
		UITimer.soundsOn = !completionStatus;
		if(Application.loadedLevelName == "MicroTester")
			GameObject.FindGameObjectWithTag("GameController").GetComponent<MicroTester>().GameComplete(completionStatus);
		else
			GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>().GameComplete(completionStatus);
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(1, 1, 1, 1), SendMessageOptions.DontRequireReceiver);
		finished = true;
	}
	
	/// <summary>
	/// Steps through treeSprites2 and treeSprites3. Only a correctly placed tree goes on to
	/// treeSprites4 and is destroyed, about 0.35 s after it arrives.
	/// </summary>
	public IEnumerator SpriteRotate(GameObject @object, int sprite, int treeNumber){
		yield return new WaitForSeconds(0.05f);
		@object.GetComponent<SpriteRenderer>().sprite = treeSprites2[sprite];
		yield return new WaitForSeconds(0.1f);
		@object.GetComponent<SpriteRenderer>().sprite = treeSprites3[sprite];
		yield return new WaitForSeconds(0.1f);
		
		if (treeRingValues[treeNumber] == treeRingSubmitted[treeNumber]){
			@object.GetComponent<SpriteRenderer>().sprite = treeSprites4[sprite];
			yield return new WaitForSeconds(0.1f);
			Destroy(@object);
		}
	}
	
	/// <summary>
	/// Starts the failBack slide, then fails the round after one second unless it has already
	/// ended.
	/// </summary>
	public IEnumerator EndGame(int lane){
		failBackMove = true;
		yield return new WaitForSeconds(1);
	
		if (finished == false){
			finished = true;
			Finish(false);
		}
	}
	
	/// <summary>
	/// Waits for the first 0.5 s to pass, then darkens the background.
	/// </summary>
	public IEnumerator ColorChange() {
		while(timer > length - 0.5f)
			yield return null;
	
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", darknessAmount, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
	
	/// <summary>
	/// The lane value 2-4 minus 2 picks the particle system for that lane.
	/// </summary>
	public IEnumerator WoodEmit(int which){
		woodParts[which - 2].emissionRate = 300;
		yield return new WaitForSeconds(0.5f);
		woodParts[which - 2].emissionRate = 0;
	}
	
	public IEnumerator SmokeEmit(int which){
		smokeParts[which - 2].emissionRate = 30;
		yield return new WaitForSeconds(1.5f);
		smokeParts[which - 2].emissionRate = 0;
	}
	
	/// <summary>
	/// While the round runs, cycles choice every 0.2 s through 0-2, 3-5 or 6-8 by the current
	/// tree's ring count. The index is clamped so the last tree is read once all are submitted, and
	/// choice becomes 9 when the round ends mid-cycle.
	/// </summary>
	public IEnumerator FirstTime() {
		float waitTime = 0.2f;
		while (finished == false){
			if (treeRingValues[Mathf.Min(treeRingValues.Length - 1, currentTree)] == 2)
				MicroGameManager.choice = 0;
			else if (treeRingValues[Mathf.Min(treeRingValues.Length - 1, currentTree)] == 3)
				MicroGameManager.choice = 3;
			else if (treeRingValues[Mathf.Min(treeRingValues.Length - 1, currentTree)] == 4)
				MicroGameManager.choice = 6;
			yield return new WaitForSeconds(waitTime);
			if (treeRingValues[Mathf.Min(treeRingValues.Length - 1, currentTree)] == 2)
				MicroGameManager.choice = 1;
			else if (treeRingValues[Mathf.Min(treeRingValues.Length - 1, currentTree)] == 3)
				MicroGameManager.choice = 4;
			else if (treeRingValues[Mathf.Min(treeRingValues.Length - 1, currentTree)] == 4)
				MicroGameManager.choice = 7;
			yield return new WaitForSeconds(waitTime);
			if (treeRingValues[Mathf.Min(treeRingValues.Length - 1, currentTree)] == 2)
				MicroGameManager.choice = 2;
			else if (treeRingValues[Mathf.Min(treeRingValues.Length - 1, currentTree)] == 3)
				MicroGameManager.choice = 5;
			else if (treeRingValues[Mathf.Min(treeRingValues.Length - 1, currentTree)] == 4)
				MicroGameManager.choice = 8;
			yield return new WaitForSeconds(waitTime);
			if (finished == true)
				MicroGameManager.choice = 9;
			yield return null;
		}
	}
}
