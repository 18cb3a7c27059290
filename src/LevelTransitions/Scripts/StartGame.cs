/*
 * Title-screen button that starts play by loading WorldSelect after a transition sound and effect.
 * It runs once per object through done, and only from Home with no notification showing. It may
 * first show a payment notice and wait for it to close.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartGame : MonoBehaviour
{   
	public AudioClip transitionToWorld;
    public GameObject transition;
    public bool done;
	public GameObject paidGameNotification;
        
    public virtual void Start() {
        DontDestroyOnLoad(gameObject);
        
        done = false;
    }

	public virtual IEnumerator Clicked() {
		if(transition != null && !done && TitleManager.currentState == TitleStatus.Home && !Master.notifying) {
			TitleManager.currentState = TitleStatus.Leaving;
			// The notice is shown once, only while SaveSystemAvailable is 0; the flag is saved
			// before it appears.
			if(PlayerPrefs.GetInt("PlayerHasBeenToldAboutPayment") != 1 && PlayerPrefs.GetInt("SaveSystemAvailable") == 0) {
			    PlayerPrefs.SetInt("PlayerHasBeenToldAboutPayment", 1);
                GameObject newNote = (GameObject)Object.Instantiate(paidGameNotification);
                // Waits frame by frame until the notice is destroyed, since a destroyed Unity
                // object compares equal to null.
                while(newNote != null)
                      yield return null;
			}
			AudioManager.PlaySoundTransition(transitionToWorld);
			Object.Instantiate(transition, new Vector3(0, 0, -5), Quaternion.identity);
			done = true;
			yield return new WaitForSeconds(0.7f);
			AudioManager.StopSong();
			yield return new WaitForSeconds(1);			
			Master.initialLoad = false;
			Application.LoadLevel("WorldSelect");

			yield return new WaitForSeconds(2);
		}

	}
}
