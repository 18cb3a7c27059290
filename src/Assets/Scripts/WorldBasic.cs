using UnityEngine;
using System.Collections;

// What a world is: its name as the PlayerPrefs keys use it, its kind, its games and its look.
[System.Serializable]
public class WorldBasic
{
	public string worldNameVar;

	public string worldNameFull;

	public WorldSelect world;

	public GameObject[] games;

	public GameObject bossGame;

	public GameObject[] covers;

	public GameObject UI;

	public GameObject successObject;

	public Color[] colors;

	public string androidEasyKey;

	public string androidHardKey;
}
