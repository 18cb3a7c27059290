/*
 * Runs a timed drag-and-drop puzzle: each round shows two header sprites, and the player drags the
 * two lenses with the same indices onto a central plug point while other lenses sit in the
 * remaining slots. Start reads speed and difficulty, sizes the timer and slot layout, then calls
 * PickNewColors to lay out the first round. Update moves the lens held by the tracked finger,
 * snaps lenses near the plug and scores the plugged set each frame. A wrong lens or a correct pair
 * starts Reload, which reshuffles through PickNewColors. After numberToBeat correct pairs, or when
 * the timer runs out, Finish reports the result to the GameController-tagged object once.
 */
using UnityEngine;

[System.Serializable]
public class LightCombine : MonoBehaviour
{
    public bool colorChange;
    public Color colorForChange;

    [HideInInspector]
    public int importantFinger = -1;

    [HideInInspector]
    public int importantLens;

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

    public SpriteRenderer[] headers;

    public SpriteRenderer[] lenses;

    public SpriteRenderer arrows;

    public Sprite[] arrowSprites;

    public SpriteRenderer completeness;

    public Sprite[] completenessSprites;

    [HideInInspector]
    public SpriteRenderer[] allowableHeader;

    [HideInInspector]
    public SpriteRenderer[] allowableLenses;

    [HideInInspector]
    public int gameProgress = 0;

    [HideInInspector]
    public bool[] lensesPlugged;

    [HideInInspector]
    public int numberOfLenses;

    [HideInInspector]
    public int[] lensChoices = new int[2];

    [HideInInspector]
    public int[] optionChoices;

    [HideInInspector]
    public Vector3[] lensLocations;

    [HideInInspector]
    public bool[] lensLocationsAvailable;

    [HideInInspector]
    public Vector3 plugLocation;

    [HideInInspector]
    public bool reloading;

    [HideInInspector]
    public int numberToBeat;

    public SpriteRenderer[] successLightThings;

    public AudioClip shuffle;

    public AudioClip success;

    public void Start()
    {
        importantLens = 0;
        lensesPlugged = new bool[lenses.Length];

        // Hide all three success lights; Update raises their alpha as progress grows, so
        // successLightThings needs at least three entries.
        Color CyanTempColor = successLightThings[0].color;
        CyanTempColor.a = 0;
        successLightThings[0].color = CyanTempColor;

        Color MagentaTempColor = successLightThings[1].color;
        MagentaTempColor.a = 0;
        successLightThings[1].color = MagentaTempColor;

        Color YellowTempColor = successLightThings[2].color;
        YellowTempColor.a = 0;
        successLightThings[2].color = YellowTempColor;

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

        // Round length shrinks with speed: tempTime is half the speed up to 2, and above that it
        // is 2 plus a tenth of the speed. For speed 2, tempTime is 1 and length is 3 * 4 = 12
        // seconds; for speed 6, tempTime is 2.6 and length is 7.2.
        float tempTime = .5f * speed;
        if (!(tempTime <= 2))
            tempTime = 2 + (.1f * speed);

        length = 3 * (5 - tempTime);
        timer = length;



        UITimer.currentTarget = length;
        UITimer.counter = 0;


        //reloader stuff
        reloading = false;




        //plug target locations

        if (difficulty == 3)
        {
            // Difficulty 3 uses four slots and every other difficulty uses three; each slot is one
            // unit lower on z than this object.
            lensLocations = new Vector3[4];
            lensLocations[0] = new Vector3(-6.03f, -1.561f, transform.position.z - 1);
            lensLocations[1] = new Vector3(-2.25f, -5.48f, transform.position.z - 1);
            lensLocations[2] = new Vector3(2.25f, -5.48f, transform.position.z - 1);
            lensLocations[3] = new Vector3(6.03f, -1.561f, transform.position.z - 1);
        }
        else
        {
            lensLocations = new Vector3[3];
            lensLocations[0] = new Vector3(-5.35f, -3.45f, transform.position.z - 1);
            lensLocations[1] = new Vector3(0, -5.48f, transform.position.z - 1);
            lensLocations[2] = new Vector3(5.35f, -3.45f, transform.position.z - 1);
        }

        lensLocationsAvailable = new bool[lensLocations.Length];
        optionChoices = new int[lensLocations.Length];

        // 3 + difficulty lenses take part, so headers and lenses must hold at least that many;
        // difficulty 3 gives six lenses for four slots.
        allowableHeader = new SpriteRenderer[3 + difficulty];
        allowableLenses = new SpriteRenderer[3 + difficulty];

        // Drop target; a lens counts as plugged when it is within 2 units of this point.
        plugLocation = new Vector3(0, .85f, transform.position.z - 1);

        for (int a = 0; a < 3 + difficulty; a++)
        {
            allowableHeader[a] = headers[a];
            allowableLenses[a] = lenses[a];

        }


        numberToBeat = 3;

        // The first round must be laid out before Update starts scoring.
        PickNewColors();

        if (colorChange)
            StartCoroutine(ColorChange());
    
        Play();
    }

