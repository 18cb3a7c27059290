using UnityEngine;
using System.Collections;

[System.Serializable]

public class PlanetLine : MonoBehaviour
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
    public bool clicked;
    [HideInInspector]
    public float smallAmount;
    [HideInInspector]
    public float largeAmount;

    public GameObject earth;
    public GameObject moon;
    public SpriteRenderer earthSuccess;
    public SpriteRenderer moonSuccess;
    public AudioClip buttonClick;

	// Use this for initialization
    //This happens, when the game opens, before anything else in the game. It only happens once
	public virtual void Start () 
    {
        //set all the variables to what we need them to be
        importantFinger = -1;
        clicked = false;
        // 40 and 60 both divide 360, so the moon comes back around after nine equal steps and the
        // earth after six.
        smallAmount = 40;
        largeAmount = 60;
        var moonColor = moonSuccess.color;
        moonColor.a = 0;
        moonSuccess.color = moonColor;
        var earthColor = earthSuccess.color;
        earthColor.a = 0;
        earthSuccess.color = earthColor;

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
        // Integer division: speed 1 gives 10 s, 2 gives 7, 3 to 5 give 6, and above 5 gives 5.
        // Speed must not be 0.
        length = 5 + 5/speed;

        timer = length; //this is for the UI timer
        UITimer.currentTarget = length;
        UITimer.counter = 0;

        // Random.Range on ints excludes the top value, so the earth starts 1–4 steps (60–240°) off
        // and the moon 2–7 steps (80–280°). On difficulty 3 the earth steps also turn the moon.
        var randomEarth = Random.Range(1, 5);
        var randomMoon = Random.Range(2, 8);
        if (Random.value < 0.5f)
        {
            for (var a = 0; a < randomEarth; a++)
            {
                BottomLeft(true);
            }
        }
        else
        {
            for (var a = 0; a < randomEarth; a++)
            {
                BottomRight(true);
            }
        }
        if (Random.value < 0.5f)
        {
            for (var a = 0; a < randomMoon; a++)
            {
                TopLeft(true);
            }
        }
        else
        {
            for (var a = 0; a < randomMoon; a++)
            {
                TopRight(true);
            }
        }

        //the microgame length is changed if we want to have it with the background changing color, that's what happens below
        if (colorChange)
        {
            StartCoroutine(ColorChange());
        }

        //start the execution for this level
        Play();    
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
            // Here running out of time is a loss. The only win is both glows reaching full at the
            // check below.
            Finish(false, 0);
        }

        //we'll store the finger in importantFinger
        if (importantFinger == -1)
        {
            // Takes the first finger that is down and in game. Only that finger is read until it
            // lifts.
            for (var a = 0; a < Finger.identity.Length; a++)
            {
                if (Finger.GetExists(a) == true && Finger.GetInGame(a) == true)
                {
                    importantFinger = a;
                    break;
                }
            }
        }

        var earthColor = earthSuccess.color;
        var moonColor = moonSuccess.color;
        // eulerAngles.z is reported in 0–360, so an aligned earth can read 359.99 and round to
        // 360. Both ends count as aligned.
        if (Mathf.Round(earth.transform.localRotation.eulerAngles.z) == 0 || Mathf.Round(earth.transform.localRotation.eulerAngles.z) == 360)
        {
            earthColor.a = Mathf.MoveTowards(earthSuccess.color.a, 1, Time.deltaTime);
            earthSuccess.color = earthColor;
            // DeltaAngle handles the wrap at 360, which gives the moon a ±10° window.
            if (Mathf.Abs(Mathf.DeltaAngle(0, moon.transform.localRotation.eulerAngles.z)) < 10)
            {
                moonColor.a = Mathf.MoveTowards(moonSuccess.color.a, 1, Time.deltaTime);
                moonSuccess.color = moonColor;
            }
            else
            {
                moonColor.a = Mathf.MoveTowards(moonSuccess.color.a, 0, Time.deltaTime);
                moonSuccess.color = moonColor;
                Debug.Log(Mathf.Abs(moon.transform.localRotation.eulerAngles.z)); 
            }
        }
        else
        {
            earthColor.a = Mathf.MoveTowards(earthSuccess.color.a, 0, Time.deltaTime);
            earthSuccess.color = earthColor;
            moonColor.a = Mathf.MoveTowards(moonSuccess.color.a, 0, Time.deltaTime);
            moonSuccess.color = moonColor;
        }
        // Each glow rises by 1 per second, so both bodies must stay aligned for about 0.95 s
        // before the win.
        if (moonSuccess.color.a >= 0.95f && earthSuccess.color.a >= 0.95f)
            Finish(true, 0); 
  
        if (Finger.GetExists(importantFinger) == true && Master.paused == false)
        {
            if (clicked == false)
            {
                // Corners lie beyond 4 units on both axes. Touches nearer the centre do nothing.
                if (Finger.GetPosition(importantFinger).x < -4 && Finger.GetPosition(importantFinger).y < -4)
                {
                    BottomLeft(false);
                }
                if (Finger.GetPosition(importantFinger).x < -4 && Finger.GetPosition(importantFinger).y > 4)
                {
                    TopLeft(false);
                }
                if (Finger.GetPosition(importantFinger).x > 4 && Finger.GetPosition(importantFinger).y < -4)
                {
                    BottomRight(false);
                }
                if (Finger.GetPosition(importantFinger).x > 4 && Finger.GetPosition(importantFinger).y > 4)
                {
                    TopRight(false);
                }
                // Set even when the touch misses every corner, so each press acts at most once
                // until the finger is lifted.
                clicked = true;
            }
        }
        else if (Finger.GetExists(importantFinger) == false)
        {
            // Letting go frees the slot so the next press can be picked up.
            clicked = false;
            importantFinger = -1;
        }
        //this is for debugging on the computer
        if (Input.GetKeyDown("left"))
            BottomLeft(false);
        if (Input.GetKeyDown("right"))
            BottomRight(false);
        if (Input.GetKeyDown("a"))
            TopLeft(false);
        if (Input.GetKeyDown("d"))
            TopRight(false);
    }
    public virtual void BottomLeft(bool now)
    {
        // On difficulty 3 the earth button also turns the moon, so fixing the earth disturbs the
        // moon.
        if (difficulty == 3)
        {
            Rotate(moon.transform, 100, -smallAmount);
            Rotate(earth.transform, 100, -largeAmount);
        }
        else
        {
            Rotate(earth.transform, 100, -largeAmount);
        }
    }
    public virtual void TopLeft(bool now)
    {
        Rotate(moon.transform, 100, -smallAmount);
    }
    public virtual void BottomRight(bool now)
    {
        if (difficulty == 3)
        {
            Rotate(moon.transform, 100, smallAmount);
            Rotate(earth.transform, 100, largeAmount);
        }
        else
        {
            Rotate(earth.transform, 100, largeAmount);
        }
    }
    public virtual void TopRight(bool now)
    {
        Rotate(moon.transform, 100, smallAmount);
    }
    public virtual void Rotate(Transform obj, float speed, float amount)
    {
        obj.Rotate(Vector3.forward, amount);
        AudioManager.PlaySound(buttonClick, 0.7f);
    }

	/// <summary>
	///when the game plays, every frame:
	/// </summary>
    public virtual void Play ()
    {}

    /// <summary>
    /// when the game is over, use this with true for it to count as a win and false for it to count as a loss
    /// waitTime is the time the game waits before closing (for example, use this if you want a gif to happen)
    /// <summary>
    public virtual void Finish (bool completionStatus, float waitTime)
    {
        // The guard makes sure GameComplete is sent only once.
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
        //insert in the waitTime needed, using timer. alternatively, use a WaitForSeconds function to manually change the colors
        while (timer > length - 0.5f)
        {
            // Waits out the first half second of the round before the color change.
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
