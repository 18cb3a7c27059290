/*
 * On click, shows a notification only while the PlayerPrefs key toCheck is missing or 0, then
 * stores 1 so later clicks do nothing. If another notification is already showing, the key is left
 * unset.
 */
using UnityEngine;

[System.Serializable]
public class FirstTimeTheaterNotifier : MonoBehaviour {
	
	public string toCheck;
	public string notification;
	
	public virtual void Clicked () {
		if (!PlayerPrefs.HasKey(toCheck) || PlayerPrefs.GetInt (toCheck) == 0)
			if (!Master.notifying) {
				StartCoroutine(((Master)Camera.main.GetComponent (typeof(Master))).LaunchNotification (notification, NotificationType.notEnoughCoins));
				PlayerPrefs.SetInt (toCheck, 1);
			}
	}
}