    public void PickNewColors()
    {
        // Reload keeps calling this method after the last success, so completenessSprites needs
        // numberToBeat + 1 entries.
        completeness.sprite = completenessSprites[gameProgress];

        //set everything to 0
        for (int c= 0; c < lenses.Length; c++)
        {
            // Every lens is hidden and moved to x = 1000, far from the plug, so lenses left over
            // from the last round neither show nor count as plugged.
            lensesPlugged[c] = false;


            Color TempColor1 = lenses[c].color;
            TempColor1.a = 0;
            lenses[c].color = TempColor1;

            Vector3 TempPosition1 = lenses[c].transform.position;
            TempPosition1.x = 1000;
            lenses[c].transform.position = TempPosition1;
        }
        for (int c= 0; c < headers.Length; c++)
        {
            Color TempColor2 = headers[c].color;
            TempColor2.a = 0;
            headers[c].color = TempColor2;
        }

        //lens choices
        lensChoices[0] = Random.Range(0, allowableLenses.Length);
        // The second answer is redrawn up to 40 times until it differs from the first; if every
        // draw matches, both answers stay equal.
        lensChoices[1] = Random.Range(0, allowableLenses.Length);

        int counterB = 0;
        while (lensChoices[1] == lensChoices[0] && counterB < 40)
        {
            lensChoices[1] = Random.Range(0, allowableLenses.Length);
            counterB++;
        }

        //lense location choices

        for (int c= 0; c < lensLocations.Length; c++)
            lensLocationsAvailable[c] = true;

        // Two distinct slots are drawn the same way; both of them receive answer lenses,
        // lensChoices[0] and lensChoices[1].
        int finalLocation = Random.Range(0, lensLocations.Length);
        int distractionLocation = Random.Range(0, lensLocations.Length);

        counterB = 0;
        while (distractionLocation == finalLocation && counterB < 40)
        {
            distractionLocation = Random.Range(0, lensLocations.Length);
            counterB++;
        }

        optionChoices[finalLocation] = lensChoices[0];
        lensLocationsAvailable[finalLocation] = false;

        optionChoices[distractionLocation] = lensChoices[1];
        lensLocationsAvailable[distractionLocation] = false;

        // Each slot still free looks for a lens index not found in optionChoices and, as d runs
        // upward, keeps the last one found. At difficulty 0 with answers 0 and 2 placed, the third
        // slot ends with lens 1.
        for (int c= 0; c < optionChoices.Length; c++)
        {
            if (lensLocationsAvailable[c])
            {
                for (int d= 0; d < allowableLenses.Length; d++)
                {
                    bool legalTarget = false;
                    for (int e= 0; e < optionChoices.Length; e++)
                    {
                        if (optionChoices[e] == d)
                            legalTarget = true;
                    }

                    if (!legalTarget)
                    {
                        optionChoices[c] = d;
                        lensLocationsAvailable[c] = false;
                    }
                }
            }
        }

        // Shows and places each allowed lens whose index is in some slot; lenses that were not
        // chosen stay hidden at x = 1000.
        for (int c= 0; c < allowableLenses.Length; c++)
        {
            for (int d= 0; d < lensLocations.Length; d++)
            {
                if (optionChoices[d] == c)
                {
                    Color TempColor3 = allowableLenses[c].color;
                    TempColor3.a = 1;
                    allowableLenses[c].color = TempColor3;

                    allowableLenses[c].transform.position = lensLocations[d];
                }
            }
    }
        for (int c= 0; c < allowableHeader.Length; c++)
        {
            if (c == lensChoices[0] || c == lensChoices[1])
            {
                Color TempColor4 = allowableHeader[c].color;
                TempColor4.a = 1;
                allowableHeader[c].color = TempColor4;
            }
            else
            {
                Color TempColor5 = allowableHeader[c].color;
                TempColor5.a = 0;
                allowableHeader[c].color = TempColor5;
            }
        }
    }

