/*
 * Plays randomly picked voice clips through AudioManager.PlayCutscene: one welcome clip on
 * EnterVR, and reactions to results reported through NotifySuccess. The play flag flips on each
 * NotifySuccess call, so reactions sound on every other call, starting with the first.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DaveAndRamiManager : MonoBehaviour
{
    public AudioClip[] welcomeSounds;
    public AudioClip[] goodSounds;
    public AudioClip[] neutralSounds;
    public AudioClip[] badSounds;
    [HideInInspector]
    public bool play;
    
    public virtual void Start()
    {
        play = true;
    }
    
    public virtual void Update()
    {
    }
    
    public virtual void EnterVR()
    {
        // The integer Range excludes its upper bound, so the index spans 0 to length minus one.
        AudioManager.PlayCutscene(welcomeSounds[UnityEngine.Random.Range(0, Extensions.get_length(welcomeSounds))]);
    }
    
    public virtual void NotifySuccess(bool win)
    {
        // When playing, Random.value below 0.7 picks a good or bad clip by outcome; otherwise it
        // picks a neutral clip.
        if (play)
            if (UnityEngine.Random.value < 0.7f)
                if (win) AudioManager.PlayCutscene(goodSounds[UnityEngine.Random.Range(0, Extensions.get_length(goodSounds))]);
                else AudioManager.PlayCutscene(badSounds[UnityEngine.Random.Range(0, Extensions.get_length(badSounds))]);
            else AudioManager.PlayCutscene(neutralSounds[UnityEngine.Random.Range(0, Extensions.get_length(neutralSounds))]);
        play = !play;
    }
}
