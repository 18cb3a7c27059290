[System.Serializable]
public class Table
{
	public UnityEngine.GameObject beer1;		//The beer, glas is included :D
	public UnityEngine.GameObject beer2;		//The other one, will be modified to appear to be drinking the first beer

	public UnityEngine.SpriteRenderer spill;	//Some beer may get lost while drinking

	public float waitTime;						//How long does it take to drink?

	//Temporary Variables
	[UnityEngine.HideInInspector]
	public bool full;							//Is there still beer left in the hand of the goddess?
	[UnityEngine.HideInInspector]
	public float progress;						//How close is the "Match in heaven"?
	[UnityEngine.HideInInspector]
	public float leftLocation;					//Where does the beer take place between the two hands?
	[UnityEngine.HideInInspector]
	public float rightLocation;					//Same for the other beer
}
