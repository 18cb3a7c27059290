using UnityEngine;
using System.Collections;

[System.Serializable]
public class CEOTend : MonoBehaviour {

    //Public color change boolean
    public bool colorChange;
    //The color to change to if colorChange is true
    public Color colorForChange;

    //This variable is used in case one of the fingers is being used to click for other obstacle games
    [HideInInspector] public int importantFinger;
    //The speed of the gameplay
    [HideInInspector] public int speed;
    //The difficulty of the gameplay
    [HideInInspector] public int difficulty;
    //Whether or not the game is completed
    [HideInInspector] public bool finished;
    //The overall length of this game (in seconds)
    [HideInInspector] public float length;
    //A timer to hold the length of the game after it has completed
    [HideInInspector] public float timer;
    //Keeps track of if a finger has already clicked. For endless games and multi fingered games it makes sure the finger registers a click per touch.
    [HideInInspector] public bool clicked;

    //The prefab of the glasses
    public GameObject glassPrefab;
    //The glasses
    [HideInInspector] public GameObject[] glasses;
    //Holding if a glass is tapped
    [HideInInspector] public bool[] tapped;
    //Holding the start of the x position for the glass
    [HideInInspector] public float glassStart;
    //Holding the height for the glass, for now its -1.406
    [HideInInspector] public float glassHeight;
    //The x position of where to pour the glass of water for now it is -5.9
    [HideInInspector] public float pourLocation;
    //The x position of where the glass needs to be reach for a good pour, this is -7.2
    [HideInInspector] public float glassEnd;
    //The speed of the glasses gameplay, this is what actually changes
    [HideInInspector] public float gameSpeed;
    //The character
    public GameObject character;
    //The full glass sprite for when the glass is poured
    public Sprite glassFull;
    //The spill sprite for when the glass is poured
    public SpriteRenderer spill;

    public virtual void Start () {
        //Initialize values
        importantFinger = -1;
        clicked = false;
        glassStart = 6.045f;
        glassHeight = -1.406f;
        pourLocation = -5.9f;
        glassEnd = -7.2f;

        //Get the speed and difficulty, if in MicroTester use those values, else get them from GameManager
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

        //Initialize glasses and tapped to the length instructed and
        glasses = new GameObject[5 + 2 * difficulty];
        tapped = new bool[glasses.Length];
        gameSpeed = 13 + 1 * speed;
        //The length is the 20 meters the first glass needs to travel across to reach the pouring point,
        // then it's 8 meters times the amount of glasses that needs to travel to pass the end of the board, all divided by the game speed
        length = (20 + 8 * glasses.Length) / gameSpeed;
        //Set the timer to length
        timer = length;
        //Set the ui timer's length  and current value
        UITimer.currentTarget = length;
        UITimer.counter = 0;
        //Go through the amount of glasses determined
        for(int i = 0; i < glasses.Length; i++)
        {
            //Instantiate a glass
            glasses[i] = Instantiate(glassPrefab) as GameObject;
            //Parent the glass to this script's gameobject
            glasses[i].transform.parent = transform;
            //Make sure that the glass is not scaled
            glasses[i].transform.localScale = new Vector3(1, 1, 1);
            //Place the glass in the starting height
            glasses[i].transform.position = new Vector3(glasses[i].transform.position.x, glassHeight, glasses[i].transform.position.z);
            //Start the first glass at 14 on the x and add 8 meters to the x for the amount of glasses that need to spawn before them
            glasses[i].transform.position = new Vector3(14 + 8 * i, glasses[i].transform.position.y, glasses[i].transform.position.z);
            //Start all glasses on the same z value, 0
            glasses[i].transform.position = new Vector3(glasses[i].transform.position.x, glasses[i].transform.position.y, 0);
            //Make sure all glasses are not visible
            glasses[i].GetComponent<SpriteRenderer>().color = new Color(glasses[i].GetComponent<SpriteRenderer>().color.r, glasses[i].GetComponent<SpriteRenderer>().color.g, glasses[i].GetComponent<SpriteRenderer>().color.b, 0);
            //Make sure all glasses arent tapped at the start
            tapped[i] = false;
        }

        if (colorChange)
            StartCoroutine(ColorChange());

        //Call Play, which is meant to start the music
        Play();
    }
	
