using UnityEngine;
using System.Collections;

[System.Serializable]
public class HellEscape : MonoBehaviour {
	public bool colorChange;
	public Color colorForChange;

	public AudioClip[] worldIntros;

	[HideInInspector]
	public int importantFinger;//needed for when multiple fingers are used to determine which is important.
	
	[HideInInspector]
	public int speed;
	
	[HideInInspector]
	public int difficulty;

	[HideInInspector]
	public bool finished;//is the game over?
	
	[HideInInspector]
	public float length;
	
	[HideInInspector]
	public float timer;//the timer counts down to 0, if not finished and it runs out, the game gets a successful completion.

	//game specific variables
	public SpriteRenderer[] demonArms;
	public Sprite[] demonSprites;
	public Sprite[] demonAltSprites;
	public SpriteRenderer[] lasers;

	[HideInInspector]
	public Sprite[] currentSprites;

	[HideInInspector]
	public float[] demonArmSpeed;
	
	[HideInInspector]
	public float[] demonArmProgress;

	[HideInInspector]
	public float touchDistance;

	[HideInInspector]
	public bool clicked;

	public SpriteRenderer flash;
	
	public AudioClip shotgunSound;
	
	//The Start function is called before the first frame update
	public virtual void Start () {
		// One start in four, on average, plays a random intro cutscene.
		if(Random.Range(0f, 10f) < 2.5f)
			AudioManager.PlayCutscene(worldIntros[Random.Range(0, worldIntros.Length)]);

		importantFinger = -1;
		demonArmProgress = new float[demonArms.Length];
		demonArmSpeed = new float[demonArms.Length];
		currentSprites = demonSprites;

		clicked = false;
		
		touchDistance = 2;//how far a finger has to be to a demonArm to trigger a touch

		if (Application.loadedLevelName == "MicroTester") {
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else {
			// Both speed and difficulty come from bossDifficulty.
			speed = GameManager.bossDifficulty;
			difficulty = GameManager.bossDifficulty;
		}
		
		// The round is a fixed 8 seconds. Surviving until the timer passes 0 is a success.
		length = 8;

		timer = length;

		//send the maxTime variable out into the world, which will read and update the player on their time remaining.
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		if(colorChange)
			StartCoroutine(ColorChange());

		// Each arm runs its own Play coroutine keyed by its index. That index also reads
		// demonArmProgress, demonArmSpeed and lasers, so lasers needs at least as many entries as
		// demonArms.
		for (var a = 0; a < demonArms.Length; a++) {
			StartCoroutine(Play(demonArms[a], a));
			StartCoroutine(Sprites());
		}
	}
	
	//Update is called once per frame
	public virtual void Update () {
		// Alpha drops by 10 per second, so a full flash fades in 0.1 s.
		var fadedColor = flash.color;
		fadedColor.a = Mathf.MoveTowards(flash.color.a, 0, Time.deltaTime * 10);
		flash.color = fadedColor;

		timer -= Time.deltaTime;
		
		if (timer < 0 && !finished)
			StartCoroutine(Finish(true, 0));
		
		// The first finger that both exists and is in the game becomes the important one.
		if (importantFinger == -1) {
			for (var i = 0; i < Finger.identity.Length; i++) {
				if (Finger.GetExists(i) && Finger.GetInGame(i)) {
					importantFinger = i;
					break;
				}
			}
		}
		
		//stop updating input if any of the various pause options are happening.  things keep happening though.
		if(Finger.GetExists(importantFinger) && !Master.paused)
			return;
		
		// Lifting the finger clears clicked, so each touch fires only one shot across all arms.
		if (!Finger.GetExists(importantFinger)) {
			clicked = false;
			importantFinger = -1;
		}
	}
	
	//the play function is a "major" function after the Start() function sets things, that does things for the duration of the game, unless it's finished.
	public virtual IEnumerator Play(SpriteRenderer arm, int number) {
		demonArmProgress[number] = 0;

		// At speed 1 the factor is 1.0, giving 0.9 to 2.8 progress per second. At speed 0 the
		// range is 0.84 to 2.32.
		demonArmSpeed[number] = Random.Range(0.7f, 1.2f) + Random.Range(0.2f, 1.6f) * (0.7f + 0.3f * speed);
		
		while (!finished) {
			// clicked is shared, so the first arm whose x lies within touchDistance consumes the
			// touch. Only the x axis is compared.
			if (Finger.GetExists(importantFinger) && !Master.paused && !clicked) {
				if (Mathf.Abs(Finger.GetPosition(importantFinger).x - arm.transform.position.x) < touchDistance) {
					AudioManager.PlaySound(shotgunSound, 0.4f, Random.Range(0.2f, 0.4f));

					flash.color = Color.red;
					var flashColor = flash.color;
					flashColor.a = 1f;
					flash.color = flashColor;

					clicked = true;

					// A shot before progress passes 3 still flashes and uses up the touch, but the
					// arm keeps coming.
					if (demonArmProgress[number] > 3f) {//if the click HIT:
						StartCoroutine(LaserFire(number));

						demonArmProgress[number] = 0;
						
						// The respawn speed scales by speed directly, giving 1.1 to 4.4 at speed
						// 2.
						demonArmSpeed[number] = Random.Range(0.7f, 1.2f) + Random.Range(0.2f, 1.6f) * speed;
					}
				}
			}

			demonArmProgress[number] = Mathf.MoveTowards(demonArmProgress[number], 8, Time.deltaTime * demonArmSpeed[number]);

			// The floor is capped at 5, so both sprite arrays need six sprites, indices 0 to 5.
			arm.sprite = currentSprites[(int)Mathf.Min(Mathf.Floor(demonArmProgress[number]), 5.5f)];

			// An arm past 7 fails the game after 0.5 s. Repeated calls during the wait do nothing,
			// because Finish sets finished first.
			if(demonArmProgress[number] > 7)
				StartCoroutine(Finish(false, 0.5f));
			
			yield return null;
		}
	}

	public virtual IEnumerator LaserFire (int which) {
		lasers[which].enabled = true;
		
		yield return new WaitForSeconds(0.5f);

		lasers[which].enabled = false;
	}

	/// <summary>
	/// Loops forever, showing the main sprites for 0.3 s and the alternate set for 0.1 s plus a
	/// frame.
	/// </summary>
	public virtual IEnumerator Sprites () {
		//do the animation over and over
		while (true) {
			currentSprites = demonSprites;
			yield return new WaitForSeconds(0.3f);

			currentSprites = demonAltSprites;
			yield return new WaitForSeconds(0.1f);
			
			yield return null;
		}
	}

	//things to do at the end:
	public virtual IEnumerator Finish(bool completionStatus, float waitTime) {
		// finished is set before the wait, so Play loops stop at once and later Finish calls are
		// ignored.
		if (!finished) {
			if (!completionStatus)
				StartCoroutine(Redness());
			
			finished = true;
			
			yield return new WaitForSeconds(waitTime);
			
			//Do end-of-game duties on everything that listens, including the GameManager and the AudioManager.
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

			//change the background color of the game
			if(colorChange)
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Never stops. Each frame it moves this object's renderer colour toward red by a
	/// Time.deltaTime fraction of the gap.
	/// </summary>
	public virtual IEnumerator Redness () {
		while(true) {
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = Color.Lerp((GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color, Color.red, Time.deltaTime);

			yield return null;
		}
	}
	
	public virtual IEnumerator ColorChange () {
		while (timer > length - 0.5f)
			yield return null;

		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		
		yield return null;
	}
}
