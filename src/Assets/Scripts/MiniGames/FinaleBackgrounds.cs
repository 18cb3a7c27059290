using UnityEngine;

[System.Serializable]
public class FinaleBackgrounds : MonoBehaviour {

	public GameObject[] backgrounds;
	public float speed;

	public virtual void  Start (){
	}

	public virtual void  Update (){
		for(int pos=0;pos<backgrounds.Length;pos++){
			Vector3 position = backgrounds[pos].transform.localPosition;
			position.x = position.x - Time.deltaTime * speed;
			backgrounds[pos].transform.localPosition = position;
			if(backgrounds[pos].transform.localPosition.x<= -2.45f){
				position = backgrounds[pos].transform.localPosition;
				if(pos==0){
					position.x = backgrounds[backgrounds.Length-1].transform.localPosition.x + 2.45f;
				}
				else{
					position.x = backgrounds[pos-1].transform.localPosition.x + 2.45f;
				}
				backgrounds[pos].transform.localPosition = position;
			}
		}
	}
}
