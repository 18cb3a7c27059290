/*
 * Forwards each click to the manager's Talk and keeps no state of its own.
 */
using UnityEngine;

[System.Serializable]
public class CheatTalkButton : MonoBehaviour {
	public DollarStoreManager manager;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  Clicked (){
		manager.Talk();
	}

}
