/// <summary>
/// Runs a timed makeup round in which faces rise into view one after another while the music plays,
/// and the player drags a lipstick, blush or mascara tool with one finger onto marked spots on
/// them. Start records the tools' rest positions, zeroes every spot's opacity and launches
/// GamePlay, which uses ShowManager.currentMusicLocation to schedule MoveFaceUp and MoveFaceDown
/// for each face. Update claims and tracks a finger, moves the grabbed tool and fades in any spot
/// of the matching kind that the tool is near. At endTime, GamePlay averages all spot opacities
/// into a percentage and writes it to ShowManager.scores[5].
/// </summary>
[System.Serializable]
public class Face
{
    public UnityEngine.GameObject face;
    public UnityEngine.SpriteRenderer[] lipstickObjects;
    public UnityEngine.SpriteRenderer[] blushObjects;
    public UnityEngine.SpriteRenderer[] mascaraObjects;
    /// <summary>
    /// Per-spot alpha in the range 0 to 1, indexed like lipstickObjects; Start allocates it, Update
    /// only ever raises it, and GamePlay sums it for the score.
    /// </summary>
    [UnityEngine.HideInInspector]
    public float[] lipstickOpacities;
    [UnityEngine.HideInInspector]
    public float[] blushOpacities;
    [UnityEngine.HideInInspector]
    public float[] mascaraOpacities;
}

