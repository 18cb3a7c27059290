using UnityEngine;
using System.Collections;

[System.Serializable]
public class AsteroidStop : MonoBehaviour
{
	public bool colorChange;
	public Color colorForChange;		//Sprite color while minigame is running
	
	public AudioClip[] worldIntros;
	
	[HideInInspector]
	public int importantFinger;
	[HideInInspector]
	public int speed;
	[HideInInspector]
	public int difficulty;				//1 - 4

	[HideInInspector]
	public bool finished;
	[HideInInspector]
	public float length;				//Length of this minigame - duration
	[HideInInspector]
	public float timer;					//Countdown timer for minigame

	public SpriteRenderer laser;			//The laser that gets progressively larger
	public Sprite[] laserSprites;			//Sprites for said laser
	public GameObject asteroidPrefab;		//The asteroid prefab - does nothing except be clicked on
	public GameObject missilePrefab;		//The goddamn missile, yo
	public GameObject explosion;			//Explosion effect when asteroid is hit by missile
	public GameObject bar;				//The three-pixel-wide bar that you have to watch to determine when to click
	public SpriteRenderer white;			//White flash that everything fades into when missed
	public SpriteRenderer mushroom;		//Mushroom cloud

	[HideInInspector]
	public GameObject[] gameMissiles;	//How many missiles you're allowed to have on screen at a time - depends on difficulty
	[HideInInspector]
	public GameObject asteroid;		//Currently rendered asteroid

	[HideInInspector]
	public Vector3 asteroidStartLocation;	//Where the asteroid spawns and comes from
	[HideInInspector]
	public Vector3 asteroidGoal;		//Where the asteroid travels to and ends
	//The origin and destination for each missile on screen, depending on difficulty
	[HideInInspector]
	public Vector3[] missileStart;
	[HideInInspector]
	public Vector3[] missileGoal;

	[HideInInspector]
	public int missileAllowance;
	[HideInInspector]
	public float missileCountdown;		//Cooldown timer for missile firing; also drives the UI bar
	[HideInInspector]
	public float missileSpeed;
	[HideInInspector]
	public float asteroidSpeed;		//Speed at which the asteroid travels to its destination
	[HideInInspector]
	public int asteroidsLeft;		//Asteroids left before cutscene ends

	[HideInInspector]
	public float barTop;		//Maximum height for the UI bar
	[HideInInspector]
	public float counterTop;		//Maximum value for the missile firing cooldown timer

	public AudioClip explodeSound;
	public AudioClip nukeSound;



