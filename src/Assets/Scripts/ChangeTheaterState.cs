/*
 * Switches the theater between its states when a button is released through Unclicked, or when
 * Escape is pressed on a Stats button. A switch only happens if the current theater state is in
 * allowedStates, no notification is showing and the shared button cooldown has run out; the
 * cooldown is then reset to 0.2 seconds. Depending on the target state, it saves or reverts
 * players, stops a ledger song or closes the ledger. A button marked leave also plays a transition
 * and loads the WorldSelect scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ChangeTheaterState : MonoBehaviour {

	public TheaterStatus newState;
	/// <summary>
	/// Theater states from which this button may act; with an empty array the button never acts.
	/// </summary>
	public TheaterStatus[] allowedStates;
	
	[HideInInspector]
	public PlayerManager manager;
	[HideInInspector]
	public TheaterController theaterController;
	
	public bool leave;
	[HideInInspector]
	public bool done;
	public GameObject transition;
	
	public virtual void Start () {
		done = false;
		theaterController = (TheaterController)GameObject.FindGameObjectWithTag ("Theater").GetComponent (typeof(TheaterController));
	}
	
	public virtual void Update () {
		//For the Android back button
		
		//E.g.: If you press the Back button when you're in Stats, return back to the Theater's default state.
		if (Input.GetKeyDown (KeyCode.Escape) && newState == TheaterStatus.Stats)
			StartCoroutine (Unclicked ());
	}
	
	public virtual IEnumerator Unclicked () {
		bool changeState = false;
		int i = 0;
		
		for (i = 0; i < allowedStates.Length; i++)
			if (allowedStates [i] == TheaterController.currentState)
				changeState = true;
		
		if (Master.notifying)
			changeState = false;
		
		if (changeState && (TheaterController.buttonCooldown < 0)) {
			TheaterController.customizing = false;
			TheaterController.buttonCooldown = 0.2f;
			
			TheaterStatus state = newState;
			
			if (state == TheaterStatus.Home) {
				int j = 0;
				
				GameObject[] players = GameObject.FindGameObjectsWithTag ("Player");
				// Players without PlayerWalking are saved first, then the second loop reverts
				// every player, saved or not.
				for (j = 0; j < players.Length; j++)
					if ((PlayerWalking)players [j].transform.GetComponent (typeof(PlayerWalking)) == null)
						((PlayerManager)players [j].transform.GetComponent (typeof(PlayerManager))).Save ();
				
				int k = 0;
					
				GameObject[] players2 = GameObject.FindGameObjectsWithTag ("Player");
				for (k = 0; k < players2.Length; k++) {
					((PlayerManager)players2 [k].transform.GetComponent (typeof(PlayerManager))).Revert ();
				}
				
				if (LedgerController.songPlaying) {
					LedgerController.songPlaying = false;
					StartCoroutine (AudioManager.StopAll (0));
					theaterController.PlayAudio ();
				}
				
				// From Stats, the switch to Home only happens when the ledger is idle: no video,
				// and not in Transition or FirstOpened. Otherwise the theater state stays as it
				// is.
				if (TheaterController.currentState == TheaterStatus.Stats) {
					//Leaving the Ledger
					if (!LedgerController.videoPlaying && LedgerController.currentState != LedgerState.Transition && LedgerController.currentState != LedgerState.FirstOpened) {
						LedgerController.currentState = LedgerState.Leaving;
						TheaterController.currentState = newState;
					}
				} else {
					TheaterController.currentState = newState;
				}
			} else if (state == TheaterStatus.Front) {
				TheaterController.currentState = newState;
			} else if (state == TheaterStatus.Stats) {
				// Pressing Stats while customizing goes to Home instead, saving players without
				// PlayerWalking and refreshing each clothing and body part of the walking ones.
				if (TheaterController.currentState == TheaterStatus.CustomizeNoColor || TheaterController.currentState == TheaterStatus.CustomizeColor) {
					//Custom perks for avatar color
					int l = 0;
					
					GameObject[] players = GameObject.FindGameObjectsWithTag ("Player");
					for (l = 0; l < players.Length; l++) {
						if ((PlayerWalking)(players [l].transform.GetComponent (typeof(PlayerWalking))) == null)
							((PlayerManager)players [l].transform.GetComponent (typeof(PlayerManager))).Save ();
						else {
							((PlayerManager)players [l].transform.GetComponent (typeof(PlayerManager))).Refresh ("hair");
							((PlayerManager)players [l].transform.GetComponent (typeof(PlayerManager))).Refresh ("eyes");
							((PlayerManager)players [l].transform.GetComponent (typeof(PlayerManager))).Refresh ("top");
							((PlayerManager)players [l].transform.GetComponent (typeof(PlayerManager))).Refresh ("bottom");
							((PlayerManager)players [l].transform.GetComponent (typeof(PlayerManager))).Refresh ("body");
						}
					}
						
					TheaterController.currentState = TheaterStatus.Home;
				} else {
					TheaterController.currentState = newState;
				}
			
			} else if (state == TheaterStatus.CustomizeNoColor) {
				// Pressing the no-color customize button while already customizing toggles back to
				// Home.
				if (TheaterController.currentState == TheaterStatus.CustomizeNoColor || TheaterController.currentState == TheaterStatus.CustomizeColor)
					TheaterController.currentState = TheaterStatus.Home;
				else
					TheaterController.currentState = newState;
			} else if (state == TheaterStatus.CustomizeColor) {
				TheaterController.currentState = newState;
			}
			
			// Waits 0.7 s before stopping the song and 0.9 s more before loading, so the
			// transition runs for about 1.6 s in all.
			if (leave && transition != null && !done) {
				//Transition
				Master master = (Master)Camera.main.GetComponent (typeof(Master));
				AudioManager.PlaySoundTransition (Master.currentWorld.audio.transitionOut);
				Instantiate (transition, new Vector3 (0f, 0f, -5f), Quaternion.identity);
				done = true;
				
				yield return new WaitForSeconds (0.7f);
				
				AudioManager.StopSong ();
				
				yield return new WaitForSeconds (0.9f);
				
				//Level switch
				Application.LoadLevel ("WorldSelect");
			}
		}
	}
}
