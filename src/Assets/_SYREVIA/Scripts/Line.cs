using UnityEngine;
using System.Collections;

// One line of a cutscene: its text, when it ends on the song's time, and what each side and the background show.
[System.Serializable]
public class Line
{
	public string dialogue;

	public float targetTime;

	public SideInfo leftSide;

	public SideInfo rightSide;

	public SideInfo center;

	public Background background;

	public Color backgroundColor;
}
