/*
 * Slides curtain objects between the positions they start at and their goal positions, one
 * coroutine per curtain, all at one shared speed. Start must run first, because Open relies on the
 * origins it records.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShowCurtains : MonoBehaviour {
	public GameObject[] curtains;
	public Vector3[] goals;
	[HideInInspector] public float speed;
	[HideInInspector] public Vector3[] origins;

	public void Start () {
		speed = 5;
		// Origins share indexes with curtains, and goals needs an entry for each curtain.
		origins = new Vector3[curtains.Length];
		for(var i=0; i<curtains.Length; i++) {
			origins[i] = curtains[i].transform.position;
		}
	}

	public void Open () {
		for(var i=0; i<curtains.Length; i++) {
			StartCoroutine(GoTo(curtains[i], origins[i]));
		}
	}

	public void Close () {
		for(var i=0; i<curtains.Length; i++) {
			StartCoroutine(GoTo(curtains[i], goals[i]));
			if(i == curtains.Length - 1)
				StartCoroutine(GoTo(curtains[i], goals[i]));
		}
	}

	public void CloseMid () {
		// Every curtain except the last one closes, so with a single curtain nothing moves.
		for(var i=0; i<curtains.Length-1; i++) {
			StartCoroutine(GoTo(curtains[i], goals[i]));
		}
	}

	public IEnumerator GoTo(GameObject @object, Vector3 destination) {
		// MoveTowards lands exactly on the destination once it is within one step, so the exact
		// comparison ends the loop. At speed 5 a curtain moves at most 5 units per second.
		while(@object.transform.position != destination) {
			@object.transform.position = Vector3.MoveTowards(@object.transform.position, destination, Time.deltaTime * speed);
			yield return null;
		}
	}
}
