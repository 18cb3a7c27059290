using UnityEngine;
using System.Collections;

// One world of the map: its games and settings (basic), its texts (text) and its sounds (audio).
[System.Serializable]
public class World
{
	public WorldBasic basic;

	public WorldText text;

	public WorldAudio audio;
}
