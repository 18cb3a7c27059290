/*
 * Sets the PlayerManager state on this GameObject from the up and down keys each frame, choosing a
 * walking state while a key is held and a standing state on release.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationTester : MonoBehaviour{
	// Use this for initialization
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		PlayerManager.speed = 0.4f;
		if(Input.GetKey("up")){
			((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingBack;
		}
		if(Input.GetKeyUp("up")){
			((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.StandingBack;
		}
		
		// Checked after up, so holding both keys ends the frame in WalkingFront.
		if(Input.GetKey("down")){
			((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.WalkingFront;		
		}
		if(Input.GetKeyUp("down")){
			((PlayerManager)GetComponent(typeof(PlayerManager))).currentState = PlayerState.StandingFront;
		}

	}
}