    public void Update()
    {
        // The timeout starts Finish every frame after zero, but the finished flag lets only the
        // first call act.
        timer -= Time.deltaTime;
        if (timer < 0 && !finished)
            StartCoroutine(Finish(false, 0));

        // While no finger is tracked, any lens within 2 units of the plug counts as plugged and
        // glides onto it at 5 units per second.
        if (importantFinger == -1)
        {
            for (int c= 0; c < allowableLenses.Length; c++)
            {
                if (Vector3.Distance(allowableLenses[c].transform.position, plugLocation) < 2)
                {
                    lensesPlugged[c] = true;
                    allowableLenses[c].transform.position = Vector3.MoveTowards(allowableLenses[c].transform.position, plugLocation, Time.deltaTime * 5);
                }
                else
                    lensesPlugged[c] = false;
            }

            // Picks up a finger: the loop does not break, so the highest-index existing finger
            // wins, and importantLens becomes the lens nearest to it.
            for (int c= 0; c < Finger.identity.Length; c++)
            {
                if (Finger.GetExists(c))
                {
                    importantLens = 0;
                    importantFinger = c;

                    //find closest lens to the finger
                    for (int d= 0; d < allowableLenses.Length; d++)
                    {
                        if (Vector3.Distance(allowableLenses[d].transform.position, Finger.GetPosition(c)) < Vector3.Distance(allowableLenses[importantLens].transform.position, Finger.GetPosition(c)))
                            importantLens = d;
                    }
                }
            }

        }

        // A lens within 10 units of the tracked finger follows it, offset one unit left and one
        // unit up, and counts as unplugged while held; otherwise the finger is released.
        if (Finger.GetExists(importantFinger) && !Master.paused)
        {
            if (Vector3.Distance(allowableLenses[importantLens].transform.position, Finger.GetPosition(importantFinger)) < 10)
            {
                lensesPlugged[importantLens] = false;
                Vector3 TempPosition2 = allowableLenses[importantLens].transform.position;
                TempPosition2.x = Finger.GetPosition(importantFinger).x - 1;
                allowableLenses[importantLens].transform.position = TempPosition2;

                Vector3 TempPosition3 = allowableLenses[importantLens].transform.position;
                TempPosition3.y = Finger.GetPosition(importantFinger).y + 1;
                allowableLenses[importantLens].transform.position = TempPosition3;
            }
            else
                importantFinger = -1;
        }
        else if (!Finger.GetExists(importantFinger))
            importantFinger = -1;

        // Scores the plugged lenses: each answer lens adds one, and each other lens subtracts one
        // and starts a 0.3 second reshuffle. With both answers and one wrong lens plugged the
        // score is 1; a negative total is clamped to 0 so it can index arrowSprites.
        int AnswerCheck = 0;
        for (int c= 0; c < allowableLenses.Length; c++)
        {
            if (lensesPlugged[c])
            {
                if (c == lensChoices[0] || c == lensChoices[1])
                    AnswerCheck ++;

                else
                {
                    StartCoroutine(Reload(.3f));
                    AnswerCheck --;
                }
            }
        }


        if (AnswerCheck < 0)
            AnswerCheck = 0;

        // arrowSprites needs entries for scores 0 to 2, and its last entry is shown during a
        // reload.
        if (reloading)
        {
            //reload sign display
            arrows.sprite = arrowSprites[arrowSprites.Length - 1];
        }
        else
        {
            //normal sign shit
            arrows.sprite = arrowSprites[AnswerCheck];
        }

        //success

        if (AnswerCheck == 2 && !reloading)
        {
            // A score of 2 means both answers are plugged; setting reloading first makes progress
            // rise once per pair, and the final success reshuffles for 2 seconds.
            reloading = true;
            StartCoroutine(Reload(.3f));
            gameProgress ++;
            AudioManager.PlaySound(success, .7f);

            if (gameProgress >= numberToBeat)
                StartCoroutine(Reload(2));
            else
                StartCoroutine(Reload(.3f));

        }


        // Runs every frame once progress is reached; only the first Finish call acts.
        if (gameProgress >= numberToBeat)
            StartCoroutine(Finish(true, 1));


        //color lights

        for (int c= 0; c < successLightThings.Length; c++)
        {
            // Each completed pair lights one more success light at alpha 0.27.
            if (c < gameProgress)
            {
                Color TempColor6 = successLightThings[c].color;
                TempColor6.a = .27f;
                successLightThings[c].color = TempColor6;
            }
        }
	}


    public void Play()
    {
    }

    /// <summary>
    /// Plays the shuffle sound, then calls PickNewColors every frame for counter seconds, so the
    /// layout flickers and the last pick stays; it then clears reloading.
    /// </summary>
    public System.Collections.IEnumerator Reload(float counter)
    {
        AudioManager.PlaySound(shuffle, .7f);

        while (counter > 0)
        {
            PickNewColors();

            counter -= Time.deltaTime;
            yield return null;
        }

        reloading = false;
    }


    /// <summary>
    /// Sets finished before waiting, so repeated calls from Update do nothing. After waitTime it
    /// broadcasts GameComplete with the result to the GameController-tagged object and, when
    /// colorChange is set, resets the background to transparent black. UITimer sounds are turned
    /// off on success.
    /// </summary>
    public System.Collections.IEnumerator Finish(bool completionStatus, float waitTime)
    {
        UITimer.soundsOn = !completionStatus;
        if (!finished)
        {
            finished = true;
            yield return new WaitForSeconds(waitTime);
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

            if (colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Waits until half a second of the timer has elapsed, then broadcasts colorForChange to the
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