	public void Start()
	{
		// One roll in four plays a world intro: a value in [0, 10) below 2.5.
		if (Random.Range(0f, 10f) < 2.5f)
			AudioManager.PlayCutscene(worldIntros[Random.Range(0, worldIntros.Length)]);



		// -1 means no finger is tracked yet; Update picks one up later.
		importantFinger = -1;

		asteroidStartLocation = new Vector3(9.5f, 7.1f, 3.8f);
		asteroidGoal = new Vector3(-4, -3.7f, 3.8f);

		missileStart = new Vector3[3];
		missileGoal = new Vector3[3];

		missileStart[2] = new Vector3(6.184f, -3.233f, 3.8f);
		missileGoal[2] = new Vector3(-2.812f, 8.576f, 3.8f);

		missileStart[1] = new Vector3(5.624f, -3.515f, 3.8f);
		missileGoal[1] = new Vector3(-3.374f, 8.3f, 3.8f);

		missileStart[0] = new Vector3(5.06f, -3.8f, 3.8f);
		missileGoal[0] = new Vector3(-3.93f, 8.01f, 3.8f);

		missileCountdown = 0;

		white.color = new Color(white.color.r, white.color.g, white.color.b, 0);
		mushroom.color = new Color(mushroom.color.r, mushroom.color.g, mushroom.color.b, 0);


		// The test scene reads its own speed and difficulty rather than GameManager's.
		if (Application.loadedLevelName == "MicroTester")
		{
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else
		{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;		//[1-4]
		}

		length = 8;				//Same across all speed modes
		timer = length;

		UITimer.currentTarget = length;
		UITimer.counter = 0;

		// One missile per launch slot: difficulty 1 gives 3, 2 gives 2, and 3 or 4 give 1. The
		// three entries of missileStart and missileGoal cap this, so difficulty must be at least
		// 1.
		missileAllowance = Mathf.Max(1, 4 - difficulty);
		gameMissiles = new GameObject[missileAllowance];

		// Speed 1 gives missiles 14 and the asteroid 8 units per second.
		missileSpeed = 10 + speed * 4;
		asteroidSpeed = 5 + speed * 3;
		// Speed 4 at difficulty 4 gives the asteroid 5 + 12 - 6 = 11.
		if (speed > 3)
			asteroidSpeed -= difficulty * 1.5f;		//Hard mode leeway
		asteroidsLeft = 3;


		// Difficulty must lie between 1 and laserSprites.Length.
		laser.sprite = laserSprites[difficulty - 1];		//Use the correct laser

		// Read the authored bar height here, before Update starts rescaling the bar.
		barTop = bar.transform.localScale.y;
		// Speed 1 gives a 0.6 s cooldown and speed 4 gives 0.3 s.
		counterTop = 0.7f - 0.1f * speed;
		if (colorChange)
			StartCoroutine(ColorChange());
		StartCoroutine(Play());
	}


	public void Update()
	{
		white.color = new Color(white.color.r, white.color.g, white.color.b, white.color.a - Time.deltaTime * 0.13f);
		Vector3 barScale = bar.transform.localScale;
		// The bar is empty right after a launch and grows back to barTop as the cooldown drains.
		// Lerp clamps its factor, so a cooldown above counterTop just shows an empty bar.
		barScale.y = Mathf.Lerp(0, barTop, 1 - missileCountdown / counterTop);
		bar.transform.localScale = barScale;

		if (missileCountdown > 0)
			bar.GetComponent<SpriteRenderer>().color = Color.red;
		else
			bar.GetComponent<SpriteRenderer>().color = Color.green;

		// Once the game is finished the cooldown stops draining, so no more launches happen.
		if (!finished)
			missileCountdown = Mathf.MoveTowards(missileCountdown, 0, Time.deltaTime);


		if (Input.GetKeyDown(KeyCode.Space))
			Clicked();

		timer -= Time.deltaTime;
		// Running out the clock counts as a win. Repeated Finish calls are ignored once finished
		// is set.
		if (timer < 0 && !finished)
			StartCoroutine(Finish(true, 0));

		if (asteroidsLeft == 0)
			StartCoroutine(Finish(true, 1));
		if (importantFinger == -1)
		{
			for (int i = 0; i < Finger.identity.Length; i++)
			{
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}
		// A held finger calls Clicked every frame, and the cooldown limits how often that
		// launches.
		if (Finger.GetExists(importantFinger) && !Master.paused)
		{
			if (Mathf.Abs(Finger.GetPosition(importantFinger).x) < 9 && Mathf.Abs(Finger.GetPosition(importantFinger).y) < 9)
				Clicked();
		}
		else
		{
			if (!Finger.GetExists(importantFinger))
				importantFinger = -1;
		}
	}


	public IEnumerator Play()
	{
		yield return new WaitForSeconds(0.5f);
		while (asteroidsLeft > 0)
		{
			if (asteroid == null)
			{
				yield return new WaitForSeconds(0.3f);
				asteroid = (GameObject)Instantiate(asteroidPrefab, asteroidStartLocation, Quaternion.identity);
				asteroid.transform.parent = transform;
			}
			else
			{
				asteroid.transform.position = Vector3.MoveTowards(asteroid.transform.position, asteroidGoal, Time.deltaTime * asteroidSpeed);
			}

			//It's a nuke!
			if (Vector3.Distance(asteroid.transform.position, asteroidGoal) < 0.2f && !finished)
			{
				AudioManager.PlaySound(nukeSound);
				mushroom.color = new Color(mushroom.color.r, mushroom.color.g, mushroom.color.b, 1);
				white.color = new Color(white.color.r, white.color.g, white.color.b, 1);
				StartCoroutine(Finish(false, 1.5f));
			}
			yield return null;
		}
	}

	//Each missile instantiated is controlled by its own instance of Fire (with unique origin and destination)
	public void Clicked()
	{
		// Every slot launches at once, with missile i flying from missileStart[i] to
		// missileGoal[i].
		if (missileCountdown <= 0)
		{
			missileCountdown = counterTop;
			// From speed 5 up counterTop drops below 0.3, and this floor keeps launches at least
			// 0.3 s apart.
			if (missileCountdown < 0.3f)
				missileCountdown = 0.3f;		//For the sake of gameplay
			for (int i = 0; i < missileAllowance; i++)
				StartCoroutine(Fire((GameObject)Instantiate(missilePrefab, missileStart[i], Quaternion.identity), missileGoal[i]));
		}
	}


	public IEnumerator Fire(GameObject thisMissile, Vector3 thisGoal)
	{
		thisMissile.transform.parent = transform;
		// MoveTowards lands exactly on the goal, so this loop does end.
		while (thisMissile.transform.position != thisGoal)
		{
			// The hit test ignores z. Explode nulls asteroid, so any other missile on the same
			// frame skips the hit and an asteroid counts only once.
			if (asteroid != null && (Vector2.Distance(thisMissile.transform.position, asteroid.transform.position) < 1))
			{
				Destroy(thisMissile);
				Explode();
				break;
			}
			thisMissile.transform.position = Vector3.MoveTowards(thisMissile.transform.position, thisGoal, Time.deltaTime * missileSpeed);
			yield return null;
		}
	}


	//Called by Fire when they've hit
	public void Explode()
	{
		AudioManager.PlaySound(explodeSound, 0.2f);
		Instantiate(explosion, asteroid.transform.position, Quaternion.identity);
		asteroidsLeft--;
		Destroy(asteroid);
		asteroid = null;
	}


	public IEnumerator Finish(bool completionStatus, float waitTime)
	{
		if (!finished)
		{
			// The flag is set before the wait, so the first caller decides the result; a nuke
			// followed by a timeout stays a loss.
			finished = true;
			yield return new WaitForSeconds(waitTime);
			
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if (colorChange)
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
		}
	}


	//Start to alter sprite color if colorChange is true
	public IEnumerator ColorChange()
	{
		// The new background waits until the first 0.5 s have run.
		while (timer > length - 0.5f)
			yield return null;
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
