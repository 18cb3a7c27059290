using UnityEngine;
using System.Collections;

/// <summary>
/// Arrows fall at gameSpeed and are placed so each reaches arrowGoalLocation on its beat time. The
/// game fails on a missed arrow or on a press with no matching arrow, and succeeds when timer runs
/// out.
/// </summary>
[System.Serializable]
public class AmandaDance : MonoBehaviour
{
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
    [HideInInspector] public bool[] clicked;

    //The prefab of the arrows
    public GameObject arrowPrefab;
    //Holding the arrows
    [HideInInspector] public GameObject[] arrows;
    //The arrows that there is for each beat, it determines if there is an arrow at a beat
    [HideInInspector] public bool[] beat;
    //Used to determine if an arrow has already been successfully clicked
    [HideInInspector] public bool[] arrowDone;
    //The number of arrows to spawn
    [HideInInspector] public int numberOfArrows;
    //The wait before the music begins
    [HideInInspector] public float startBeatWait;
    //The speed of the arrows gameplay, this is what actually changes
    [HideInInspector] public float gameSpeed;
    //The location where the arrows need to be for the player to click them
    [HideInInspector] public float arrowGoalLocation;
    //The sprites to highlight in while saying the arrows are clicked
    public SpriteRenderer leftHighlight;
    public SpriteRenderer rightHighlight;
    //The character to be changed depending on good or bad hits
    public SpriteRenderer character;
    //The sprites if the player hits it perfectly
    public Sprite[] charGoodSprites;
    //The sprites if the player hits it innaccurately or misses the beat
    public Sprite charBadSprites;
    //To save the last sprite that the character was during the character animations. So that is doesnt repeat the same sprite
    [HideInInspector] public int lastSprite;
    //The sound to play if the arrow is clicked well
    public AudioClip goodHit;
    //The sound to play if the arrow is clicked badly or missed
    public AudioClip badHit;

