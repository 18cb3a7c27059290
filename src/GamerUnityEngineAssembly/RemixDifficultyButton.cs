using UnityEngine;

[System.Serializable]
public class RemixDifficultyButton : MonoBehaviour {
	public bool hard;
	public Sprite upSprite;
	public Sprite downSprite;
	public GameObject icon;
	
	public virtual void  Start (){
		if (PlayerPrefs.HasKey("RemixIsHardMode") && PlayerPrefs.GetInt("RemixIsHardMode") == 1){
			RemixManager.hardMode = true;
		}
		else{
			PlayerPrefs.SetInt("RemixIsHardMode", 0);
			RemixManager.hardMode = false;
		}
		
		icon = transform.Find("Icon").gameObject;
	}
	
	public virtual void  Update (){
		if (RemixManager.hardMode){
			if (hard){
				GetComponent<SpriteRenderer>().sprite = upSprite;
				var h = 0;
				var r = icon.transform.localPosition;
				r.y = h;
				icon.transform.localPosition = r;
				icon.GetComponent<SpriteRenderer>().color = Color.white;
			}
			else{
				GetComponent<SpriteRenderer>().sprite = downSprite;
				var pressedOffset = -0.01f;
				var t = icon.transform.localPosition;
				t.y = pressedOffset;
				icon.transform.localPosition = t;
				icon.GetComponent<SpriteRenderer>().color = Color.gray;
			}
		}
		else{
			if (hard){
				GetComponent<SpriteRenderer>().sprite = downSprite;
				var pressedOffset = -0.01f;
				var y = icon.transform.localPosition;
				y.y = pressedOffset;
				icon.transform.localPosition = y;
				icon.GetComponent<SpriteRenderer>().color = Color.gray;
			}
			else{
				GetComponent<SpriteRenderer>().sprite = upSprite;
				var z = 0;
				var u = icon.transform.localPosition;
				u.y = z;
				icon.transform.localPosition = u;
				icon.GetComponent<SpriteRenderer>().color = Color.white;
			}
		}
	}
	
	public virtual void  Clicked (){
		if (RemixManager.step == 2){
			if (hard){
				RemixManager.hardMode = true;
				PlayerPrefs.SetInt("RemixIsHardMode", 1);
			}
			else{
				RemixManager.hardMode = false;
				PlayerPrefs.SetInt("RemixIsHardMode", 0);
			}
		}
	}
	
}
