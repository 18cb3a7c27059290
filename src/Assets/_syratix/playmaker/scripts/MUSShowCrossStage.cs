/*
 * Moves its object horizontally across the stage at a set height and z of 8.3. It starts at x = 15
 * or -15, picked at random, travels to the opposite side at speed units per second, then destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MUSShowCrossStage : MonoBehaviour {
	[HideInInspector]
	public float goal;

	public float speed;
	public float height;
	
	
	public virtual void  Start (){
		var newPosition = this.transform.position;
		newPosition.y = height;
		this.transform.position = newPosition;
		var newPosition2 = this.transform.position;
		newPosition2.z = 8.3f;
		this.transform.position = newPosition2;
		if (Random.value > 0.5f) {
			var newPosition3 = this.transform.position;
			newPosition3.x = 15;
			this.transform.position = newPosition3;
			goal = -15;
		}
		else {
			var newPosition4 = this.transform.position;
			newPosition4.x = -15;
			this.transform.position = newPosition4;
			goal = 15;
		}
		StartCoroutine(Move());
	}
	
	public virtual IEnumerator Move (){
		while (this.transform.position.x != goal) {
			var newPosition = this.transform.position;
			// MoveTowards lands exactly on goal, so the != test in the loop does end.
			newPosition.x = Mathf.MoveTowards(this.transform.position.x, goal, Time.deltaTime * speed);
			this.transform.position = newPosition;
			yield return null;
		}
		Destroy(this.gameObject);
	}
	
	public virtual void  Main (){}
}
