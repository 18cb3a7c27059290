using UnityEngine;
using System.Collections;

// What one side (left, right or center) of a cutscene line shows.
[System.Serializable]
public class SideInfo
{
	public GameObject sprite;

	public int spriteType;

	public bool flip;

	public bool frown;

	public bool isSpeaking;

	public bool empty;

	public PlayerState state;

	public MouthState[] mouth = new MouthState[0];
}
