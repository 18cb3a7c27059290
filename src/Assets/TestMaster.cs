/*
 * Keeps this object alive across scene loads, requests 320x240 fullscreen once, and each frame
 * sets the attached camera's orthographic size from the device's landscape or portrait
 * orientation.
 */
using System;
using UnityEngine;

[Serializable]
public class TestMaster : MonoBehaviour {
	public WorldSelect selectedWorld;
	public int initialWorldSpeed;
	public int speedIncrease;
	public int lives;
	
	public virtual void Awake(){
		Screen.SetResolution(320, 240, true);
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual void Update(){
		// Face-up, face-down and unknown orientations match neither branch, so the camera keeps
		// its last size.
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight){
			GetComponent<Camera>().orthographicSize = 9;
		}else if(Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown){
			GetComponent<Camera>().orthographicSize = 16;
		}
	}
}
