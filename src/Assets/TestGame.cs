/*
 * Runs one test round on a countdown. Pressing space reports failure and reaching zero reports
 * success, to the GameController's MicroTester in the MicroTester scene or to its GameManager
 * elsewhere.
 */
using System;
using UnityEngine;

[Serializable]
public class TestGame : MonoBehaviour{
	public float timer;
	public bool finished;
	
	// Use this for initialization
	public virtual void Start () {
		finished = false;
		timer = 4;
	}

	// Update is called once per frame
	public virtual void Update () {
		if(Input.GetKeyDown("space") && !finished){
			if(Application.loadedLevelName == "MicroTester"){
				((MicroTester)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).GameComplete(false);
			} else {
				((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).GameComplete(false);
			}
		
			// Once set, this flag stops any second report from either space or the timer.
			finished = true;
		}
		if(timer <= 0){
			if(!finished){
				if(Application.loadedLevelName == "MicroTester"){
					((MicroTester)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).GameComplete(true);
				} else {
					((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).GameComplete(true);
				}
		
				finished = true;
			}
		}else{
			// The countdown runs at one tenth of the current speed value. For example, speed 10
			// makes the 4 units last 4 seconds, and speed 20 makes them last about 2.
			timer-= Time.deltaTime * ((Application.loadedLevelName == "MicroTester" ? MicroTester.timeMultiplier : GameManager.speed) / 10);
		}
		
		((TextMesh)GetComponent(typeof(TextMesh))).text = timer.ToString();
	}
}
