/*
 * A finger-steered arcade dodging game. The player sprite follows a tracked touch while fireballs
 * sweep right to left along lanes. Start sets tuning values and launches Play, which queues a
 * sweep on a random lane every waitTime seconds. It also launches one Fireballs coroutine per
 * lane, which uses that queue to flash the lane highlight and move the fireball across. Update
 * counts survival time as score, raises speed and difficulty from it, moves the player and tests
 * every fireball for overlap, which starts Kill and Finish. The highlights array must be at least
 * as long as fireballs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class lw : MonoBehaviour {
	public bool colorChange = false;
	public Color colorForChange;
	/// <summary>
	/// -1 means no finger is tracked. Update then adopts the first finger that exists and is in
	/// game.
	/// </summary>
	[HideInInspector] public int importantFinger = -1;
	[HideInInspector] public int speed;
	[HideInInspector] public int difficulty;
	[HideInInspector] public bool finished;
	[HideInInspector] public float length;
	[HideInInspector] public float timer;
	[HideInInspector] public bool clicked = false;
	public SpriteRenderer[] highlights;
	public GameObject[] fireballs;
	/// <summary>
	/// Pending sweeps per lane. Play increments an entry and the matching Fireballs coroutine
	/// decrements it after each sweep.
	/// </summary>
	[HideInInspector] public int[] fireballsNumber;
	[HideInInspector] public float fireballLimit; 
	[HideInInspector] public float fireWidthHit;
	[HideInInspector] public float fireHeightHit;
	[HideInInspector] public float fireballSpeed;
	[HideInInspector] public float waitTime;
	[HideInInspector] public float allowableDistance;
	[HideInInspector] public bool dead;
	public GameObject player;
	public float score = 0;
	
	
	public virtual void Start () {
		// The player only follows a finger within this distance, so touching elsewhere does not
		// teleport it.
		allowableDistance = 2.5f;
		dead = false;
		fireballsNumber = new int[fireballs.Length];
		speed = 1;
		difficulty = 1;
		length = 12;
		// With speed 1 this gives 30 units per second, and with difficulty 1 a wait of 0.55
		// seconds.
		fireballSpeed = 23 + 7 * speed;
		waitTime = 0.65f - difficulty * 0.1f;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		fireballLimit = 18.3f;
		fireWidthHit = 2;
		fireHeightHit = 2;
		if (colorChange) StartCoroutine(ColorChange());
		StartCoroutine(Play());
		
		for (int i = 0; i < fireballs.Length; i++) {
			Color highlightColor = highlights[i].color;
			highlightColor.a = 0.3f;
			highlights[i].color = highlightColor;
			StartCoroutine(Fireballs(i));
		}
	}
	
	public virtual void Update () {
		if (!finished) {
			score += Time.deltaTime;
			ArcadeTimer.currentTime = score;
			// These use the speed and difficulty from the previous frame. Worked: at score 20,
			// speed becomes 3, so the next frame gives fireballSpeed 44. Difficulty reaches 2 at
			// score 100, making waitTime 0.45.
			fireballSpeed = 23 + 7 * speed;
			waitTime = 0.65f - difficulty * 0.1f;
			speed = (int) (1 + score * 0.1f);
			difficulty = (int) (1 + score * 0.01f);
		}
		
		timer -= Time.deltaTime;
		int i;
		if (importantFinger == -1) {
			for (i = 0; i < Finger.identity.Length; i++) {
				if (Finger.GetExists(i) && Finger.GetInGame(i)) {
					importantFinger = i;
					break;
				}
			}
		}
		
		if (Finger.GetExists(importantFinger) && !Master.paused) {
			if (Vector2.Distance(Finger.GetPosition(importantFinger), player.transform.position) < allowableDistance && !dead) {
				Vector3 playerPosition = player.transform.position;
				// X and y are clamped separately to the range -9 to 9.
				playerPosition.x = Mathf.Clamp(Finger.GetPosition(importantFinger).x, -9, 9);
				player.transform.position = playerPosition;
				playerPosition = player.transform.position;
				playerPosition.y = Mathf.Clamp(Finger.GetPosition(importantFinger).y, -9, 9);
				player.transform.position = playerPosition;
			}
			if (!clicked) clicked = true;
		}
		
		else if (!Finger.GetExists(importantFinger)) {
			// Lifting the tracked finger clears it so a new one can be adopted next frame.
			clicked = false;
			importantFinger = -1;
		}
		
		for (i = 0; i < fireballs.Length; i++) {
			// The hit box checks fireWidthHit horizontally, and fireHeightHit vertically measured
			// from 0.5 above the player's pivot.
			if (Mathf.Abs(player.transform.position.x - fireballs[i].transform.position.x) < fireWidthHit) {
				if (Mathf.Abs(player.transform.position.y + .5f - fireballs[i].transform.position.y) < fireHeightHit) {
					// Finish sets finished before its first yield, so Kill starts only on the
					// first hit frame. Later Finish calls return at once.
					if (!finished) StartCoroutine(Kill());
					StartCoroutine(Finish());
				}
			}
		}
	}
	
	public virtual IEnumerator Play () {
		yield return new WaitForSeconds(1);
		
		while (true) {
			// waitTime is reread on each loop, so difficulty changes take effect on the next
			// spawn.
			yield return new WaitForSeconds(waitTime);
			var randomFireball = Random.Range(0, fireballs.Length);
			fireballsNumber[randomFireball]++;
		}
	}
	
	public virtual IEnumerator Fireballs (int which) {
		while (true) {
			while (fireballsNumber[which] == 0) {
				yield return null;
			}
			
			// MoveTowards lands exactly on its target, so this exact comparison ends.
			while (highlights[which].color.a != 1) {
				Color highlightColor = highlights[which].color;
				highlightColor.a = Mathf.MoveTowards(highlights[which].color.a, 1, Time.deltaTime);
				highlights[which].color = highlightColor;
				yield return null;
			}
			
			Vector3 fireballPosition = fireballs[which].transform.position;
			// The fireball jumps to the right edge before each sweep.
			fireballPosition.x = fireballLimit;
			fireballs[which].transform.position = fireballPosition;
			
			// The loop stops within 0.1 of the left edge. The fireball then rests there until its
			// next sweep.
			while (Mathf.Abs(fireballs[which].transform.position.x - (-fireballLimit)) > 0.1f) {
				Color highlightColor = highlights[which].color;
				highlightColor.a = Mathf.MoveTowards(highlights[which].color.a, 0.3f, Time.deltaTime);
				highlights[which].color = highlightColor;
				fireballPosition = fireballs[which].transform.position;
				fireballPosition.x = Mathf.MoveTowards(fireballs[which].transform.position.x, -fireballLimit, Time.deltaTime * fireballSpeed);
				fireballs[which].transform.position = fireballPosition;
				yield return null;
			}

			while (highlights[which].color.a != 0.3f) {
				Color highlightColor = highlights[which].color;
				highlightColor.a = Mathf.MoveTowards(highlights[which].color.a, 0.3f, Time.deltaTime);
				highlights[which].color = highlightColor;
				yield return null;
			}
			
			// This removes one queued sweep and never goes below zero.
			fireballsNumber[which] = (int) Mathf.MoveTowards(fireballsNumber[which], 0, 1);
			yield return null;
		}
	}
	
	public virtual IEnumerator Kill () {
		float amount = 2;
		dead = true;
		
		while (true) {
			// Fall speed starts at 2 and grows by 20 per second while the player drifts left and
			// tilts toward 170 degrees. The loop never ends by itself.
			amount += Time.deltaTime * 20;
			Vector3 playerPosition = player.transform.position;
			playerPosition.y -= Time.deltaTime * amount;
			player.transform.position = playerPosition;
			playerPosition = player.transform.position;
			playerPosition.x -= Time.deltaTime * 10;
			player.transform.position = playerPosition;
			player.transform.rotation = Quaternion.Lerp(player.transform.rotation, Quaternion.Euler(0, 0, 170), Time.deltaTime * 5);
			yield return null;
		}
	}
	
	public virtual IEnumerator Finish () {
		if (!finished) {
			finished = true;
			yield return new WaitForSeconds(0.35f);
			GameObject.FindGameObjectWithTag("ArcadeManager").GetComponent<ArcadeManager>().FinishGame(score);
		}
	}
	
	public virtual IEnumerator ColorChange () {
		while (timer > length - 0.5f) yield return null;
		
		// DontRequireReceiver keeps the broadcast from logging an error when nothing handles it.
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
