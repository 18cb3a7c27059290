using System;
using UnityEngine;

[Serializable]
public class AlmenexTest : MonoBehaviour {

	public int thingValue;

	// Use this for initialization
	public virtual void Start () {
		thingValue = 0;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(Input.GetKeyDown("space")){
			thingValue++;
		}

		switch(thingValue){
			case 0:
			case 1:
			case 2:
			return;
			case 3:
			case 4:
			case 5:
			return;
			case 6:
			case 7:
			return;
		}
	}
}
