using UnityEngine;
using System.Collections;

// A shopkeeper who talks: Talk plays one of the clips as a cutscene line and moves the mouth while it lasts.
[System.Serializable]
public class WelveraTalk : MonoBehaviour
{
	public SpriteRenderer mouth;
	public Sprite mouthClosed;
	public Sprite mouthOpen;
	public float mouthSpeed = 0.1f;
	[HideInInspector]
	public AudioClip currentClip;

	public virtual void Talk(AudioClip[] clips)
	{
		if (clips == null || clips.Length == 0)
			return;
		currentClip = clips[Random.Range(0, clips.Length)];
		AudioManager.PlayCutscene(currentClip);
		StopAllCoroutines();
		StartCoroutine(MoveMouth(currentClip));
	}

	public virtual IEnumerator MoveMouth(AudioClip clip)
	{
		float timer = 0;
		bool open = false;
		while (AudioManager.instance != null && AudioManager.instance.cutscene.clip == clip && AudioManager.instance.cutscene.isPlaying)
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				open = !open;
				timer = mouthSpeed;
				if (mouth != null)
					mouth.sprite = open ? mouthOpen : mouthClosed;
			}
			yield return null;
		}
		if (mouth != null)
			mouth.sprite = mouthClosed;
	}
}
