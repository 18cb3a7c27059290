using System;
using UnityEngine;

[Serializable]
public class SpeedChange : MonoBehaviour{
	
	[NonSerialized]
	public static String textThing;

	// Use this for initialization
	public virtual void Start (){
	
	}
	
	// Update is called once per frame
	public virtual void Update (){
		((TextMesh)GetComponent(typeof(TextMesh))).text = textThing;
	}
}
