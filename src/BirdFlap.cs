/*
 * Runs a side-scrolling flap minigame. Start lays out a row of pipes and derives the round length
 * from speed and difficulty. Once the first half second has passed, Update moves the pipes left,
 * pulls the bird down through momentum, tests each pipe for a hit and turns space-bar presses or a
 * new touch into flaps. Lasting until the timer runs out reports success, while a hit or a fall
 * below y -10 reports failure. Both go through Finish, whose finished flag lets only the first
 * report through, and ColorChange waits for the same half-second mark that starts the motion.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BirdFlap : MonoBehaviour {
	/// <summary>
	/// When set, the background is tinted with colorForChange after the opening half second and
	/// cleared when the round ends.
	/// </summary>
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
	
	public GameObject pipePrefab;
	public GameObject bird;
	public Sprite[] birdSprites;
	[HideInInspector]
	public GameObject[] pipes;
	[HideInInspector]
	public bool[] pipeMovement;
	[HideInInspector]
	public float[] pipeMovementRandomizer;
	[HideInInspector]
	public float pipeStartLocation;
	[HideInInspector]
	public float distanceBetweenPipes;
	[HideInInspector]
	public float minPipeHeight;
	[HideInInspector]
	public float maxPipeHeight;
	[HideInInspector]
	public float pipeWidth;
	[HideInInspector]
	public float gapHeight;
	[HideInInspector]
	public float terminalVelocity;
	[HideInInspector]
	public float momentumChange;
	[HideInInspector]
	public float maximumMomentum;
	[HideInInspector]
	public float pipeSpeed;
	/// <summary>
	/// Vertical speed of the bird in units per second, positive upward.
	/// </summary>
	[HideInInspector]
	public float momentum;
	[HideInInspector]
	public bool dead;
	[HideInInspector]
	public bool clicked;
	
	public AudioClip flapSound;

	public void Start(){
		importantFinger = -1;
		clicked = false;
		pipeStartLocation = 15;
		distanceBetweenPipes = 15.5f;
		minPipeHeight = -4.01f;
		maxPipeHeight = 4.01f;
		momentum = 0;
		terminalVelocity = -3;
		maximumMomentum = 30;
		pipeWidth = 4.6f;
		gapHeight = 6;
		dead = false;
		
		// The scene name decides whether speed and difficulty come from MicroTester or
		// GameManager.
		if(Application.loadedLevelName == "MicroTester") {
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else {
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		// Pipe count grows with difficulty, and both parallel arrays are sized to match.
		pipes = new GameObject[5 + difficulty];
		pipeMovement = new bool[pipes.Length];
		
		pipeMovementRandomizer = new float[pipes.Length];
		
		pipeSpeed = 14.5f + 2.5f * speed;
		momentumChange = 40 + 4.5f * speed;
		
		// Round length is the scroll distance divided by pipeSpeed: with difficulty 1 and speed 1,
		// six pipes and pipeSpeed 17 give (5 + 30 + 77.5) / 17, about 6.6 s.
		length = ((pipes.Length - 1) + pipeStartLocation * 2 + (pipes.Length - 1) * distanceBetweenPipes) / pipeSpeed;
		
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
			
		for (int i = 0; i < pipes.Length; i++){
			pipes[i] = (GameObject)Instantiate(pipePrefab, new Vector3(pipeStartLocation + i * distanceBetweenPipes, Random.Range(minPipeHeight, maxPipeHeight), transform.position.z), Quaternion.identity);
			pipes[i].transform.parent = transform;
			
			// On difficulty 3, every pipe but the first has even odds of oscillating, since the
			// integer Random.Range(0,2) yields 0 or 1; the randomizer shifts the phase of its
			// sine.
			if (difficulty == 3 && i != 0){
				if (Random.Range(0,2) == 1){
					pipeMovementRandomizer[i] = Random.Range(0f, 0.99f);
					pipeMovement[i] = true;
				}
				else{
					pipeMovementRandomizer[i] = 0;
					pipeMovement[i] = false;
				}
			}
			else
				pipeMovement[i] = false;
		}
		
		if (colorChange)
			StartCoroutine(ColorChange());
			
		Play();
	}
	
	public void Update () {
		timer -= Time.deltaTime;
		// Running out the clock counts as success.
		if (timer < 0 && finished == false)
			Finish(true, 0);
	
		// Nothing moves during the first 0.5 s; after that, momentum eases toward -maximumMomentum
		// at a rate that scales with pipeSpeed.
		if (timer < length - 0.5f){
			momentum = Mathf.Lerp(momentum, -maximumMomentum, pipeSpeed * 0.17f * Time.deltaTime);
		
			for (int i = 0; i < pipes.Length; i++){
				Vector3 newPosition = pipes[i].transform.position;
				newPosition.x = pipes[i].transform.position.x - pipeSpeed * Time.deltaTime;
				pipes[i].transform.position = newPosition;
				
				// A hit needs horizontal overlap within half pipeWidth (2.3) and a vertical offset
				// from the pipe centre beyond half the gap (3).
				if (Mathf.Abs(pipes[i].transform.position.x - bird.transform.position.x) < pipeWidth / 2){
					if (Mathf.Abs(pipes[i].transform.position.y - bird.transform.position.y) > gapHeight / 2 && dead == false){
						Quaternion rotation = bird.transform.rotation;
						Vector3 angles = rotation.eulerAngles;
						angles.z = 90;
						rotation.eulerAngles = angles;
						bird.transform.rotation = rotation;
						dead = true;
						Finish(false, 0.3f);
					}
				}
				
				if (pipeMovement[i]){
					Vector3 newPositionY = pipes[i].transform.position;
					// Oscillating pipes overwrite their spawn height every frame, swinging between
					// y -4 and 4.
					newPositionY.y = Mathf.Sin((Time.time + pipeMovementRandomizer[i]) * 2.2f) * 4;
					pipes[i].transform.position = newPositionY;
				}
			}
			
			Vector3 birdNewPos = bird.transform.position;
			birdNewPos.y = bird.transform.position.y + momentum * Time.deltaTime;
			bird.transform.position = birdNewPos;
		}
		
		if (bird.transform.position.y < -10 && dead == false){
			dead = true;
			Finish(false, 0);
		}
		
		if (Input.GetKeyDown("space") && dead == false){
			StartCoroutine(Flap());
			AudioManager.PlaySound(flapSound, 0.2f, 1.4f);
			
			// A bird falling fast gets the smaller boost: at speed 1, momentumChange is 44.5, so
			// momentum below -22.25 becomes 22.25 and anything else becomes 31.15.
			if (momentum < -momentumChange * 0.5f)
				momentum = momentumChange * 0.5f;
			else
				momentum = momentumChange * 0.7f;
		}
		
		// A dead bird scrolls left with the pipes.
		if (dead == true){
			Vector3 birdPosition = bird.transform.position;
			birdPosition.x = bird.transform.position.x - pipeSpeed * Time.deltaTime;
			bird.transform.position = birdPosition;
		}
		
		// Adopts the first finger that exists and is in game; resetting clicked here lets the new
		// touch flap once.
		if (importantFinger == -1){
			clicked = false;
			for (int i = 0; i < Finger.identity.Length; i++){
				if (Finger.GetExists(i) && Finger.GetInGame(i)){
					importantFinger = i;
					break;
				}
			}
		}
		
		if (Finger.GetExists(importantFinger) && !Master.paused){
			if (clicked == false && dead == false){
				StartCoroutine(Flap());
				
				if (momentum < -momentumChange * 0.5f)
					momentum = momentumChange * 0.5f;
				else
					momentum = momentumChange * 0.7f;
				
				clicked = true;
				AudioManager.PlaySound(flapSound, 0.2f, 1.4f);
			}
		}
		else if (!Finger.GetExists(importantFinger))
			importantFinger = -1;
	}
	
	public void Play(){
	}
	
	/// <summary>
	/// Plays a three-frame flap, so birdSprites needs at least three entries; it ends on index 0.
	/// </summary>
	public IEnumerator Flap(){
		bird.GetComponent<SpriteRenderer>().sprite = birdSprites[1];
		yield return new WaitForSeconds(0.1f);
		bird.GetComponent<SpriteRenderer>().sprite = birdSprites[2];
		yield return new WaitForSeconds(0.1f);
		bird.GetComponent<SpriteRenderer>().sprite = birdSprites[0];
	}
	
	/// <summary>
	/// The finished guard sends GameComplete only once, however many hits or timeouts call this
	/// afterwards.
	/// </summary>
	public void Finish(bool completionStatus, float waitTime){
		if (finished == false){
			finished = true;
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if (colorChange)
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Waits until 0.5 s have elapsed, which is when motion starts in Update, then broadcasts the
	/// tint.
	/// </summary>
	public IEnumerator ColorChange() {
		while(timer > length - 0.5f)
			yield return null;
	
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
