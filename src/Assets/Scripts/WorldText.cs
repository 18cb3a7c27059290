using UnityEngine;
using System.Collections;

// The cutscene prefabs of a world: its openings and its endings.
[System.Serializable]
public class WorldText
{
	public GameObject firstOpening;

	public GameObject regularOpening;

	public GameObject beatEnd;

	public GameObject end1;

	public GameObject end2;

	public GameObject end3;

	public GameObject end4;
}
