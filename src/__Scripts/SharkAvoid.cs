/*
 * A microgame in which the player climbs through five horizontal lanes, each holding either a
 * patrolling shark or a pair of rocks. Awake spawns the player, Start builds the lanes and sets
 * the time limit and shark speeds from speed and difficulty, and Update moves the sharks, tests
 * collisions and moves the player. Each tap or space press raises the player's target height by
 * one unit while that target keeps sinking back toward the start. Rising past y 7.5 wins, while a
 * shark hit or a timeout below that height loses, and Finish reports the result to the
 * GameController.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SharkAvoid : MonoBehaviour {

    public bool colorChange;
    public Color colorForChange;
    public AudioClip[] worldIntros;

    [HideInInspector]
    public int
    importantFinger;

    [HideInInspector]
    public int
    speed,
    difficulty;

    [HideInInspector]
    public bool
    finished;

    [HideInInspector]
    public float
    length,
    timer;

    [HideInInspector]
    public float[]
    heights;

    [HideInInspector]
    public GameObject[]
    sharks;

    [HideInInspector]
    public float[]
    speeds;

    [HideInInspector]
    public bool[]
    isShark;

    [HideInInspector]
    public float
    leftSide,
    rightSide,
    sharkLimit;

    [HideInInspector]
    public bool
    sharkExists;

    [HideInInspector]
    public float
    defaultSharkSpeed;

    [HideInInspector]
    public float
    deathDistance;

    [HideInInspector]
    public int[]
    choices;

	[HideInInspector]
	public float
	playerDest,
	playerStart;

    public GameObject
    sharkPrefab,
    rockPrefab;

    [HideInInspector]
    public GameObject
    player;

    public GameObject
    playerPrefab;

    public GameObject
    bubbles;

    [HideInInspector]
    public bool[]
    clicked;

    //Spawns the player and attaches the bubbles
    public virtual void Awake() {
        player = Instantiate(playerPrefab);
        player.transform.position = new Vector3(0.154f, -7.4919f, transform.position.z + 2.27f);
        player.transform.localScale = new Vector3(0.56f, 0.56f, 0.56f);
        player.transform.parent = transform;
        // Start overwrites this with WalkingBack, and Update keeps resetting it every frame.
        player.GetComponent<PlayerManager>().currentState = PlayerState.WalkingFront;
        player.GetComponent<PlayerManager>().speedOverride = true;
        player.GetComponent<PlayerManager>().thisSpeed = 0.2f;

        // Parenting makes the bubbles follow the player, and the bubbles keep their own z.
        bubbles.transform.parent = player.transform;
        bubbles.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, bubbles.transform.position.z);
    }

    //Game setup
    //Runs after Awake
    public virtual void Start () {
		// Plays a random intro clip one time in four, so worldIntros must be non-empty whenever
		// that branch is taken.
		if(Random.Range(0, 10f) < 2.5f)
        	AudioManager.PlayCutscene(worldIntros[Random.Range(0, worldIntros.Length)]);

        importantFinger = -1;

        // Lane heights from bottom to top, 2.5 apart; choices and the spawn loop are sized from
        // this array.
        heights = new float[] {-5.5f, -3.0f, -0.5f, 2f, 4.5f};
        leftSide = -3;
        rightSide = 3;
        sharkLimit = 7.5f;
        sharkExists = false;

        choices = new int[heights.Length];

        player.GetComponent<PlayerManager>().currentState = PlayerState.WalkingBack;
        clicked = new bool[5];

        clicked = new bool[5];

		// The player's target height sinks back to this value.
		playerStart = -7.5f;
		playerDest = playerStart;

		// Hit radius on x; on y the test uses 0.7 of it, or 0.84.
		deathDistance = 1.2f;
		
        if(Application.loadedLevelName == "MicroTester") {
            speed = (int) MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        } else {
            speed = (int) GameManager.speed;
            difficulty = GameManager.difficulty;
        }

        // Time limit in seconds, e.g. speed 1 and difficulty 1 give 3.6 - 0.3 + 1.5 = 4.8, and
        // speed 2 and difficulty 2 give 6.0.
        length = 3.6f - speed * .3f + difficulty * 1.5f;
        timer = length;
        UITimer.currentTarget = length;

        UITimer.counter = 0;

        // e.g. speed 1 gives 11, so each shark gets a speed between 7.7 and 12.65.
        defaultSharkSpeed = 9 + speed * 2;

        //Spawn Rocks and Sharks
        for(int i = 0; i < heights.Length; i++) {
            // The integer Random.Range excludes its upper bound, so difficulty 1 always yields 0
            // and every lane gets rocks.
            int choice = Random.Range(0, difficulty);

            // Below difficulty 3, every lane after the first shark gets rocks, so there is at most
            // one shark.
            if(sharkExists && difficulty < 3) {
                Instantiate(rockPrefab, new Vector3(Random.Range(leftSide * 0.8f, leftSide * 1.2f), heights[i], transform.position.z - 1), Quaternion.identity).transform.parent = transform;
                Instantiate(rockPrefab, new Vector3(Random.Range(rightSide * 0.8f, rightSide * 1.2f), heights[i], transform.position.z - 1), Quaternion.identity).transform.parent = transform;

                choices[i] = 0;
            } else if(choice > 0) {
                // Keeps lanes 1 and 2 from both holding sharks, which only matters at difficulty 3
                // or more.
                if(i == 2 && choices[i - 1] == 1) {
                    Instantiate(rockPrefab, new Vector3(Random.Range(leftSide * 0.8f, leftSide * 1.2f), heights[i], transform.position.z - 1), Quaternion.identity).transform.parent = transform;
                    Instantiate(rockPrefab, new Vector3(Random.Range(rightSide * 0.8f, rightSide * 1.2f), heights[i], transform.position.z - 1), Quaternion.identity).transform.parent = transform;

                    choices[i] = 0;
                } else {
                    GameObject[] temp = null;

                    // Grows sharks by one element by copying it out and back into a longer array.
                    temp = new GameObject[sharks.Length];

                    for(int t = 0; t < sharks.Length; t++)
                        temp[t] = sharks[t];

                    sharks = new GameObject[sharks.Length + 1];

                    for(int t = 0; t < temp.Length; t++)
                        sharks[t] = temp[t];

                    sharks[sharks.Length - 1] = Instantiate(sharkPrefab, new Vector3(Random.Range(-sharkLimit, sharkLimit), heights[i], transform.position.z - 1), Quaternion.identity);
                    sharks[sharks.Length - 1].transform.parent = transform;

                    sharkExists = true;
                    choices[i] = 1;
                }
            } else {
                Instantiate(rockPrefab, new Vector3(Random.Range(leftSide * 0.8f, leftSide * 1.2f), heights[i], transform.position.z - 1), Quaternion.identity).transform.parent = transform;
                Instantiate(rockPrefab, new Vector3(Random.Range(rightSide * 0.8f, rightSide * 1.2f), heights[i], transform.position.z - 1), Quaternion.identity).transform.parent = transform;

                choices[i] = 0;
            }
        }

        //Set the shark speeds
        speeds = new float[sharks.Length];
        // Speeds are all positive at first, so every shark starts moving right.
        for(int i = 0; i < speeds.Length; i++)
            speeds[i] = Random.Range(defaultSharkSpeed * 0.7f, defaultSharkSpeed * 1.15f);

        if(colorChange)
            StartCoroutine(ColorChange());

        Play();
	}
	
	public virtual void Update () {
        timer -= Time.deltaTime;

        // On timeout the player wins only if already above 7.5.
        if(timer < 0 && !finished) {
            if(player.transform.position.y < 7.5f)
                StartCoroutine(Finish(false, 0f));
            else
                StartCoroutine(Finish(true, 0f));
        }

        // A finger counts only on the first frame it exists in game. Its clicked flag clears once
        // it leaves, so it must lift before it counts again. The break allows at most one Clicked
        // per frame.
        for(int i = 0; i < Finger.identity.Length; i++) {
            if(Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished) {
                clicked[i] = true;
                Clicked();
                break;
            } else if(!Finger.GetExists(i) || !Finger.GetInGame(i))
                clicked[i] = false;
        }

        for(int i = 0; i < sharks.Length; i++) {
            // Reverses a shark before its next step would carry it past ±sharkLimit.
            if(sharks[i].transform.position.x + Time.deltaTime * speeds[i] > sharkLimit || sharks[i].transform.position.x + Time.deltaTime * speeds[i] < -sharkLimit)
                speeds[i] = -speeds[i];

            // The sign of the x scale makes the shark face its direction of travel.
            if(speeds[i] > 0)
                sharks[i].transform.localScale = new Vector3(-1, sharks[i].transform.localScale.y, sharks[i].transform.localScale.z);
            else
                sharks[i].transform.localScale = new Vector3(1, sharks[i].transform.localScale.y, sharks[i].transform.localScale.z);

            sharks[i].transform.position = new Vector3(sharks[i].transform.position.x + speeds[i] * Time.deltaTime, sharks[i].transform.position.y, sharks[i].transform.position.z);

            // The shark's y is lowered by 0.4 before comparing. On a hit the player is parented to
            // the shark so it is carried away.
            if(Mathf.Abs(sharks[i].transform.position.y - 0.4f - player.transform.position.y) < deathDistance * 0.7f && Mathf.Abs(sharks[i].transform.position.x - player.transform.position.x) < deathDistance) {
                player.transform.parent = sharks[i].transform;
                StartCoroutine(Finish(false, 0f));
            }
        }

        player.GetComponent<PlayerManager>().currentState = PlayerState.WalkingBack;

		if(Input.GetKeyDown("space"))
            Clicked();

		player.GetComponent<PlayerManager>().currentState = PlayerState.WalkingBack;

		if(!finished) {
			// The target sinks at 1 + 0.1 × speed units per second and the player chases it at 10
			// + 2 × speed, e.g. 1.1 and 12 at speed 1. Without taps the player falls back to -7.5.
			playerDest = Mathf.MoveTowards(playerDest, playerStart, Time.deltaTime * (1 + 0.1f * speed));
        	player.transform.position = new Vector3(player.transform.position.x, Mathf.MoveTowards(player.transform.position.y, playerDest, Time.deltaTime * (10 + speed * 2)), player.transform.position.z);
		}

		// This still runs after finishing, so a winning player keeps rising toward y 20. Repeated
		// Finish calls do nothing beyond setting soundsOn.
		if(player.transform.position.y > 7.5f) {
			player.transform.position = new Vector3(player.transform.position.x, Mathf.MoveTowards(player.transform.position.y, 20, Time.deltaTime * (10 + speed * 2)), player.transform.position.z);
			StartCoroutine(Finish(true, 0f));
		}
	}

	public virtual void Clicked() {
        // Each tap adds one unit, so from -7.5 about 15 net units are needed to pass 7.5.
        playerDest += 1;
	}

    /// <summary>
    /// Empty hook called at the end of Start for subclasses to override.
    /// </summary>
    public virtual void Play() {
    }

    public virtual IEnumerator Finish(bool completionStatus, float waitTime) {
        // Turns timer sounds off on success and on on failure, even when the call is a repeat.
        UITimer.soundsOn = !completionStatus;
        // The finished flag makes GameComplete broadcast only once and also stops player movement
        // in Update.
        if(!finished) {
            finished = true;
            yield return new WaitForSeconds(waitTime);
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

            // Resets the background to transparent black after a color change.
            if(colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual IEnumerator ColorChange() {
        // Waits until half a second of the time limit has passed before changing the background
        // once.
        while(timer > length - 0.5f)
            yield return null;

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);

        yield return null;
    }
}
