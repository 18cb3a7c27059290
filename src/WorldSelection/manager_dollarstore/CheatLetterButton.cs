/*
 * On each click, hands its set letter to the manager's AddToCheat.
 */
using UnityEngine;

[System.Serializable]
public class CheatLetterButton : MonoBehaviour {
	public DollarStoreManager manager;
	public string letter;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  Clicked (){
		manager.AddToCheat(letter);
	}
	
}
