/*
 * A catching microgame in which a finger drags a cart sideways to catch VHS sprites as they fall
 * one at a time into a stack. Start spawns the sprites high above the screen and derives the round
 * length from how long the highest one takes to fall. Update moves the cart, fades and drops the
 * sprites, and glides caught ones into their slots. The Play coroutine judges each sprite in order
 * as it reaches its slot height. Finish reports the result once; the shared flags finished,
 * lostGame and vhsDone tie these together.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VHSStack : MonoBehaviour
{

    public bool colorChange;
    public Color colorForChange;
    [HideInInspector]
    public int               importantFinger;

    //DIFFICULTY SETTINGS
    [HideInInspector] public int     speed;
    [HideInInspector] public int     difficulty;

    //GAME SETTINGS
    [HideInInspector] public bool    finished;
    [HideInInspector] public float   length;
    [HideInInspector] public float   timer;
    [HideInInspector] public bool    clicked;
    public GameObject cart;
    [HideInInspector] public float cartLimit;
    [HideInInspector] public float allowableDistance;
    [HideInInspector] public float catchDistance;
    public GameObject[] vhsPrefabs;
    [HideInInspector] public GameObject[] vhsStack;
    [HideInInspector] public bool[] vhsDone;
    [HideInInspector] public float startHeight;
    [HideInInspector] public float vhsDistance;
    [HideInInspector] public int currentVHS;
    [HideInInspector] public float dropDistance;
    [HideInInspector] public float gameSpeed;
    [HideInInspector] public bool lostGame;
    [HideInInspector] public float awayFrom;
    public AudioClip clickSound;

    public virtual void Start()
    {
        // A value of -1 means no finger is tracked; Update then adopts the first finger that
        // exists and is in game.
        importantFinger = -1;
        clicked = false;
        cartLimit = 7f;
        allowableDistance = 2.5f;
        catchDistance = 3.1f;
        startHeight = -3.7f;
        vhsDistance = 1.1f;
        currentVHS = 0;
        dropDistance = 10f;
        lostGame = false;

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

        // One sprite more per difficulty level, so difficulty 2 gives 6 sprites.
        vhsStack = new GameObject[4 + difficulty];
        vhsDone = new bool[vhsStack.Length];
        for (int i = 0; i < vhsStack.Length; i++)
        {
            vhsStack[i] = Instantiate(vhsPrefabs[Random.Range(0, vhsPrefabs.Length)]);
            vhsStack[i].transform.parent = transform;
            vhsStack[i].transform.localScale = new Vector3(1f, 1f, 1f);
            float randomX = Random.Range(-6.5f, 6.5f);
            vhsStack[i].transform.position = new Vector3(randomX, vhsStack[i].transform.position.y, vhsStack[i].transform.position.z);
            // Sprites are spaced 10 units apart from y 22 upward, so with four sprites index 3
            // starts at y 52. Higher indices therefore land later.
            vhsStack[i].transform.position = new Vector3(vhsStack[i].transform.position.x, 22 + 10 * i, vhsStack[i].transform.position.z);
            vhsStack[i].transform.position = new Vector3(vhsStack[i].transform.position.x, vhsStack[i].transform.position.y, 5);
            vhsDone[i] = false;
        }

        // Fall speed in units per second; for example, speed 1 gives 12.
        gameSpeed = 9.5f + 2.5f * speed;

        // This is the time for the top sprite to fall its height plus 10. With four sprites at
        // speed 1 that is (52 + 10) / 12, about 5.17 seconds.
        length = (vhsStack[vhsStack.Length - 1].transform.position.y + 10) / gameSpeed;
        timer = length;
        UITimer.currentTarget = length;
        UITimer.counter = 0;
        if (colorChange) StartCoroutine(ColorChange());
        StartCoroutine(Play());
    }

    public virtual void Update()
    {
        timer -= Time.deltaTime;
        // Running out of time counts as success and ends the round with no delay.
        if (timer < 0 && !finished)
            StartCoroutine(Finish(true, 0f));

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

        // The cart follows the finger's x position, clamped to ±7, and stops following once the
        // round is finished.
        if (Finger.GetExists(importantFinger) && !Master.paused && !finished)
        {
            float tempX = Mathf.Clamp(Finger.GetPosition(importantFinger).x, -cartLimit, cartLimit);
            cart.transform.position = new Vector3(tempX, cart.transform.position.y, cart.transform.position.z);
            if (!clicked) clicked = true;
        }
        else if (!Finger.GetExists(importantFinger))
        {
            // Lifting the finger clears tracking, so the next frame can adopt any finger again.
            clicked = false;
            importantFinger = -1;
        }

        // This stays true only if every sprite is caught and the game has not been lost.
        bool gameCompletedQuickTest = true;
        for (int i = 0; i < vhsStack.Length; i++)
        {
            if (!lostGame)
            {
                // Alpha is 10 minus y, so a sprite starts to appear below y 10 and reaches alpha 1
                // at y 9.
                float colorIn = ((10 - vhsStack[i].transform.position.y));
                Color tempColor = vhsStack[i].GetComponent<SpriteRenderer>().color;
                vhsStack[i].GetComponent<SpriteRenderer>().color = new Color(tempColor.r, tempColor.g, tempColor.b, colorIn);
            }

            if (!lostGame && vhsDone[i])
            {
                var tempX = Mathf.MoveTowards(vhsStack[i].transform.position.x, cart.transform.position.x, Time.deltaTime * 20);
                vhsStack[i].transform.position = new Vector3(tempX, vhsStack[i].transform.position.y, vhsStack[i].transform.position.z);
                // Each caught sprite glides at 20 units per second to its slot at startHeight +
                // 1.1 × index; for example, index 2 sits at y -1.5.
                var tempY = Mathf.MoveTowards(vhsStack[i].transform.position.y, startHeight + vhsDistance * i, Time.deltaTime * 20);
                vhsStack[i].transform.position = new Vector3(vhsStack[i].transform.position.x, tempY, vhsStack[i].transform.position.z);
            }
            else
            {
                gameCompletedQuickTest = false;
                if (lostGame)
                {
                    // After a loss, sprites still above y 5 are hidden so they never enter view.
                    if (vhsStack[i].transform.position.y > 5)
                        vhsStack[i].GetComponent<SpriteRenderer>().color = new Color(vhsStack[i].GetComponent<SpriteRenderer>().color.r, vhsStack[i].GetComponent<SpriteRenderer>().color.g, vhsStack[i].GetComponent<SpriteRenderer>().color.b, 0);
                    // After a loss, sprites fall slower, and higher indices slower still: 0.4 ×
                    // gameSpeed for index 0, 0.25 × gameSpeed for index 3.
                    float tempY = vhsStack[i].transform.position.y - Time.deltaTime * gameSpeed * (0.4f - 0.05f * i);
                    vhsStack[i].transform.position = new Vector3(vhsStack[i].transform.position.x, tempY, vhsStack[i].transform.position.z);
                    // A negative step makes MoveTowards push x away from where the missed sprite
                    // was, scattering the rest.
                    var tempX = Mathf.MoveTowards(vhsStack[i].transform.position.x, awayFrom, Time.deltaTime * -10);
                    vhsStack[i].transform.position = new Vector3(tempX, vhsStack[i].transform.position.y, vhsStack[i].transform.position.z);
                }
                else
                {
                    float tempY = vhsStack[i].transform.position.y - Time.deltaTime * gameSpeed;
                    vhsStack[i].transform.position = new Vector3(vhsStack[i].transform.position.x, tempY, vhsStack[i].transform.position.z);
                }
            }
        }
        // Finish ignores repeat calls, so calling it every frame after completion is harmless.
        if (gameCompletedQuickTest) StartCoroutine(Finish(true, 1f));
    }

    public virtual IEnumerator Play()
    {
        for (int i = 0; i < vhsStack.Length; i++)
        {
            // Wait until sprite i has fallen 0.1 below its slot height. The 10-unit spacing makes
            // sprites arrive in index order.
            while (vhsStack[i].transform.position.y > startHeight - 0.1f + vhsDistance * i)
                yield return null;

            // A catch needs the horizontal gap to the cart under 3.1 and the round still running.
            if (Mathf.Abs(vhsStack[i].transform.position.x - cart.transform.position.x) < catchDistance && !finished)
            {
                AudioManager.PlaySound(clickSound, 0.5f, 0.4f);
                vhsDone[i] = true;
                // Parenting the sprite to the cart makes it travel with the cart from now on.
                vhsStack[i].transform.parent = cart.transform;
            }
            else
            {
                // Recording the missed x gives the loss animation in Update a point to scatter
                // from. The loop still goes on through the later sprites.
                awayFrom = vhsStack[i].transform.position.x;
                lostGame = true;
                StartCoroutine(Finish(false, 1f));
            }
        }
        yield return null;
    }

    public virtual IEnumerator Finish(bool completionStatus, float waitTime)
    {
        if (!finished)
        {
            // Setting the flag before the wait stops cart movement at once and blocks the later
            // timeout or completion calls.
            finished = true;
            yield return new WaitForSeconds(waitTime);
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
            // Clears the background tint set by ColorChange.
            if (colorChange) GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual IEnumerator ColorChange()
    {
        // Waits until half a second of the round has elapsed before tinting the background.
        while (timer > length - 0.5f)
            yield return null;
        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
        yield return null;
    }
}
