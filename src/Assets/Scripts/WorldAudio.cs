using UnityEngine;
using System.Collections;

// The sounds of a world: its songs by speed, its jingles and its transitions.
[System.Serializable]
public class WorldAudio
{
	public AudioClip[] music;

	public AudioClip success;

	public AudioClip failure;

	public AudioClip speedUp;

	public AudioClip[] bossGameSounds;

	public AudioClip transitionIn;

	public AudioClip transitionOut;
}
