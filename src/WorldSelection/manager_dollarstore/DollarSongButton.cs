/*
 * On click, runs the manager's ClickDollarSong for its number as a coroutine owned by this button.
 */
using UnityEngine;

[System.Serializable]
public class DollarSongButton : MonoBehaviour {
	public DollarStoreManager manager;
	public int number;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  Clicked (){
		StartCoroutine(manager.ClickDollarSong(number));
	}
	
}
