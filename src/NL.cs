/*
 * Runs a timed press-along segment. A coroutine waits for the shared music clock to reach each
 * event, then opens a short press window that Update counts down and shows by fading the lights.
 * Space presses are judged by StartEvent, and a delayed BackUp check handles misses. At the end
 * the score goes to the ShowManager and the object destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class NL : MonoBehaviour
{
    /// <summary>
    /// Events must be ordered by time, since GamePlay waits for them one after another.
    /// </summary>
    public SceneEvent[] events;
    public SpriteRenderer[] lights;
    public GameObject good;
    public GameObject bad;
    [HideInInspector]
    public float pressable;

    [HideInInspector]
    public float pressableTime;

    [HideInInspector]
    public int pressableEvent;

    [HideInInspector]
    public int incorrectPresses;

    [HideInInspector]
    public float score;

    [HideInInspector]
    public float badScore;
    public GameObject[] deleteObjects;
    public new void Start()
    {
        score = 0;
        pressable = -1;
        pressableTime = 0.5f;
        incorrectPresses = 0;
        pressableEvent = -1;
        badScore = 5;
        StartCoroutine("GamePlay");
        // Shifts every cue 0.1 seconds earlier so the window opens slightly before the beat.
        for (int i = 0; i < events.Length; i++) events[i].time = events[i].time - 0.1f;
    }

    public new void Update()
    {
        // pressable holds the seconds left in the current window; a negative value means closed,
        // and the -1 set elsewhere closes it at once.
        pressable -= Time.deltaTime * Time.timeScale;
        for (int i = 0; i < lights.Length; i++)
        {
            if (pressable >= 0)
            {

                Color color = lights[i].color;
                color.a = Mathf.MoveTowards(color.a, 1, Time.deltaTime * 22);
                lights[i].color = color;
            }
            else
            {
                Color color = lights[i].color;
                color.a = Mathf.MoveTowards(color.a, 0, Time.deltaTime * 22);
                lights[i].color = color;
            }
        }
        if (Input.GetKeyDown("space"))
        {
            StartEvent();
        }
    }

    public IEnumerator GamePlay()
    {
        for (int eventNumber = 0; eventNumber < events.Length; eventNumber++)
        {
            while (ShowManager.currentMusicLocation < events[eventNumber].time)
            {
                yield return new WaitForSeconds(0.02f);
            }
            ShowManager.good = true;
            pressable = pressableTime;
            pressableEvent = eventNumber;
            StartCoroutine("BackUp", eventNumber);
        }
        // With pressableTime 0.5 this waits 0.8 seconds, past the last BackUp check at 0.7
        // seconds.
        yield return new WaitForSeconds(pressableTime + 0.3f);

        //FinalScore
        float successes = 0;
        for (int i = 0; i < events.Length; i++)
            if (events[i].success)
                successes++;
        // Example: 8 of 10 events hit with 2 wrong presses gives 80 - 2 × 5 = 70, clamped at 0.
        score = Mathf.Max(successes / events.Length * 100 - badScore * incorrectPresses, 0);
        ((ShowManager)(GameObject.FindGameObjectWithTag("ShowManager").GetComponent(typeof(ShowManager)))).scores[4] = score;
        yield return new WaitForSeconds(5); //it will destroy this object by that point, should be enough time for anything else to be done
        Destroy(gameObject);
    }

    public IEnumerator BackUp(int which)
    {
        // Runs after the 0.5-second window has closed, so a press that counted has already set
        // success.
        yield return new WaitForSeconds(pressableTime + 0.2f);
        if (events[which].necessary && !events[which].success)
        {
            ShowManager.good = false;
            // Vertical layout uses the second light, so lights needs at least two entries there.
            if (Master.vertical) Instantiate(bad, lights[1].transform.position - new Vector3(0, 0, 1), Quaternion.identity);
            else Instantiate(bad, lights[0].transform.position - new Vector3(0, 0, 1), Quaternion.identity);
            // The objects still get their broadcast, so the show carries on after a miss.
            for (int i = 0; i < events[which].objects.Length; i++)
                events[which].objects[i].BroadcastMessage("StartEvent", which, SendMessageOptions.DontRequireReceiver);
        }
    }

    public new void StartEvent()
    {
        if (pressable >= 0)
        {
            // Closing the window here makes a second press in the same window count as incorrect.
            pressable = -1;
            if (pressableEvent >= 0)
            {
                if (Master.vertical) Instantiate(good, lights[1].transform.position - new Vector3(0, 0, 1), Quaternion.identity);
                else Instantiate(good, lights[0].transform.position - new Vector3(0, 0, 1), Quaternion.identity);
                events[pressableEvent].success = true;
                for (int i = 0; i < events[pressableEvent].objects.Length; i++)
                    events[pressableEvent].objects[i].BroadcastMessage("StartEvent", pressableEvent, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            if (Master.vertical) Instantiate(bad, lights[1].transform.position - new Vector3(0, 0, 1), Quaternion.identity);
            else Instantiate(bad, lights[0].transform.position - new Vector3(0, 0, 1), Quaternion.identity);
            // Each wrong press costs badScore points in the final score.
            incorrectPresses++;
        }
    }

    public new void Main()
    {
    }
}
