/*
 * Moves an object each frame by rotating it, translating it, or bobbing it on a sine wave around
 * its starting local position, and can destroy it after a countdown. When jumpy is set, Update's
 * motion is skipped. The Jumpy coroutine then adds up the linear speed over each wait and applies
 * it in a single step, whatever the movement mode.
 */
using UnityEngine;
using System.Collections;

public class ConstantObjectMovement : MonoBehaviour {
	public bool jumpy;
	public float jumpWait = .1f;
	public TypeOfMovement movement;
	public Vector3 speed;
	public float floatFrequency;
	public float floatOffset;
	
	public bool destroy;
	public float timeToDestroy;	
	
	/// <summary>
	/// Local position captured in Start, so Float mode oscillates around it instead of drifting.
	/// </summary>
	public Vector3 origin;
	

	public void Start ()
	{
		origin = transform.localPosition;
		if(jumpy)
			StartCoroutine(Jumpy(jumpWait));
	}
	
	public void Update ()
	{
		if(destroy)
		{
			timeToDestroy -= Time.deltaTime;
			if(timeToDestroy < 0)
				Destroy (gameObject);
		}
	
		if(!jumpy){
		switch(movement)
		{
		case TypeOfMovement.Rotate:
			transform.Rotate(speed * Time.deltaTime);
			break;
		case TypeOfMovement.Move:
			transform.position += Time.deltaTime * speed;
			break;
		case TypeOfMovement.Float:
			// Each axis with nonzero speed is set to origin plus sin((floatOffset + Time.time) *
			// floatFrequency) times that axis speed, while zero-speed axes keep their current
			// value; e.g. speed (0, 0.5, 0) bobs only y between origin.y - 0.5 and origin.y + 0.5.
			if(speed.x != 0)
				transform.localPosition = new Vector3(origin.x + (new Vector3(Mathf.Sin((floatOffset + Time.time) * floatFrequency) * speed.x, Mathf.Sin((floatOffset + Time.time) * floatFrequency) * speed.y, Mathf.Sin((floatOffset + Time.time) * floatFrequency) * speed.z)).x,transform.localPosition.y,transform.localPosition.z);
			if(speed.y != 0)
				transform.localPosition = new Vector3(transform.localPosition.x, origin.y + (new Vector3(Mathf.Sin((floatOffset + Time.time) * floatFrequency) * speed.x, Mathf.Sin((floatOffset + Time.time) * floatFrequency) * speed.y, Mathf.Sin((floatOffset + Time.time) * floatFrequency) * speed.z)).y, transform.localPosition.z);
			if(speed.z != 0)
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, origin.z + (new Vector3(Mathf.Sin((floatOffset + Time.time) * floatFrequency) * speed.x, Mathf.Sin((floatOffset + Time.time) * floatFrequency) * speed.y, Mathf.Sin((floatOffset + Time.time) * floatFrequency) * speed.z)).z);
			break;
		}
		
		}
		
	}
	
	public IEnumerator Jumpy (float time) {

		// Keeps the first interval so the countdown can restart after each jump; with time 0.1 and
		// speed (1, 0, 0), the object jumps about 0.1 units every 0.1 seconds.
		float realwait = time;
		Vector3 sum = Vector3.zero;
		while(true)
		{
			while(time > 0)
			{
				time -= Time.deltaTime;
				sum += Time.deltaTime * speed;
				yield return null;
			}
			transform.position += sum;
			sum = Vector3.zero;
			time = realwait;
			yield return null;
		}
	}
}
