/*
 * Spins or stops the dependant objects depending on whether a saved PlayerPrefs integer equals 1,
 * and polls every 0.2 seconds if it was not 1 at startup.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CheckAvailability : MonoBehaviour 
{
	public GameObject[] dependantObjects;
	[HideInInspector] public string thisWorldVariable;
	public void Start()
	{
		// The key comes from a ChangeMapState component on the same object, so one must be
		// attached before Start runs.
		thisWorldVariable = ((ChangeMapState)GetComponent(typeof(ChangeMapState))).worldNameVar;
	
		UpdateWorldAvailability();
		
		if (PlayerPrefs.GetInt(thisWorldVariable) != 1)
			StartCoroutine(ReCheck());
	}
	public void Update()
	{
	
	}
	public IEnumerator ReCheck()
	{
		while(true)
		{
			UpdateWorldAvailability();
			yield return new WaitForSeconds(0.2f);
		}
	}
	public void UpdateWorldAvailability()
	{
		// A missing key reads as 0, so it counts as unavailable.
		if (PlayerPrefs.GetInt(thisWorldVariable) == 1)
			foreach (GameObject i in dependantObjects)
				i.SendMessage("StartRotation",SendMessageOptions.DontRequireReceiver);
		else
			foreach (GameObject i in dependantObjects)
				i.SendMessage("StopRotation",SendMessageOptions.DontRequireReceiver);
	}
}
