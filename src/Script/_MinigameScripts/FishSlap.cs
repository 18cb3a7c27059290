/*
 * Runs a sorting minigame in which eight fish spawned above a wall are each assigned to a left or
 * right side, with tallies shown on two counters. Start reads speed and difficulty from
 * MicroTester or GameManager depending on the loaded scene, builds the fish and their parallel
 * per-fish arrays, sizes the timer, then starts three coroutines and calls the Play hook.
 * BarrierControl steps the barrier sprite toward barrierGoal and sets the two flow goals that
 * FlowControl animates toward, so the barrier position drives the water. EndGame and Finish report
 * the result once to the scene's controller and restore the background color.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FishSlap : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Integer speed level: Start truncates the float multiplier to int, and the value feeds both
    /// fishMovementSpeed and length.
    /// </summary>
    private int speed;
    private int difficulty;
    /// <summary>
    /// Set by EndGame and by Finish; once true, further EndGame calls do nothing.
    /// </summary>
    private bool finished = false;

    /// <summary>
    /// Round duration in seconds, computed in Start and also used by ColorChange as its reference
    /// point.
    /// </summary>
    private float length;
    /// <summary>
    /// Starts equal to length; ColorChange waits for it to fall.
    /// </summary>
    private float timer;
    /// <summary>
    /// Start parks failBack at y 12 and clears failBackMove before anything else runs.
    /// </summary>
    public GameObject failBack;
    public bool failBackMove;
    /// <summary>
    /// Background color that ColorChange broadcasts shortly after the round starts; Finish later
    /// restores white.
    /// </summary>
    public Color darknessAmount;

    //Sprites, Colors, Prefab
    public Sprite[] fishSizeSprites;
    /// <summary>
    /// Left-side palette; on hard both sides use it and size tells them apart.
    /// </summary>
    public Color[] fishColors1;
    /// <summary>
    /// Right-side palette, used only on easy and medium.
    /// </summary>
    public Color[] fishColors2;
    public GameObject fishPrefab;
    public GameObject iconLeft;
    public GameObject iconRight;
    public GameObject barrier;
    /// <summary>
    /// BarrierControl indexes this from 0 up to barrierGoal, so it must cover every goal value;
    /// indexes 0 and 6 also switch the flows.
    /// </summary>
    public Sprite[] barrierSprites;
    public Material bloodMaterial;
    public SpriteRenderer flowLeft;
    public SpriteRenderer flowRight;
    /// <summary>
    /// Needs at least eight entries, since FlowControl starts the right flow at index 7.
    /// </summary>
    public Sprite[] flowSprites;
    public SpriteRenderer leftCounter;
    public SpriteRenderer rightCounter;
    /// <summary>
    /// Indexed by counter value, so entries 0 to 10 are needed; index 10 is shown for every count
    /// of 10 or more.
    /// </summary>
    public Sprite[] countingSprites;
    public Sprite warningSprite;
    public AudioClip splash;

    //Numbers
    [HideInInspector] public int leftCounterNumber = 0;
    [HideInInspector] public int rightCounterNumber = 0;
    /// <summary>
    /// Target index into barrierSprites; BarrierControl moves toward it one sprite at a time.
    /// </summary>
    [HideInInspector] public int barrierGoal;
    /// <summary>
    /// Frame that FlowControl's left animation stops on; BarrierControl sets it to 0 when the
    /// barrier is at index 0, otherwise to 7.
    /// </summary>
    [HideInInspector] public int leftFlowGoal;
    [HideInInspector] public int rightFlowGoal;

    //Locations
    [HideInInspector]
    public Vector3 startLocation,
          topLeft, topCenter, topRight,
          bottomLeft, bottomRight;

    //Colors
    [HideInInspector]
    public int color1, color2;

    //Fish Holders
    [HideInInspector]
    public GameObject[] fish;
    /// <summary>
    /// True when fish i belongs to the left side.
    /// </summary>
    [HideInInspector]
    public bool[] leftFish;
    /// <summary>
    /// selection, done, counted and fishDirection are per-fish slots parallel to fish; Start clears
    /// selection, done and counted at each index.
    /// </summary>
    [HideInInspector]
    public bool[] done;
    [HideInInspector]
    public int[] selection;
    [HideInInspector]
    public int currentFish = 0;
    [HideInInspector]
    public bool[] fishDirection;

    //Fish Values
    [HideInInspector]
    public float fishMovementSpeed;
    [HideInInspector]
    public bool[] counted;

    //User Stuff
    [HideInInspector]
    public int importantFinger = -1;
    [HideInInspector] public bool clicked = false;

    #endregion  //FIELDS

    public virtual void Start()
    {
        failBackMove = false;
        failBack.transform.position = new Vector3(failBack.transform.position.x,
                                                  12, 
                                                  failBack.transform.position.z);

        clicked = false;
        importantFinger = -1;

        #region Locations
        //all start over the center, above wall
        startLocation = new Vector3(0, 6.5f, 3.65f);

        //top rows over the wall
        topLeft = new Vector3(-5.88f, 3.45f, 3.65f);
        topCenter = new Vector3(0, 3.45f, 3.65f);
        topRight = new Vector3(5.88f, 3.45f, 3.65f);

        //bottom rows under the wall
        bottomLeft = new Vector3(-5.88f, -5.19f, 3.65f);
        bottomRight = new Vector3(5.88f, -5.19f, 3.65f);
        #endregion  //LOCATIONS

        #region Program Variables

        // The MicroTester scene supplies its own speed and difficulty; the float multiplier is
        // truncated, so 2.9 becomes 2.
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
        fishMovementSpeed = 9 + (speed * 2);

        currentFish = 0;

        // Eight fish, and every per-fish array is sized from fish.Length so the indexes line up.
        fish = new GameObject[8];
        leftFish = new bool[fish.Length];
        selection = new int[fish.Length];
        done = new bool[fish.Length];
        counted = new bool[fish.Length];
        fishDirection = new bool[fish.Length];

        // One palette index per side, picked once and shared by all fish and the side icons.
        color1 = Random.Range(0, fishColors1.Length);
        color2 = Random.Range(0, fishColors2.Length);

        #endregion  //PROGRAM VARIABLES

        //Array For Easy Task
        if (difficulty == 1)
        {

            #region Easy Fish Instantiation With Numbers

            // Easy: every fish uses the same size sprite, so only color separates left
            // (fishColors1) from right (fishColors2).
            for (int i = 0; i < fish.Length; i++)
            {
                #region Fish Initialization

                counted[i] = false;

                // Each fish spawns at startLocation as a child of this object.
                fish[i] = Instantiate(fishPrefab, startLocation, Quaternion.identity) as GameObject;
                fish[i].transform.parent = transform;
                (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).sprite = fishSizeSprites[0];
                ((SpriteRenderer)iconLeft.GetComponent(typeof(SpriteRenderer))).sprite = fishSizeSprites[0];
                ((SpriteRenderer)iconRight.GetComponent(typeof(SpriteRenderer))).sprite = fishSizeSprites[0];

                ((SpriteRenderer)iconLeft.GetComponent(typeof(SpriteRenderer))).color = fishColors1[color1];
                ((SpriteRenderer)iconRight.GetComponent(typeof(SpriteRenderer))).color = fishColors2[color2];

                selection[i] = 0;
                done[i] = false;

                #endregion  //FISH INITIALIZATION

                #region EZ Colors

                //if random is zero, or if the previous fish are here already, force a color change
                if (Random.Range(0, 2) == 0 || (i >= 2 && leftFish[i - 1] == false && leftFish[i - 2] == false))
                {
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).color = fishColors1[color1];
                    leftFish[i] = true;
                    leftCounterNumber++;
                }
                else
                {
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).color = fishColors2[color2];
                    leftFish[i] = false;
                    rightCounterNumber++;
                }

                // Together with the forced-left condition above, this caps runs at two: two right
                // fish in a row force the next one left, and a third left in a row is flipped to
                // right with one tally moved across. For example, after L, L a random L becomes R,
                // left count down one and right count up one.
                if (i >= 2 && leftFish[i - 1] == true && leftFish[i - 2] == true && leftFish[i] == true)
                {
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).color = fishColors2[color2];
                    leftFish[i] = false;
                    leftCounterNumber--;
                    rightCounterNumber++;
                }

                #endregion  //Colors

            }
            #endregion
        }
        //Arrays For Medium
        else if (difficulty == 2)
        {
            #region Medium Fish Instantiation With Numbers

            // Medium: each fish gets a random size that has no bearing on its side; color still
            // decides the side, with the same run rules as easy.
            for (int i = 0; i < fish.Length; i++)
            {
                #region Fish Initialization

                counted[i] = false;

                fish[i] = Instantiate(fishPrefab, startLocation, Quaternion.identity) as GameObject;
                fish[i].transform.parent = transform;
                (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).sprite = fishSizeSprites[Random.Range(0, fishSizeSprites.Length)];
                ((SpriteRenderer)iconLeft.GetComponent(typeof(SpriteRenderer))).sprite = fishSizeSprites[0];
                ((SpriteRenderer)iconRight.GetComponent(typeof(SpriteRenderer))).sprite = fishSizeSprites[0];

                ((SpriteRenderer)iconLeft.GetComponent(typeof(SpriteRenderer))).color = fishColors1[color1];
                ((SpriteRenderer)iconRight.GetComponent(typeof(SpriteRenderer))).color = fishColors2[color2];

                selection[i] = 0;
                done[i] = false;

                #endregion  //FISH INITIALIZATION

                #region Mid Colors

                //if random is zero, or if the previous fish are here already, force a color change
                if (Random.Range(0, 2) == 0 || (i >= 2 && leftFish[i - 1] == false && leftFish[i - 2] == false))
                {
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).color = fishColors1[color1];
                    leftFish[i] = true;
                    leftCounterNumber++;
                }
                else
                {
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).color = fishColors2[color2];
                    leftFish[i] = false;
                    rightCounterNumber++;
                }

                if (i >= 2 && leftFish[i - 1] == true && leftFish[i - 2] == true && leftFish[i] == true)
                {
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).color = fishColors2[color2];
                    leftFish[i] = false;
                    leftCounterNumber--;
                    rightCounterNumber++;
                }

                #endregion  //Colors

            }
            #endregion  //MEDIUM FISH
        }
        //Arrays For Hard
        else
        {
            #region Hard Fish Instantiation With Numbers

            // Hard, and any difficulty other than 1 or 2: every fish and both icons use
            // fishColors1, so the side is shown by size instead, with fishSizeSprites[0] for left
            // and fishSizeSprites[2] for right.
            for (int i = 0; i < fish.Length; i++)
            {
                #region Fish Initialization

                counted[i] = false;

                fish[i] = Instantiate(fishPrefab, startLocation, Quaternion.identity) as GameObject;
                fish[i].transform.parent = transform;

                ((SpriteRenderer)iconLeft.GetComponent(typeof(SpriteRenderer))).sprite = fishSizeSprites[0];
                ((SpriteRenderer)iconRight.GetComponent(typeof(SpriteRenderer))).sprite = fishSizeSprites[2];

                ((SpriteRenderer)iconLeft.GetComponent(typeof(SpriteRenderer))).color = fishColors1[color1];
                ((SpriteRenderer)iconRight.GetComponent(typeof(SpriteRenderer))).color = fishColors1[color1];

                selection[i] = 0;
                done[i] = false;

                #endregion  //FISH INITIALIZATION

                #region Hard Colors

                //if random is zero, or if the previous fish are here already, force a color change
                if (Random.Range(0, 2) == 0 || (i >= 2 && leftFish[i - 1] == false && leftFish[i - 2] == false))
                {
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).sprite = fishSizeSprites[0];
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).color = fishColors1[color1];
                    leftFish[i] = true;
                    leftCounterNumber++;
                }
                else
                {
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).sprite = fishSizeSprites[2];
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).color = fishColors1[color1];
                    leftFish[i] = false;
                    rightCounterNumber++;
                }

                // Same run cap as the other modes, but it switches the sprite rather than the
                // color.
                if (i >= 2 && leftFish[i - 1] == true && leftFish[i - 2] == true && leftFish[i] == true)
                {
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).sprite = fishSizeSprites[2];
                    (fish[i].GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer).color = fishColors1[color1];
                    leftFish[i] = false;
                    rightCounterNumber++;
                    leftCounterNumber--;
                }

                #endregion  //Colors

            }
            #endregion
        }
        #region Counter Rendering

        // Draws the tallies just computed.
        UpdateCounters();

        #endregion  //Counter Rendering

        #region Timer Control

        // Length drops one second per speed level, and below 6.5 a gentler slope takes over: speed
        // 2 gives 7.5 and speed 3 gives 6.5, while speed 4 gives 5.5, which is under 6.5 and so
        // becomes 6.5 - 0.4 = 6.1.
        length = 9.5f - speed * 1;
        if (length < 6.5f) length = 6.5f - speed * 0.1f;
        timer = length;

        // UITimer gets the same target, and its counter restarts from zero.
        UITimer.currentTarget = length;
        UITimer.counter = 0;

        // Each coroutine runs to its first yield inside StartCoroutine, so BarrierControl has
        // already set the flow goals before FlowControl starts and sets the same values again.
        StartCoroutine(ColorChange());
        StartCoroutine(BarrierControl());
        StartCoroutine(FlowControl());

        #endregion

        // Called last, once the fish, timer and coroutines all exist.
        Play();
    }//START

    /// <summary>
    /// Empty hook for subclasses to start the round.
    /// </summary>
    public virtual void Play()
    {

    }//PLAY

    /// <summary>
    /// Only the first call per round waits and reports, because finished is set before the wait and
    /// a second call during the delay is ignored. UITimer sounds are switched off on success and
    /// left on on failure.
    /// </summary>
    public virtual IEnumerator EndGame(bool status, float waitTime)
    {
        if (!finished)
        {
            UITimer.soundsOn = !status;
            finished = true;

            yield return new WaitForSeconds(waitTime);

            Finish(status);
        }
    }//END GAME

    public virtual void Finish(bool completionStatus)
    {
        // Reports to whichever controller matches the scene, found by the GameController tag, then
        // broadcasts white to WorldUI to undo ColorChange's darkening. Setting finished here also
        // blocks a later EndGame when Finish is called directly.
        if (Application.loadedLevelName == "MicroTester")
            ((MicroTester)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).GameComplete(completionStatus);
        else
            ((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).GameComplete(completionStatus);

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(1, 1, 1, 1), SendMessageOptions.DontRequireReceiver);

        finished = true;
    }//FINISH

    #region Barrier

    /// <summary>
    /// Loops for the object's lifetime, and each pass takes at least 0.01 s plus one frame.
    /// </summary>
    public virtual IEnumerator BarrierControl()
    {
        int i = 0;

        while (true)
        {
            barrier.GetComponent<SpriteRenderer>().sprite = barrierSprites[i];

            #region Water Toggle

            // Right water aims for frame 0 only when the barrier is at index 6, and left water
            // only when it is at index 0; otherwise both aim for frame 7.
            if (i == 6) rightFlowGoal = 0;
            else rightFlowGoal = 7;

            if (i == 0) leftFlowGoal = 0;
            else leftFlowGoal = 7;

            #endregion

            yield return new WaitForSeconds(0.01f);

            // Moves by one step, so a barrierGoal change from 0 to 6 plays every sprite in
            // between.
            if (barrierGoal < i) i--;
            else if (barrierGoal > i) i++;

            yield return null;
        }
    }//BARRIER CONTROL

    #endregion

    #region Flowing Water
    /// <summary>
    /// Advances each water animation every 0.03 s until it sits on its goal frame, then holds
    /// there; it never steps backwards.
    /// </summary>
    public virtual IEnumerator FlowControl()
    {
        int i = 0, j = 7;

        leftFlowGoal = 0;
        rightFlowGoal = 7;

        while (true)
        {
            flowLeft.sprite = flowSprites[i];
            flowRight.sprite = flowSprites[j];
            yield return new WaitForSeconds(.03f);

            if (leftFlowGoal != i) i++;
            // Wraps past the end, so moving the right flow from 7 to goal 0 with ten sprites
            // passes 8 and 9 before reaching 0.
            if (i >= flowSprites.Length) i = 0;

            if (rightFlowGoal != j) j++;
            if (j >= flowSprites.Length) j = 0;

            yield return null;
        }

    }//FLOW CONTROL

    #endregion

    #region Counters

    /// <summary>
    /// Shows each tally as a sprite, with one sprite for any count of 10 or more; there is no lower
    /// bound check, so counts must stay non-negative.
    /// </summary>
    public virtual void UpdateCounters()
    {
        if (leftCounterNumber < 10)
            leftCounter.sprite = countingSprites[leftCounterNumber];
        else
            leftCounter.sprite = countingSprites[10];

        if (rightCounterNumber < 10)
            rightCounter.sprite = countingSprites[rightCounterNumber];
        else
            rightCounter.sprite = countingSprites[10];
    }//COUNTERS

    #endregion

    /// <summary>
    /// Polls once per frame until timer is at most length - 0.5 (7.0 when length is 7.5), then
    /// darkens the WorldUI background once and ends.
    /// </summary>
    public virtual IEnumerator ColorChange()
    {
        while(timer >length - .5f)
            yield return null;
        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", darknessAmount, SendMessageOptions.DontRequireReceiver);
        yield return null;
    }

    /// <summary>
    /// Empty virtual method with no caller in this class.
    /// </summary>
    public virtual void Main()
    {
    }
}
