/*
 * Scrolls background objects left at speed units per second and recycles any that reach x = -2.45,
 * so a row placed 2.45 apart loops endlessly.
 */
using UnityEngine;

[System.Serializable]
public class FinaleBackgrounds : MonoBehaviour {

	public GameObject[] backgrounds;
	public float speed;

	public virtual void  Start (){
	}

	public virtual void  Update (){
		for(int i=0;i<backgrounds.Length;i++){
			Vector3 position = backgrounds[i].transform.localPosition;
			position.x = position.x - Time.deltaTime * speed;
			backgrounds[i].transform.localPosition = position;
			if(backgrounds[i].transform.localPosition.x<= -2.45f){
				position = backgrounds[i].transform.localPosition;
				// Element 0 wraps behind the last element, any other behind its predecessor.
				if(i==0){
					position.x = backgrounds[backgrounds.Length-1].transform.localPosition.x + 2.45f;
				}
				else{
					position.x = backgrounds[i-1].transform.localPosition.x + 2.45f;
				}
				backgrounds[i].transform.localPosition = position;
			}
		}
	}
}
