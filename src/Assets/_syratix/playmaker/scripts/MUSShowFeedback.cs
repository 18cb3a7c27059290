using UnityEngine;

[System.Serializable]
public class MUSShowFeedback : MonoBehaviour {
	public float speed;
	public float colorChangeSpeed;
	
	
	public virtual void  Start (){}
	
	public virtual void  Update (){
		var newY = this.transform.position.y + Time.deltaTime * speed;
		var newPosition = this.transform.position;
		newPosition.y = newY;
		this.transform.position = newPosition;
		var newAlpha = Mathf.MoveTowards(this.GetComponent<TextMesh>().color.a, 0, Time.deltaTime * colorChangeSpeed);
		var newColor = this.GetComponent<TextMesh>().color;
		newColor.a = newAlpha;
		this.GetComponent<TextMesh>().color = newColor;
		if (this.GetComponent<TextMesh>().color.a == 0) {
			Destroy(this.gameObject);
		}
	}
	
	public virtual void  Main (){}
}
