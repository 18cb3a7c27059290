using UnityEngine;
using System.Collections;

[System.Serializable]
   
public class Dictionary 
{
    public Word[] difficulty1Words;
    public Word[] difficulty2Words;
    public Word[] difficulty3Words;
}

[System.Serializable]
public class Word
{
    public string word;
    public Letter[] letters;
}

[System.Serializable]
public class Letter
{
    public string letter;
    public Vector3 location;
}

[System.Serializable]

public class OuijaBoard : MonoBehaviour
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
    public Dictionary dict;
    public TextMesh[] displays;
    public GameObject marker;
    public GameObject markerHolder;
    public GameObject glow;

    [HideInInspector]
    public float allowableDistance = 1.5f;

    [HideInInspector]
    public Word currentWord;
    [HideInInspector]
    public int currentLetter;

    [HideInInspector]
    public TextMesh wordDisplay;
    [HideInInspector]
    public float shakeAmount;

    // Use this for initialization
    //This happens, when the game opens, before anything else in the game. It only happens once
    public virtual void Start()
    {
        //set all the variables to what we need them to be
        importantFinger = -1;
        clicked = false;
        currentLetter = 0;
        shakeAmount = 0;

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
        if (difficulty == 1)
        {
            currentWord = dict.difficulty1Words[Random.Range(0, dict.difficulty1Words.Length)];
        }
        else if (difficulty == 2)
        {
            currentWord = dict.difficulty2Words[Random.Range(0, dict.difficulty2Words.Length)];
        }
        else
        {
            currentWord = dict.difficulty3Words[Random.Range(0, dict.difficulty3Words.Length)];
        }
        length = currentWord.word.Length * (5 - (0.2f * (speed)));

        timer = length; //this is for the UI timer
        UITimer.currentTarget = length;
        UITimer.counter = 0;


        wordDisplay = displays[currentWord.word.Length - 1];
        //the microgame length is changed if we want to have it with the background changing color, that's what happens below
        if (colorChange)
        {
            StartCoroutine(ColorChange());
        }

        //start the execution for this level
        StartCoroutine(Play());
        StartCoroutine(Shake());
    }

    /// <summary>
    /// Update is called once per frame
    ///this happens every frame while the level exists, it's useful for checking player input
    /// </summary>
    public virtual void Update()
    {
        timer -= Time.deltaTime; //count down from the length in seconds
        if (timer < 0 && finished == false)
        {
            Finish(false, 0);
        }


        //we'll store the finger in importantFinger
        if (importantFinger == -1)
        {
            for (var a = 0; a < Finger.identity.Length; a++)
            {
                if (Finger.GetExists(a) == true && Finger.GetInGame(a) == true)
                {
                    importantFinger = a;
                    break;
                }
            }
        }
        if (Finger.GetExists(importantFinger) == true && Master.paused == false)
        {
            if (Vector2.Distance(Finger.GetPosition(importantFinger), markerHolder.transform.position) < 3.5f && Finger.GetInGame(importantFinger))
            {
                markerHolder.transform.position = new Vector3(Finger.GetPosition(importantFinger).x, Finger.GetPosition(importantFinger).y + 1, markerHolder.transform.position.z);
            }
            if (clicked == false) //UNIQUE: we ignore clicked. clicked is for when you have to touch something, and we don't anymore
            {
                clicked = true;
            }
        }
        else if (Finger.GetExists(importantFinger) == false) //UNIQUE: we removed Finger.GetInGame(importantFInger) == false, since it's possible for the finger to not be in game. we don't need it for anything
        {
            clicked = false;
            importantFinger = -1;
        }

        //UNIQUE: check if there are letters in the array anymore. this is if it goes beyond what the player needs to type
        if (currentWord != null && currentLetter < currentWord.letters.Length)
        {
            glow.transform.position = currentWord.letters[currentLetter].location - new Vector3(0, 0, 0.01f);
            var alpha = 1 - (Vector2.Distance(markerHolder.transform.position, currentWord.letters[currentLetter].location) * 0.16f);
            var spriteColor = glow.GetComponent<SpriteRenderer>().color;
            spriteColor.a = alpha;
            glow.GetComponent<SpriteRenderer>().color = spriteColor;

            shakeAmount = Mathf.Max(0, 3 - Vector2.Distance(markerHolder.transform.position, currentWord.letters[currentLetter].location));
        }
    }

    public virtual IEnumerator Play ()
    {
        var waitTime = 0.5f;
        while (wordDisplay.text.Length < currentWord.word.Length)
        {
            if (Vector2.Distance(markerHolder.transform.position, currentWord.letters[currentLetter].location) < allowableDistance)
                waitTime -= Time.deltaTime;
            if (waitTime < 0)
            {
                waitTime = 0.5f;
                wordDisplay.text += currentWord.letters[currentLetter].letter;
                currentLetter++;
            }

            yield return null;
        }

        Finish(true, 0.4f);
    }
    public virtual IEnumerator Shake ()
    {
        var origin = marker.transform.localPosition;
        while (true)
        {
            var difference = shakeAmount * 0.01f;
            marker.transform.localPosition = new Vector3(Random.Range(origin.x - difference, origin.x + difference), Random.Range(origin.y - difference, origin.y + difference), origin.z);
            yield return new WaitForSeconds(0.01f); 
        }
    }

    /// <summary>
    /// when the game is over, use this with true for it to count as a win and false for it to count as a loss
    /// waitTime is the time the game waits before closing (for example, use this if you want a gif to happen)
    /// <summary>
    public virtual void Finish (bool completionStatus, float waitTime)
    {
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
