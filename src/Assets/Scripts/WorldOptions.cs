using UnityEngine;
using System.Collections;

// How Master.WorldOptions() reorders the worlds: swap two, or insert one.
[System.Serializable]
public class WorldOptions
{
	public bool switchWorlds;

	public int switchSpot1;

	public int switchSpot2;

	public bool insertWorld;

	public int insertSpot;
}
