using UnityEngine;
using System.Collections;

[System.Serializable]

public class MessUp : MonoBehaviour
{
    //SPECIAL
    public bool colorChange = false;
    public Color colorForChange;
    
    [HideInInspector]
    public int importantFinger;

    [HideInInspector]
    public int speed;
    [HideInInspector]
    public int difficulty;
    [HideInInspector]
    public bool finished = false;
    [HideInInspector]
    public float length;
    [HideInInspector]
    public float timer;
    
    //CUSTOM STUFF
    [HideInInspector]
    public bool[] clicked;
    
    public SpriteRenderer projectorSwitch;
    public SpriteRenderer[] magicButtons; 
    public SpriteRenderer smokeSlider;
    
    public Sprite[] projectorSwitchSprites;
    public Sprite[] magicButtonsSprites;
    public Sprite[] smokeSliderSprites;

    [HideInInspector]
    public float sliderLimitLeft;
    [HideInInspector]
    public float sliderLimitRight;
    [HideInInspector]
    public float sliderGoodLeft;
    [HideInInspector]
    public float sliderGoodRight;

    [HideInInspector]
    public bool projectorGood;
    [HideInInspector]
    public bool[] magicGood;
    [HideInInspector]
    public bool smokeGood;

    [HideInInspector]
    public float smokeGoal;

    [HideInInspector]
    public float waitTime;

    [HideInInspector]
    public float touchDistance;

    public ParticleSystem smokeEmitter;
    public SpriteRenderer messUpBack;
    public AudioClip buttonClick;

    [HideInInspector]
    public float failNumber;

	// Use this for initialization
    //This happens, when the game opens, before anything else in the game. It only happens once
	public virtual void Start () 
    {
        //set all the variables to what we need them to be
        importantFinger = -1;
        clicked = new bool[5];
        clicked = new bool[5];
        sliderLimitLeft = 2.13f;
        sliderLimitRight = 7.32f;
        sliderGoodLeft = 5.09f;
        sliderGoodRight = 6.2f;
        // The slider's track runs from x 2.13 to 7.32. A goal of 0.4 maps to x ≈ 4.21, left of the
        // good band 5.09 to 6.2 (goal ≈ 0.57 to 0.78), so Play drifts the slider out of the band
        // at the start.
        smokeGoal = 0.4f;
        touchDistance = 1.5f;
        projectorGood = true;
        magicGood = new bool[3];
        for (var x = 0; x < magicGood.Length; x++)
        {
            magicGood[x] = true;
        }
        failNumber = 30;
        smokeGood = true;

        //check which level we're currently loading, either MicroTester (which is the debugging level) or the game level.
        //it then loads the game's speed and difficulty in either case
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
        // Difficulty 2 gives a 14-second round.
        length = 10 + 2 * difficulty;

        //UNIQUE: the wait time is how long they wait before moving the stick again
        waitTime = Mathf.Max(2, 4 - (speed * 0.19f));

        timer = length; //this is for the UI timer
        UITimer.currentTarget = length;
        UITimer.counter = 0;
        
        //the microgame length is changed if we want to have it with the background changing color, that's what happens below
        if (colorChange)
        {
            StartCoroutine(ColorChange());
        }

        //start the execution for this level
        StartCoroutine(Play()); 

        StartCoroutine(MagicButtons());
        StartCoroutine(ProjectorSwitch());
        StartCoroutine(Smoke());
	}

