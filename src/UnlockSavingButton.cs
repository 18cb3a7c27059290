/*
 * Offers the save-system unlock until the PlayerPrefs flag SaveSystemAvailable is 1. In the
 * MicroGameLauncher scene it never offers it. A click spawns the unlock prefab, tells it to skip
 * its speaking, and keeps Master.notifying true until that object is gone, which blocks other
 * notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UnlockSavingButton : MonoBehaviour
{
	public GameObject unlockPrefab;
	public WorldMenuManager menuManager;
	// Use this for initialization
	public virtual void Start()
	{
		if((PlayerPrefs.GetInt("SaveSystemAvailable") == 1) || Application.loadedLevelName == "MicroGameLauncher")
		{
			Destroy(this.gameObject);
		}

	}

	// Update is called once per frame
	public virtual void Update()
	{
		if(PlayerPrefs.GetInt("SaveSystemAvailable") == 1)
		{
			Destroy(this.gameObject);
		}
	}

	public virtual IEnumerator Clicked()
	{
		if (!Master.notifying)
		{
			Master.notifying = true;
			GameObject newUnlockNote = (GameObject)Instantiate(unlockPrefab);
			newUnlockNote.BroadcastMessage("SkipTheSpeaking");
			// Unity's overloaded == makes a destroyed object compare equal to null, so this waits
			// until the note destroys itself.
			while (newUnlockNote != null)
			{
				yield return null;
			}
			Master.notifying = false;
		}
	}

	public virtual void Main()
	{
	}
}
