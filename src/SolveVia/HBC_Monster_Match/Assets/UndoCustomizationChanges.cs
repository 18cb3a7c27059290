/*
 * After the first frame ends, finds a Player-tagged object without PlayerWalking and keeps its
 * PlayerManager; a click then sets the title state to CustomizeNoColor and reverts that manager.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UndoCustomizationChanges : MonoBehaviour
{
	public GameObject playerParent;
	[HideInInspector]
	public GameObject player;
	public PlayerManager manager;
	
	public virtual void Start()
	{
		StartCoroutine(Initial());
	}
	
	public virtual IEnumerator Initial()
	{
		yield return new WaitForEndOfFrame();
		int i = 0;
		GameObject[] all = GameObject.FindGameObjectsWithTag("Player");
		for (int count = all.Length; i < count; ++i)
		{
			// If several tagged objects lack PlayerWalking, the last one in the array is kept; if
			// none does, player stays unset.
			if (((PlayerWalking) all[i].transform.GetComponent(typeof(PlayerWalking))) == null)
			{
				player = all[i];
			}
		}
		manager = (PlayerManager) player.GetComponent(typeof(PlayerManager));
	}
	
	public virtual void Clicked()
	{
		TitleManager.currentState = TitleStatus.CustomizeNoColor;
		manager.Revert();
	}
}
