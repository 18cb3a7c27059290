/*
 * On click, marks the remix as leaving, plays the exit sound and spawns the transition once, then
 * stops the song and loads WorldSelect.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RemixLeave : MonoBehaviour {
	[HideInInspector]
	public bool done;
	public GameObject transition;
	
	public virtual void  Start (){
		done = false;
	}
	
	public virtual void  Update (){
	}
	
	public virtual IEnumerator  Clicked (){
		if (!RemixManager.leaving){
			RemixManager.leaving = true;
		}
		// done makes a repeat click skip a second transition, though the waits and scene load
		// still run.
		if (transition != null && !done){
			AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionOut);
			Instantiate(transition, new Vector3(0, 0, -5), Quaternion.identity);
			done = true;
		}
		yield return new WaitForSeconds(0.7f);
		AudioManager.StopSong();
		yield return new WaitForSeconds(1);
		Application.LoadLevel("WorldSelect");
		yield return new WaitForSeconds(2);
	}
	
}