    /// <summary>
    /// Arrows are placed from Time.time here, so Update must start moving them from the next frame
    /// for the beats to line up.
    /// </summary>
    public virtual void Start()
    {
        //Initialize values
        importantFinger = -1;
        // Update indexes clicked by finger index, so Finger.identity must not have more than 5
        // entries.
        clicked = new bool[5];
        clicked = new bool[5];
        // The first arrow lands on the first whole second at least one second after Start. For
        // example, Time.time 3.4 gives a first beat at 5.
        startBeatWait = 1;
        arrowGoalLocation = -1.265f;
        lastSprite = -1;

        //Get the speed and difficulty, if in MicroTester use those values, else get them from GameManager
        if (Application.loadedLevelName == "MicroTester")
        {
            // The cast drops any fraction of the multiplier, so 1.9 plays as speed 1 and gives a
            // gameSpeed of 12.
            speed = (int)MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }
        else
        {
            speed = (int)GameManager.speed;
            difficulty = GameManager.difficulty;
        }

        //Set the arrow speed
        gameSpeed = 8.5f + 3.5f * speed;
        //Set the overall number of arrows
        numberOfArrows = 20;
        //Initialize arrows and beats as the length of the amount determined
        arrows = new GameObject[numberOfArrows];
        beat = new bool[numberOfArrows];
        arrowDone = new bool[numberOfArrows];

        //Set the character sprite to a bad sprite since the game has started at an innaccurate beat
        character.sprite = charBadSprites;

        //Used to count the sum needed of every arrow's beat to figure out where to start spawning all the arrows so that they match the current beat
        float beatTime = 0;
        //Go through the amount of arrows determined
        for(int i = 0; i < numberOfArrows; i++)
        {
            //Initialize whether or not the arrow is clicked correctly to false
            arrowDone[i] = false;

            //If this is the first beat then start the arrows accordingly
            if(beatTime == 0)
            {
                //Calculate the start based on the start of this game and the startBeatWait
                beatTime = Mathf.Ceil(Time.time + startBeatWait);
                //Set this beat to shown
                beat[i] = true;
            }
            //Else, figure out the beat that the arrow should be at.
            else
            {
                //Get a random number, if it was less than 0.5f (50%) and the difficulty is high and the last arrow spawned, then dont show this arrow and increment beatTime by 0.25
                if(Random.value < 0.5f && difficulty == 3 && beat[i - 1])
                {
                    // This only happens at difficulty 3, and never twice in a row because it needs
                    // beat[i - 1]. It shortens the gap so two arrows sit 0.25 apart instead of
                    // 0.5.
                    beatTime += 0.25f;
                    beat[i] = false;
                }
                //Else, set this beat to shown
                else
                {
                    // Gaps are 0.5 after a shown beat and 0.25 after a skipped one. An arrow is
                    // still created for every index, whatever the beat value.
                    beat[i] = true;
                    //If the last beat was shown, increment beatTime by 0.5 because we have 2 quarter notes that stand for one half note. Else, increment by 0.25.
                    if(beat[i - 1])
                        beatTime += 0.5f;
                    else
                        beatTime += 0.25f;
                }
            }

            //Instantiate the arrow and parent it to this script gameobject
            arrows[i] = Instantiate(arrowPrefab) as GameObject;
            // Parenting ties the arrows' lifetime to this object.
            arrows[i].transform.parent = transform;

            //Get a random number, if it's less than 0.5 (50%) then have the arrow face right, ie, have the information arrow spawn on the right side (export from programs makes all arrows face right, so we need to flip it)
            if(Random.value < 0.5f)
            {
                //Dont scale the arrow
                arrows[i].transform.localScale = new Vector3(1, 1, 1);
                //Have the arrow's x be set to -5.34 instead of 5.34 since the arrow is facing right
                arrows[i].transform.position = new Vector3(-5.34f, arrows[i].transform.position.y, arrows[i].transform.position.z);
            }
            //Else, have the arrow face to the left
            else
            {
                //Flip the x
                arrows[i].transform.localScale = new Vector3(-1, 1, 1);
                //Have the arrow's x be set to 5.34 instead of -5.34 since the arrow is facing left
                arrows[i].transform.position = new Vector3(5.34f, arrows[i].transform.position.y, arrows[i].transform.position.z);
            }

            //Start the arrow where it needs to be based on the speed of the arrow, the time of this game, and the beat this arrow needs to land on
            arrows[i].transform.position = new Vector3(arrows[i].transform.position.x, arrowGoalLocation + 0.2f + (beatTime - Time.time) * gameSpeed, arrows[i].transform.position.z);
        }

        //The length is the last arrow's time minus the start time divided by the arrow speed since the arrow needs to travel down 10 from where it started (10 times the 1 from triggering the reset times a fraction is how far it travels to 10)
        length = (arrows[arrows.Length - 1].transform.position.y + 10)/ gameSpeed;
        //Pass this into the timer and reset the timer in UIPanel
        timer = length;
        // The timer and the UI share length, which is the time for the last arrow to fall to y =
        // -10. For example, a last arrow at y 50 with gameSpeed 12 gives 60 / 12 = 5 seconds. Any
        // unhit arrow fails at about y -2.265 well before that, so the timer only ends the game
        // when every arrow was hit.
        UITimer.currentTarget = length;
        UITimer.counter = 0;

        // Finish only resets the background when colorChange is set, which keeps the pair matched.
        if (colorChange)
            StartCoroutine(ColorChange());

        //Call Play, which is meant to start the music
        Play();
    }

