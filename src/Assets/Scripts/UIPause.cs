/*
 * Calls the scene's pause handler on Escape, on losing app focus, or when a tracked touch lies in
 * a corner region, unless a notification is showing. It tracks one finger at a time and fires at
 * most once per touch.
 */
using UnityEngine;

[System.Serializable]
public class UIPause : MonoBehaviour {
	
	[HideInInspector]
	public bool clicked;
	[HideInInspector]
	public int importantFinger;
	
	public virtual void Start () {
		clicked = false;
		importantFinger = -1;
	}
	
	public virtual void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Clicked ();
		}
		
		if (importantFinger == -1) {
			//No Finger
			for (int i = 0; i < Finger.identity.Length; i++)
				if (Finger.GetExists (i))
					importantFinger = i;
		} else {
			//Finger
			if (Finger.GetExists (importantFinger)) {
				// In horizontal layout the finger needs x above 10; in vertical layout it needs y
				// below -10.
				if ((Finger.GetPosition (importantFinger).x > 10f || Master.vertical) && (Finger.GetPosition (importantFinger).y < -10f || !Master.vertical)) {
					if (!clicked)
						Clicked ();
				}
				// clicked is set even when the position test fails, so a touch that starts outside
				// the region and slides in does not pause.
				clicked = true;
			} else if (!Finger.GetExists (importantFinger)) {
				importantFinger = -1;
				clicked = false;
			}
		}
	}
	
	public virtual void OnApplicationFocus (bool focus) {
		if (!focus) {
			Clicked ();
		}
	}
	
	public virtual void Clicked () {
		if (!Master.notifying) {
			if (Application.loadedLevelName == "MicroTester")
				((MicroTester)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).Clicked ();
			else
				((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).Clicked ();
		}
	}
}