    /// <summary>
    /// Update is called once per frame
    ///this happens every frame while the level exists, it's useful for checking player input
    /// </summary>
    public virtual void Update () 
    {
        timer -= Time.deltaTime; //count down from the length in seconds
        if (timer < 0 && finished == false)
        {
            // Running out the clock counts as a win in this game. Only failNumber dropping below
            // zero ends it as a loss.
            Finish(true, 0);
        }


        // clicked holds one slot per finger index, so Finger.identity must have no more than five
        // entries.
        for (var a = 0; a < Finger.identity.Length; a++)
        {
            if (finished == false && Master.paused == false && Finger.GetExists(a) == true && Finger.GetInGame(a) == true && clicked[a] == false)
            {
                clicked[a] = true;
                Debug.Log(Vector3.Distance(Finger.GetPosition(a), magicButtons[0].transform.position));
                if (Vector2.Distance(Finger.GetPosition(a), magicButtons[0].transform.position) < touchDistance)
                {
                    magicGood[0] = !magicGood[0];
                    AudioManager.PlaySound(buttonClick, 0.7f);
                }
                if (Vector2.Distance(Finger.GetPosition(a), magicButtons[1].transform.position) < touchDistance)
                {
                    magicGood[1] = !magicGood[1];
                    AudioManager.PlaySound(buttonClick, 0.7f);
                }
                if (Vector2.Distance(Finger.GetPosition(a), magicButtons[2].transform.position) < touchDistance)
                {
                    magicGood[2] = !magicGood[2];
                    AudioManager.PlaySound(buttonClick, 0.7f);
                }
                if (Vector2.Distance(Finger.GetPosition(a), projectorSwitch.transform.position) < touchDistance)
                {
                    projectorGood = !projectorGood;
                    AudioManager.PlaySound(buttonClick, 0.7f);
                }
                if (Vector2.Distance(Finger.GetPosition(a), smokeSlider.transform.position) < touchDistance)
                {
                    var newLocation = Mathf.Clamp(Finger.GetPosition(a).x, sliderLimitLeft, sliderLimitRight);
                    smokeSlider.transform.position = new Vector3(newLocation, smokeSlider.transform.position.y, smokeSlider.transform.position.z);
                    // Storing the drop point as smokeGoal keeps Play from pulling the slider back
                    // toward the old target.
                    smokeGoal = Mathf.InverseLerp(sliderLimitLeft, sliderLimitRight, smokeSlider.transform.position.x);
                    // Re-arming clicked lets a finger held on the slider keep dragging it every
                    // frame. A press on a button toggles it only once.
                    clicked[a] = false;
                }
            }
            else if (Finger.GetExists(a) == false || Finger.GetInGame(a) == false)
            {
                // Lifting the finger re-arms it for the next press.
                clicked[a] = false;
            }
        }

        if (smokeSlider.transform.position.x >= sliderGoodLeft && smokeSlider.transform.position.x <= sliderGoodRight)
        {
            smokeGood = true;
            smokeEmitter.emissionRate = 0;
        }
        else
        {
            // While the slider sits outside the good band, failNumber drains here and again below,
            // 2.6 per second in total. Each broken magic button adds 0.7 per second. From 30, with
            // everything broken (2.6 + 3 × 0.7 = 4.7 per second), the game ends in about 6.4
            // seconds.
            failNumber -= Time.deltaTime * 1.3f;
            smokeGood = false;
            // Smoke grows as failNumber falls: 20 particles per second at 30, approaching 50 as
            // failNumber nears zero.
            smokeEmitter.emissionRate = 50 - failNumber;
        }
            

        if (smokeGood)
            smokeSlider.sprite = smokeSliderSprites[0];
        else
        {
            failNumber -= Time.deltaTime * 1.3f;
            smokeSlider.sprite = smokeSliderSprites[1];
        }

        var targetAlpha = 0f;
        if (magicGood[0])
            magicButtons[0].sprite = magicButtonsSprites[0];
        else
        {
            failNumber -= Time.deltaTime * 0.7f;
            // Three broken buttons add up to 0.99, so the background's alpha follows how many are
            // off, fading at 0.5 per second.
            targetAlpha += 0.33f;
            magicButtons[0].sprite = magicButtonsSprites[1];
        }
        if (magicGood[1])
            magicButtons[1].sprite = magicButtonsSprites[0];
        else
        {
            failNumber -= Time.deltaTime * 0.7f;
            targetAlpha += 0.33f;
            magicButtons[1].sprite = magicButtonsSprites[1];
        }
        if (magicGood[2])
            magicButtons[2].sprite = magicButtonsSprites[0];
        else
        {
            failNumber -= Time.deltaTime * 0.7f;
            targetAlpha += 0.33f;
            magicButtons[2].sprite = magicButtonsSprites[1];
        }

        var fadeOperation = Mathf.MoveTowards(messUpBack.color.a, targetAlpha, Time.deltaTime * 0.5f);
        var tempColor = messUpBack.color;
        tempColor.a = fadeOperation;
        messUpBack.color = tempColor;


        if (projectorGood)
            projectorSwitch.sprite = projectorSwitchSprites[0];
        else
            projectorSwitch.sprite = projectorSwitchSprites[1];

        Debug.Log(failNumber);

        //count down to zero! this is for the fail level
        if (failNumber < 0 && finished == false)
        {
            Finish(false, 0);
        }
    }

