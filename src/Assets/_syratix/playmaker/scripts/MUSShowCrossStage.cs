using UnityEngine;
using System.Collections;

[System.Serializable]
public class MUSShowCrossStage : MonoBehaviour {
	[HideInInspector]
	public float goal;

	public float speed;
	public float height;
	
	
	public virtual void  Start (){
		var newY = height;
		var newPosition = this.transform.position;
		newPosition.y = newY;
		this.transform.position = newPosition;
		var newZ = 8.3f;
		var newPosition2 = this.transform.position;
		newPosition2.z = newZ;
		this.transform.position = newPosition2;
		if (Random.value > 0.5f) {
			var newX = 15;
			var newPosition3 = this.transform.position;
			newPosition3.x = newX;
			this.transform.position = newPosition3;
			goal = -15;
		}
		else {
			var newX2 = -15;
			var newPosition4 = this.transform.position;
			newPosition4.x = newX2;
			this.transform.position = newPosition4;
			goal = 15;
		}
		StartCoroutine(Move());
	}
	
	public virtual IEnumerator Move (){
		while (this.transform.position.x != goal) {
			var newX = Mathf.MoveTowards(this.transform.position.x, goal, Time.deltaTime * speed);
			var newPosition = this.transform.position;
			newPosition.x = newX;
			this.transform.position = newPosition;
			yield return null;
		}
		Destroy(this.gameObject);
	}
	
	public virtual void  Main (){}
}
