/*
 * Title-screen button that plays a transition and loads the Credits scene, but only once
 * PlayerPrefs "GameFinished" is 1. It ignores clicks for its first 4 seconds. The done flag
 * prevents a second launch, and the object survives the scene load.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartCredits : MonoBehaviour
{
	public AudioClip transitionToWorld;
    public GameObject transition;
    public bool done;
    public bool allowable;

    public virtual void Awake() {
        allowable = false;
        // A missing key reads as 0, so the button is removed until the game has been finished.
        if(PlayerPrefs.GetInt("GameFinished") != 1)
            Object.Destroy(gameObject);
    }

    public virtual void Start() {
        DontDestroyOnLoad(gameObject);

        done = false;

        StartCoroutine(StartAllow());
    }

	public virtual IEnumerator Clicked() {
		if(allowable && transition != null && !done && TitleManager.currentState == TitleStatus.Home && !Master.notifying) {			
            // Setting the state to Leaving makes the Home check fail for further title-screen
            // clicks.
            TitleManager.currentState = TitleStatus.Leaving;
			AudioManager.PlaySoundTransition(transitionToWorld);
			Object.Instantiate(transition, new Vector3(0, 0, -5), Quaternion.identity);
			done = true;
			// There is 0.7 s of transition before the song stops, then 1 s more before Credits
			// loads.
			yield return new WaitForSeconds(0.7f);
			AudioManager.StopSong();
			yield return new WaitForSeconds(1);			
			Master.initialLoad = false;
			Application.LoadLevel("Credits");

			yield return new WaitForSeconds(2);
		}
	}

    public virtual IEnumerator StartAllow() {
        yield return new WaitForSeconds(4);
        allowable = true;
    }
}
