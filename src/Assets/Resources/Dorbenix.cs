/*
 * Serializable holder grouping two sprite renderers with their sprite sets and arrays of
 * mouth-change and move timings.
 */
using UnityEngine;

[System.Serializable]
public class Dorbenix {
	
	public SpriteRenderer dorbenix;
	public SpriteRenderer dorbenixMouth;
	
	public Sprite[] dorbenixSprites;
	
	public Sprite[] dorbenixMouthSprites;
	
	public float[] mouthChanges;
	public int[] mouthChangeNumbers;
	
	public float amountToMove;
	public float[] moveTimes;
	
	public bool recording;
}
