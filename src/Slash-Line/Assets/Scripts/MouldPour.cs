/*
 * Runs a timed press-the-button minigame in which the mould lid shakes harder over time and the
 * player must press at the right moment. Start derives a beat length from the speed and difficulty
 * settings and starts two coroutines. Play steps through the beats and sets `allowance`, which
 * decides how a press is judged, along with `difference`, which LidShake uses as the shake range.
 * Update takes input from a tracked finger or the space key and calls Clicked, which starts
 * WeakPour or GoodPour. The timer, WeakPour and GoodPour all share the `finished` flag, so the
 * result is reported through Finish at most once from those paths.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MouldPour : MonoBehaviour
{
    /// <summary>
    /// Its start colour and emission rate are changed when the pour goes wrong or goes well.
    /// </summary>
    public ParticleSystem particle;
    public GameObject lid;
    [HideInInspector]
    public Vector3 lidOrigin;
    public SpriteRenderer status;
    public SpriteRenderer button;
    public SpriteRenderer warning;
    public SpriteRenderer indicator;
    public SpriteRenderer poured;
    /// <summary>
    /// Play and GoodPour index into these arrays by fixed numbers, so they need at least 2 status,
    /// 2 button, 8 indicator and 13 poured sprites.
    /// </summary>
    public Sprite[] statusSprite;
    public Sprite[] buttonSprites;
    public Sprite[] indicatorSprites;
    public Sprite[] pouredSprites;
    [HideInInspector]
    public int speed;
    [HideInInspector]
    public float difficulty;
    [HideInInspector]
    public bool finished;
    [HideInInspector]
    public float clickLength;
    [HideInInspector]
    public float endWaitLength;
    /// <summary>
    /// Half-width of the random lid offset in world units; Play raises it step by step from 0 to
    /// 0.24.
    /// </summary>
    [HideInInspector]
    public float difference;
    [HideInInspector]
    public float length;
    [HideInInspector]
    public float timer;
    [HideInInspector]
    public int importantFinger;
    [HideInInspector]
    public bool clicked;
    [HideInInspector]
    public bool clickedButton;
    /// <summary>
    /// Judging window for a press: 0 ignores it, 1 gives a weak (failed) pour and 2 gives a good
    /// pour.
    /// </summary>
    [HideInInspector]
    public int allowance;
    public AudioClip tick;
    public AudioClip bloop;
    public AudioClip goodPour;


    void Start()
    {
        // The speed and difficulty settings come from a different static source depending on the
        // loaded scene.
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
        difference = 0;
        allowance = 0;
        clicked = false;
        lidOrigin = lid.transform.position;
        status.sprite = statusSprite[0];
        indicator.sprite = indicatorSprites[0];
        poured.sprite = null;
        
        // Beat length in seconds, e.g. speed 4 gives 0.2, which passes both checks and stays 0.2.
        clickLength = 0.4f-0.05f * speed;
        // Below 0.15 a gentler slope takes over, e.g. speed 6 gives 0.1 here and then 0.2 - 0.06 =
        // 0.14.
        if (!(clickLength >= 0.15f)) clickLength = 0.2f - 0.01f * speed;
        else if (!(clickLength >= 0.18f)) clickLength = 0.18f;

        // Total time before a timeout fails the game, e.g. clickLength 0.2 and difficulty 1 give
        // endWaitLength 0.2·1.5·1.5 = 0.45 and length 1 + 1.4 + 0.45 = 2.85.
        length = 1 + clickLength * 7 + clickLength * 1.5f * (1.7f - 1 * difficulty / 5);
        endWaitLength = clickLength * 1.5f * (1.7f - 1 * difficulty / 5);

        timer = length;
        // Sets the UI timer target slightly short of the full length.
        UITimer.currentTarget = length - endWaitLength / 12;
        UITimer.counter = 0;
        StartCoroutine(LidShake());
        StartCoroutine(Play());
    }

    void Update()
    {
        // A value of -1 means no finger is tracked, so the first existing finger that is in the
        // game is picked.
        if (importantFinger == -1)
        {
            clickedButton = false;
            for (int i = 0; i < Finger.identity.Length; i++)
            {
                if (Finger.GetExists(i))
                {
                    if (Finger.GetInGame(i))
                    {
                        importantFinger = i;
                        break;
                    }
                }
            }
        }

        // While the tracked finger stays in the game, Clicked runs every frame; its `clicked`
        // guard keeps only the first press in a window.
        if (Finger.GetExists(importantFinger))
        {
            if (Finger.GetInGame(importantFinger) && !Master.paused)
            {
                Clicked();
                clickedButton = true;
            }
        }
        else importantFinger = -1;


        if (Input.GetKey("space"))
        {
            Clicked();
        }
        timer -= Time.deltaTime;
        // The `finished` guard keeps the timeout from reporting a result again after a pour has
        // already finished the game.
        if (timer < 0 && !finished)
        {
            finished = true;
            Finish(false);
        }
    }

    /// <summary>
    /// Counts down with one indicator sprite and tick per beat, and stops advancing the sprites
    /// once the player has pressed. The press window is 0 for the first 3 beats, weak for the next
    /// 5 beats and good for 1.5·endWaitLength.
    /// </summary>
    public virtual IEnumerator Play()
    {
        float volume = 0.3f;
        yield return new WaitForSeconds(clickLength * 2);
        indicator.sprite = indicatorSprites[1];
        AudioManager.PlaySound(tick, volume);
        difference = 0.01f;
        yield return new WaitForSeconds(clickLength);
        indicator.sprite = indicatorSprites[2];
        AudioManager.PlaySound(tick, volume);
        difference = 0.02f;
        allowance = 1;
        yield return new WaitForSeconds(clickLength);
        if (!clicked)
        {
            indicator.sprite = indicatorSprites[3];
            AudioManager.PlaySound(tick, volume);
        }
        difference = 0.03f;
        yield return new WaitForSeconds(clickLength);
        if (!clicked)
        {
            indicator.sprite = indicatorSprites[4];
            AudioManager.PlaySound(tick, volume);
        }
        difference = 0.04f;
        yield return new WaitForSeconds(clickLength);
        if (!clicked)
        {
            indicator.sprite = indicatorSprites[5];
            AudioManager.PlaySound(tick, volume);
        }
        difference = 0.05f;
        yield return new WaitForSeconds(clickLength);
        if (!clicked)
        {
            indicator.sprite = indicatorSprites[6];
            AudioManager.PlaySound(tick, volume);
        }
        difference = 0.06f;
        yield return new WaitForSeconds(clickLength);
        difference = 0.07f;
        if (!clicked)
        {
            indicator.sprite = indicatorSprites[7];
            AudioManager.PlaySound(tick, 0.6f, 1.2f);
            status.sprite = statusSprite[1];
            // Lets other components on this object react as the good window opens, without
            // requiring any receiver.
            SendMessage("NextNotify", SendMessageOptions.DontRequireReceiver);
        }
        allowance = 2;
        yield return new WaitForSeconds(endWaitLength / 4);
        difference = 0.08f;
        // The warning sprite flashes through alpha 0, 0.3, 0, 0.6 and 0, then ends at 1 if no
        // press has come.
        warning.color = new Color(warning.color.r, warning.color.g, warning.color.b, 0);
        yield return new WaitForSeconds(endWaitLength / 4);
        difference = 0.1f;
        if (!clicked)
        {
            warning.color = new Color(warning.color.r, warning.color.g, warning.color.b, 0.3f);
        }
        yield return new WaitForSeconds(endWaitLength / 4);
        difference = 0.12f;
        warning.color = new Color(warning.color.r, warning.color.g, warning.color.b, 0);
        yield return new WaitForSeconds(endWaitLength / 4);
        difference = 0.14f;
        if (!clicked)
        {
            warning.color = new Color(warning.color.r, warning.color.g, warning.color.b, 0.6f);
        }
        yield return new WaitForSeconds(endWaitLength / 4);
        difference = 0.24f;
        warning.color = new Color(warning.color.r, warning.color.g, warning.color.b, 0f);
        if (!clicked)
        {
            // Missing the good window gives the same particle look as a weak pour.
            particle.startColor = new Color(0.2f, 0.2f, 0.2f, 0.4f);
            particle.emissionRate = 140;
        }
        yield return new WaitForSeconds(endWaitLength / 4);
        if (!clicked)
        {
            warning.color = new Color(warning.color.r, warning.color.g, warning.color.b, 1f);
            status.sprite = null;
        }
        // Closing the window here means a later press does nothing, and the timer decides the
        // result.
        allowance = 0;
    }

    public virtual IEnumerator LidShake()
    {
        // Each 0.03 s the lid jumps to a random spot within `difference` of its origin; this stops
        // once `clicked` is set.
        while (!clicked)
        {
            lid.transform.position = new Vector3(UnityEngine.Random.Range(lidOrigin.x - difference, lidOrigin.x + difference), UnityEngine.Random.Range(lidOrigin.y - difference, lidOrigin.y + difference), lidOrigin.z);
            yield return new WaitForSeconds(0.03f);
        }
        yield return null;
    }

    /// <summary>
    /// Plays a short failed-pour effect and then reports failure after about 1.3 s, unless the game
    /// has already finished by then.
    /// </summary>
    public virtual IEnumerator WeakPour()
    {
        yield return new WaitForSeconds(0.3f);
        AudioManager.PlaySound(bloop, 0.3f);
        poured.sprite = pouredSprites[0];
        particle.startColor = new Color(0.2f, 0.2f, 0.2f, 0.4f);
        particle.emissionRate = 140;
        yield return new WaitForSeconds(1);
        if (!finished)
        {
            finished = true;
            Finish(false);
        }
    }

    public virtual IEnumerator GoodPour()
    {
        // `finished` is set at once, so the timer in Update can't fail the game while the 13-frame
        // animation is still playing.
        if (!finished)
        {
            AudioManager.PlaySound(goodPour, 0.4f);
            finished = true;
            particle.emissionRate = 3;
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[0];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[1];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[2];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[3];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[4];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[5];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[6];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[7];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[8];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[9];
            // The success is reported partway through, and the last three frames play on
            // afterwards.
            Finish(true);
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[10];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[11];
            yield return new WaitForSeconds(0.07f);
            poured.sprite = pouredSprites[12];
        }
    }

    public virtual void Clicked()
    {
        // Both branches set `clicked`, so only the first press inside a window counts and later
        // presses are ignored.
        if (allowance == 1 && !clicked)
        {
            button.sprite = buttonSprites[1];

            clicked = true;
            StartCoroutine(WeakPour());
        }
        else if (allowance == 2 && !clicked)
        {
            button.sprite = buttonSprites[1];
            clicked = true;
            StartCoroutine(GoodPour());
        }
    }

    /// <summary>
    /// Finds the object tagged GameController and passes the result to the MicroTester or
    /// GameManager on it, matching the choice made in Start.
    /// </summary>
    public virtual void Finish(bool completionStatus)
    {
        if (!completionStatus) SendTutorial();
        if(Application.loadedLevelName == "MicroTester") ((MicroTester)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).GameComplete(completionStatus);
        else ((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).GameComplete(completionStatus);
        finished = true;
    }

    public virtual void SendTutorial()
    {
        // Counts failures per object name in PlayerPrefs; the first failure stores 1.
        if (PlayerPrefs.HasKey("TutorialFor:" + transform.name)) PlayerPrefs.SetInt("TutorialFor:" + transform.name, PlayerPrefs.GetInt("TutorialFor:" + transform.name) + 1);
        else PlayerPrefs.SetInt("TutorialFor:" + transform.name, 1);
        
        // The hint is shown only from the second counted failure onward and only in the launcher
        // scene, outside hard mode, and while the world's BeatEndPlayed value is 0.
        if (PlayerPrefs.GetInt("TutorialFor:" + transform.name) > 1 && Application.loadedLevelName == "MicroGameLauncher" && PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "BeatEndPlayed") == 0 && !Master.hardMode)
        {
            ((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).TurnOnNotification("Wait until the light turns green!");
            // Resetting to -1 makes the next failures count 0, 1 and then 2, so the hint can show
            // again on the third of them.
            PlayerPrefs.SetInt("TutorialFor:" + transform.name, -1);
        }
    }
}
