[System.Serializable]
public class Face
{
    public UnityEngine.GameObject face;
    public UnityEngine.SpriteRenderer[] lipstickObjects;
    public UnityEngine.SpriteRenderer[] blushObjects;
    public UnityEngine.SpriteRenderer[] mascaraObjects;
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
    [UnityEngine.HideInInspector]
    public float score;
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
    [UnityEngine.HideInInspector]
    public int importantFinger;
    [UnityEngine.HideInInspector]
    public bool clicked;
    [UnityEngine.HideInInspector]
    public int selected;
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

        StartCoroutine(GamePlay());
    }

    public virtual void Update()
    {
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

        if (Finger.GetExists(importantFinger) && !Master.paused)
        {
            if (-1 == selected)
            {
                float dist = 1000;
                var min = -1;
                if (UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), lipstick.transform.position) < dist)
                {
                    dist = UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), lipstick.transform.position);
                    min = 0;
                }

                if (UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), blush.transform.position) < dist)
                {
                    dist = UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), blush.transform.position);
                    min = 1;
                }

                if (UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), mascara.transform.position) < dist)
                {
                    dist = UnityEngine.Vector2.Distance(Finger.GetPosition(importantFinger), mascara.transform.position);
                    min = 2;
                }

                if (dist < 3) selected = min;
            }

            if (0 == selected)
            {
                var tempA = Finger.GetPosition(importantFinger).x;
                var p = lipstick.transform.position;
                p.x = tempA;
                lipstick.transform.position = p;
                var tempA2 = Finger.GetPosition(importantFinger).y;
                var e = lipstick.transform.position;
                e.y = tempA2;
                lipstick.transform.position = e;
            }
            else if (1 == selected)
            {
                var tempA3 = Finger.GetPosition(importantFinger).x;
                var l = blush.transform.position;
                l.x = tempA3;
                blush.transform.position = l;
                var tempA4 = Finger.GetPosition(importantFinger).y;
                var d = blush.transform.position;
                d.y = tempA4;
                blush.transform.position = d;
            }
            else if (2 == selected)
            {
                var tempA5 = Finger.GetPosition(importantFinger).x;
                var p2 = mascara.transform.position;
                p2.x = tempA5;
                mascara.transform.position = p2;
                var tempA6 = Finger.GetPosition(importantFinger).y;
                var e2 = mascara.transform.position;
                e2.y = tempA6;
                mascara.transform.position = e2;
            }
        }
        else if (!Finger.GetExists(importantFinger))
        {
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
                if (UnityEngine.Vector2.Distance(faces[face].blushObjects[blushIndex].transform.position, blush.transform.position) < colorDistance) faces[face].blushOpacities[blushIndex] = UnityEngine.Mathf.MoveTowards(faces[face].blushOpacities[blushIndex], 1, UnityEngine.Time.deltaTime * speedOfChange);
                var tempA7 = faces[face].blushOpacities[blushIndex];
                var rgba = ((UnityEngine.SpriteRenderer)faces[face].blushObjects[blushIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color;
                rgba.a = tempA7;
                ((UnityEngine.SpriteRenderer)faces[face].blushObjects[blushIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color = rgba;
                blushIndex++;
            }

            var mascaraIndex = 0;
            while (mascaraIndex < faces[face].mascaraOpacities.Length)
            {
                if (UnityEngine.Vector2.Distance(faces[face].mascaraObjects[mascaraIndex].transform.position, mascara.transform.position) < colorDistance) faces[face].mascaraOpacities[mascaraIndex] = UnityEngine.Mathf.MoveTowards(faces[face].mascaraOpacities[mascaraIndex], 1, UnityEngine.Time.deltaTime * speedOfChange);
                var tempA8 = faces[face].mascaraOpacities[mascaraIndex];
                var u = ((UnityEngine.SpriteRenderer)faces[face].mascaraObjects[mascaraIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color;
                u.a = tempA8;
                ((UnityEngine.SpriteRenderer)faces[face].mascaraObjects[mascaraIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color = u;
                mascaraIndex++;
            }

            var lipstickIndex = 0;
            while (lipstickIndex < faces[face].lipstickOpacities.Length)
            {
                if (UnityEngine.Vector2.Distance(faces[face].lipstickObjects[lipstickIndex].transform.position, lipstick.transform.position) < colorDistance) faces[face].lipstickOpacities[lipstickIndex] = UnityEngine.Mathf.MoveTowards(faces[face].lipstickOpacities[lipstickIndex], 1, UnityEngine.Time.deltaTime * speedOfChange);
                var tempA9 = faces[face].lipstickOpacities[lipstickIndex];
                var ev = ((UnityEngine.SpriteRenderer)faces[face].lipstickObjects[lipstickIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color;
                ev.a = tempA9;
                ((UnityEngine.SpriteRenderer)faces[face].lipstickObjects[lipstickIndex].GetComponent(typeof(UnityEngine.SpriteRenderer))).color = ev;
                lipstickIndex++;
            }

            face++;
        }
    }

    public virtual System.Collections.IEnumerator GamePlay()
    {
        var passed = (endTime - startTime) / 4;
        while (ShowManager.currentMusicLocation < startTime)
        {
            yield return null;
        }

        var index = 0;
        while (index < faces.Length)
        {
            while (ShowManager.currentMusicLocation < startTime + passed * index)
            {
                yield return null;
            }

            StartCoroutine(MoveFaceUp(index));
            if (0 < index) StartCoroutine(MoveFaceDown(index - 1));
            index++;
        }

        fog.SlowFog();
        while (ShowManager.currentMusicLocation < endTime)
        {
            yield return null;
        }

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

        score = total / maximum * 100;
        ((ShowManager)UnityEngine.GameObject.FindGameObjectWithTag("ShowManager").GetComponent(typeof(ShowManager))).scores[5] = score;
    }

    public virtual System.Collections.IEnumerator MoveFaceUp(int which)
    {
        while (UnityEngine.Mathf.Abs(faces[which].face.transform.position.y - -2.5f) > 0.2f)
        {
            var tempA = UnityEngine.Mathf.MoveTowards(faces[which].face.transform.position.y, -2.5f, UnityEngine.Time.deltaTime * 25);
            var i = faces[which].face.transform.position;
            i.y = tempA;
            faces[which].face.transform.position = i;
            yield return null;
        }
    }

    public virtual System.Collections.IEnumerator MoveFaceDown(int which)
    {
        while (UnityEngine.Mathf.Abs(faces[which].face.transform.position.y - -24.5f) > 0.2f)
        {
            var tempA = UnityEngine.Mathf.MoveTowards(faces[which].face.transform.position.y, -24.5f, UnityEngine.Time.deltaTime * 25);
            var l = faces[which].face.transform.position;
            l.y = tempA;
            faces[which].face.transform.position = l;
            yield return null;
        }
    }

    public virtual void Main()
    {
    }
}
