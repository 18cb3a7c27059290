/*
 * Runs a timed stacking minigame: pieces spawn on a shuttle that sweeps left and right, and the
 * player drops each one onto its slot with space or a touch. Play spawns the pieces in order and
 * grades each drop, Shuttle moves the carrier, and Update animates placed or missed pieces,
 * highlights the current slot and turns input into the shared drop flag. drop is the handshake
 * between them: input sets it, Shuttle freezes while it is true, and Play clears it when the next
 * piece spawns. A miss, the timer running out, or the last piece landing ends the game through
 * Finish, which reports only once.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CastleBuild : MonoBehaviour
{
    public bool colorChange;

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

    public GameObject shuttle;

    [HideInInspector]
    public float shuttleLeftLimit;

    [HideInInspector]
    public float shuttleRightLimit;

    [HideInInspector]
    public float shuttleSpeed;

    public Sprite[] castlePieces;

    public SpriteRenderer[] castleLocations;

    public GameObject castlePrefab;

    public GameObject firstTime;

    [HideInInspector]
    public int currentPiece;

    [HideInInspector]
    public GameObject[] finishedPieces;

    [HideInInspector]
    public int[] success;

    [HideInInspector]
    public float distanceAllowed;

    [HideInInspector]
    public bool drop;

    [HideInInspector]
    public bool clicked;

    public ParticleSystem firework;

    public CastleBuild()
    {
    }

    public virtual void Start()
    {
        // -1 means no touch is tracked; Update looks for a new finger only in that state.
        importantFinger = -1;
        shuttleLeftLimit = -7.5f;
        shuttleRightLimit = 7.5f;
        currentPiece = 0;
        distanceAllowed = 1;
        drop = false;
        clicked = false;
        // Both arrays are sized from castlePieces and indexed by the same piece number as
        // castleLocations, so castleLocations must not have more entries than castlePieces.
        // success holds 0 for not yet dropped, 1 for a hit and 2 for a miss.
        finishedPieces = new GameObject[UnityScript.Lang.Extensions.get_length(castlePieces)];
        success = new int[UnityScript.Lang.Extensions.get_length(castlePieces)];
        for (var i = 0; i < UnityScript.Lang.Extensions.get_length(success); i++)
            success[i] = 0;
        if (Application.loadedLevelName == "MicroTester")
        {
            speed = (int) MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }
        else
        {
            speed = (int) GameManager.speed;
            difficulty = GameManager.difficulty;
        }

        // The time limit shrinks with difficulty, e.g. difficulty 3 gives 15 - 6 = 9 seconds.
        length = (15 - (difficulty * 2));
        timer = length;
        UITimer.currentTarget = length;
        UITimer.counter = 0;
        // Shuttle speed in units per second, e.g. speed 1 gives 8 + 4.5 = 12.5.
        shuttleSpeed = (8 + (4.5f * speed));
        if (colorChange)
            StartCoroutine(ColorChange());

        StartCoroutine_Auto(Play());
        StartCoroutine_Auto(Shuttle());
    }

    public virtual void Update()
    {
        // firstTime is a hint marker: on the manager's first-time run it sits above the current
        // slot, otherwise it is moved out to x 100.
        if (firstTime != null)
        {
            if (currentPiece < UnityScript.Lang.Extensions.get_length(this.castleLocations) &&  ((MicroGameManager)gameObject.GetComponent(typeof(MicroGameManager))).firstTime)
            {
                float targetX = castleLocations[currentPiece].transform.position.x;
                Vector3 position = firstTime.transform.position;
                position.x = targetX;
                firstTime.transform.position = position;
            }
            else
            {
                Vector3 position = firstTime.transform.position;
                position.x = 100;
                firstTime.transform.position = position;
            }
        }

        if (Input.GetKeyDown("space"))
        {
            // Reparenting the current piece from the shuttle to this object stops it following the
            // shuttle, so its x at drop time stays fixed for grading.
            drop = true;
            if (currentPiece < UnityScript.Lang.Extensions.get_length(castleLocations) &&
                finishedPieces[currentPiece] != null)
                finishedPieces[currentPiece].transform.parent = this.transform;
        }

        for (var i = 0; i < UnityScript.Lang.Extensions.get_length(castleLocations); i++)
        {
            if (i == currentPiece)
            {
                // The current slot pulses with an alpha between 0.1 and 0.4; every other slot is
                // hidden.
                float alpha = (UnityEngine.Mathf.Abs((UnityEngine.Mathf.Sin(Time.time * 2) * 0.3f)) + 0.1f);
                Color color = castleLocations[i].color;
                color.a = alpha;
                castleLocations[i].color = color;
            }
            else
            {
                Color color = castleLocations[i].color;
                color.a = 0;
                castleLocations[i].color = color;
            }

            if (finishedPieces[i] != null)
            {
                // A hit glides to its slot at 20 units per second, sitting 0.1 in front of it on
                // z.
                if (success[i] == 1)
                    finishedPieces[i].transform.position = UnityEngine.Vector3.MoveTowards(
                        finishedPieces[i].transform.position,
                        castleLocations[i].transform.position +
                        new UnityEngine.Vector3(0, 0, -0.1f), (Time.deltaTime * 20));
                else if (success[i] == 2)
                {
                    // A miss falls at 20 units per second while spinning, and ends the game as a
                    // loss after 0.4 seconds.
                    float fallY = (finishedPieces[i].transform.position.y -
                                   (Time.deltaTime * 20));
                    Vector3 position = finishedPieces[i].transform.position;
                    position.y = fallY;
                    finishedPieces[i].transform.position = position;
                    float spinZ = (finishedPieces[i].transform.rotation.eulerAngles.z +
                                   (Time.deltaTime * 20));
                    Quaternion rotation = finishedPieces[i].transform.rotation;
                    Vector3 eulerAngles = rotation.eulerAngles;
                    eulerAngles.z = spinZ;
                    rotation.eulerAngles = eulerAngles;
                    finishedPieces[i].transform.rotation = rotation;
                    StartCoroutine_Auto(Finish(false, 0.4f));
                }
            }
        }

        // Running out of time is a loss; the finished check keeps repeat calls on later frames
        // from reporting again.
        timer -= Time.deltaTime;
        if (!(timer >= 0) && !finished)
            StartCoroutine_Auto(Finish(false, 0));
        if (importantFinger == -1)
        {
            // The first finger found while not paused and with pieces left drops and detaches the
            // current piece and becomes the tracked finger.
            for (var i = 0; i < UnityScript.Lang.Extensions.get_length(Finger.identity); i++)
            {
                if (Finger.GetExists(i) && Finger.GetInGame(i) && !Master.paused &&
                    currentPiece <
                    UnityScript.Lang.Extensions.get_length(castleLocations))
                {
                    drop = true;
                    if (finishedPieces[currentPiece] != null)
                        finishedPieces[currentPiece].transform.parent = this.transform;
                    importantFinger = i;

                    break;
                }
            }
        }

        // clicked allows one drop per touch: holding the finger down does not drop later pieces,
        // and lifting it clears both clicked and the tracked index so the next press counts.
        if (Finger.GetExists(importantFinger) && !Master.paused && !clicked)
        {
            drop = true;
            clicked = true;
        }
        else if (!Finger.GetExists(importantFinger))
        {
            importantFinger = -1;
            clicked = false;
        }
    }

    /// <summary>
    /// For each piece in order, spawns it on the shuttle with a z offset of 0.01 per index, gives
    /// it that piece's sprite, and waits for drop. The drop is graded by horizontal distance from
    /// its slot: under 2 units is a hit, e.g. 1.5 off passes and 2.0 off misses.
    /// </summary>
    public virtual IEnumerator Play()
    {
        while (currentPiece < UnityScript.Lang.Extensions.get_length(castlePieces))
        {
            drop = false;
            finishedPieces[currentPiece] =
                ((GameObject) UnityEngine.Object.Instantiate(castlePrefab,
                    shuttle.transform.position + new Vector3(0, 0, (0.01f * currentPiece)),
                    Quaternion.identity));
            finishedPieces[currentPiece].transform.parent = shuttle.transform;
            ((SpriteRenderer) finishedPieces[currentPiece].GetComponent(typeof(SpriteRenderer))).sprite =
                castlePieces[currentPiece];
            while (!drop)
            {
                yield return null;
            }

            if (!(UnityEngine.Mathf.Abs(this.finishedPieces[this.currentPiece].transform.position.x -
                                        this.castleLocations[this.currentPiece].transform.position
                                            .x) >= 2))
                this.success[this.currentPiece] = 1;
            else
                this.success[this.currentPiece] = 2;

            // After the last piece only its own result decides the call here; an earlier miss has
            // already led Update to start a losing Finish.
            this.currentPiece = (this.currentPiece + 1);
            if (this.currentPiece == UnityScript.Lang.Extensions.get_length(
                    this.finishedPieces))
            {
                if (this.success[this.currentPiece - 1] == 1)
                    this.StartCoroutine_Auto(this.Finish(true, 0));
                else
                    this.StartCoroutine_Auto(this.Finish(false, 0));
            }

            yield return null;
        }
    }

    /// <summary>
    /// Sweeps the shuttle between -7.5 and 7.5, treating within 0.1 as arrived. It holds still
    /// whenever drop is true, which lasts from a drop until Play spawns the next piece.
    /// </summary>
    public virtual IEnumerator Shuttle()
    {
        while (true)
        {
            while (
                UnityEngine.Mathf.Abs((this.shuttle.transform.position.x - this.shuttleLeftLimit)) >
                0.1f)
            {
                while (this.drop)
                {
                    yield return null;
                }

                float leftX = UnityEngine.Mathf.MoveTowards(this.shuttle.transform.position.x,
                    this.shuttleLeftLimit,
                    (UnityEngine.Time.deltaTime * this.shuttleSpeed));
                Vector3 position = this.shuttle.transform.position;
                position.x = leftX;
                this.shuttle.transform.position = position;
                yield return null;
            }

            while (
                UnityEngine.Mathf.Abs((this.shuttle.transform.position.x -
                                       this.shuttleRightLimit)) > 0.1f)
            {
                while (this.drop)
                {
                    yield return null;
                }

                float rightX = UnityEngine.Mathf.MoveTowards(this.shuttle.transform.position.x,
                    this.shuttleRightLimit, (UnityEngine.Time.deltaTime * this.shuttleSpeed));
                Vector3 position = this.shuttle.transform.position;
                position.x = rightX;
                this.shuttle.transform.position = position;
                yield return null;
            }

            yield return null;
        }
    }

    public virtual void Finish(bool completionStatus)
    {
        StartCoroutine_Auto(Finish(completionStatus, 0));
    }

    /// <summary>
    /// Timer sounds are switched off on a win and on for a loss on every call, even after finished.
    /// The first call sets finished, emits four firework particles for a win, waits waitTime, then
    /// broadcasts GameComplete and, if colorChange is on, resets the WorldUI background to
    /// transparent black.
    /// </summary>
    public virtual IEnumerator Finish(bool completionStatus, float waitTime)
    {
        UITimer.soundsOn = !completionStatus;
        if (!finished)
        {
            finished = true;
            if (completionStatus)
                firework.Emit(4);
            yield return new UnityEngine.WaitForSeconds(waitTime);
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage(
                "GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
            if (colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage(
                    "ChangeBackgroundColor", new Color(0, 0, 0, 0),
                    SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Waits until half a second of the timer has passed, then sends colorForChange to the WorldUI
    /// object once.
    /// </summary>
    public virtual IEnumerator ColorChange()
    {
        while (timer > length - 0.5f)
        {
            yield return null;
        }

        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",
            this.colorForChange, SendMessageOptions.DontRequireReceiver);
        yield return null;
    }

    public virtual void Main()
    {
    }
}
