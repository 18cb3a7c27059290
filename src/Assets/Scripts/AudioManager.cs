/*
 * Awake records the instance and adds the song, cutscene and transition sources to its own object;
 * the static methods go through that instance and return quietly when there is none or when the
 * clip is null. Sound effects reuse the first pooled source that is not playing and add one only
 * when all are busy, so the pool grows to the most effects heard at once. The static loop flag is
 * read only when a song starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Plays the game's sounds from the main camera: one song, one cutscene track, a transition and the sound effects.
// Cutscenes time their lines on GetLocation(). PlayerPrefs "Sound" and "Music" at 0 mute them.
[System.Serializable]
public class AudioManager : MonoBehaviour
{
	static public AudioManager instance;

	static public Person humCharacter;

	static public bool loop = true;

	public AudioSource song;

	public AudioSource cutscene;

	public AudioSource transition;

	public List<AudioSource> sounds = new List<AudioSource>();

	/// <summary>
	/// songVolume moves toward songTargetVolume at songVolumeSpeed units a second. The speed starts
	/// at 0, so a new target has no effect until SongVolumeChange gives a speed.
	/// </summary>
	public float songVolume = 1;

	public float songTargetVolume = 1;

	public float songVolumeSpeed;

	public virtual void Awake()
	{
		instance = this;
		song = gameObject.AddComponent<AudioSource>();
		cutscene = gameObject.AddComponent<AudioSource>();
		transition = gameObject.AddComponent<AudioSource>();
	}

	public virtual void Update()
	{
		songVolume = Mathf.MoveTowards(songVolume, songTargetVolume, songVolumeSpeed * Time.deltaTime);
		song.volume = songVolume;
		// PlayerPrefs.GetInt returns 0 for a missing key, so a track stays muted until its setting
		// is stored as something other than 0.
		song.mute = PlayerPrefs.GetInt("Music") == 0;
		cutscene.mute = PlayerPrefs.GetInt("Music") == 0;
		transition.mute = PlayerPrefs.GetInt("Sound") == 0;
		foreach (AudioSource sound in sounds)
			sound.mute = PlayerPrefs.GetInt("Sound") == 0;
	}

	static public void PlaySound(AudioClip clip)
	{
		PlaySound(clip, 1);
	}

	static public void PlaySound(AudioClip clip, float volume)
	{
		PlaySound(clip, volume, 1);
	}

	static public void PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (instance == null || clip == null)
			return;
		AudioSource source = instance.sounds.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = instance.gameObject.AddComponent<AudioSource>();
			instance.sounds.Add(source);
		}
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		// Muting is set before Play, so the first frame already follows the setting, ahead of the
		// next Update.
		source.mute = PlayerPrefs.GetInt("Sound") == 0;
		source.Play();
	}

	static public void PlaySoundTransition(AudioClip clip)
	{
		if (instance == null || clip == null)
			return;
		instance.transition.clip = clip;
		instance.transition.mute = PlayerPrefs.GetInt("Sound") == 0;
		instance.transition.Play();
	}

	static public void StopSound()
	{
		if (instance == null)
			return;
		foreach (AudioSource sound in instance.sounds)
			sound.Stop();
	}

	static public void PlaySong(AudioClip clip)
	{
		PlaySong(clip, 1);
	}

	static public void PlaySong(AudioClip clip, float volume)
	{
		if (instance == null || clip == null)
			return;
		// Setting both the current and the target volume cancels any fade in progress.
		instance.songVolume = volume;
		instance.songTargetVolume = volume;
		instance.song.clip = clip;
		instance.song.loop = loop;
		instance.song.volume = volume;
		instance.song.mute = PlayerPrefs.GetInt("Music") == 0;
		instance.song.Play();
	}

	// the intro once, then the song of the given index, looped
	static public IEnumerator PlaySongIntro(AudioClip intro, AudioClip[] music, int index)
	{
		if (instance == null)
			yield break;
		if (intro != null)
		{
			// With loop off, the intro plays once; the coroutine waits for it to end, then turns
			// looping back on before starting the indexed song. An index past the array's end
			// plays no song.
			loop = false;
			PlaySong(intro);
			while (instance.song.isPlaying)
				yield return null;
		}
		loop = true;
		if (music != null && index < music.Length)
			PlaySong(music[index]);
	}

	static public void StopSong()
	{
		if (instance == null)
			return;
		instance.song.Stop();
	}

	static public void Loop(bool on)
	{
		loop = on;
		if (instance != null)
			instance.song.loop = on;
	}

	static public void SongVolumeChange(float volume, float speed)
	{
		if (instance == null)
			return;
		instance.songTargetVolume = volume;
		instance.songVolumeSpeed = speed;
	}

	static public void PlayCutscene(AudioClip clip)
	{
		PlayCutscene(clip, 1);
	}

	static public void PlayCutscene(AudioClip clip, float volume)
	{
		if (instance == null || clip == null)
			return;
		instance.cutscene.clip = clip;
		instance.cutscene.volume = volume;
		// A cutscene never loops, so isPlaying turns false at its end and GetLocation falls back
		// to the song.
		instance.cutscene.loop = false;
		instance.cutscene.mute = PlayerPrefs.GetInt("Music") == 0;
		instance.cutscene.Play();
	}

	static public IEnumerator EndCutscene()
	{
		if (instance == null)
			yield break;
		instance.cutscene.Stop();
	}

	// fades every track out over the given seconds, then stops them
	static public IEnumerator StopAll(float time)
	{
		if (instance == null)
			yield break;
		float start = Time.time;
		float volume = instance.songVolume;
		while (Time.time - start < time)
		{
			// left falls from 1 to 0. With time 2, at 0.5 seconds left is 0.75 and the song is at
			// three quarters of its starting volume. The target moves too, or Update would pull
			// the volume back up.
			float left = 1 - (Time.time - start) / time;
			instance.songVolume = volume * left;
			instance.songTargetVolume = volume * left;
			instance.cutscene.volume = left;
			yield return null;
		}
		instance.song.Stop();
		instance.cutscene.Stop();
		StopSound();
		// After stopping, the volumes are restored, so the stopped tracks keep their earlier
		// levels.
		instance.cutscene.volume = 1;
		instance.songVolume = volume;
		instance.songTargetVolume = volume;
	}

	// where the cutscene (or else the song) is playing, in seconds
	static public float GetLocation()
	{
		if (instance == null)
			return 0;
		if (instance.cutscene.isPlaying)
			return instance.cutscene.time;
		return instance.song.time;
	}

	static public bool GetPlaying()
	{
		return instance != null && (instance.cutscene.isPlaying || instance.song.isPlaying);
	}
}
