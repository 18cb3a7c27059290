/*
 * Makes a spawned text label drift upward at speed while its alpha fades by colorChangeSpeed per
 * second, then destroys it.
 */
using UnityEngine;

[System.Serializable]
public class MUSShowFeedback : MonoBehaviour {
	public float speed;
	public float colorChangeSpeed;
	
	
	public virtual void  Start (){}
	
	public virtual void  Update (){
		var newPosition = this.transform.position;
		newPosition.y = this.transform.position.y + Time.deltaTime * speed;
		this.transform.position = newPosition;
		var newColor = this.GetComponent<TextMesh>().color;
		newColor.a = Mathf.MoveTowards(this.GetComponent<TextMesh>().color.a, 0, Time.deltaTime * colorChangeSpeed);
		this.GetComponent<TextMesh>().color = newColor;
		// MoveTowards reaches exactly 0, so this equality test fires once the fade ends.
		if (this.GetComponent<TextMesh>().color.a == 0) {
			Destroy(this.gameObject);
		}
	}
	
	public virtual void  Main (){}
}
