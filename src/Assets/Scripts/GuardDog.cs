/*
 * Runs a timed microgame in which the player slides among three doorways to catch a character that
 * hops between hiding spots, while a dog patrols and ends the game in failure if it and the player
 * stand in the same alert zone. Start reads speed and difficulty from MicroTester or GameManager
 * depending on the scene, derives the time limit, catch count and movement speed, and launches the
 * dog's patrol coroutine. Each frame, Update moves the character and player, checks the alert
 * zones, the timer and key or finger input, and detects a catch when the player is near the door
 * where the settled character waits. CharacterPosition counts catches down and either relocates
 * the character or wins. Finish uses the shared finished flag so only the first outcome is
 * broadcast, and once it is set the player and dog stop moving.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GuardDog : MonoBehaviour
{
    /// <summary>
    /// When true, Start runs ColorChange, and Finish resets the background to transparent black
    /// through the WorldUI broadcast.
    /// </summary>
    public bool colorChange;
    public Color colorForChange;

    /// <summary>
    /// Index of the finger that steers the player; -1 means none is tracked, and Update then adopts
    /// the first existing in-game finger.
    /// </summary>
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
    [HideInInspector]
    public bool clicked;

    public GameObject dog;
    public SpriteRenderer alertLeft;
    public SpriteRenderer alertRight;
    public Sprite[] dogSprites;
    [HideInInspector]
    public float dogLeft;
    [HideInInspector]
    public float dogRight;
    /// <summary>
    /// The alert zones are open intervals: left (-4.4, -2.1) and right (2.1, 4.4), both set in
    /// Start.
    /// </summary>
    [HideInInspector]
    public float leftAlertDogLeft;
    [HideInInspector]
    public float leftAlertDogRight;
    [HideInInspector]
    public float rightAlertDogLeft;
    [HideInInspector]
    public float rightAlertDogRight;

    public GameObject character;
    /// <summary>
    /// X positions of the character's hiding spots, also used as finger targets for the player.
    /// </summary>
    [HideInInspector]
    public float hidingSpot1;
    [HideInInspector]
    public float hidingSpot2;
    [HideInInspector]
    public float hidingSpot3;

    public GameObject player;
    /// <summary>
    /// X positions set by the 1/2/3 keys and used for the door proximity checks.
    /// </summary>
    [HideInInspector]
    public float playerLocation1;
    [HideInInspector]
    public float playerLocation2;
    [HideInInspector]
    public float playerLocation3;

    public SpriteRenderer door1;
    public SpriteRenderer door2;
    public SpriteRenderer door3;
    public Sprite[] doorSprites;

    [HideInInspector]
    public float movementSpeed = 10;

    [HideInInspector]
    public float playerGoal;
    /// <summary>
    /// 0, 1 or 2, choosing hidingSpot1, 2 or 3.
    /// </summary>
    [HideInInspector]
    public int characterGoal;
    [HideInInspector]
    public float dogGoal;

    [HideInInspector]
    public bool inPlace;
    [HideInInspector]
    public bool spotted;

    public SpriteRenderer button1;
    public SpriteRenderer button2;
    public SpriteRenderer button3;
    public Sprite[] buttonSprites;

    public AudioClip dogWoof;

    [HideInInspector]
    public bool dogWalking;

    [HideInInspector]
    public int gameProgress;
    // Use this for initialization
    public virtual void Start()
    {
        importantFinger = -1;
        clicked = false;

        // Alert sprites start fully transparent and are shown with alpha 1 when the dog spots the
        // player.
        alertLeft.color = new Color(alertLeft.color.r, alertLeft.color.g, alertLeft.color.b, 0);
        alertRight.color = new Color(alertRight.color.r, alertRight.color.g, alertRight.color.b, 0);

        dogLeft = -8.4f;
        dogRight = 8.4f;
        leftAlertDogLeft = -4.4f;
        leftAlertDogRight = -2.1f;
        rightAlertDogLeft = 2.1f;
        rightAlertDogRight = 4.4f;

        hidingSpot1 = -5.6f;
        hidingSpot2 = 0f;
        hidingSpot3 = 5.6f;

        playerLocation1 = -7f;
        playerLocation2 = 0f;
        playerLocation3 = 7f;

        playerGoal = hidingSpot2;
        // The integer Random.Range excludes its maximum, so this yields 0, 1 or 2.
        characterGoal = Random.Range(0, 3);

        dogGoal = dogLeft;

        inPlace = false;
        spotted = false;

        dogWalking = false;

        if (Application.loadedLevelName == "MicroTester")
        {
            // The cast drops any fraction of the time multiplier.
            speed = (int)MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }
        else
        {
            speed = (int)GameManager.speed;
            difficulty = GameManager.difficulty;
        }

        gameProgress = 2 + difficulty;

        // Example: difficulty 1 gives 3 catches; at speed 2, length = 3 * (2 - 0.2) = 5.4 seconds.
        length = gameProgress * (2 - (speed * 0.1f));
        timer = length;

        UITimer.currentTarget = length;
        UITimer.counter = 0;

        // Example: speed 2 gives 18 units per second for the player and dog, and 27 for the
        // character.
        movementSpeed = 10 + (speed * 4);

        if (colorChange)
            StartCoroutine(ColorChange());

        player.transform.position = new Vector3(playerGoal, player.transform.position.y, player.transform.position.z);

        // The patrol loop never exits, so the dog moves for the component's whole lifetime.
        StartCoroutine(Dog());
        // Play all sounds needed for microgame.
        Play();
    }

    public virtual void Update()
    {
        // if the dog and the player are inside the same alert range at the same time, fail
        if (dog.transform.position.x > leftAlertDogLeft && dog.transform.position.x < leftAlertDogRight)
        {
            if (player.transform.position.x > leftAlertDogLeft && player.transform.position.x < leftAlertDogRight)
            {
                alertLeft.color = new Color(alertLeft.color.r, alertLeft.color.g, alertLeft.color.b, 1);
                if (!finished)
                    AudioManager.PlaySound(dogWoof, 1);

                // This is started on every overlapping frame, but Finish acts only on the first
                // call.
                StartCoroutine(Finish(false, 1f));

                // While the overlap lasts, the dog sinks by deltaTime units per frame.
                dog.transform.position = new Vector3(dog.transform.position.x, dog.transform.position.y - Time.deltaTime, dog.transform.position.z);
            }
        }
        if (dog.transform.position.x > rightAlertDogLeft && dog.transform.position.x < rightAlertDogRight)
        {
            if (player.transform.position.x > rightAlertDogLeft && player.transform.position.x < rightAlertDogRight)
            {
                if (!finished)
                    AudioManager.PlaySound(dogWoof, 1);

                alertRight.color = new Color(alertRight.color.r, alertRight.color.g, alertRight.color.b, 1);

                StartCoroutine(Finish(false, 1f));

                dog.transform.position = new Vector3(dog.transform.position.x, dog.transform.position.y - Time.deltaTime, dog.transform.position.z);
            }
        }

        // Every branch below overwrites this value.
        float characterDistance = 100;
        if (characterGoal == 0)
        {
            // The character moves 1.5 times faster than the player.
            character.transform.position = new Vector3(Mathf.MoveTowards(character.transform.position.x, hidingSpot1, Time.deltaTime * movementSpeed * 1.5f), character.transform.position.y, character.transform.position.z);
            characterDistance = Mathf.Abs(hidingSpot1 - character.transform.position.x);
        }
        else if (characterGoal == 1)
        {
            character.transform.position = new Vector3(Mathf.MoveTowards(character.transform.position.x, hidingSpot2, Time.deltaTime * movementSpeed * 1.5f), character.transform.position.y, character.transform.position.z);
            characterDistance = Mathf.Abs(hidingSpot2 - character.transform.position.x);
        }
        else
        {
            character.transform.position = new Vector3(Mathf.MoveTowards(character.transform.position.x, hidingSpot3, Time.deltaTime * movementSpeed * 1.5f), character.transform.position.y, character.transform.position.z);
            characterDistance = Mathf.Abs(hidingSpot3 - character.transform.position.x);
        }

        if (!finished)
        {
            // After the game finishes, the player stays where they are.
            player.transform.position = new Vector3(Mathf.MoveTowards(player.transform.position.x, playerGoal, Time.deltaTime * movementSpeed), player.transform.position.y, player.transform.position.z);
        }
        
        if (characterDistance < 0.1f)
        {
            inPlace = true;
        }
        else
        {
            inPlace = false;
        }

        // player animations
        if (Mathf.Abs(player.transform.position.x - playerGoal) > 0.1f)
        {
            // The walking state is applied only while the player is more than 0.1 from the goal;
            // otherwise the player stands.
            player.GetComponent<PlayerManager>().thisSpeed = 0.1f;
            player.GetComponent<PlayerManager>().speedOverride = true;
            player.GetComponent<PlayerManager>().currentState = PlayerState.WalkingFront;

            // Faces the sprite toward the goal: -1 when it lies to the left.
            if (playerGoal < player.transform.position.x)
                player.transform.GetComponent<AnimationManager>().flipped = -1;
            else
                player.transform.GetComponent<AnimationManager>().flipped = 1;
        }
        else
            player.GetComponent<PlayerManager>().currentState = PlayerState.StandingFront;

        timer -= Time.deltaTime;
        if (timer < 0)
            if (!finished)
            {
                StartCoroutine(Finish(false, 0f));
            }

        // Keys are read before finger input, so a finger processed in the same frame wins.
        if (Input.GetKeyDown("1"))
            playerGoal = playerLocation1;
        if (Input.GetKeyDown("2"))
            playerGoal = playerLocation2;
        if (Input.GetKeyDown("3"))
            playerGoal = playerLocation3;

        // All buttons reset to unpressed each frame; the finger and door code below re-highlight
        // them.
        button1.sprite = buttonSprites[0];
        button2.sprite = buttonSprites[0];
        button3.sprite = buttonSprites[0];

        // move player
        if (importantFinger == -1)
        {
            // Takes the lowest-index finger that both exists and is in game.
            for (int i = 0; i < Finger.identity.Length; i++)
            {
                if (Finger.GetExists(i) && Finger.GetInGame(i))
                {
                    importantFinger = i;
                    break;
                }
            }
        }

        if (Finger.GetExists(importantFinger) && !Master.paused)
        {
            if (!clicked)
            {
                // Screen thirds split at x = ±3.6: left picks hidingSpot1, right picks
                // hidingSpot3, and the middle picks hidingSpot2.
                if (Finger.GetPosition(importantFinger).x < -3.6f)
                {
                    playerGoal = hidingSpot1;
                    button1.sprite = buttonSprites[1];
                }
                else if (Finger.GetPosition(importantFinger).x > 3.6f)
                {
                    playerGoal = hidingSpot3;
                    button3.sprite = buttonSprites[1];
                }
                else
                {
                    playerGoal = hidingSpot2;
                    button2.sprite = buttonSprites[1];
                }

                clicked = true;
            }
        }
        else
            if (!Finger.GetExists(importantFinger))
        {
            clicked = false;
            importantFinger = -1;
        }

        // surprize stuff
        if (Mathf.Abs(player.transform.position.x - playerLocation1) < 2)
        {
            // Within 2 units of a doorway, its door opens and its button lights.
            door1.sprite = doorSprites[1];
            button1.sprite = buttonSprites[1];
            // A catch needs the character settled at this same doorway's spot.
            if (inPlace)
            {
                if (characterGoal == 0)
                {
                    if (!spotted)
                    {
                        spotted = true;
                        StartCoroutine(CharacterPosition());
                    }        
                }
            }
        }
        else
            door1.sprite = doorSprites[0];

        if (Mathf.Abs(player.transform.position.x - playerLocation2) < 2)
        {
            door2.sprite = doorSprites[1];
            button2.sprite = buttonSprites[1];

            if (inPlace)
            {
                if (characterGoal == 1)
                {
                    if (!spotted)
                    {
                        spotted = true;
                        StartCoroutine(CharacterPosition());
                    }
                }
            }
        }
        else
            door2.sprite = doorSprites[0];

        if (Mathf.Abs(player.transform.position.x - playerLocation3) < 2)
        {
            door3.sprite = doorSprites[1];
            button3.sprite = buttonSprites[1];

            if (inPlace)
            {
                if (characterGoal == 2)
                {
                    if (!spotted)
                    {
                        spotted = true;
                        StartCoroutine(CharacterPosition());
                    }
                }
            }
        }
        else
            door3.sprite = doorSprites[0];
    }

    public virtual void Play()
    {
        // no sounds needed for this microgame
    }

    public virtual IEnumerator CharacterPosition()
    {
        // Short pause before the catch is counted.
        yield return new WaitForSeconds(0.3f);
        float randomNum = Random.value;

        gameProgress--;

        if (gameProgress > 0)
        {
            if (characterGoal == 0)
            {
                // Picks one of the two other spots with equal odds, so the character never stays
                // put.
                if (randomNum < 0.5f)
                    characterGoal = 1;
                else
                    characterGoal = 2;
            }
            else if (characterGoal == 1)
            {
                if (randomNum < 0.5f)
                    characterGoal = 0;
                else
                    characterGoal = 2;
            }
            else if (characterGoal == 2)
            {
                if (randomNum < 0.5f)
                    characterGoal = 1;
                else
                    characterGoal = 0;
            }

            yield return new WaitForSeconds(0.4f);
            // Catches stay blocked until this second delay ends, 0.7 seconds after the catch.
            spotted = false;
        }
        else
        {
            // The last catch wins the game after a 0.5 second wait.
            StartCoroutine(Finish(true, 0.5f));

            // This loop has no exit: each frame the character shrinks by 0.01 per second, spins at
            // 500 degrees per second and rises 0.5 units per second.
            while (true)
            {
                character.transform.localScale -= Vector3.one * Time.deltaTime * 0.01f;
                character.transform.Rotate(new Vector3(0, 0, -500) * Time.deltaTime);
                float yPos = character.transform.position.y + Time.deltaTime * 0.5f;
                Vector3 pos = character.transform.position;
                pos.y = yPos;
                character.transform.position = pos;

                yield return null;
            }
        }
    }

    public virtual IEnumerator DogWalk()
    {
        int frame = 0;

        while (true)
        {
            // The frame advances about every 0.05 seconds, plus the extra frame yielded below.
            yield return new WaitForSeconds(0.05f);
            frame++;

            // Wraps to the first sprite after the last one.
            if (frame >= dogSprites.Length)
                frame = 0;

            // When the dog is idle, sprite 0 is shown, while the counter keeps running.
            if (dogWalking)
                dog.GetComponent<SpriteRenderer>().sprite = dogSprites[frame];
            else
                dog.GetComponent<SpriteRenderer>().sprite = dogSprites[0];

            yield return null;
        }
    }

    public virtual IEnumerator Dog()
    {
        StartCoroutine(DogWalk());

        while (true)
        {
            dogWalking = true;
            // Steps toward dogGoal until within 0.1; if finished, it stays in this loop without
            // moving.
            while (Mathf.Abs(dog.transform.position.x - dogGoal) > 0.1f)
            {
                if (!finished)
                {
                    dog.transform.position = new Vector3(Mathf.MoveTowards(dog.transform.position.x, dogGoal, Time.deltaTime * movementSpeed), dog.transform.position.y, dog.transform.position.z);
                }
                
                // Faces the dog by flipping the sign of its x scale.
                if (dogGoal < dog.transform.position.x)
                    dog.transform.localScale = new Vector3(-1, dog.transform.localScale.y, dog.transform.localScale.z);
                else
                    dog.transform.localScale = new Vector3(1, dog.transform.localScale.y, dog.transform.localScale.z);
                yield return null;
            }
            dogWalking = false;

            // The dog rests 0.9 seconds at each stop.
            yield return new WaitForSeconds(0.9f);
            // The new goal can equal the current one; then the walk loop is skipped and the dog
            // just rests again.
            int random = Random.Range(0, 3);

            if (random == 0)
                dogGoal = dogLeft;
            else if (random == 1)
                dogGoal = 0;
            else
                dogGoal = dogRight;

            yield return null;
        }
    }

    public virtual IEnumerator Finish(bool completionStatus, float waitTime)
    {
        // Only the first call does anything; later ones fall through, so one outcome is reported.
        if (!finished)
        {
            finished = true;
            yield return new WaitForSeconds(waitTime);
            // Sends the success flag to the GameController object; nothing fails if no receiver
            // exists.
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);

            if (colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual IEnumerator ColorChange()
    {
        // Waits until half a second of the timer has passed.
        while (timer > (length - 0.5f))
        {
            yield return null;
        }

        // Sets the background colour once; the coroutine then ends.
        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);

        yield return null;
    }
}
