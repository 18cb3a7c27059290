/*
 * Forwards a click to StartEvent on the assigned finale; Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class FIShowLightButton : MonoBehaviour {
	
	public FI finale;
	
	public virtual void Start ()  {
	
	}
	
	public virtual void Update ()  {
	
	}
	
	public virtual void Clicked ()  {
		finale.StartEvent();
	}
}
