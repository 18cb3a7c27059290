/*
 * Shimmy loops forever, tracing a figure-eight path around the starting local position: x follows
 * sin(counter) and y follows sin(2 * counter).
 */
using UnityEngine;
using System.Collections;

public class DemonShimmy : MonoBehaviour {
	public bool random;
	public bool small;
	

	public void Start ()
	{
		StartCoroutine(Shimmy());
	}
	
	
	public void Update ()
	{
	}
	
	public IEnumerator Shimmy () {
	
		Vector3 origin = transform.localPosition;
		float counter = 0;
		float randomSpeed = Random.Range(.6f, 1);
		
		// A random starting phase and speed keep several random instances out of step.
		if(random)
		counter += Random.Range(0f, .999f);
		
		while(true)
		{
		// Large mode uses ten times the amplitude and lifts the path one unit in y.
		if(small)
		transform.localPosition = new Vector3(origin.x + (Mathf.Sin(counter) * .07f), origin.y + (Mathf.Sin(counter  * 2) * .03f), transform.localPosition.z);
		else
		transform.localPosition = new Vector3(origin.x + (Mathf.Sin(counter) * .7f), origin.y + 1 + (Mathf.Sin(counter  * 2) * .3f), transform.localPosition.z);
		if(random)
		counter += Time.deltaTime * randomSpeed;
		else
		counter += Time.deltaTime * .8f;
		yield return null;
		
		}
		
	}
}
