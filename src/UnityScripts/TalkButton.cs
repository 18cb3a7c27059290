using System;
using UnityEngine;

// The arcade host's talk button: a tap plays one of his lines unless one is still playing; talkWait is the seconds left of it.
[Serializable]
public class TalkButton : MonoBehaviour
{
	[NonSerialized]
	public static float talkWait;

	public AudioClip[] talkSounds;

	public virtual void Update()
	{
		talkWait -= Time.deltaTime;
	}

	public virtual void Clicked()
	{
		if (talkWait < 0 && ArcadeManager.currentState == ArcadeState.Selecting)
		{
			AudioClip clip = talkSounds[UnityEngine.Random.Range(0, talkSounds.Length)];
			AudioManager.PlaySound(clip);
			talkWait = clip.length;
		}
	}
}
