/*
 * Forwards each click to the manager's SubmitCheat and keeps no state itself.
 */
using UnityEngine;

[System.Serializable]
public class DollarStoreCheatSubmit : MonoBehaviour {
	public DollarStoreManager manager;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  Clicked (){
		manager.SubmitCheat();
	}

}
