/*
 * Runs a three-lane shooting microgame. Awake spawns and tints the player object, and Start sets
 * up lanes, health and ammo and derives all tuning values from the speed and difficulty it reads
 * before starting Play. Play starts one Lane coroutine per lane in random order. Each Lane spawns
 * an enemy while the shared maxEnemies budget is positive, steps it through five heights and calls
 * HurtPlayer if it is not shot first. Update turns key presses and Finger touches into shots
 * through RemoveAmmo, counts the timer down, and starts Finish, whose finished flag lets only the
 * first call report GameComplete.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DoomShoot : MonoBehaviour
{
    /// <summary>
    /// When true, Start launches ColorChange and Finish sends a transparent color to the WorldUI
    /// object's ChangeBackgroundColor receivers.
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

    /// <summary>
    /// Counts down from length in Update; ColorChange also reads it to tell how much of the round
    /// has passed.
    /// </summary>
    [HideInInspector]
    public float timer;
    [HideInInspector]
    public float leftLaneLocation;
    [HideInInspector]
    public float centerLaneLocation;
    [HideInInspector]
    public float rightLaneLocation;
    [HideInInspector]
    public float[] leftLaneHeights;
    [HideInInspector]
    public float[] centerLaneHeights;
    [HideInInspector]
    public float[] rightLaneHeights;
    /// <summary>
    /// Remaining spawn budget, shared by all three lanes; each spawn subtracts 1, and the early
    /// finish in Update waits for it to go below zero.
    /// </summary>
    [HideInInspector]
    public float maxEnemies;
    /// <summary>
    /// Largest distance, in x and y, between a touch and an enemy that still counts as a hit.
    /// </summary>
    [HideInInspector]
    public float maxDistance;
    public GameObject normalEnemy;
    public GameObject hardEnemy;
    /// <summary>
    /// Indexed by lane step 1 to 4, so each array needs at least five entries.
    /// </summary>
    public Sprite[] normalEnemySprites;
    public Sprite[] hardEnemySprites;
    public TextMesh health;
    public TextMesh ammo;
    /// <summary>
    /// Its alpha is set to 1 on each ammo-using shot and fades back in Update, or drifts toward
    /// deadColor once health reaches zero.
    /// </summary>
    public SpriteRenderer blocker;
    public Color deadColor;
    public GameObject front;
    [HideInInspector]
    public int healthLeft;
    [HideInInspector]
    public float ammoLeft;
    [HideInInspector]
    public float ammoChangeAmount;
    [HideInInspector]
    public float healthChangeAmount;
    [HideInInspector]
    public float enemySpeed;
    /// <summary>
    /// At most one live enemy per lane; null means the lane is free to spawn again.
    /// </summary>
    [HideInInspector]
    public GameObject leftEnemy;
    [HideInInspector]
    public GameObject centerEnemy;
    [HideInInspector]
    public GameObject rightEnemy;
    /// <summary>
    /// Step index from 0 to 4 into the lane's height array and the enemy's sprite array.
    /// </summary>
    [HideInInspector]
    public int leftEnemyPosition;
    [HideInInspector]
    public int centerEnemyPosition;
    [HideInInspector]
    public int rightEnemyPosition;
    [HideInInspector]
    public float pauseTime;
    [HideInInspector]
    public float movementWaitTime;
    /// <summary>
    /// Per-finger latch so a held touch fires once; it is cleared when that finger stops existing
    /// or leaves the game.
    /// </summary>
    [HideInInspector]
    public bool[] clicked;
    public GameObject playerPrefab;
    public Material customMaterial;
    [HideInInspector]
    public GameObject player;
    /// <summary>
    /// Moved to each touch shot and faded out in Update.
    /// </summary>
    public SpriteRenderer location;
    public AudioClip outOfAmmo;
    public AudioClip gunshot;

    public void Awake()
    {
        // The player copy is parented to this object, so it is destroyed with the microgame.
        player = (GameObject)Instantiate(playerPrefab);
        player.transform.position = new Vector3(0.1827f, -7.662f, transform.position.z);
        player.transform.localScale = new Vector3(1.2654f, 1.2654f, 1.2654f);
        player.transform.parent = transform;
        player.AddComponent(typeof(ChangeObjectColor));
        ((ChangeObjectColor)player.GetComponent(typeof(ChangeObjectColor))).doToChildren = true;
        ((ChangeObjectColor)player.GetComponent(typeof(ChangeObjectColor))).ChangeHue(player.transform, new Color(0.5f, 0.85f, 1, 1));
    }

    public void Start()
    {
        importantFinger = -1;
        // Start with the blocker invisible; each shot sets it opaque again.
        Color blockerColor = blocker.color;
        blockerColor.a = 0;
        blocker.color = blockerColor;
        leftLaneLocation = -6;
        centerLaneLocation = 0;
        rightLaneLocation = 6;
        leftLaneHeights = new float[5];
        centerLaneHeights = new float[5];
        rightLaneHeights = new float[5];
        healthLeft = 100;
        ammoLeft = 100;
        maxDistance = 4;
        clicked = new bool[5];
        clicked = new bool[5];
        //TO FIGURE OUT HEIGHTS
        //position of sprite on screen / by 1.35 = position relative to center of camera. + 7.41 to get actual. Lane starts y 0;
        //moves at 1/5 of total screen
        leftLaneHeights = new float[] { -0.5f, -0.85f, -1.25f, -1.65f, -2 };
        centerLaneHeights = new float[] { 2, 1f, 0f, -1, -2 };
        // Both side lanes share one array object, so changing an entry changes both lanes.
        rightLaneHeights = leftLaneHeights;
        leftEnemyPosition = 0;
        centerEnemyPosition = 0;
        rightEnemyPosition = 0;

        // Inside the MicroTester scene the settings come from MicroTester, otherwise from
        // GameManager.
        if (Application.loadedLevelName == "MicroTester")
        {
            // The int cast drops the fraction, so a multiplier of 1.7 gives speed 1.
            speed = (int)MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }

        else
        {
            speed = (int)GameManager.speed;
            difficulty = GameManager.difficulty;
        }

        length = 2 + 0.1f / speed;
        // Round length in seconds grows with difficulty: difficulty 2 gives 14 seconds.
        length = 10 + 2 * difficulty;
        timer = length;
        UITimer.currentTarget = length;
        UITimer.counter = 0;
        pauseTime = 1.4f;
        movementWaitTime = 0.3f;
        // With pauseTime 1.4 the divisor is 1.68, so a 14-second round gives a budget of 8.33,
        // which allows nine spawns (8.33, 7.33, … 0.33, then -0.67).
        maxEnemies = length / (pauseTime * 1.2f);
        float scalar = 0.5f + 0.1f * difficulty;
        // For difficulty 2, scalar is 0.7 and each shot costs 100 / 8.33 * 0.7 ≈ 8.4 ammo.
        ammoChangeAmount = 100 / maxEnemies * scalar;
        // speed 1 gives 1.3 and speed 2 gives 1.8, scaling how fast Lane's counter reaches
        // movementWaitTime.
        enemySpeed = 0.8f + 0.5f * speed;
        // Damage per enemy that reaches the end: difficulty 1 gives 30 (four hits to zero), 2
        // gives 48 (three hits) and 3 gives 66 (two hits).
        healthChangeAmount = 12 + 18 * difficulty;

        if (colorChange)
            StartCoroutine(ColorChange());

        StartCoroutine(Play());
    }

    public void Update()
    {
        // The shot marker fades at two alpha units per second, so it disappears in half a second.
        Color locationColor = location.color;
        locationColor.a = Mathf.MoveTowards(location.color.a, 0, Time.deltaTime * 2);
        location.color = locationColor;

        // Ends the round early once every lane is empty and the budget has gone negative. This
        // starts Finish every frame while true, but only the first call gets past Finish's
        // finished check.
        if (leftEnemy == null && centerEnemy == null && rightEnemy == null && maxEnemies < 0)
            StartCoroutine(Finish(true, 0.5f));

        ammo.text = Mathf.Floor(ammoLeft) + "%";
        health.text = healthLeft + "%";

        // While alive, the blocker fades from opaque to clear in a tenth of a second.
        if (healthLeft > 0)
        {
            Color blockerColor = blocker.color;
            blockerColor.a = Mathf.MoveTowards(blocker.color.a, 0, Time.deltaTime * 10);
            blocker.color = blockerColor;
        }

        else
            blocker.color = Color.Lerp(blocker.color, deadColor, Time.deltaTime * 2.5f);

        //Use key to kill the enemy in that lane
        //Destroys the enemy in left lane.
        if (Input.GetKeyDown("left"))
        {
            // Each arrow key fires at its own lane, playing a gunshot at a different volume per
            // lane, and RemoveAmmo applies its own checks before spending ammo.
            AudioManager.PlaySound(gunshot, 0.7f);

            if (leftEnemy != null)
                Destroy(leftEnemy);

            RemoveAmmo();
        }

        if (Input.GetKeyDown("up"))
        {
            AudioManager.PlaySound(gunshot, 0.5f);

            if (centerEnemy != null)
                Destroy(centerEnemy);

            RemoveAmmo();
        }

        if (Input.GetKeyDown("right"))
        {
            AudioManager.PlaySound(gunshot, 0.3f);

            if (rightEnemy != null)
                Destroy(rightEnemy);

            RemoveAmmo();
        }

        // Runs every frame, including after finished is set; the !finished check below keeps it
        // from starting Finish more than once.
        timer -= Time.deltaTime;

        if (timer < 0 && !finished)
            StartCoroutine(Finish(true, 0));

        // At most one finger shoots per frame because of the break, and a finger skipped this way
        // still has clicked false, so it can fire on the next frame.
        for (int i = 0; i < Finger.identity.Length; i++)
        {
            // With no ammo a new touch only plays the empty sound; setting clicked first stops the
            // next check from also firing.
            if (Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && ammoLeft <= 0 && !Master.paused)
            {
                clicked[i] = true;
                AudioManager.PlaySound(outOfAmmo);
            }
            // Only a new, in-game touch while unpaused and with ammo counts as a shot.
            if (Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && ammoLeft > 0 && !Master.paused)
            {
                clicked[i] = true;
                RemoveAmmo();
                AudioManager.PlaySound(gunshot, 0.55f, Random.Range(0.95f, 1.05f));
                // Moves the shot marker to the touch point one axis at a time.
                Vector3 locationPosition = location.transform.position;
                locationPosition.x = Finger.GetPosition(i).x;
                location.transform.position = locationPosition;
                locationPosition = location.transform.position;
                locationPosition.y = Finger.GetPosition(i).y;
                location.transform.position = locationPosition;

                //Checks if and which lane was killed in and kills.
                if (leftEnemy != null && Vector2.Distance(Finger.GetPosition(i), (Vector2)leftEnemy.transform.position) < maxDistance)
                    Destroy(leftEnemy);

                if (centerEnemy != null && Vector2.Distance(Finger.GetPosition(i), (Vector2)centerEnemy.transform.position) < maxDistance)
                    Destroy(centerEnemy);

                if (rightEnemy != null && Vector2.Distance(Finger.GetPosition(i), (Vector2)rightEnemy.transform.position) < maxDistance)
                    Destroy(rightEnemy);

                // A single touch can still destroy more than one enemy if more than one lies
                // within maxDistance.
                break;
            }
            else if (!Finger.GetExists(i) || !Finger.GetInGame(i))
                clicked[i] = false;
        }
    }

    //Parallel environment for starting the lanes in random order.
    public IEnumerator Play()
    {
        // Each flag stays true until its lane's coroutine has been started, so every lane starts
        // exactly once.
        bool lane0NotDone = true;
        bool lane1NotDone = true;
        bool lane2NotDone = true;

        while (lane0NotDone || lane1NotDone || lane2NotDone)
        {
            // A roll that picks an already-started lane starts nothing, but the loop still pauses,
            // which spreads out the start times.
            int rando = Random.Range(0, 3);

            if (rando == 0)
            {
                if (lane0NotDone)
                {
                    lane0NotDone = false;
                    StartCoroutine(Lane(0));
                }
            }

            else
                if (rando == 1)
                {
                    if (lane1NotDone)
                    {
                        lane1NotDone = false;
                        StartCoroutine(Lane(1));
                    }
                }

            else
                if (rando == 2)
                {
                    if (lane2NotDone)
                    {
                        lane2NotDone = false;
                        StartCoroutine(Lane(2));
                    }
                }

            // Waits between 0.56 and 2.24 seconds with pauseTime 1.4.
            yield return new WaitForSeconds(Random.Range(pauseTime * 0.4f, pauseTime * 1.6f));
        }
    }

    //Controls the movement, appearance, and possibly the type of the enemy on the lane.
    public IEnumerator Lane(int lane)
    {
        //Where on the lane the enemy is. Once it reaches a threshold, it hurts the player and then gets destroyed automatically,
        //and then we move onto the next.
        float counter = 0;
        // counter, sprites and toCreate are local to each Lane coroutine, so each lane tracks its
        // own timing and enemy type.
        Sprite[] sprites = null;
        GameObject toCreate = null;

        // Never exits; each lane keeps running for the life of this component.
        while (true)
        {
            switch (lane)
            {
                case 0:
                    // The budget is tested before the pause, so another lane can spend it during
                    // the wait and this lane still spawns, taking maxEnemies further below zero.
                    if (leftEnemy == null && maxEnemies > 0)
                    {
                        yield return new WaitForSeconds(Random.Range(pauseTime * 0.4f, pauseTime * 1.6f));

                        // Only at difficulty 3 is there a coin flip for the hard enemy.
                        if (difficulty == 3 && Random.Range(0, 2) == 1)
                        {
                            toCreate = hardEnemy;
                            sprites = hardEnemySprites;
                        }

                        else
                        {
                            toCreate = normalEnemy;
                            sprites = normalEnemySprites;
                        }

                        leftEnemyPosition = 0;
                        // Spawns at step 0, one unit farther along z than this object, and
                        // parenting keeps its world position.
                        leftEnemy = (GameObject)Instantiate(toCreate, new Vector3(leftLaneLocation, leftLaneHeights[0], transform.position.z + 1), Quaternion.identity);
                        maxEnemies -= 1;
                        leftEnemy.transform.parent = transform;
                        counter = 0;
                    }

                    //Move enemy when move time is reached. Changes when it does damage
                    else
                        if (leftEnemy != null)
                        {
                            // Time is scaled by enemySpeed: at 1.3 a step comes about every 0.23
                            // seconds. The hard enemy adds 0.5, for about 0.17 seconds.
                            counter += Time.deltaTime * enemySpeed;

                            if (toCreate == hardEnemy)
                                counter += Time.deltaTime * 0.5f;

                            // The else below belongs to the inner check, so an enemy already at
                            // step 4 is destroyed and hurts the player the next time the counter
                            // passes the wait. That is five intervals after spawning.
                            if (counter > movementWaitTime)
                                if (leftEnemyPosition < 4)
                                {
                                    leftEnemyPosition += 1;
                                    Vector3 enemyPosition = leftEnemy.transform.position;
                                    enemyPosition.y = leftLaneHeights[leftEnemyPosition];
                                    leftEnemy.transform.position = enemyPosition;
                                    ((SpriteRenderer)leftEnemy.GetComponent(typeof(SpriteRenderer))).sprite = sprites[leftEnemyPosition];
                                    counter = 0;
                                }

                            else
                            {
                                Destroy(leftEnemy);
                                HurtPlayer();
                            }
                        }

                    break;
                case 1:
                    // Same as the left lane, using the center fields and heights.
                    if (centerEnemy == null && maxEnemies > 0)
                    {
                        yield return new WaitForSeconds(Random.Range(pauseTime * 0.4f, pauseTime * 1.6f));

                        if (difficulty == 3 && Random.Range(0, 2) == 1)
                        {
                            toCreate = hardEnemy;
                            sprites = hardEnemySprites;
                        }

                        else
                        {
                            toCreate = normalEnemy;
                            sprites = normalEnemySprites;
                        }

                        centerEnemyPosition = 0;
                        centerEnemy = (GameObject)Instantiate(toCreate, new Vector3(centerLaneLocation, centerLaneHeights[0], transform.position.z + 1), Quaternion.identity);
                        maxEnemies -= 1;
                        centerEnemy.transform.parent = transform;
                        counter = 0;
                    }

                    else
                        if (centerEnemy != null)
                        {
                            counter += Time.deltaTime * enemySpeed;

                            if (toCreate == hardEnemy)
                                counter += Time.deltaTime * 0.5f;

                            if (counter > movementWaitTime)
                                if (centerEnemyPosition < 4)
                                {
                                    centerEnemyPosition += 1;
                                    Vector3 enemyPosition = centerEnemy.transform.position;
                                    enemyPosition.y = centerLaneHeights[centerEnemyPosition];
                                    centerEnemy.transform.position = enemyPosition;
                                    ((SpriteRenderer)centerEnemy.GetComponent(typeof(SpriteRenderer))).sprite = sprites[centerEnemyPosition];
                                    counter = 0;
                                }

                            else
                            {
                                Destroy(centerEnemy);
                                HurtPlayer();
                            }
                        }

                    break;
                case 2:
                    // Same as the left lane, using the right fields and heights.
                    if (rightEnemy == null && maxEnemies > 0)
                    {
                        yield return new WaitForSeconds(Random.Range(pauseTime * 0.4f, pauseTime * 1.6f));

                        if (difficulty == 3 && Random.Range(0, 2) == 1)
                        {
                            toCreate = hardEnemy;
                            sprites = hardEnemySprites;
                        }

                        else
                        {
                            toCreate = normalEnemy;
                            sprites = normalEnemySprites;
                        }

                        rightEnemyPosition = 0;
                        rightEnemy = (GameObject)Instantiate(toCreate, new Vector3(rightLaneLocation, rightLaneHeights[0], transform.position.z + 1), Quaternion.identity);
                        maxEnemies -= 1;
                        rightEnemy.transform.parent = transform;
                        counter = 0;
                    }

                    else
                        if (rightEnemy != null)
                        {
                            counter += Time.deltaTime * enemySpeed;

                            if (toCreate == hardEnemy)
                                counter += Time.deltaTime * 0.5f;

                            if (counter > movementWaitTime)
                                if (rightEnemyPosition < 4)
                                {
                                    rightEnemyPosition += 1;
                                    Vector3 enemyPosition = rightEnemy.transform.position;
                                    enemyPosition.y = rightLaneHeights[rightEnemyPosition];
                                    rightEnemy.transform.position = enemyPosition;
                                    ((SpriteRenderer)rightEnemy.GetComponent(typeof(SpriteRenderer))).sprite = sprites[rightEnemyPosition];
                                    counter = 0;
                                }

                            else
                            {
                                Destroy(rightEnemy);
                                HurtPlayer();
                            }
                        }

                    break;
                default:
                    break;
            }

            // Waits one frame so that the movement counters advance with Time.deltaTime.
            yield return null;
        }
    }

    //Hurt player and change text and change other things.
    public void HurtPlayer()
    {
        // MoveTowards stops at zero, so health never goes negative, for example 34 minus 66 gives
        // 0.
        healthLeft = (int)Mathf.MoveTowards(healthLeft, 0, healthChangeAmount);
        StartCoroutine(Shake(front, 10));
        StartCoroutine(Shake(health.gameObject, 10));
        StartCoroutine(Shake(ammo.gameObject, 10));

        // Losing reports failure after a one-second wait, and setting finished at once keeps the
        // timer from reporting success later.
        if (healthLeft == 0)
            StartCoroutine(Finish(false, 1));
    }

    /// <summary>
    /// Spends ammo only while the round is running, the player is alive and some ammo remains.
    /// </summary>
    public void RemoveAmmo()
    {
        if (!finished && healthLeft > 0 && ammoLeft > 0)
        {
            Color blockerColor = blocker.color;
            // An opaque blocker marks the shot; Update fades it back out.
            blockerColor.a = 1;
            blocker.color = blockerColor;
            // MoveTowards clamps at zero, so a final shot of 8.4 against 3 ammo leaves 0.
            ammoLeft = Mathf.MoveTowards(ammoLeft, 0, ammoChangeAmount);
        }
    }

    //Waits for the given time, and then tells the GameManager whether the microgame was completed.
    public IEnumerator Finish(bool completionStatus, float waitTime)
    {
        // The flag is set before the wait, so calls during the delay or after it do nothing.
        if (!finished)
        {
            finished = true;
            yield return new WaitForSeconds(waitTime);
            // DontRequireReceiver keeps the broadcast from logging an error when no receiver
            // exists.
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

            // Clears the background color that ColorChange set.
            if (colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    //Waits until the microgame starts to change the background color.
    public IEnumerator ColorChange()
    {
        // Holds off until half a second of the round has passed.
        while (timer > length - 0.5f)
            yield return null;

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
        yield return null;
    }

    //Makes object shake by moving it back and forth around its origin for the given number of times.
    public IEnumerator Shake(GameObject @object, int times)
    {
        int counter = 0;
        Vector2 difference = new Vector2(0.15f, 0.15f);
        // The starting position is saved so that it can be restored exactly after the shake.
        Vector3 origin = @object.transform.position;

        while (counter < times)
        {
            Vector3 position = @object.transform.position;
            position.x = origin.x + difference.x;
            @object.transform.position = position;
            position = @object.transform.position;
            position.y = origin.y + difference.y;
            @object.transform.position = position;
            // x swings to the other side every step, y only on a random half of steps; ten steps
            // at 0.03 seconds last about 0.3 seconds.
            difference.x = difference.x * -1;

            if (Random.Range(0, 2) == 0)
                difference.y = difference.y * -1;

            counter += 1;
            yield return new WaitForSeconds(0.03f);
        }

        // Returns the object to where it began, undoing the last offset.
        @object.transform.position = origin;
    }
}
