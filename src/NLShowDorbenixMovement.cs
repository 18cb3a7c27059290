/*
 * Animates a second character's mouth in time with ShowManager.currentMusicLocation and moves the
 * character for numbered show events. Talk starts once in Start and steps through times and
 * timeNumber in order. It waits for each time, then sets the mouth open or closed. Holding a
 * appends matching open and close entries at the current music time. StartEvent slides the
 * character for event 0 and jumps it to fixed spots for events 9 through 16; other numbers do
 * nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class NLShowDorbenixMovement : MonoBehaviour
{
    public SpriteRenderer mouth;
    public Sprite mouthClosed;
    public Sprite mouthOpen;
    public float[] times;
    public int[] timeNumber;
    public new void Start()
    {
        StartCoroutine("Talk");
    }

    public new void Update()
    {
        // A press and a release each append one entry to both arrays, so the arrays stay equal in
        // length if they started that way.
        if (Input.GetKeyDown("a"))
        {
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
                // Slides at 12 units per second; every target here shares z 8.6406, so only x and
                // y change.
                StartCoroutine(MoveGradual(new Vector3(-7.84f, -1.22322f, 8.6406f), 12f));
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                MoveImmediate(new Vector3(-6.6f, -1.22322f, 8.6406f));
                break;
            case 10:
                MoveImmediate(new Vector3(-1.58f, 0.35f, 8.6406f));
                break;
            case 11:
                MoveImmediate(new Vector3(-8.46f, 1.88f, 8.6406f));
                break;
            case 12:
                MoveImmediate(new Vector3(-0.16f, -2.93f, 8.6406f));
                break;
            case 13:
                MoveImmediate(new Vector3(-3.63f, -2.79f, 8.6406f));
                break;
            case 14:
                MoveImmediate(new Vector3(-4.74f, -1.82f, 8.6406f));
                break;
            case 15:
                MoveImmediate(new Vector3(-3.63f, -2.79f, 8.6406f));
                break;
            case 16:
                MoveImmediate(new Vector3(-0.16f, -2.93f, 8.6406f));
                break;
            default:
                break;
        }
    }

    public IEnumerator MoveGradual(Vector3 newPos, float speed)
    {
        // Repeats each frame until the position equals newPos exactly, which MoveTowards reaches
        // without overshooting.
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

    public IEnumerator Talk()
    {
        // The array length is checked on every pass, so entries recorded while Talk is still
        // running are also played.
        for (int number = 0; number < times.Length; number++)
        {
            // Times already passed do not wait, so several overdue entries are applied in one
            // frame and the last one decides the sprite.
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

    public int[] AddNumber(int[] original, int addition)
    {
        // Returns a new array with addition appended, so [1,0] plus 1 gives [1,0,1]; original is
        // not modified.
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
        // Uses a float index cast to int and copies the same elements as the int overload.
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