    public virtual void Update()
    {
        //Decrement the opacities of the highlights
        leftHighlight.color = new Color(leftHighlight.color.r, leftHighlight.color.g, leftHighlight.color.b, Mathf.MoveTowards(leftHighlight.color.a, 0f, Time.deltaTime * 2));
        // Alpha drops 2 per second, so a highlight set to 1 on a hit fades out in 0.5 seconds.
        rightHighlight.color = new Color(rightHighlight.color.r, rightHighlight.color.g, rightHighlight.color.b, Mathf.MoveTowards(rightHighlight.color.a, 0f, Time.deltaTime * 2));
        //Decrement the scale of the highlights back to normal scale
        leftHighlight.transform.localScale = Vector3.MoveTowards(leftHighlight.transform.localScale, new Vector3(1.3f, 1.3f, 1.3f), Time.deltaTime * 2);
        // The right highlight is mirrored, so its x scale returns to -1.3 to keep the flip.
        rightHighlight.transform.localScale = Vector3.MoveTowards(rightHighlight.transform.localScale, new Vector3(-1.3f, 1.3f, 1.3f), Time.deltaTime * 2);

        //Decrement the timer by delta time
        timer -= Time.deltaTime;
        //If the timer is less than 0 and the puzzle has not finished, finish the puzzle in a sucessful way
        if(timer < 0 && !finished)
            StartCoroutine(Finish(true, 0));

        //If the left arrow key is pressed trigger the left key, if the right key is pressed, trigger the right key
        if(Input.GetKeyDown(KeyCode.LeftArrow))
            LeftHit();
        // Unlike touches, keys are not checked against paused or finished, so a key press after
        // the end still reaches the hit methods.
        if(Input.GetKeyDown(KeyCode.RightArrow))
            RightHit();

        //Go through all of the fingers that exist in the touch screen
        for(int i = 0; i < Finger.identity.Length; i++)
        {
            //If the game is not paused, a finger exists, the finger is in the game, the finger has not clicked, and the game is not finished, then ...
            if(!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished)
            {
                //If the finger's x position is less than 0, it's the left side, so hit the left side, if it's greater than 0, it's the right side, so hit the right side
                if(Finger.GetPosition(i).x < 0)
                    LeftHit();
                else
                    RightHit();
                //Set clicked to true so that we don't click again next frame
                clicked[i] = true;
            }
            //Else, we want to register another click for endless games or multi fingered games. So if the finger doesnt exist or isnt in game, then set the finger clicked back to false
            else if(!Finger.GetExists(i) || !Finger.GetInGame(i)) clicked[i] = false;
        }

        //Go through the total amount of arrows
        for (int i = 0; i < arrows.Length; i++)
        {
            //If the arrow is not in the range where you can click it, then make it invisible until it is in range again
            if(arrows[i].transform.position.y > 8 || arrows[i].transform.position.y < arrowGoalLocation - 1 || arrowDone[i])
                arrows[i].GetComponent<SpriteRenderer>().color = new Color(arrows[i].GetComponent<SpriteRenderer>().color.r, arrows[i].GetComponent<SpriteRenderer>().color.g, arrows[i].GetComponent<SpriteRenderer>().color.b, 0);
            //Else, make it visible
            else
                arrows[i].GetComponent<SpriteRenderer>().color = new Color(arrows[i].GetComponent<SpriteRenderer>().color.r, arrows[i].GetComponent<SpriteRenderer>().color.g, arrows[i].GetComponent<SpriteRenderer>().color.b, 1);

            //Move the arrows by time times the arrow speed if the puzzle isnt finished
            if(!finished)
                arrows[i].transform.position = new Vector3(arrows[i].transform.position.x, arrows[i].transform.position.y - Time.deltaTime * gameSpeed, arrows[i].transform.position.z);

            //If if the arrow is moved past the goal location where it can be clicked and it has not been clicked yet, then the puzzle is a fail
            if(!finished && !arrowDone[i] && !(arrows[i].transform.position.y >= arrowGoalLocation - 1))
            {
                // StartCoroutine runs Finish up to its first yield at once, so finished is already
                // true for the remaining arrows in this loop and for later frames. Only the first
                // miss ends the game.
                character.sprite = charBadSprites;
                StartCoroutine(Finish(false, 0.3f));
                AudioManager.PlaySound(badHit);
            }
        }
    }

    /// <summary>
    /// This is called last in Start, after the arrows and the timer are set.
    /// </summary>
    public virtual void Play()
    {
        //empty for now since there is no music
    }

