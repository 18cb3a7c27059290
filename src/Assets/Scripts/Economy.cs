using UnityEngine;
using System.Collections;

// The prices of the game (Master.settings.economy).
[System.Serializable]
public class Economy
{
	public int minimumUnlockCost;

	public int maximumUnlockCost;
}
