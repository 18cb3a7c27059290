/// <summary>
/// Runs a timing round in which the player presses space as each scripted event comes due in the
/// music. GamePlay opens a short press window when each SceneEvent's time passes; Update counts
/// that window down, fades the lights and routes presses to StartEvent. StartEvent or BackUp then
/// decides whether the event succeeded, and either one broadcasts StartEvent to the event's
/// objects. The final score in ShowManager.scores[8] is the share of successful events minus a
/// fixed penalty for each mistimed press.
/// </summary>
[System.Serializable]
public class FI : UnityEngine.MonoBehaviour
{
    public float startTime;
    public float endTime;
    public SceneEvent[] events;
    public UnityEngine.SpriteRenderer[] lights;
    public UnityEngine.GameObject good;
    public UnityEngine.GameObject bad;
    [UnityEngine.HideInInspector]
    public float pressable;
    [UnityEngine.HideInInspector]
    public float pressableTime;
    [UnityEngine.HideInInspector]
    public int pressableEvent;
    [UnityEngine.HideInInspector]
    public int incorrectPresses;
    [UnityEngine.HideInInspector]
    public float score;
    [UnityEngine.HideInInspector]
    public float badScore;
    public UnityEngine.GameObject[] deleteObjects;

    public FI()
    {
    }

    public virtual void Start()
    {
        score = 0;
        pressable = -1;
        pressableTime = 0.4f;
        incorrectPresses = 0;
        pressableEvent = -1;
        badScore = 5;
        // StartCoroutine runs GamePlay up to its first yield before the loop below, so the first
        // comparison against event 0 uses its unshifted time; later checks see every time moved
        // 0.1 earlier.
        StartCoroutine(GamePlay());
        var l = 0;
        while (l < events.Length)
        {
            // With the 0.4 window, a shifted event can be hit from 0.1 before until 0.3 after its
            // authored time.
            events[l].time -= 0.1f;
            l++;
        }
    }

    public virtual void Update()
    {
        // A 0.4 window lasts about 24 frames at 60 fps with timeScale 1.
        pressable -= UnityEngine.Time.deltaTime * UnityEngine.Time.timeScale;
        var i = 0;
        while (i < lights.Length)
        {
            if (0 <= pressable)
            {
                var color = lights[i].color;
                // At 22 per second, the lights go from clear to full in under 0.05 seconds, so
                // they follow the window almost at once.
                color.a = UnityEngine.Mathf.MoveTowards(lights[i].color.a, 1, UnityEngine.Time.deltaTime * 22);
                lights[i].color = color;
            }
            else
            {
                var color = lights[i].color;
                color.a = UnityEngine.Mathf.MoveTowards(lights[i].color.a, 0, UnityEngine.Time.deltaTime * 22);
                lights[i].color = color;
            }

            i++;
        }

        if (UnityEngine.Input.GetKeyDown("space")) StartEvent();
    }

    public virtual System.Collections.IEnumerator GamePlay()
    {
        var eventNumber = 0;
        while (eventNumber < events.Length)
        {
            while (ShowManager.currentMusicLocation < events[eventNumber].time)
            {
                yield return null;
            }

            ShowManager.good = true;
            // A new event reopens the window and takes over pressableEvent even if the previous
            // event was never pressed.
            pressable = pressableTime;
            pressableEvent = eventNumber;
            StartCoroutine(BackUp(eventNumber));
            eventNumber++;
        }

        // Waits past the last BackUp, which fires 0.6 seconds after its event, before scoring.
        yield return new UnityEngine.WaitForSeconds(pressableTime + 0.3f);
        float passed = 0;
        var index = 0;
        while (index < events.Length)
        {
            if (events[index].success) passed += 1;
            index++;
        }

        // For example, 8 of 10 events passed with 2 wrong presses gives 80 minus 10, so 70; the
        // result never drops below 0.
        score = UnityEngine.Mathf.Max(passed / events.Length * 100 - badScore * incorrectPresses, 0);
        ((ShowManager)UnityEngine.GameObject.FindGameObjectWithTag("ShowManager").GetComponent(typeof(ShowManager))).scores[8] = score;
    }

    public virtual System.Collections.IEnumerator BackUp(int which)
    {
        // Checks 0.2 seconds after the window would have closed; only necessary events that were
        // never pressed count as failures here.
        yield return new UnityEngine.WaitForSeconds(pressableTime + 0.2f);
        if (events[which].necessary && !events[which].success)
        {
            ShowManager.good = false;
            // Master.vertical chooses lights[1] instead of lights[0] as the anchor, and the marker
            // is placed 1 unit lower in z than that light.
            if (Master.vertical) UnityEngine.Object.Instantiate(bad, lights[1].transform.position - new UnityEngine.Vector3(0, 0, 1), UnityEngine.Quaternion.identity);
            else UnityEngine.Object.Instantiate(bad, lights[0].transform.position - new UnityEngine.Vector3(0, 0, 1), UnityEngine.Quaternion.identity);
            var y = 0;
            while (y < events[which].objects.Length)
            {
                // The objects still receive StartEvent with the event index, so the scene plays on
                // even after a miss.
                events[which].objects[y].BroadcastMessage("StartEvent", which, UnityEngine.SendMessageOptions.DontRequireReceiver);
                y++;
            }
        }
    }

    public virtual void StartEvent()
    {
        if (0 <= pressable)
        {
            // Closing the window at once makes a second press in the same window count as
            // incorrect.
            pressable = -1;
            if (0 <= pressableEvent)
            {
                if (Master.vertical) UnityEngine.Object.Instantiate(good, lights[1].transform.position - new UnityEngine.Vector3(0, 0, 1), UnityEngine.Quaternion.identity);
                else UnityEngine.Object.Instantiate(good, lights[0].transform.position - new UnityEngine.Vector3(0, 0, 1), UnityEngine.Quaternion.identity);
                events[pressableEvent].success = true;
                var x = 0;
                while (x < events[pressableEvent].objects.Length)
                {
                    events[pressableEvent].objects[x].BroadcastMessage("StartEvent", pressableEvent, UnityEngine.SendMessageOptions.DontRequireReceiver);
                    x++;
                }
            }
        }
        else
        {
            if (Master.vertical) UnityEngine.Object.Instantiate(bad, lights[1].transform.position - new UnityEngine.Vector3(0, 0, 1), UnityEngine.Quaternion.identity);
            else UnityEngine.Object.Instantiate(bad, lights[0].transform.position - new UnityEngine.Vector3(0, 0, 1), UnityEngine.Quaternion.identity);
            // Each press outside a window costs badScore, 5 points, in the final score.
            incorrectPresses++;
        }
    }

    public virtual void Main()
    {
    }
}
