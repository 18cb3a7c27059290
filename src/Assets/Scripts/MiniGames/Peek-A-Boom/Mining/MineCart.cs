/*
 * Runs the mine cart minigame: it places a row of rock and gate obstacles, scrolls them and
 * looping track pieces left every frame, and lets finger touches knock rocks over or open and
 * close gates. Start fills the parallel arrays obstacles, exists, gate and waitTime, which share
 * one index per obstacle, and derives the round length from the last obstacle's position. Update
 * reads and changes those arrays each frame. The round ends as a win when the timer runs out, or
 * as a loss when an obstacle that still exists passes x = -8.5. Finish is guarded by the finished
 * flag, so only the first end result takes effect.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Application = UnityEngine.Application;
using Array = System.Array;
using System.Collections;
using System.Collections.Generic;
using Extensions = UnityScript.Lang.Extensions;
using WaitForSeconds = UnityEngine.WaitForSeconds;
using SpriteRenderer = UnityEngine.SpriteRenderer;
using Quaternion = UnityEngine.Quaternion;
using GameObject = UnityEngine.GameObject;
using Vector3 = UnityEngine.Vector3;
using Vector2 = UnityEngine.Vector2;
using Random = UnityEngine.Random;

//Initialization, movement, and buttons for mining minigame
[Serializable]
public class MineCart : MonoBehaviour
{
    /// <summary>
    /// When true, Start launches ColorChange and Finish sends a transparent background color when
    /// the round ends.
    /// </summary>
    public bool colorChange = false;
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
    /// <summary>
    /// Holds one flag per finger slot and is set once a touch has been handled, so a held finger
    /// acts only once until it lifts.
    /// </summary>
    [HideInInspector]
    public bool[] clicked;
    public GameObject rockPrefab;
    public GameObject doorPrefab;
    [HideInInspector]
    public GameObject[] obstacles;
    /// <summary>
    /// Marks an obstacle that still blocks the cart; for gates, true shows the closed sprite, and
    /// any obstacle still marked here when it reaches x = -8.5 ends the round as a loss.
    /// </summary>
    [HideInInspector]
    public bool[] exists;
    /// <summary>
    /// Gates can be toggled by every touch, but a rock is only acted on while it still exists, so
    /// it falls once.
    /// </summary>
    [HideInInspector]
    public bool[] gate;
    /// <summary>
    /// Counts down the seconds a gate shows its middle sprite after a touch.
    /// </summary>
    [HideInInspector]
    public float[] waitTime;
    [HideInInspector]
    public float obstacleStart = 0;
    [HideInInspector]
    public float obstacleGap = 0;
    [HideInInspector]
    public float rockHeight = 0;
    [HideInInspector]
    public float gateHeight = 0;
    public GameObject[] tracks;
    /// <summary>
    /// A track piece that scrolls past trackLimit is moved forward by trackResetAmount, so the
    /// pieces loop endlessly.
    /// </summary>
    [HideInInspector]
    public float trackLimit = 0;
    [HideInInspector]
    public float trackResetAmount = 0;
    [HideInInspector]
    public float trackSpeed;
    public GameObject player;
    public Sprite[] gateSprites;
    public AudioClip crumbleSound;

    public virtual void Start()
    {
        importantFinger = -1;
        clicked = new bool[5];

        clicked = new bool[5];
        // These values are assigned here at runtime, so inspector values for these fields are
        // replaced.
        trackLimit = -35.8f;
        trackResetAmount = 89.3f;
        obstacleGap = 15f;
        rockHeight = -0.57f;
        gateHeight = 0.57f;

        //Load in game settings for the minecart
        if (Application.loadedLevelName == "MicroTester")
        {
            speed = ((int) MicroTester.timeMultiplier);
            difficulty = MicroTester.difficulty;
        }
        else
        {
            speed = ((int) GameManager.speed);
            difficulty = GameManager.difficulty;
        }

        //Initialize the obstacle spacing, position, speed, and derived metrics
        obstacleStart = 15 + 5 * speed;
        // Speed 2 gives obstacleStart 25 and trackSpeed 18.5 units per second.
        trackSpeed = 13.5f + 2.5f * speed;
        // Difficulty 1 gives 9 obstacles; each extra difficulty level adds 3.
        obstacles = new GameObject[6 + difficulty * 3];
        exists = new bool[Extensions.get_length(obstacles)];
        gate = new bool[Extensions.get_length(obstacles)];
        waitTime = new float[Extensions.get_length(obstacles)];

        for (int i = 0; i < Extensions.get_length(obstacles); i++)
        {
            //Determine if the obstacle is a door or not
            float random = Random.value;

            // At difficulty 1 every obstacle becomes a rock.
            if (difficulty == 1) random = 0;
            
            // Otherwise about 40% are rocks and 60% gates, and each gate starts closed or open
            // with equal chance.
            if (random < 0.4f)
            {
                obstacles[i] = ((GameObject) Object.Instantiate(rockPrefab));
                obstacles[i].transform.position = new Vector3(obstacles[i].transform.position.x, rockHeight, obstacles[i].transform.position.z);
                exists[i] = true;
                gate[i] = false;
            }
            else
            {
                obstacles[i] = ((GameObject) Object.Instantiate(doorPrefab));
                obstacles[i].transform.position = new Vector3(obstacles[i].transform.position.x, gateHeight, obstacles[i].transform.position.z);

                if (Random.value < 0.5f)
                    exists[i] = false;
                else
                    exists[i] = true;
                gate[i] = true;
            }

            //Set initial obstacle position
            waitTime[i] = 0f;
            // Obstacles are spaced 15 units apart, so with speed 2 the first sits at x = 25 and
            // the second at x = 40.
            obstacles[i].transform.position = new Vector3(obstacleStart + obstacleGap * i, obstacles[i].transform.position.y, obstacles[i].transform.position.z);
            obstacles[i].transform.parent = transform;
            obstacles[i].transform.localScale = new Vector3(1f, 1f, 1f);
        }

        //Start timer for track and speed derivation
        length = (obstacles[Extensions.get_length(obstacles) - 1].transform.position.x + 20) / trackSpeed;
        timer = length;
        // The UI timer gets the same target, so its countdown matches the round.
        UITimer.currentTarget = length;
        UITimer.counter = 0;

        if (colorChange)
            StartCoroutine(ColorChange());

        Play();
    }

    public virtual void Update()
    {
        //Track the player character and move them with the mine cart
        timer -= Time.deltaTime;

        //End level when track is finished
        if (timer < 0 && !finished)
            StartCoroutine(Finish(true, 0));

        // Handles a touch that is new, in game, not paused and not finished. Every obstacle within
        // 5 units is toggled, and the finger is marked handled even if it hit nothing.
        for (int i = 0; i < Extensions.get_length(Finger.identity); i++)
        {
            //Make obstacles fall over when finger touches them
            if (!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished)
            {
                for (int o = 0; o < Extensions.get_length(obstacles); o++)
                {
                    // The Vector3 position converts to Vector2, so depth is ignored in this
                    // distance check.
                    if (Vector2.Distance(Finger.GetPosition(i), obstacles[o].transform.position) < 5f)
                        if (exists[o] || gate[o])
                        {
                            AudioManager.PlaySound(crumbleSound, 1f);
                            // A toggled gate shows gateSprites[1] for 0.1 seconds before its open
                            // or closed sprite.
                            waitTime[o] = 0.1f;
                            exists[o] = !exists[o];
                        }
                }
                clicked[i] = true;
            }
            else if (!Finger.GetExists(i) || !Finger.GetInGame(i))
                clicked[i] = false;
        }

        //Move mine cart track
        for (int i = 0; i < Extensions.get_length(tracks); i++)
        {
            // Each piece moves left at trackSpeed and wraps back once it passes trackLimit.
            tracks[i].transform.position = new Vector3(tracks[i].transform.position.x - Time.deltaTime * trackSpeed, tracks[i].transform.position.y, tracks[i].transform.position.z);
            if (tracks[i].transform.position.x < trackLimit)
                tracks[i].transform.position = new Vector3(tracks[i].transform.position.x + trackResetAmount, tracks[i].transform.position.y, tracks[i].transform.position.z);
        }

        for (int i = 0; i < Extensions.get_length(obstacles); i++)
        {
            //Move obstacles on top of mine cart track
            waitTime[i] = waitTime[i] - Time.deltaTime;
            obstacles[i].transform.position = new Vector3(obstacles[i].transform.position.x - Time.deltaTime * trackSpeed, obstacles[i].transform.position.y, obstacles[i].transform.position.z);

            //Update obstacle sprites based on status
            if (gate[i] && waitTime[i] >= 0)
            {
                ((SpriteRenderer) obstacles[i].GetComponent(typeof (SpriteRenderer))).sprite = gateSprites[1];
            }
            else
            {
                if (gate[i] && exists[i])
                {
                    ((SpriteRenderer) obstacles[i].GetComponent(typeof (SpriteRenderer))).sprite = gateSprites[0];
                }
                else if (gate[i])
                {
                    ((SpriteRenderer) obstacles[i].GetComponent(typeof (SpriteRenderer))).sprite = gateSprites[2];
                }
            }

            //Rotate rocks and move down when they are hit
            if (!gate[i] && !exists[i])
            {
                // A fallen rock moves back right by half the scroll step, so its net leftward
                // speed is halved, while it drops at trackSpeed and turns toward -170 degrees.
                obstacles[i].transform.position = new Vector3(obstacles[i].transform.position.x + Time.deltaTime * trackSpeed / 2, obstacles[i].transform.position.y, obstacles[i].transform.position.z);
                obstacles[i].transform.position = new Vector3(obstacles[i].transform.position.x, obstacles[i].transform.position.y - Time.deltaTime * trackSpeed, obstacles[i].transform.position.z);
                obstacles[i].transform.rotation = Quaternion.Lerp(obstacles[i].transform.rotation, Quaternion.Euler(0, 0, -170), Time.deltaTime * 2);
            }

            //End the track if the player touches an obstacle that still exists
            if (obstacles[i].transform.position.x < -8.5f)
            {
                if (exists[i])
                    StartCoroutine(Finish(false, 1));
            }
               
        }
    }

    public virtual void Play()
    {
    }
    
    //Character bounce out of mine cart when touched by something it could not move through
    public virtual IEnumerator BadEnd()
    {
        //Work-around to get tracks to stop but player to bounce out WITHOUT using the same method (which causes them to both bounce out)
        while (true)
        {
            // Moves only the player left at track speed each frame and never ends by itself. The
            // loop keeps running after Finish returns.
            player.transform.position = new Vector3(player.transform.position.x - Time.deltaTime * trackSpeed, player.transform.position.y, player.transform.position.z);
            yield return null;
        }
    }
    
    /// <summary>
    /// The parameter waitTime hides the field of the same name. A loss passes 1 second here and a
    /// win passes 0.
    /// </summary>
    public virtual IEnumerator Finish(bool completionStatus, float waitTime)
    {
        //Change animation and state variable
        if (!finished)
        {
            if (!completionStatus)
                StartCoroutine(BadEnd());

            // finished is set before the wait, so Update ignores touches and later Finish calls do
            // nothing during the delay.
            finished = true;
            yield return new WaitForSeconds(waitTime);

            //Notify GameManager of the completion status of the level
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
            if (colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual IEnumerator ColorChange()
    {
        // Waits until half a second of the round has passed, then sends the configured background
        // color once.
        while (timer > length - 0.5f)
            yield return null;

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);

        yield return null;
    }
    
    public virtual void Main()
    {
    }
}