    //Play the left hit sound
    public virtual void LeftHit()
    {
        //Assume that a mis click has occured, until proven otherwise
        bool badHitCheck = true;
        //Go through all the arrows on the board
        for (int i = 0; i < arrows.Length; i++)
        {
            //If we are clicking it in the general range that arrows can be clicked ...
            if (Mathf.Abs(arrows[i].transform.position.y - arrowGoalLocation) < 1.5f)
            {
                //If we are clicking the arrow that faces left and it hasnt been clicked successfully...
                if(arrows[i].transform.position.x < 0 && !arrowDone[i])
                {
                    //Play the good sound and set arrowDone at this arrow index to true
                    AudioManager.PlaySound(goodHit, 0.7f, Random.Range(0.9f, 1.1f));
                    // Every left-side arrow inside the window is marked by this one press, not
                    // just the nearest one. The window runs 1.5 either side of the goal, but a
                    // miss fails below goal - 1, so the low edge is -2.265 in practice.
                    arrowDone[i] = true;
                    //This click was successful so any bad sound to play has now been cancelled - set badHit to false
                    badHitCheck = false;

                    //Set the highlight to fully visible and scale the highlight to 0.8f
                    leftHighlight.color = new Color(leftHighlight.color.r, leftHighlight.color.g, leftHighlight.color.b, 1);
                    // The highlight grows back to 1.3 at 2 per second, so this pop lasts 0.25
                    // seconds.
                    leftHighlight.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

                    //Go through at least once to get a random sprite
                    int spriteIndex = Random.Range(0, charGoodSprites.Length);
                    //Keep doing it until the random sprite is different than the last sprite
                    while (spriteIndex == lastSprite)
                        spriteIndex = Random.Range(0, charGoodSprites.Length);
                    //Set the last sprite to the new random sprite
                    lastSprite = spriteIndex;

                    //Set the character's sprite to the new random sprite
                    character.sprite = charGoodSprites[spriteIndex];
                }
            }
        }
        //If badHit is true, play the bad sound, set the character to the character's bad sprite, and fail the puzzle
        if (badHitCheck)
        {
            // A press with no left arrow in the window fails, even when a right arrow is there.
            AudioManager.PlaySound(badHit);
            character.sprite = charBadSprites;

            // Finish does nothing once finished is set, so repeated bad presses cannot send
            // GameComplete twice.
            StartCoroutine(Finish(false, 0.3f));
        }
        
    }
    //Play the right hit sound
    public virtual void RightHit()
    {
        //Assume that a mis click has occured, until proven otherwise
        bool badHitCheck = true;
        //Go through all the arrows in the board
        for (int i = 0; i < arrows.Length; i++)
        {
            //If we are clicking it in the general range that arrows can be clicked ...
            if (Mathf.Abs(arrows[i].transform.position.y - arrowGoalLocation) < 1.5f)
            {
                //if we are clicking the arrow that faces right and it hasnt been clicked successfully...
                if(arrows[i].transform.position.x > 0 && !arrowDone[i])
                {
                    //Play the good sound and set arrowDone at this arrow index to true
                    AudioManager.PlaySound(goodHit, 0.7f, Random.Range(0.9f, 1.1f));
                    arrowDone[i] = true;
                    //This click was successful so any bad sound to play has now been cancelled - set badHit to false
                    badHitCheck = false;

                    //Set the highlight to fully visible and scale the highlight to -0.8f
                    rightHighlight.color = new Color(rightHighlight.color.r, rightHighlight.color.g, rightHighlight.color.b, 1);
                    // A negative x keeps the right highlight mirrored.
                    rightHighlight.transform.localScale = new Vector3(-0.8f, 0.8f, 0.8f);

                    //Go through at least once to get a random sprite
                    int spriteIndex = Random.Range(0, charGoodSprites.Length);
                    //Keep doing it until the random sprite is different than the last sprite
                    while (spriteIndex == lastSprite)
                        spriteIndex = Random.Range(0, charGoodSprites.Length);
                    //Set the last sprite to the new random sprite
                    lastSprite = spriteIndex;

                    //Set the character sprite to the new random sprite
                    character.sprite = charGoodSprites[spriteIndex];
                }
            }
        }
        //If badHit is true, play the bad sound, setthe character sprite to the character's bad sprite, and fail the puzzle
        if (badHitCheck)
        {
            AudioManager.PlaySound(badHit);
            character.sprite = charBadSprites;

            StartCoroutine(Finish(false, 0.3f));
        }
    }

    //The method to play if the player clicked badly or did the game badly
    public virtual IEnumerator BadEnd()
    {
        //Go infinitely
        while(true)
        {
            //Increment the character's y by delta time
            character.transform.position = new Vector3(character.transform.position.x, character.transform.position.y + Time.deltaTime * 4, character.transform.position.z);
            //Rotate the character over time
            character.transform.rotation = Quaternion.Lerp(character.transform.rotation, Quaternion.Euler(0, 0, 170), Time.deltaTime * 1);

            //Wait until next frame
            yield return null;
        }
    }
    //The completion of the puzzle
    public virtual IEnumerator Finish(bool completionStatus, float waitTime)
    {
        //This statement is to make sure that if the puzzle hasnt been completed, because if two conditions occur at the same time and this method is run twice,
        // the GameController will get erros since two messages got sent
        if(!finished)
        {
            //Run bad end if the game was a fail
            if(!completionStatus)
                StartCoroutine(BadEnd());

            //Make sure this game knows that it is finished
            finished = true;
            //Wait for the amount of time passed into this method
            yield return new WaitForSeconds(waitTime);
            //Broadcast the GameComplete() method with on the GameController and pass in the completeionStatus
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

            // This restores the background that ColorChange set.
            if (colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The timer starts at length and Update lowers it, so this waits about 0.5 seconds of play
    /// before recolouring.
    /// </summary>
    public virtual IEnumerator ColorChange()
    {
        while (timer > length - 0.5f)
            yield return null;

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);

        yield return null;
    }
}
