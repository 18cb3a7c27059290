/*
 * When Escape is pressed while the shared store state is Clear, tells the manager to leave, plays
 * the exit transition once, then stops the music and loads WorldSelect after timed waits.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LeaveDollarStore : MonoBehaviour
{
	[HideInInspector]
	public bool done;

	public GameObject transition;

	public AudioClip[] leaveSounds;

	public DollarStoreManager manager;

	public LeaveDollarStore()
	{
	}

	public virtual void Start()
	{
		done = false;
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			StartCoroutine(Clicked());
		}
	}

	public virtual IEnumerator Clicked()
	{
		if (DollarStoreManager.currentState == DollarStoreStatus.Clear)
		{
			manager.Leave();
			// Set before the first wait, so repeated Escape presses skip the sequence.
			DollarStoreManager.currentState = DollarStoreStatus.Leaving;
			if (transition != null && !done)
			{
				AudioManager.PlaySoundTransition(Master.currentWorld.audio.transitionOut);
				UnityEngine.Object.Instantiate(transition, new Vector3(0f, 0f, -5f), Quaternion.identity);
				done = true;
			}
			// The scene loads 1.7 seconds after the press: 0.7 here plus 1 below.
			yield return new WaitForSeconds(0.7f);
			AudioManager.StopSong();
			yield return new WaitForSeconds(1f);
			Application.LoadLevel("WorldSelect");
			yield return new WaitForSeconds(2f);
		}
	}

	public virtual void Main()
	{
	}
}
