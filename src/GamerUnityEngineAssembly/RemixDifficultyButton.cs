/*
 * Two-state toggle for the remix difficulty, where each instance is either the hard button or the
 * normal button. Start loads the stored choice from PlayerPrefs into the shared static
 * RemixManager.hardMode, and Clicked writes a new choice to both places. Update redraws every
 * frame from that static, so both buttons always agree.
 */
using UnityEngine;

[System.Serializable]
public class RemixDifficultyButton : MonoBehaviour {
	public bool hard;
	public Sprite upSprite;
	public Sprite downSprite;
	public GameObject icon;
	
	public virtual void  Start (){
		// A missing key or any value other than 1 counts as normal mode, and the else branch
		// writes 0 so the key exists afterwards.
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
		// The button matching the current mode gets upSprite with its icon at y 0 in white, and
		// the other gets downSprite with its icon lowered by 0.01 and tinted gray.
		if (RemixManager.hardMode){
			if (hard){
				GetComponent<SpriteRenderer>().sprite = upSprite;
				var position = icon.transform.localPosition;
				position.y = 0;
				icon.transform.localPosition = position;
				icon.GetComponent<SpriteRenderer>().color = Color.white;
			}
			else{
				GetComponent<SpriteRenderer>().sprite = downSprite;
				var position = icon.transform.localPosition;
				position.y = -0.01f;
				icon.transform.localPosition = position;
				icon.GetComponent<SpriteRenderer>().color = Color.gray;
			}
		}
		else{
			if (hard){
				GetComponent<SpriteRenderer>().sprite = downSprite;
				var position = icon.transform.localPosition;
				position.y = -0.01f;
				icon.transform.localPosition = position;
				icon.GetComponent<SpriteRenderer>().color = Color.gray;
			}
			else{
				GetComponent<SpriteRenderer>().sprite = upSprite;
				var position = icon.transform.localPosition;
				position.y = 0;
				icon.transform.localPosition = position;
				icon.GetComponent<SpriteRenderer>().color = Color.white;
			}
		}
	}
	
	public virtual void  Clicked (){
		// Clicks only count on step 2, the step where RemixManager shows the difficulty panel.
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
