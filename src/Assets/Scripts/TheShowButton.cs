/*
 * Locks or unlocks a show button from the saved "HighSchool" flag. A click from the stats screen
 * either fades the music and loads the "TheShow" scene, or shows a notification and waits for it
 * to close.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TheShowButton : MonoBehaviour
{
	public virtual void Start()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so the button starts grayed out until
		// "HighSchool" has been saved as 1.
		if (PlayerPrefs.GetInt("HighSchool") != 1)
		{
			GetComponent<SpriteRenderer>().color = Color.gray;
			GetComponent<ButtonSquare>().up = GetComponent<ButtonSquare>().down;
		}
	}
	
	public virtual void Update()
	{
	
	}
	
	public virtual IEnumerator Clicked()
	{
		// TheaterController.Update counts buttonCooldown down each frame, so a click is accepted
		// only after it drops below zero. Setting it to 0.2 blocks repeat clicks for about 0.2
		// seconds.
		if (!Master.notifying && TheaterController.currentState == TheaterStatus.Stats && !(TheaterController.buttonCooldown >= 0))
		{
			TheaterController.buttonCooldown = 0.2f;
		
			if (PlayerPrefs.GetInt("HighSchool") == 1)
			{
				LedgerController.currentState = LedgerState.Closed;
				TheaterController.customizing = false;
				TheaterController.buttonCooldown = 0.2f;
				TheaterController.currentState = TheaterStatus.Show;
				AudioManager.SongVolumeChange(0, 2);
				// The song is stopped only after this 0.6 second pause, and its volume is restored
				// before the next scene loads.
				yield return new WaitForSeconds(0.6f);
				AudioManager.StopSong();
				AudioManager.SongVolumeChange(1, 100);
				Application.LoadLevel("TheShow");
			}
			else
			{
				StartCoroutine(Camera.main.GetComponent<Master>().LaunchNotification("You need more people before you put on a show!", NotificationType.notEnoughCoins));
				// Keeps this coroutine alive until the notification closes.
				while (Master.notifying)
					yield return null;
			}
		}
	}
}
