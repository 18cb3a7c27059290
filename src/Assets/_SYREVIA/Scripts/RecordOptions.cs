using UnityEngine;
using System.Collections;

// The editing tools of a cutscene: recording its timings with keys, moving or deleting lines.
[System.Serializable]
public class RecordOptions
{
	public RecordType recordingType;

	public SideChange toChange;

	public bool rebalance;

	public float difference;

	public bool pushLines;

	public int whichLine;

	public float setAllBackgroundSpeeds;

	public int deleteStartingAt;

	public int howManyLinesToDelete;
}
