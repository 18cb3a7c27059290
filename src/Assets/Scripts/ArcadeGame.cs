using UnityEngine;
using System.Collections;

// One arcade cabinet's game: its prefab, prices and best score.
[System.Serializable]
public class ArcadeGame
{
	public string name;

	public string displayName;

	public string androidKey;

	public GameObject game;

	public Sprite cabinet;

	public int playCost;

	public int paidUnlockCost;

	public string unlockText;

	public AudioClip[] audioCues;

	[HideInInspector]
	public float highScore;
}
