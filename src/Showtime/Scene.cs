using UnityEngine;

/// <summary>
/// Serializable so Unity can show and save it as a field of other components.
/// </summary>
[System.Serializable]
public class Scene {
	public string gameName;	//Because different games use different things
	public SceneEffects effects;
	public SceneInfo info;
	
	public GameObject[] rehearsalOpenings;	//This code will instantiate the rehearsals in order.
	//One needs to come in per game (they should all have the same length).
	public GameObject[] showOpenings;	//Need to do the same for the showtime
}
