/*
 * Applies a colour choice to one body part when clicked. The first tagged player's PlayerManager
 * stores the new colour, then every player found by the "Player" tag redraws that part.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChangeColor : MonoBehaviour
{
	public PlayerManager[] manager;
	public int colorSelection;
	public string bodyPart;
	public virtual void Start()
	{
		FindPlayers();
	}
	public virtual void Clicked()
	{
		if (!Master.notifying)
		{
			// Rebuilds the manager list on each click, so players spawned or removed since Start
			// are counted. The loop below repeats the same tag search for its bound.
			FindPlayers();
			manager[0].ChangeColor(bodyPart, colorSelection);
			for (int i = 0; i < GameObject.FindGameObjectsWithTag("Player").Length; i++)
			{
				manager[i].RefreshColor(bodyPart);
			}
		}
	}
	public virtual void FindPlayers()
	{
		manager = new PlayerManager[GameObject.FindGameObjectsWithTag("Player").Length];
		for (int i = 0; i < GameObject.FindGameObjectsWithTag("Player").Length; i++)
		{
			manager[i] = (PlayerManager)GameObject.FindGameObjectsWithTag("Player")[i].GetComponent(typeof(PlayerManager));
		}

	}
	public virtual void Main()
	{
	}
}
