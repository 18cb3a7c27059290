/*
 * Serializable data for one dollar store song: names, purchase screen prefab, song object and icon
 * sprites.
 */
using UnityEngine;

[System.Serializable]
public class DollarSong {
	public string dollarSongName;
	public string dollarSongVariable;
	public string deleteOnString;
	public GameObject purchaseScreenPrefab;
	public GameObject song;
	public SpriteRenderer[] iconHolders;
	public Sprite iconOn;
	public Sprite iconOff;
	
}
