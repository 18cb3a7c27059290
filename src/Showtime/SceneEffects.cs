using UnityEngine;

[System.Serializable]
public class SceneEffects {
	public GameObject[] movingObjects;	//Need each of the games to call to slide these
	//Cardboard is in there for DD to use at the end- do not slide it
	public SpriteRenderer[] colorChangeObjects;	//These objects change color
	public Color[] newColor;	//One per colorChangeObject- you only know at startup
	[HideInInspector] public Color[] originalColor;
}