    public virtual IEnumerator MagicButtons ()
    {
        yield return new WaitForSeconds(Random.Range(waitTime * 0.7f, waitTime * 1.3f));

        // Each sabotage loop stops once the round has finished.
        while (finished == false)
        {
            var amount = Random.value;

            if (amount < 0.35f)
            {
                magicGood[Random.Range(0, magicGood.Length)] = false;
            }
            else if (amount < 0.7f)
            {
                // Both picks may land on the same button, so this branch breaks either one or two.
                magicGood[Random.Range(0, magicGood.Length)] = false;
                magicGood[Random.Range(0, magicGood.Length)] = false;
            }
            else
            {
                magicGood[0] = false;
                magicGood[1] = false;
                magicGood[2] = false;
            }
            
            yield return null;
            yield return new WaitForSeconds(Random.Range(waitTime * 0.7f, waitTime * 1.3f));
        }
    }

    public virtual IEnumerator ProjectorSwitch()
    {
        yield return new WaitForSeconds(Random.Range(waitTime * 0.7f, waitTime * 1.3f));

        while (finished == false)
        {
            var amount = Random.value;

            // Roughly a 35% chance per cycle to switch the projector off.
            if (amount > 0.65f)
            {
                AudioManager.PlaySound(buttonClick, 0.7f);
                projectorGood = false;
            }

            yield return null;
            yield return new WaitForSeconds(Random.Range(waitTime * 0.7f, waitTime * 1.3f));
        }
    }

    public virtual IEnumerator Smoke()
    {
        yield return new WaitForSeconds(Random.Range(waitTime * 0.7f, waitTime * 1.3f));

        while (finished == false)
        {
            smokeGoal = Random.value;

            yield return new WaitForSeconds(Random.Range(waitTime * 0.7f, waitTime * 1.3f));
        }
    }

    /// <summary>
    ///when the game plays, every frame:
    /// </summary>
    public virtual IEnumerator Play ()
    {
        while (true)
        {
            var sliderPosition = smokeSlider.transform.position;
            // The slider moves at most one world unit per second toward the goal, so the player
            // can outpace the drift.
            sliderPosition.x = Mathf.MoveTowards(smokeSlider.transform.position.x, Mathf.Lerp(sliderLimitLeft, sliderLimitRight, smokeGoal), Time.deltaTime);
            smokeSlider.transform.position = sliderPosition;
            yield return null;
        }
    }

    /// <summary>
    /// when the game is over, use this with true for it to count as a win and false for it to count as a loss
    /// waitTime is the time the game waits before closing (for example, use this if you want a gif to happen)
    /// <summary>
    public virtual void Finish (bool completionStatus, float waitTime)
    {
        // Both the timer and failNumber can call this, so the guard makes sure GameComplete is
        // sent only once.
        if (finished == false)
        {
            finished = true;
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

            if (colorChange)
            {
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    ///when the microgame length is changed, if colorChange is on add in a line for when you want to change the color:
    ///	things that need to be added manually:
    ///		make sure the contents of the if statement at the end (if colorChange) are wherever you need them, they are what make the microgame hand back over to the main screen
    /// </summary>
    public virtual IEnumerator ColorChange ()
    {
        //insert in the waitTime needed, using timer. alternatively, use a WaitForSeconds function to manually choose the length manually
        while (timer > length - 0.5f)
        {
            // Holds the color change until half a second of the round has passed.
            yield return null;
        }
        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);

        yield return null; //this is for if we want to add something after the new color appears. typically, we actually want to omit this. it's just here to make the game compile
    }

    /// <summary>
    ///	you will never have to touch this! every other game function must live inside of it.
    ///	in fact, don't touch it at all. it's the whole point of these games
    /// </summary>
    public virtual void Main () 
    {}
}
