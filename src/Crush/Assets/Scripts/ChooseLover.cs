/*
 * Clicked saves the chosen partner's name in PlayerPrefs under "PlayerLover", then advances the
 * TextManager on the object tagged OneChoiceInGame.
 */
using UnityEngine;

public class ChooseLover : MonoBehaviour {
	public bool gideon;

	public void Start ()
	{
	}

	
	public void Update ()
	{
	}


	public void Clicked ()
	{
		if(gideon)
			PlayerPrefs.SetString("PlayerLover", "Gideon");
		else
			PlayerPrefs.SetString("PlayerLover", "Daltevia");
			
		((TextManager)GameObject.FindGameObjectWithTag("OneChoiceInGame").GetComponent(typeof(TextManager))).Clicked();
	}

}
