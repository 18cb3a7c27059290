/*
 * Shows the platform leaderboard for the current world, then removes itself. Start picks the hard
 * or easy key by Master.hardMode, sets the world title and authenticates the local user. On
 * success FinishStart opens the leaderboard and destroys this object three seconds later. On
 * failure the not-connected text appears and the object is destroyed after three seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelHighScoreScreen : MonoBehaviour
{
	[HideInInspector]
	public bool global;
	[HideInInspector]
	public string leaderBoardName;
	[HideInInspector]
	public float bigSize;
	[HideInInspector]
	public float normalSize;
	public TextMesh gameNameText;

	public TextMesh notConnected;

	public GameObject loading;
	public virtual void Start()
	{
		if (Master.hardMode)
		{
			leaderBoardName = Master.currentWorld.basic.androidHardKey;
		}
		else
		{
			leaderBoardName = Master.currentWorld.basic.androidEasyKey;
		}
		gameNameText.text = Master.currentWorld.basic.worldNameFull;
		// Titles of ten characters or fewer get character size 0.4 and move up 0.05 local units.
		if(gameNameText.text.Length <= 10)
		{
			this.gameNameText.characterSize = 0.4f;
			this.gameNameText.transform.localPosition = new Vector3(this.gameNameText.transform.localPosition.x, this.gameNameText.transform.localPosition.y + 0.05f,this.gameNameText.transform.localPosition.z);
		}
		Social.localUser.Authenticate((bool success) => {
			if (success)
			{
				StartCoroutine(FinishStart() );
			}
			else
			{
				NotConnected();
			}
		});

	}

	public virtual void NotConnected() 
	{
		// Color is a struct, so the copy's alpha is set to 1 and written back to make the text
		// fully opaque.
		Color c = notConnected.color;
		c.a = 1;
		notConnected.color = c;

		if (loading != null)
		Destroy(loading);
		Destroy(this.gameObject, 3);
	}

	public virtual IEnumerator FinishStart()
	{
		if (loading != null)
		Destroy(loading);
		Social.ShowLeaderboardUI();
		yield return new WaitForSeconds(3);
		Destroy(this.gameObject);
	}

	public virtual void Main()
	{
	}
}
