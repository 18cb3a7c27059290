/*
 * Moves a figure and animates its mouth in step with music time. Talk, started once in Start,
 * walks the times and timeNumber arrays in order. It waits for ShowManager.currentMusicLocation to
 * reach each entry before showing the open or closed mouth. The "a" key appends press and release
 * times with 1 and 0, so new cues can be captured while playing. StartEvent maps event numbers to
 * jumps, gradual moves and horizontal flips.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FIDemonMovement : MonoBehaviour {
 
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
	/// Numbers with no case, and the empty cases, leave the figure where it is.
	/// </summary>
	public virtual void StartEvent(int which)  {
		switch (which) {
			case 0:
				break;
			case 1:
				MoveImmediate(new Vector3(11.14f, -5.17f, 9.1f));
				break;
			case 2:
				MoveImmediate(new Vector3(6.87f, -4.9f, 9.1f));
				break;
			case 3:
				MoveImmediate(new Vector3(2.87f, -4.22f, 9.1f));
				break;
			case 4:
				StartCoroutine(MoveGradual(new Vector3(2.87f, -2.22f, 9.1f), 6));
				break;
			case 5:
				MoveImmediate(new Vector3(-10.9f, -5.58f, 9.1f));
				// Setting x to -1 mirrors the sprite horizontally. localScale is a struct
				// property, so the value is copied out, changed and written back. Cases 8 and 9
				// set x back to 1.
				Vector3 scale5 = transform.localScale;
				scale5.x = -1;
				transform.localScale = scale5;
				break;
			case 6:
				MoveImmediate(new Vector3(-7.98f, -4.7f, 9.1f));
				Vector3 scale = transform.localScale;
				scale.x = -1;
				transform.localScale = scale;
				break;
			case 7:
				MoveImmediate(new Vector3(-4.79f, -5.11f, 9.1f));
				Vector3 scale7 = transform.localScale;
				scale7.x = -1;
				transform.localScale = scale7;
				break;
			case 8:
				StartCoroutine(MoveGradual(new Vector3(2.87f, -3.35f, 9.1f), 7.5f));
				Vector3 scale8 = transform.localScale;
				scale8.x = 1;
				transform.localScale = scale8;
				break;
			case 9:
				MoveImmediate(new Vector3(1.45f, -2.88f, 9.1f));
				Vector3 scale9 = transform.localScale;
				scale9.x = 1;
				transform.localScale = scale9;
				break;
			case 10:
				MoveImmediate(new Vector3(0.64f, -1.79f, 9.1f));
				break;
			case 11:
				MoveImmediate(new Vector3(-0.85f, -0.64f, 9.1f));
				break;
			case 12:
				// At 1.5 units per second, the drop from case 11's position takes about 8.3
				// seconds. It covers roughly 12.4 units, mostly in y from -0.64 to -13.
				StartCoroutine(MoveGradual(new Vector3(0.51f, -13, 9.1f), 1.5f));
				break;
			case 13:
				break;
			case 14:
				break;
			case 15:
				break;
			case 16:
				StartCoroutine(MoveGradual(new Vector3(-15, -13, 9.1f), 6));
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
	
	/// <summary>
	/// Returns a new array one longer than original, with its values copied and addition placed
	/// last. The original array is left unchanged and must not be null. Example: [1] with 0 gives
	/// [1, 0].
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
