/*
 * Click handler that moves the ledger's world selection by a set step, and does nothing while a
 * video plays. If a song is playing, it first stops all audio and restarts the theater's audio.
 */
using UnityEngine;

[System.Serializable]
public class ChangeSelectedWorld : MonoBehaviour {
	
	[HideInInspector]
	public LedgerController ledgerController;
	/// <summary>
	/// Step passed to ledgerController.ChangeSelection on each click.
	/// </summary>
	public int amount;
	
	public virtual void Start () {
		ledgerController = (LedgerController)GameObject.FindGameObjectWithTag ("LedgerController").GetComponent (typeof(LedgerController));
	}
	
	public virtual void Clicked () {
		if (!LedgerController.videoPlaying) {
			if (LedgerController.songPlaying) {
				LedgerController.songPlaying = false;
				StartCoroutine (AudioManager.StopAll (0));
				((TheaterController)GameObject.FindGameObjectWithTag ("Theater").GetComponent (typeof(TheaterController))).PlayAudio ();
			}
			LedgerController.currentState = LedgerState.Worlds;
			ledgerController.ChangeSelection (amount);
		}
	}
}
