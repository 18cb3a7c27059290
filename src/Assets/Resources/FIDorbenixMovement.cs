/*
 * Plays back mouth open and closed states against ShowManager.currentMusicLocation and moves the
 * character by numbered events. Talk is started once in Start; it waits for each entry in times
 * and applies the sprite chosen by the matching timeNumber. Update records new entries from the a
 * key. StartEvent either snaps the transform to a local position or starts MoveGradual toward one.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FIDorbenixMovement : MonoBehaviour {
	
	public SpriteRenderer mouth;
	public Sprite mouthClosed;
	public Sprite mouthOpen;
	
	public float[] times;
	public int[] timeNumber;
 
    // Use this for initialization
	public virtual void Start ()  {
		StartCoroutine(Talk());
	}
 
    // Update is called once per frame
    public virtual void Update ()  {
		if (Input.GetKeyDown("a"))  {
			times = AddNumber(times, ShowManager.currentMusicLocation);
			timeNumber = AddNumber(timeNumber, 1);
		}
		
		if (Input.GetKeyUp("a"))  {
			times = AddNumber(times, ShowManager.currentMusicLocation);
			timeNumber = AddNumber(timeNumber, 0);
		}
	}
	
	/// <summary>
	/// Cases 1 to 3 and 5 to 7 snap to a position at once, and 13, 14 and 16 glide there. Every
	/// other index, including 0, 4 and values outside 0 to 16, does nothing.
	/// </summary>
	public virtual void StartEvent(int which)  {
		switch (which) {
			case 0:
				break;
			case 1:
				MoveImmediate(new Vector3(0.226f, -0.131f, 0.05f));
				break;
			case 2:
				MoveImmediate(new Vector3(0.111f, -0.174f, 0.05f));
				break;
			case 3:
				MoveImmediate(new Vector3(0.006f, -0.212f, 0.05f));
				break;
			case 4:
				break;
			case 5:
				MoveImmediate(new Vector3(-0.224f, -0.207f, 0.05f));
				break;
			case 6:
				MoveImmediate(new Vector3(-0.329f, -0.159f, 0.05f));
				break;
			case 7:
				MoveImmediate(new Vector3(-0.466f, -0.092f, 0.05f));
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
				StartCoroutine(MoveGradual(new Vector3(-0.107f, 0.017f, 0.05f), 0.6f));
				break;
			case 14:
				StartCoroutine(MoveGradual(new Vector3(-0.03f, -1, 0.05f), 0.3f));
				break;
			case 15:
				break;
			case 16:
				StartCoroutine(MoveGradual(new Vector3(-1.5f, -1, 0.05f), 0.22f));
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Moves at speed local units per second until the position equals newPos exactly, which
	/// MoveTowards reaches on its final step; at speed 0.3 and 60 frames per second each step is
	/// 0.005.
	/// </summary>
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
	
	/// <summary>
	/// Returns a new array one longer with addition at the end; an empty original gives a
	/// one-element array.
	/// </summary>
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
