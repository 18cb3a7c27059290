/*
 * Serializable group of three GameObject references, set in the editor.
 */
using UnityEngine;

[System.Serializable]
public class StatPieces {
	public GameObject menu;
	public GameObject worlds;
	public GameObject devRequests;
}
