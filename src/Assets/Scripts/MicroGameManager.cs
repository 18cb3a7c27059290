using UnityEngine;
using System.Collections;

// On every microgame prefab: the instruction and the controls that are shown before it, whether this is
// the first time it is played in the run, and its first-time hints, shown one after another on NextNotify.
[System.Serializable]
public class MicroGameManager : MonoBehaviour
{
	// the answer a microgame that asks a question last picked
	static public int choice;

	public string instruction;

	public Sprite controls;

	// the hints shown the first time, in order
	public GameObject[] notifies;

	[HideInInspector]
	public bool firstTime;

	[HideInInspector]
	public int currentNotify;

	public virtual void Start()
	{
		firstTime = Application.loadedLevelName == "MicroGameLauncher"
			&& GameManager.firstTimeValues != null
			&& GameManager.gameToLoad < GameManager.firstTimeValues.Length
			&& !GameManager.firstTimeValues[GameManager.gameToLoad];
		currentNotify = 0;
		ShowNotify();
	}

	public virtual void NextNotify()
	{
		currentNotify++;
		ShowNotify();
	}

	public virtual void ShowNotify()
	{
		for (int i = 0; notifies != null && i < notifies.Length; i++)
			if (notifies[i] != null)
				notifies[i].SetActive(firstTime && i == currentNotify);
	}
}
