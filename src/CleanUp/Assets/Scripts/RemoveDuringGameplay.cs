/*
 * Moves this object between an Inspector-set show position and a far-off point, so its methods
 * show or hide it by position while it stays active.
 */
using UnityEngine;

[System.Serializable]
public class RemoveDuringGameplay : MonoBehaviour
{
	public Vector3 showLocation;
	[HideInInspector]
	public Vector3 hideLocation;

public void  Start (){
	// Set here, so any serialized value is overwritten, and a hide call before Start moves the
	// object to the origin.
	hideLocation = new Vector3(1000,1000,1000);
	transform.position = showLocation;
}

public void  Update (){
}

public void  GameNumberChange (){
	transform.position = hideLocation;
}

public void  GamesStart (){
	transform.position = hideLocation;
}

public void  ShowTemporaryBackground (){
	transform.position = showLocation;
}
public void  HideTemporaryBackground (){
	transform.position = hideLocation;
}
public void  ShowCutsceneCover (){
	transform.position = showLocation;
}
public void  HideCutsceneCover (){
	transform.position = hideLocation;
}
}
