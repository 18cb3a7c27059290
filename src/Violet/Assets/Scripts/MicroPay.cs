/*
 * Runs a timed paying game: after a short delay a counter and a button appear, and each space
 * press or new touch adds one to amountIn until it reaches amountNeeded. Start hides the display
 * off to the side, sizes the timer from speed and difficulty and starts Play. After waitTime, Play
 * brings the display back and sets allow. Update refreshes the text, counts input while allow is
 * set, and calls Finish on success or timeout; Finish reports the result to the
 * GameController-tagged object only once.
 */
using UnityEngine;

[System.Serializable]
public class MicroPay : MonoBehaviour
{
    public bool colorChange;
    public Color colorForChange;

    [HideInInspector]
    public int importantFinger = -1;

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

    public ParticleSystem dollarEmitter;

    public SpriteRenderer cover;

    public GameObject creditsDisplay;

    public TextMesh inDisplay;

    public TextMesh neededDisplay;

    public GameObject button;

    /// <summary>
    /// Set by Play after waitTime; input before then adds nothing.
    /// </summary>
    public bool allow;

    [HideInInspector]
    public int amountIn = 0;

    [HideInInspector]
    public int amountNeeded;

    [HideInInspector]
    public bool clicked;

    [HideInInspector]
    public float waitTime = .8f;

    public AudioClip paySound;

    public void Start()
    {
        
        //set colors
        Color TempColor1 = cover.color;
        // The cover is hidden, and the displays and button are moved 100 units right; Play moves
        // them back by the same amount.
        TempColor1.a = 0;
        cover.color = TempColor1;

        Vector3 TempPosition1 = creditsDisplay.transform.position;
        TempPosition1.x = creditsDisplay.transform.position.x + 100;
        creditsDisplay.transform.position = TempPosition1;

        Vector3 TempPosition2 = inDisplay.transform.position;
        TempPosition2.x = inDisplay.transform.position.x + 100;
        inDisplay.transform.position = TempPosition2;

        Vector3 TempPosition3 = neededDisplay.transform.position;
        TempPosition3.x = neededDisplay.transform.position.x + 100;
        neededDisplay.transform.position = TempPosition3;

        Vector3 TempPosition4 = button.transform.position;
        TempPosition4.x = button.transform.position.x + 100;
        button.transform.position = TempPosition4;

        allow = false;
        clicked = false;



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

        // Each speed step moves tempTime 0.05 toward 0.08, so speed 1 gives 0.25 and speed 5 or
        // more gives 0.08. At difficulty 1 and speed 1, length is 10 * 0.25 + 0.8 = 3.3 seconds.
        float tempTime = .3f;
        for (int c= 0; c < speed; c++)
            tempTime = Mathf.MoveTowards(tempTime, .080f, .05f);


        length = (5 + (difficulty * 5)) * tempTime + waitTime;
        timer = length;
        UITimer.currentTarget = length;
        UITimer.counter = 0;

        // Difficulty 1 needs 5 payments.
        amountNeeded = 3 + (difficulty * 2);

        if (colorChange)
            StartCoroutine(ColorChange());

        StartCoroutine(Play());
    }

    public void Update()
    {

        inDisplay.text = amountIn.ToString();
        neededDisplay.text = amountNeeded.ToString();

        timer -= Time.deltaTime;
        if (timer < 0 && !finished)
            Finish(false, 0);

        if (amountIn >= amountNeeded && !finished)
            Finish(true, .2f);


        if (importantFinger == -1)
        {
            // The first existing in-game finger is taken, and break stops the search there.
            for (int c= 0; c < Finger.identity.Length; c++)
            {
                if (Finger.GetExists(c) && Finger.GetInGame(c))
                {
                    importantFinger = c;
                    break;
                }
            }
        }

        if (Input.GetKeyDown("space") && allow && !finished)
        {
            AudioManager.PlaySound(paySound, 1);
            dollarEmitter.Emit(10);
            amountIn ++;
        }


        // A touch counts only when it starts. A touch that starts before allow is set never pays,
        // because clicked stays true until the finger is gone.
        if (Finger.GetExists(importantFinger) && !Master.paused && !clicked && !finished)
        {
            clicked = true;
            if (allow)
            {
                AudioManager.PlaySound(paySound, 1);
                dollarEmitter.Emit(10);
                amountIn ++;
            }
        }
        else if (!Finger.GetExists(importantFinger))
        {
            clicked = false;
            importantFinger = -1;
        }
    }

    public System.Collections.IEnumerator Play()
    {

        // The delay matches the waitTime already added to length.
        yield return new WaitForSeconds(waitTime);


        Color TempColor2 = cover.color;
        TempColor2.a = 1;
        cover.color = TempColor2;



        Vector3 TempPosition1 = creditsDisplay.transform.position;
        TempPosition1.x = creditsDisplay.transform.position.x - 100;
        creditsDisplay.transform.position = TempPosition1;

        Vector3 TempPosition2 = inDisplay.transform.position;
        TempPosition2.x = inDisplay.transform.position.x - 100;
        inDisplay.transform.position = TempPosition2;

        Vector3 TempPosition3 = neededDisplay.transform.position;
        TempPosition3.x = neededDisplay.transform.position.x - 100;
        neededDisplay.transform.position = TempPosition3;

        Vector3 TempPosition4 = button.transform.position;
        TempPosition4.x = button.transform.position.x - 100;
        button.transform.position = TempPosition4;

        allow = true;
    }

    /// <summary>
    /// Acts only on the first call, guarded by finished. It broadcasts GameComplete with the result
    /// and clears the background color when colorChange is set.
    /// </summary>
    public void Finish(bool completionStatus, float waitTime)
    {
        if (!finished)
        {
            finished = true;
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

            if (colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Waits until half a second of the timer has elapsed, then sends colorForChange to the
    /// WorldUI-tagged object.
    /// </summary>
    public System.Collections.IEnumerator ColorChange()
    {
        while (timer > length - .5f)
            yield return null;

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
        yield return null;
    }
}
