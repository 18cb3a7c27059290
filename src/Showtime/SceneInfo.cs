using UnityEngine;

[System.Serializable]
public class SceneInfo {
	public float maximumScore;	//The score that would allow for the best results
	public Vector3 theaterLocation;	//Where the theater object starts
	public float theaterMovementSpeed;	//How fast it goes in
	public float gameStartTime;							//Measure in seconds of the game	
	public float gameEndTime;							//Measure in seconds of end of game
}
