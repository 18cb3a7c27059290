/*
 * Starts the manager coroutine that enters or leaves the cheat menu, chosen by newState.
 */
using UnityEngine;

[System.Serializable]
public class DollarStoreChangeState : MonoBehaviour {
	public DollarStoreManager manager;
	public DollarStoreStatus newState;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		// Only Clear buttons react to Escape, so each such active button fires on the same key
		// press.
		if (Input.GetKeyDown(KeyCode.Escape) && newState == DollarStoreStatus.Clear){
			Clicked();
		}
	}
	
	public virtual void  Clicked (){
		if (newState == DollarStoreStatus.CheatMenu){
			StartCoroutine(manager.GoToCheatMenu());
		}
		
		if (newState == DollarStoreStatus.Clear){
			StartCoroutine(manager.LeaveCheatMenu());
		}
	}
	
}