[System.Serializable]
public class AF : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Final percentage from 0 to 100, set once at the end of GamePlay.
    /// </summary>
    [UnityEngine.HideInInspector]
    public float score;
    /// <summary>
    /// Music positions, compared against ShowManager.currentMusicLocation, that bound the round;
    /// GamePlay spaces the faces a quarter of this span apart.
    /// </summary>
    public float startTime;
    public float endTime;
    [UnityEngine.HideInInspector]
    public float showFace;
    [UnityEngine.HideInInspector]
    public float hideFace;
    public NLShowFog fog;
    public UnityEngine.GameObject lipstick;
    public UnityEngine.GameObject blush;
    public UnityEngine.GameObject mascara;
    [UnityEngine.HideInInspector]
    public UnityEngine.Vector3 lipstickOrigin;
    [UnityEngine.HideInInspector]
    public UnityEngine.Vector3 blushOrigin;
    [UnityEngine.HideInInspector]
    public UnityEngine.Vector3 mascaraOrigin;
    /// <summary>
    /// Index into Finger's tracking data of the finger that controls the tools, or -1 while none is
    /// claimed.
    /// </summary>
    [UnityEngine.HideInInspector]
    public int importantFinger;
    [UnityEngine.HideInInspector]
    public bool clicked;
    /// <summary>
    /// Grabbed tool: 0 lipstick, 1 blush, 2 mascara, -1 none.
    /// </summary>
    [UnityEngine.HideInInspector]
    public int selected;
    /// <summary>
    /// Radius around a tool inside which matching spots gain opacity; together with speedOfChange,
    /// the opacity gained per second, Start sets these to 2 and 1.2.
    /// </summary>
    [UnityEngine.HideInInspector]
    public float colorDistance;
    [UnityEngine.HideInInspector]
    public float speedOfChange;
    public Face[] faces;

    public AF()
    {
    }

    public virtual void Start()
    {
        selected = -1;
        // Rest positions are stored as local positions because they are restored through
        // localPosition when the finger lifts.
        lipstickOrigin = lipstick.transform.localPosition;
        blushOrigin = blush.transform.localPosition;
        mascaraOrigin = mascara.transform.localPosition;
        score = 0;
        showFace = 0;
        hideFace = -16;
        importantFinger = -1;
        clicked = false;
        colorDistance = 2;
        speedOfChange = 1.2f;
        var face = 0;
        while (face < faces.Length)
        {
            faces[face].blushOpacities = new float[faces[face].blushObjects.Length];
            faces[face].mascaraOpacities = new float[faces[face].mascaraObjects.Length];
            faces[face].lipstickOpacities = new float[faces[face].lipstickObjects.Length];
            var blushIndex = 0;
            while (blushIndex < faces[face].blushOpacities.Length)
            {
                faces[face].blushOpacities[blushIndex] = 0;
                blushIndex++;
            }

            var mascaraIndex = 0;
            while (mascaraIndex < faces[face].mascaraOpacities.Length)
            {
                faces[face].mascaraOpacities[mascaraIndex] = 0;
                mascaraIndex++;
            }

            var lipstickIndex = 0;
            while (lipstickIndex < faces[face].lipstickOpacities.Length)
            {
                faces[face].lipstickOpacities[lipstickIndex] = 0;
                lipstickIndex++;
            }

            face++;
        }

        // Started only after every opacity array is allocated, since GamePlay ends by summing
        // them.
        StartCoroutine(GamePlay());
    }

    public virtual void Update()
    {
        // Claims the first finger slot, in index order, that both exists and is in game; the
        // choice is kept until that finger disappears.
        if (-1 == importantFinger)
        {
            var finger = 0;
            while (finger < Finger.identity.Length)
            {
                if (Finger.GetExists(finger) && Finger.GetInGame(finger))
                {
                    importantFinger = finger;
                    break;
                }

                finger++;
            }
        }

        // While paused, an existing finger neither grabs nor moves a tool, and the release branch
        // below is skipped too, so the tools stay where they were.
        if (Finger.GetExists(importantFinger) && !Master.paused)
        {
            if (-1 == selected)
            {
                // Picks the tool closest to the finger in the x-y plane, but only grabs it if it
                // is closer than 3 units. The checks use strict less-than in the order lipstick,
                // blush, mascara, so on an exact tie the earlier tool wins: distances of 2.0, 2.0
                // and 2.5 select lipstick.
                float dist = 1000;
                var nearest = -1;
                if (UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), lipstick.transform.position) < dist)
                {
                    dist = UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), lipstick.transform.position);
                    nearest = 0;
                }

                if (UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), blush.transform.position) < dist)
                {
                    dist = UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), blush.transform.position);
                    nearest = 1;
                }

                if (UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), mascara.transform.position) < dist)
                {
                    dist = UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), mascara.transform.position);
                    nearest = 2;
                }

                if (dist < 3) selected = nearest;
            }

            if (0 == selected)
            {
                // The grabbed tool follows the finger in x and y while keeping its own z.
                var position = lipstick.transform.position;
                position.x = Finger.GetPosition(importantFinger).x;
                lipstick.transform.position = position;
                position = lipstick.transform.position;
                position.y = Finger.GetPosition(importantFinger).y;
                lipstick.transform.position = position;
            }
            else if (1 == selected)
            {
                var position = blush.transform.position;
                position.x = Finger.GetPosition(importantFinger).x;
                blush.transform.position = position;
                position = blush.transform.position;
                position.y = Finger.GetPosition(importantFinger).y;
                blush.transform.position = position;
            }
            else if (2 == selected)
            {
                var position = mascara.transform.position;
                position.x = Finger.GetPosition(importantFinger).x;
                mascara.transform.position = position;
                position = mascara.transform.position;
                position.y = Finger.GetPosition(importantFinger).y;
                mascara.transform.position = position;
            }
        }
        else if (!Finger.GetExists(importantFinger))
        {
            // Lifting the finger drops every tool back to its rest spot and frees both the
            // selection and the finger slot, so the next Update can claim a new finger.
            lipstick.transform.localPosition = lipstickOrigin;
            blush.transform.localPosition = blushOrigin;
            mascara.transform.localPosition = mascaraOrigin;
            selected = -1;
            clicked = false;
            importantFinger = -1;
        }

        var face = 0;
        while (face < faces.Length)
        {
            var blushIndex = 0;
            while (blushIndex < faces[face].blushOpacities.Length)
            {
                // A spot darkens only while the matching tool is within colorDistance of it, and
                // it never fades back. At a speedOfChange of 1.2, a spot reaches full opacity
                // after about 0.83 seconds of accumulated contact, not necessarily in one pass.
                if (UnityEngine.Vector2.Distance(faces[face].blushObjects[blushIndex].transform.position, blush.transform.position) < colorDistance) faces[face].blushOpacities[blushIndex] = UnityEngine.Mathf.MoveTowards(faces[face].blushOpacities[blushIndex], 1, UnityEngine.Time.deltaTime * speedOfChange);
                // The alpha is written every frame for every spot, so each renderer always shows
                // the stored opacity, whatever alpha it had in the scene.
                var color = ((UnityEngine.SpriteRenderer)faces[face].blushObjects[blushIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color;
                color.a = faces[face].blushOpacities[blushIndex];
                ((UnityEngine.SpriteRenderer)faces[face].blushObjects[blushIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color = color;
                blushIndex++;
            }

            var mascaraIndex = 0;
            while (mascaraIndex < faces[face].mascaraOpacities.Length)
            {
                if (UnityEngine.Vector2.Distance(faces[face].mascaraObjects[mascaraIndex].transform.position, mascara.transform.position) < colorDistance) faces[face].mascaraOpacities[mascaraIndex] = UnityEngine.Mathf.MoveTowards(faces[face].mascaraOpacities[mascaraIndex], 1, UnityEngine.Time.deltaTime * speedOfChange);
                var color = ((UnityEngine.SpriteRenderer)faces[face].mascaraObjects[mascaraIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color;
                color.a = faces[face].mascaraOpacities[mascaraIndex];
                ((UnityEngine.SpriteRenderer)faces[face].mascaraObjects[mascaraIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color = color;
                mascaraIndex++;
            }

            var lipstickIndex = 0;
            while (lipstickIndex < faces[face].lipstickOpacities.Length)
            {
                if (UnityEngine.Vector2.Distance(faces[face].lipstickObjects[lipstickIndex].transform.position, lipstick.transform.position) < colorDistance) faces[face].lipstickOpacities[lipstickIndex] = UnityEngine.Mathf.MoveTowards(faces[face].lipstickOpacities[lipstickIndex], 1, UnityEngine.Time.deltaTime * speedOfChange);
                var color = ((UnityEngine.SpriteRenderer)faces[face].lipstickObjects[lipstickIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color;
                color.a = faces[face].lipstickOpacities[lipstickIndex];
                ((UnityEngine.SpriteRenderer)faces[face].lipstickObjects[lipstickIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color = color;
                lipstickIndex++;
            }

            face++;
        }
    }

    public virtual System.Collections.IEnumerator GamePlay()
    {
        // The span is split into four steps whatever the number of faces: with startTime 10 and
        // endTime 30, face 0 rises at 10, face 1 at 15, face 2 at 20 and face 3 at 25.
        var faceInterval = (endTime - startTime) / 4;
        while (ShowManager.currentMusicLocation < startTime)
        {
            yield return null;
        }

        var index = 0;
        while (index < faces.Length)
        {
            while (ShowManager.currentMusicLocation < startTime + faceInterval * index)
            {
                yield return null;
            }

            StartCoroutine(MoveFaceUp(index));
            // Each rising face sends the one before it down, so after the first step the previous
            // face leaves as the next one arrives.
            if (0 < index) StartCoroutine(MoveFaceDown(index - 1));
            index++;
        }

        // Called as soon as the last face has been scheduled, before the wait for endTime.
        fog.SlowFog();
        while (ShowManager.currentMusicLocation < endTime)
        {
            yield return null;
        }

        // The last face has no successor to push it down, so it is lowered here.
        StartCoroutine(MoveFaceDown(faces.Length - 1));
        float total = 0;
        float maximum = 0;
        var x = 0;
        while (x < faces.Length)
        {
            var blushIndex = 0;
            while (blushIndex < faces[x].blushOpacities.Length)
            {
                total += faces[x].blushOpacities[blushIndex];
                maximum += 1;
                blushIndex++;
            }

            var mascaraIndex = 0;
            while (mascaraIndex < faces[x].mascaraOpacities.Length)
            {
                total += faces[x].mascaraOpacities[mascaraIndex];
                maximum += 1;
                mascaraIndex++;
            }

            var lipstickIndex = 0;
            while (lipstickIndex < faces[x].lipstickOpacities.Length)
            {
                total += faces[x].lipstickOpacities[lipstickIndex];
                maximum += 1;
                lipstickIndex++;
            }

            x++;
        }

        // The score is the mean opacity over all spots of all faces: 3 faces with 6 spots each
        // give a maximum of 18, and a total of 9 gives 50.
        score = total / maximum * 100;
        ((ShowManager)UnityEngine.GameObject.FindGameObjectWithTag("ShowManager").GetComponent(typeof(ShowManager))).scores[5] = score;
    }

    public virtual System.Collections.IEnumerator MoveFaceUp(int which)
    {
        // Moves the face's world y toward -2.5 at 25 units per second. The loop exits once the
        // face is within 0.2 of the target, so a final step can leave it up to 0.2 short.
        while (UnityEngine.Mathf.Abs(faces[which].face.transform.position.y - -2.5f) > 0.2f)
        {
            var position = faces[which].face.transform.position;
            position.y = UnityEngine.Mathf.MoveTowards(faces[which].face.transform.position.y, -2.5f, UnityEngine.Time.deltaTime * 25);
            faces[which].face.transform.position = position;
            yield return null;
        }
    }

    public virtual System.Collections.IEnumerator MoveFaceDown(int which)
    {
        // Same motion toward -24.5; from -2.5 that is 22 units, about 0.88 seconds.
        while (UnityEngine.Mathf.Abs(faces[which].face.transform.position.y - -24.5f) > 0.2f)
        {
            var position = faces[which].face.transform.position;
            position.y = UnityEngine.Mathf.MoveTowards(faces[which].face.transform.position.y, -24.5f, UnityEngine.Time.deltaTime * 25);
            faces[which].face.transform.position = position;
            yield return null;
        }
    }

    public virtual void Main()
    {
    }
}
