/*
 * Puts the object at y = startingPosition, then, when the SetSongSprite coroutine runs with 1,
 * slides it once to y = goal; done blocks any repeat.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SignDown : MonoBehaviour {

	public float startingPosition;
	public float goal;

	[HideInInspector] public bool done;

	public virtual void Start(){
		Vector3 position = transform.position;
		position.y = startingPosition;
		transform.position = position;
		done = false;
	}

	public virtual void Update(){
	}

	public virtual IEnumerator SetSongSprite(int spriteNumber){
		if(spriteNumber==1&&!done){
			done = true;
			while(transform.position.y!=goal){
				Vector3 position = transform.position;
				position.y = Mathf.Lerp(transform.position.y,goal,Time.deltaTime*0.5f);
				transform.position = position;
				position = transform.position;
				// MoveTowards after the Lerp makes y land exactly on goal, which the loop's
				// equality test needs to end.
				position.y = Mathf.MoveTowards(transform.position.y,goal,Time.deltaTime*0.5f);
				transform.position = position;
				yield return null;
			}
		}
	}
}
