/*
 * Cycles a selection index through parallel lists of theater pieces, publishing the selected name
 * and sprite through static fields each frame and placing a highlight at the piece's location,
 * with its sprite shown only while TheaterController.customizing is true.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TheaterCustomizeManager : MonoBehaviour {

	public SpriteRenderer highlight;
	public string[] theaterPieces;
	public Sprite[] theaterPiecesSprites;
	public Sprite[] theaterHighlights;
	public Vector3[] theaterLocations;
	
	public string[] selectablePieces;
	public Sprite[] selectableSprites;
	public Sprite[] selectableHighlights;
	public Vector3[] selectableLocations;
	
	public int currentSelected;
	
	[System.NonSerialized]
	public static string pieceName;
	[System.NonSerialized]
	public static Sprite pieceSprite;
	
	// Use this for initialization
	public virtual void Start () 
	{
		currentSelected = 0;
		
		// These assignments share the same arrays rather than copying them; the sprite, highlight
		// and location arrays need at least as many entries as the pieces array.
		selectablePieces = theaterPieces;
		selectableSprites = theaterPiecesSprites;
		selectableHighlights = theaterHighlights;
		selectableLocations = theaterLocations;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		CheckValue();
		
		Sprite[] activeHighlights = selectableHighlights;
		if (!TheaterController.customizing)
			activeHighlights = null;
			
		if (currentSelected >= selectablePieces.Length)
			currentSelected = 0;
			
		pieceName = selectablePieces[currentSelected];
		pieceSprite = selectableSprites[currentSelected];
		
		if (highlight != null)
		{
			if (activeHighlights != null)
				highlight.sprite = activeHighlights[currentSelected];
			else
				highlight.sprite = null;
			highlight.transform.localPosition = selectableLocations[currentSelected];
		}
	}
	
	public virtual void PieceChange(int change)
	{
		// The wrap resets to an end rather than taking a modulo: with four pieces, index 2 plus 3
		// gives 5, which becomes 0.
		currentSelected += change;
		
		CheckValue();
	}
	
	public virtual void CheckValue()
	{
		// With four pieces, index 4 wraps to 0 and index -1 wraps to 3.
		if (currentSelected >= selectablePieces.Length)
			currentSelected = 0;
			
		if (currentSelected < 0)
			currentSelected = selectablePieces.Length - 1;
	}
}
