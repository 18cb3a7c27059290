using UnityEngine;

[System.Serializable]
public class Train
{
	public GameObject piece;          //A model for the train
	public bool exists;  //Nullification
	public bool laser;   //Determine between laser or regular train
	
	public Train()
	{
		
	}
}
