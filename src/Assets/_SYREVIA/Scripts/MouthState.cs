using UnityEngine;
using System.Collections;

// A mouth shape (0 closed, 1 open, 2 wide) from a time of the song on.
[System.Serializable]
public class MouthState
{
	public float time;

	public int sprite;

	public Phoneme phoneme;
}
