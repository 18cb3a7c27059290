/*
 * Destroys its own GameObject at the end of the first frame unless the PlayerPrefs int named by
 * checkFor is 1. A missing key reads as 0, so the object is removed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CheckForVar : MonoBehaviour
{
	public string checkFor;

	public virtual void Start() {
		StartCoroutine(WaitForIt());
	}

	public virtual IEnumerator WaitForIt() {
		yield return new WaitForEndOfFrame();
		if(PlayerPrefs.GetInt(checkFor) != 1)
			Object.Destroy(gameObject);
	}

	public virtual void Update() {
		
	}
}
