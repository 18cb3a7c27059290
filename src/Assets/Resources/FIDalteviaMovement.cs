/*
 * Animates a character's mouth and position against the show's music clock. Start launches Talk,
 * which steps through the parallel times and timeNumber arrays. For each entry it waits until
 * ShowManager.currentMusicLocation reaches that time, then shows the open sprite for a 1 and the
 * closed one for a 0. Update appends new entries while the a key is pressed and released, and
 * StartEvent glides the transform to a set local position.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FIDalteviaMovement : MonoBehaviour {
 
	public SpriteRenderer mouth;
	public Sprite mouthClosed;
	public Sprite mouthOpen;
	
	/// <summary>
	/// Entries pair by index and must stay equal in length, since Talk reads timeNumber[i] for
	/// every times[i]; times should be ascending because Talk waits on each one in turn.
	/// </summary>
	public float[] times;
	public int[] timeNumber;
 
    // Use this for initialization
	public virtual void Start ()  {
		StartCoroutine(Talk());
	}
 
    // Update is called once per frame
    public virtual void Update ()  {
		// Pressing at music time 4.0 and releasing at 4.5 appends 4.0 and 4.5 to times and 1 then
		// 0 to timeNumber, so the mouth opens for that span.
		if (Input.GetKeyDown("a"))  {
			times = AddNumber(times, ShowManager.currentMusicLocation);
			timeNumber = AddNumber(timeNumber, 1);
		}
		
		if (Input.GetKeyUp("a"))  {
			times = AddNumber(times, ShowManager.currentMusicLocation);
			timeNumber = AddNumber(timeNumber, 0);
		}
	}
	
	public virtual void StartEvent(int which)  {
		switch (which) {
			case 0:
				StartCoroutine(MoveGradual(new Vector3(8.2f, -3.1f, 8.45f), 10));
				break;
			case 1:
				StartCoroutine(MoveGradual(new Vector3(17.2f, 1.1f, 8.45f), 10));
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
				break;
			case 10:
				break;
			case 11:
				break;
			case 12:
				break;
			case 13:
				break;
			case 14:
				break;
			case 15:
				break;
			case 16:
				break;
			default:
				break;
		}
	}
	
	public virtual IEnumerator MoveGradual(Vector3 newPos, float speed)  {
		while (transform.localPosition != newPos)  {
			 transform.localPosition = Vector3.MoveTowards(transform.localPosition, newPos, Time.deltaTime * speed);
			 yield return null;
		}
	}
	
	public virtual void MoveImmediate(Vector3 newPos)  {
		transform.localPosition = newPos;
	}
	
	public virtual IEnumerator Talk()  {
		for (var i = 0; i < times.Length; i++)  {
			while (ShowManager.currentMusicLocation < times[i])  {
				yield return null;
			}
			if (timeNumber[i] == 0)  {
				mouth.sprite = mouthClosed;
			} else  {
				mouth.sprite = mouthOpen;
			}
		}
		
		yield return null;
	}
	
	public virtual int[] AddNumber(int[] original, int addition)  {
		
		int[] array = new int[original.Length + 1];
		for (int i = 0; i < original.Length; i++)  {
			array[i] = original[i];
		}
		array[array.Length-1] = addition;
		
		return array;
	}
	
	public virtual float[] AddNumber(float[] original, float addition)  {
		
		float[] array = new float[original.Length + 1];
		for (float i = 0; i < original.Length; i++)  {
			array[(int)i] = original[(int)i];
		}
		array[array.Length-1] = addition;
		
		return array;
	}
}
