/*
 * Serializable bag of flags, timings, customization prefabs and an Economy that Master keeps as
 * its settings; it holds values only and runs no code.
 */
using UnityEngine;
using System.Collections;

// Master's settings.
[System.Serializable]
public class Options
{
	public bool unlockEverything;

	public bool unlockAct1;

	public bool eraseOnLoad;

	public bool quickProgress;

	public bool alwaysPerform;

	public bool demoMode;

	public float demoTime;

	public float resetTime;

	public int secretCodeToCheck;

	public GameObject[] customizationPieces;

	public Economy economy;
}
