/*
 * Runs a timed minigame in which a character sneaks toward a peanut and the player drops a cage on
 * it with space or a touch. Start reads speed and difficulty, then launches three coroutines: Flow
 * drives the walk-then-escape sequence by setting walking and escaping, Play picks animation
 * frames from those same flags, and ColorChange swaps the background once. Update moves the
 * character according to the flags, lowers the cage once drop is set, and decides between a catch
 * and an escape. Every ending goes through Finish, whose finished flag lets only the first call
 * report a result.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CEOCapture : MonoBehaviour
{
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

    public GameObject cage;

    public SpriteRenderer CEO;

    public GameObject peanut;

    public Sprite[] sneakingSprites;

    public Sprite[] runningSprites;

    [HideInInspector]
    public bool walking;

    [HideInInspector]
    public bool escaping;

    [HideInInspector]
    public Vector3 startLocation;

    [HideInInspector]
    public Vector3 peanutLocation;

    [HideInInspector]
    public Vector3 runLocation;

    [HideInInspector]
    public float walkSpeed;

    [HideInInspector]
    public bool drop;

    [HideInInspector]
    public bool caught;

    [HideInInspector]
    public float cageGoal;

    public AudioClip trapSound;

    public CEOCapture()
    {
    }

    public virtual void Start()
    {
        // -1 means no touch is being tracked; Update scans for a new finger only while it holds
        // this value.
        importantFinger = -1;
        startLocation = new Vector3(-6.77f, -4.3f, CEO.transform.position.z);
        peanutLocation = new Vector3(0.23f, -2.35f, CEO.transform.position.z);
        runLocation = new Vector3(12.65f, -13.1f, 0);
        walking = false;
        escaping = false;
        drop = false;
        cageGoal = -2.5f;
        caught = false;
        // The tester scene supplies its own settings; every other scene reads them from
        // GameManager.
        if (Application.loadedLevelName == "MicroTester")
        {
            speed = (int) MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }
        else
        {
            speed = (int) GameManager.speed;
            difficulty = GameManager.difficulty;
        }

        length = 10;
        timer = length;
        UITimer.currentTarget = length;
        UITimer.counter = 0;
        // Movement rate in units per second, e.g. speed 1 gives 3 + 2.5 = 5.5, and an escaping
        // character runs at twice this rate.
        walkSpeed = 3 + (speed * 2.5f);
        if (colorChange)
            StartCoroutine(ColorChange());

        StartCoroutine_Auto(Play());
        StartCoroutine_Auto(Flow());
    }

    public virtual void Update()
    {
        if (Input.GetKey("space"))
            drop = true;

        // Running out of time counts as a loss; the finished check inside Finish keeps the calls
        // repeated on later frames from reporting again.
        timer -= UnityEngine.Time.deltaTime;
        if (!(timer >= 0) && !finished)
            StartCoroutine_Auto(Finish(false, 0));
        // A caught character keeps moving toward the peanut under the cage instead of running off.
        if (walking || caught)
            CEO.transform.position = UnityEngine.Vector3.MoveTowards(CEO.transform.position, peanutLocation, (UnityEngine.Time.deltaTime * walkSpeed));
        else if (escaping && !caught)
            CEO.transform.position = UnityEngine.Vector3.MoveTowards(CEO.transform.position, runLocation, ((UnityEngine.Time.deltaTime * walkSpeed) * 2));
        // Called on every frame while escaping; only the first call acts, and it reports a loss
        // after 0.7 seconds.
        if (escaping)
            StartCoroutine_Auto(Finish(false, 0.7f));
        if (importantFinger == -1)
        {
            // The first finger that exists and is in the game triggers the drop and becomes the
            // tracked finger.
            for (int i = 0; i < UnityScript.Lang.Extensions.get_length(Finger.identity); i++)
            {
                if (Finger.GetExists(i) && Finger.GetInGame(i))
                {
                    drop = true;
                    importantFinger = i;

                    break;
                }
            }
        }

        if (drop)
        {
            // The cage falls at 20 units per second and stops at cageGoal.
            float cageY = Mathf.MoveTowards(cage.transform.position.y, cageGoal, (Time.deltaTime * 20));
            Vector3 cagePosition = cage.transform.position;
            cagePosition.y = cageY;
            cage.transform.position = cagePosition;
            // A catch needs the cage within 1.4 of the character horizontally, nearly landed
            // (within 0.5 of cageGoal), and the character still within 1 of the peanut's height,
            // so a character already running off is missed.
            if (UnityEngine.Mathf.Abs(cage.transform.position.x - CEO.transform.position.x) < 1.4f && UnityEngine.Mathf.Abs(cage.transform.position.y - cageGoal) < 0.5f && UnityEngine.Mathf.Abs(CEO.transform.position.y - peanutLocation.y) < 1)
            {
                caught = true;
                StartCoroutine_Auto(Finish(true, 0.5f));
            }
            else if (UnityEngine.Mathf.Abs(cage.transform.position.y - cageGoal) < 0.5f)
            {
                // A landed cage that missed sends the character running; z is set to 0, the depth
                // of runLocation.
                walking = false;
                escaping = true;
                Vector3 position = CEO.transform.position;
                position.z = 0;
                CEO.transform.position = position;
            }
        }

        // The tracked finger is kept while it still exists; once it is gone the index returns to
        // -1 so a new touch can be picked up.
        if (Finger.GetExists(importantFinger) && !Master.paused)
            return;

        if (!Finger.GetExists(importantFinger))
            importantFinger = -1;
    }

    /// <summary>
    /// Drives the approach: after a 0.4 second pause the character walks until it is within 0.1 of
    /// the peanut or an escape starts. On difficulty 3 each step walks for 0.1 to 0.3 seconds and
    /// then freezes for 0.8 to 1.6 seconds.
    /// </summary>
    public virtual IEnumerator Flow()
    {
        yield return new UnityEngine.WaitForSeconds(0.4f);
        while (!(UnityEngine.Vector3.Distance(CEO.transform.position, peanutLocation) <= 0.1f) && !escaping)
        {
            walking = true;
            if (difficulty == 3)
            {
                float counter = 0;
                float  goal = (UnityEngine.Random.Range(0.1f, 0.3f));
                while (!(counter >= goal) && !escaping)
                {
                    counter += UnityEngine.Time.deltaTime;
                    yield return null;
                }

                this.walking = (false);
                counter = (0f);
                goal = (UnityEngine.Random.Range(0.8f, 1.6f));
                while (!(counter >= goal) && !escaping)
                {
                    counter += UnityEngine.Time.deltaTime;
                    yield return null;
                }
            }

            yield return null;
        }

        // Reaching the peanut makes the character carry it, parented and raised one unit above.
        if (!(UnityEngine.Vector3.Distance(CEO.transform.position, peanutLocation) >= 0.1f))
        {
            peanut.transform.parent = CEO.transform;
            float peanutY = CEO.transform.position.y + 1;
            Vector3 position = peanut.transform.position;
            position.y = peanutY;
            peanut.transform.position = position;
        }

        walking = false;
        // The pause before escaping is 1.4 seconds on difficulty 1 and 1.1 seconds otherwise;
        // Update then moves the character toward runLocation and starts the losing Finish.
        if (difficulty == 1)
            yield return new UnityEngine.WaitForSeconds(1.4f);
        else
            yield return new UnityEngine.WaitForSeconds(1.1f);
        escaping = true;
    }

    /// <summary>
    /// Picks sprites from the walking and escaping flags: sneaking frames every 0.2 seconds,
    /// running frames every 0.1 seconds. One index serves both arrays and wraps to 0 once it
    /// reaches the current array's length.
    /// </summary>
    public virtual IEnumerator Play()
    {
        var spriteNum = 0;
        while (true)
        {
            if (walking)
            {
                if (spriteNum >= UnityScript.Lang.Extensions.get_length(sneakingSprites))
                    spriteNum = 0;
                CEO.sprite = sneakingSprites[spriteNum];
                spriteNum++;
                yield return new UnityEngine.WaitForSeconds(0.2f);
            }
            else if (escaping)
            {
                if (spriteNum >= UnityScript.Lang.Extensions.get_length(runningSprites))
                    spriteNum = 0;
                CEO.sprite = runningSprites[spriteNum];
                spriteNum++;
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }

            yield return null;
        }
    }

    public virtual void Finish(bool completionStatus)
    {
        StartCoroutine_Auto(Finish(completionStatus, 0));
    }

    /// <summary>
    /// Plays the trap sound and sets finished at once, so later calls do nothing, then waits
    /// waitTime before broadcasting GameComplete with the result and, if colorChange is on, a
    /// transparent black background color.
    /// </summary>
    public virtual IEnumerator Finish(bool completionStatus, float waitTime)
    {
        if (!finished)
        {
            AudioManager.PlaySound(trapSound);
            finished = true;
            yield return new UnityEngine.WaitForSeconds(waitTime);
            
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
            if (colorChange)
                GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Waits until half a second of the timer has passed, then sends colorForChange to the WorldUI
    /// object once.
    /// </summary>
    public virtual IEnumerator ColorChange()
    {
        while (timer >  length - 0.5f)
        {
            yield return null;
        }

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", this.colorForChange, SendMessageOptions.DontRequireReceiver);
        yield return null;
    }

    public virtual void Main()
    {
    }
}
