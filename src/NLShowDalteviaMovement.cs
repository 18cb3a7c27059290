/*
 * Drives a character sprite in step with ShowManager.currentMusicLocation. Talk starts in Start
 * and walks the paired times and timeNumber arrays in order. For each entry it waits for the music
 * to reach that time, then opens or closes the mouth. Holding the a key records new entries: a
 * press appends an open entry and a release appends a closed one, both at the current music
 * location. StartEvent maps event numbers to a gradual slide, an instant jump, or a switch to the
 * sword sprite followed by flying.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class NLShowDalteviaMovement : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer daltevia;
    public SpriteRenderer mouth;
    public Sprite hipSprite;
    public Sprite swordSprite;
    public Sprite mouthClosed;
    public Sprite mouthOpen;
    public float[] times;
    public int[] timeNumber;
    public new void Start()
    {
        // Kept in a field because StartEvent case 8 swaps its sprite; GetComponent gives null when
        // no SpriteRenderer is on this object.
        daltevia = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
        StartCoroutine("Talk");
    }

    public new void Update()
    {
        if (Input.GetKeyDown("a"))
        {
            // times and timeNumber each gain one entry per key edge, so they stay index-aligned as
            // long as they start with the same length.
            times = AddNumber(times, ShowManager.currentMusicLocation);
            timeNumber = AddNumber(timeNumber, 1);
        }
        if (Input.GetKeyUp("a"))
        {
            times = AddNumber(times, ShowManager.currentMusicLocation);
            timeNumber = AddNumber(timeNumber, 0);
        }
    }

    public new void StartEvent(int which)
    {
        switch (which)
        {
            case 0:
                break;
            case 1:
                StartCoroutine(MoveGradual(new Vector3(7.49f, -4.73f, 8.45f), 24f));
                break;
            case 8:
                daltevia.sprite = swordSprite;
                StartCoroutine("Fly");
                break;
            case 9:
                MoveImmediate(new Vector3(-1.32f, -0.65f, 8.45f));
                break;
            case 10:
                MoveImmediate(new Vector3(4.7f, 0.93f, 8.45f));
                break;
            case 11:
                MoveImmediate(new Vector3(-3.18f, 2.46f, 8.45f));
                break;
            case 12:
                MoveImmediate(new Vector3(5.85f, -0.69f, 8.45f));
                break;
            case 13:
                MoveImmediate(new Vector3(2.05f, -1.89f, 8.45f));
                break;
            case 14:
                MoveImmediate(new Vector3(0.89f, -2.22f, 8.45f));
                break;
            case 15:
                MoveImmediate(new Vector3(2.05f, -1.89f, 8.45f));
                break;
            case 16:
                MoveImmediate(new Vector3(5.85f, -0.69f, 8.45f));
                break;
            default:
                break;
        }
    }

    public IEnumerator Talk()
    {
        // times.Length is read again on every pass, so entries that Update appends before the loop
        // ends are also played; timeNumber must be at least as long as times.
        for (int number = 0; number < times.Length; number++)
        {
            // Waits one frame at a time until the music reaches this entry; times already passed
            // fall straight through, so a backlog of entries is applied in a single frame.
            while (ShowManager.currentMusicLocation < times[number])
            {
                yield return null;
            }
            // 0 closes the mouth; any other value opens it.
            if (timeNumber[number] == 0)
            {
                mouth.sprite = mouthClosed;
            }
            else
            {
                mouth.sprite = mouthOpen;
            }
        }
    }

    public IEnumerator MoveGradual(Vector3 newPos, float speed)
    {
        // MoveTowards lands exactly on the target without overshooting, so the exact comparison
        // ends the loop; for example, speed 24 at 60 fps covers 0.4 units per frame.
        while (transform.localPosition != newPos)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, newPos, Time.deltaTime * speed);
            yield return null;
        }
    }

    public void MoveImmediate(Vector3 newPos)
    {
        transform.localPosition = newPos;
    }

    public IEnumerator Fly()
    {
        float sinNumber = 0;
        // Mathf.MoveTowards snaps x exactly onto -0.65, so this test ends; y has no target and
        // only bobs.
        while (transform.localPosition.x != -0.65f)
        {
            float newX = Mathf.MoveTowards(transform.localPosition.x, -0.65f, Time.deltaTime * 2);
            Vector3 moved = transform.localPosition;
            moved.x = newX;
            transform.localPosition = moved;
            // Each frame adds a sine offset of at most 0.06 to y, while sinNumber advances 1.15
            // radians per second of frame time.
            float newY = transform.localPosition.y + Mathf.Sin(sinNumber) * 0.06f;
            Vector3 bobbed = transform.localPosition;
            bobbed.y = newY;
            transform.localPosition = bobbed;
            sinNumber += Time.deltaTime * 1.15f;
            yield return null;
        }
    }

    public int[] AddNumber(int[] original, int addition)
    {
        // Builds a new array one longer than original and puts addition last, so [2,5] with 7
        // gives [2,5,7]; original itself is left unchanged.
        int[] number = new int[original.Length + 1];
        for (int i = 0; i < original.Length; i++)
        {
            number[i] = original[i];
        }
        number[number.Length - 1] = addition;
        return number;
    }

    public float[] AddNumber(float[] original, float addition)
    {
        float[] number = new float[original.Length + 1];
        // Same append as the int overload, with the float counter cast to int for indexing.
        for (float i = 0; i < original.Length; i++)
        {
            number[(int)i] = original[(int)i];
        }
        number[number.Length - 1] = addition;
        return number;
    }

    public new void Main()
    {
    }
}