	public virtual void Update () {
        //If the space key is pressed, pour
        if(Input.GetKeyDown(KeyCode.Space))
            Pour();

        //Decrement the timer by delta time
        timer -= Time.deltaTime;
        //If the timer is less than 0 and the puzzle has not finished, finish the puzzle in a sucessful way
        if (timer < 0 && !finished)
            StartCoroutine(Finish(true, 0));

        //If the important finger is not set ...
        if(importantFinger == -1)
        {
            //Go through the amount of fingers that the touch screen can have
            for(int i = 0; i < Finger.identity.Length; i++)
            {
                //If the finger exists and is in game, then make this finger the important finger and break this for loop
                if(Finger.GetExists(i) && Finger.GetInGame(i))
                {
                    importantFinger = i;
                    break;
                }
            }
        }

        //If the important finger exists, the game is not paused ...
        if(Finger.GetExists(importantFinger) && !Master.paused)
        {
            //If the finger has not clicked yet, then pour
            if (!clicked)
            {
                Pour();
                //Set clicked to true so that we don't click again next frame
                clicked = true;
            }
        }
        //Else, we want to register another click for endless games or multi fingered games. So if the finger doesnt exist or isnt in game, then set the finger clicked back to false and set the importantFinger to -1 so that the loop will go in this section of code
        else if(!Finger.GetExists(importantFinger))
        {
            clicked = false;
            importantFinger = -1;
        }

        //Make this boolean true for now, until something breaks it, thus meaning all glasses are complete and the puzzle gets won
        bool completionCheck = true;
        //Go through the amount of glasses
        for(int i = 0; i < glasses.Length; i++)
        {
            //If the current glass hasnt been poured yet (tapped) ...
            if(!tapped[i])
            {
                //Make completionCheck false
                completionCheck = false;
                //Make the glasses travel second speed on the x axis
                glasses[i].transform.position = new Vector3(glasses[i].transform.position.x - Time.deltaTime * gameSpeed, glasses[i].transform.position.y, glasses[i].transform.position.z);
            }

            //If the glass is past the end point and not poured (since we dont need the game to finish until all of them are poured) , then fail the game
            if ((glasses[i].transform.position.x < glassEnd) && !tapped[i])
                StartCoroutine(Finish(false, 0.2f));

            //If the glass hasnt been poured...
            if (!tapped[i])
            {
                //If the glass is in the range to be poured, make it visible
                if ((glasses[i].transform.position.x > glassEnd) && (glasses[i].transform.position.x < glassStart))
                    glasses[i].GetComponent<SpriteRenderer>().color = new Color(glasses[i].GetComponent<SpriteRenderer>().color.r, glasses[i].GetComponent<SpriteRenderer>().color.g, glasses[i].GetComponent<SpriteRenderer>().color.b, 1);
                //Else, make the glass invisible
                else
                    glasses[i].GetComponent<SpriteRenderer>().color = new Color(glasses[i].GetComponent<SpriteRenderer>().color.r, glasses[i].GetComponent<SpriteRenderer>().color.g, glasses[i].GetComponent<SpriteRenderer>().color.b, 0);
            }
        }

        //If the completion check is true, finish the game and make it a successful
        if(completionCheck)
            StartCoroutine(Finish(true, 0.3f));
    }

    public virtual void Play()
    {
        //empty for now since there is no music
    }

    //Pouring the glasses
    public virtual void Pour()
    {
        //Assume that currently a bad pour occured
        bool badPour = true;
        //Go through all the glasses
        for (int i = 0; i < glasses.Length; i++)
        {
            //Check if a glass is in the count to pour it and if a glass is not poured yet
            if (Mathf.Abs(glasses[i].transform.position.x - pourLocation) < 1 && !tapped[i])
            {
                //Set this glass to tapped (poured)
                tapped[i] = true;
                //Pour the glass by setting it's position to the pour location on the correct position on the x axis
                glasses[i].transform.position = new Vector3(pourLocation, glasses[i].transform.position.y, glasses[i].transform.position.z);
                //Set badPour to false since a successful pour happened
                badPour = false;
                //Begin to remove the glass from the board
                StartCoroutine(KillGlass(i));
            }
        }
        //If it is bad pour then turn the spill visible and start the fail limit
        if(badPour)
        {
            spill.color = new Color(spill.color.r, spill.color.g, spill.color.b, 1);
            StartCoroutine(Finish(false, 0.3f));
        }
    }
    //Removing the glass
    public virtual IEnumerator KillGlass(int which)
    {
        //Wait some for the glass to pour
        yield return new WaitForSeconds(0.2f);
        //Switch to the full glass sprite
        glasses[which].GetComponent<SpriteRenderer>().sprite = glassFull;
        //Wait some to show the sprite
        yield return new WaitForSeconds(0.2f);

        //While the glass is not fully off screen ...
        while(glasses[which].transform.position.y > -3)
        {
            //Move the glass down
            glasses[which].transform.position = new Vector3(glasses[which].transform.position.x, Mathf.MoveTowards(glasses[which].transform.position.y, -3, Time.deltaTime * 4), glasses[which].transform.position.z);
            //Slowly make the glass invisible
            glasses[which].GetComponent<SpriteRenderer>().color = new Color(glasses[which].GetComponent<SpriteRenderer>().color.r, glasses[which].GetComponent<SpriteRenderer>().color.g, glasses[which].GetComponent<SpriteRenderer>().color.b, Mathf.MoveTowards(glasses[which].GetComponent<SpriteRenderer>().color.a, 0, Time.deltaTime * 4));

            //Wait for next frame
            yield return null;
        }
    }
    //The completion of the puzzle
    public virtual IEnumerator Finish(bool completionStatus, float waitTime)
    {
        //This statement is to make sure that if the puzzle hasnt been completed, because if two conditions occur at the same time and this method is run twice,
        // the GameController will get erros since two messages got sent
        if (!finished)
        {
            //Make sure this game knows that it is finished
            finished = true;
            //Wait for the amount of time passed into this method
            yield return new WaitForSeconds(waitTime);
            //Broadcast the GameComplete() method with on the GameController and pass in the completeionStatus
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

            if (colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual IEnumerator ColorChange()
    {
        while (timer > length - 0.5f)
            yield return null;

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);

        yield return null;
    }
}
