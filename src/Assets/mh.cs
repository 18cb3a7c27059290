/*
 * A flappy-style minigame: three pipes made from pipePrefab scroll left and are recycled to the
 * right of the last one, while the bird's vertical momentum decays toward -maximumMomentum and
 * each tap or space press pushes it up. Update drives everything each frame: it ramps speed with
 * elapsed time, recycles and moves pipes after a half-second delay, checks the bird against each
 * pipe gap and the bottom edge, and turns the first in-game finger into one flap per touch. Any
 * collision sets dead and starts Finish, which reports score to the ArcadeManager once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mh : MonoBehaviour {
	public bool colorChange = false;
	public Color colorForChange;
	public GameObject pipePrefab;
	public GameObject bird;
	public Sprite[] birdSprites;
	[HideInInspector] public GameObject[] pipes;
	[HideInInspector] public bool[] pipeMovement;
	[HideInInspector] public float[] pipeMovementRandomizer;
	[HideInInspector] public int importantFinger = -1;
	[HideInInspector] public float pipeStartLocation;
	[HideInInspector] public float distanceBetweenPipes;
	[HideInInspector] public float minPipeHeight;
	[HideInInspector] public float maxPipeHeight;
	[HideInInspector] public float pipeWidth;
	[HideInInspector] public float gapHeight;
	[HideInInspector] public float terminalVelocity;
	[HideInInspector] public float momentumChange;
	[HideInInspector] public float maximumMomentum;
	[HideInInspector] public float pipeSpeed;
	[HideInInspector] public float momentum;
	[HideInInspector] public float speed;
	[HideInInspector] public int difficulty;
	[HideInInspector] public bool finished;
	[HideInInspector] public float length;
	[HideInInspector] public float timer;
	[HideInInspector] public bool dead = false;
	[HideInInspector] public bool clicked = false;
	[HideInInspector] public float score = 0;
	public AudioClip flapSound;
	
	public virtual void Start () {
		// Update addresses pipes 0, 1 and 2 by index, so this count must stay three.
		pipes = new GameObject[3];
		pipeMovement = new bool[pipes.Length];
		pipeMovementRandomizer = new float[pipes.Length];
		pipeStartLocation = 10;
		distanceBetweenPipes = 15.6f;
		minPipeHeight = -2.4f;
		maxPipeHeight = 5.9f;
		momentum = 0;
		speed = 1;
		terminalVelocity = -3;
		maximumMomentum = 30;
		pipeWidth = 4.55f;
		gapHeight = 6;
		dead = false;
		score = 0;
		pipeSpeed = 14.5f + 2.5f * speed;
		momentumChange = 40 + 4.5f * speed;
		
		for (var i = 0; i < pipes.Length; i++) {
			// Pipes start at x 10, 25.6 and 41.2 with a random height in the min..max range.
			pipes[i] = Instantiate(pipePrefab, new Vector3(pipeStartLocation + i * distanceBetweenPipes, Random.Range(minPipeHeight, maxPipeHeight), transform.position.z), Quaternion.identity) as GameObject;
			pipes[i].transform.parent = transform;
			
			// The first pipe never moves; each other pipe oscillates with 80% chance, using a
			// random phase offset.
			if (i != 0) {
				if (Random.value < 0.8f) {
					pipeMovementRandomizer[i] = Random.Range(0f, 1f);
					pipeMovement[i] = true;
				}
				
				else {
					pipeMovementRandomizer[i] = 0;
					pipeMovement[i] = false;
				}
			}
			
			else pipeMovement[i] = false;
		}
		
		Play();
	}
	
	public virtual void Update () {
		if (!finished) {
			score += Time.deltaTime;
			ArcadeTimer.currentTime = score;
			// Speed rises 0.1 per second, so after 20 seconds speed is 3, pipeSpeed 22 and
			// momentumChange 53.5.
			speed += Time.deltaTime * 0.1f;
			pipeSpeed = 14.5f + 2.5f * speed;
			momentumChange = 40 + 4.5f * speed;
		}
		
		// Pipes and bird only move once timer has fallen half a second below length.
		timer -= Time.deltaTime;
		if (timer < length - 0.5f) {
			// Each pipe that leaves past -12 is placed one spacing after the pipe before it in the
			// ring (0 after 2, 1 after 0, 2 after 1), which keeps 15.6-unit gaps; its motion flag
			// is re-rolled but its phase offset is kept.
			if (pipes[0].transform.position.x < -12) {
				Vector3 pipePosition = pipes[0].transform.position;
				pipePosition.x = pipes[2].transform.position.x + distanceBetweenPipes;
				pipePosition.y = Random.Range(minPipeHeight, maxPipeHeight);
				pipes[0].transform.position = pipePosition;
				if (Random.value < 0.8f) pipeMovement[0] = true;
				else pipeMovement[0] = false;
			}
			
			if (pipes[1].transform.position.x < -12) {
				Vector3 pipePosition = pipes[1].transform.position;
				pipePosition.x = pipes[0].transform.position.x + distanceBetweenPipes;
				pipePosition.y = Random.Range(minPipeHeight, maxPipeHeight);
				pipes[1].transform.position = pipePosition;
				if (Random.value < 0.8f) pipeMovement[1] = true;
				else pipeMovement[1] = false;
			}
			
			if (pipes[2].transform.position.x < -12) {
				Vector3 pipePosition = pipes[2].transform.position;
				pipePosition.x = pipes[1].transform.position.x + distanceBetweenPipes;
				pipePosition.y = Random.Range(minPipeHeight, maxPipeHeight);
				pipes[2].transform.position = pipePosition;
				if (Random.value < 0.8f) pipeMovement[2] = true;
				else pipeMovement[2] = false;
			}

			// Gravity: momentum eases toward -30 at a rate tied to pipeSpeed, so falling gets
			// harsher as the game speeds up.
			momentum = Mathf.Lerp(momentum, -maximumMomentum, pipeSpeed * 0.17f * Time.deltaTime);
			
			for (var i = 0; i < pipes.Length; i++) {
				Vector3 pipePosition = pipes[i].transform.position;
				// Pipes on screen sit just in front of this object; ones past -11 are pushed far
				// back along z, and ones right of 11 keep their z.
				if (pipePosition.x < 11) {
					if (pipePosition.x > -11) pipePosition.z = transform.position.z - 0.1f;
					else pipePosition.z = 200;
				}
			
				pipePosition.x -= pipeSpeed * Time.deltaTime;
				pipes[i].transform.position = pipePosition;
			
				// A hit needs the bird within half a pipe width (2.275) horizontally and more than
				// half the gap (3) from the pipe centre vertically; e.g. pipe y 1 and bird y 4.5
				// differ by 3.5, a hit.
				if (Mathf.Abs(pipes[i].transform.position.x - bird.transform.position.x) < pipeWidth / 2) {
					if (Mathf.Abs(pipes[i].transform.position.y - bird.transform.position.y) > gapHeight / 2 && !dead) {
						Vector3 birdAngles = bird.transform.rotation.eulerAngles;
						birdAngles.z = 90;
						bird.transform.rotation = Quaternion.Euler(birdAngles);
						dead = true;
						StartCoroutine(Finish());
					}
				}
			
				// Moving pipes ignore their random height and follow a sine wave between -2.6 and
				// 2.6.
				if (pipeMovement[i]) {
					pipePosition = pipes[i].transform.position;
					pipePosition.y = Mathf.Sin((Time.time + pipeMovementRandomizer[i]) * 2.2f ) * 2.6f;
					pipes[i].transform.position = pipePosition;
				}
			}
		
			Vector3 birdPosition = bird.transform.position;
			birdPosition.y += momentum * Time.deltaTime;
			bird.transform.position = birdPosition;
		}
		
		// Falling below -10 also ends the run.
		if (bird.transform.position.y < -10 && !dead)
		{
			dead = true;
			StartCoroutine(Finish());
		}
		
		// A flap sets momentum to half of momentumChange if the bird falls faster than that, else
		// to 0.7 of it; at momentumChange 44.5, momentum -25 becomes 22.25 and -10 becomes 31.15.
		if (Input.GetKeyDown("space") && !dead) {
			StartCoroutine(Flap());
			AudioManager.PlaySound(flapSound, 0.2f, 1.4f);
			if (momentum < -momentumChange * 0.5f) momentum = momentumChange * 0.5f;
			else momentum = momentumChange * 0.7f;
		}
		
		// After death the bird scrolls left with the pipes.
		if (dead) {
			Vector3 birdPosition = bird.transform.position;
			birdPosition.x -= pipeSpeed * Time.deltaTime;
			bird.transform.position = birdPosition;
		}
		
		// Resetting clicked while no finger is held lets the next touch flap.
		if (importantFinger == -1) {
			clicked = false;

			for (var j = 0; j < Finger.identity.Length; j++) {
				if (Finger.GetExists(j) && Finger.GetInGame(j)) {
					importantFinger = j;
					break;
				}
			}
		}
		
		// clicked stays true until the finger lifts and importantFinger resets, so each touch
		// flaps only once.
		if (Finger.GetExists(importantFinger) && !Master.paused && !clicked && !dead) {
			StartCoroutine(Flap());
			AudioManager.PlaySound(flapSound, 0.2f, 1.4f);
			if (momentum < -momentumChange * 0.5f) momentum = momentumChange * 0.5f;
			else momentum = momentumChange * 0.7f;
			clicked = true;
		}
		
		else if (!Finger.GetExists(importantFinger)) importantFinger = -1;
		
	}
	
	public virtual void Play () {}
	
	/// <summary>
	/// Shows sprites 1 then 2 for 0.1 seconds each before returning to 0, so birdSprites needs
	/// three entries.
	/// </summary>
	public virtual IEnumerator Flap () {
		bird.GetComponent<SpriteRenderer>().sprite = birdSprites[1];
		yield return new WaitForSeconds(0.1f);
		bird.GetComponent<SpriteRenderer>().sprite = birdSprites[2];
		yield return new WaitForSeconds(0.1f);
		bird.GetComponent<SpriteRenderer>().sprite = birdSprites[0];
	}
	
	public virtual IEnumerator Finish () {
		// Setting finished before the wait makes repeat calls no-ops and freezes score and speed
		// in Update.
		if (!finished) {
			finished = true;
			yield return new WaitForSeconds(0.35f);
			GameObject.FindGameObjectWithTag("ArcadeManager").GetComponent<ArcadeManager>().FinishGame(score);
		}
	}
}
