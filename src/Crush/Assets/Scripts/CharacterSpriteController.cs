/*
 * Swaps the mouth between matching frown and smile sprites, and the body sprite by index.
 * SetSongSprite and Frown each store their input, so either call redraws the mouth using the
 * other's latest value.
 */
using UnityEngine;

public class CharacterSpriteController : MonoBehaviour {
	public SpriteRenderer mouth;
	
	public Sprite[] frownSprites;
	public Sprite[] smileSprites;
	public Sprite[] characterSprites;

	[HideInInspector] public bool frown;
	
	/// <summary>
	/// Last index given to SetSongSprite, reused by Frown to pick the same frame from the other
	/// set.
	/// </summary>
	public int latestValue;
	
	

	public void Start ()
	{
	}
	
	
	public void Update ()
	{
	}
	
	public void SpriteType ()
	{
	}
	
	public void SetSongSprite (int spriteNumber)
	{
		latestValue = spriteNumber;
		if(mouth != null)
		if(frown)
			mouth.sprite = frownSprites[spriteNumber];
		else
			mouth.sprite = smileSprites[spriteNumber];
	}
	
	public void Frown (bool newValue)
	{
		frown = newValue;
		if(mouth != null)
		if(frown)
			mouth.sprite = frownSprites[latestValue];
		else
			mouth.sprite = smileSprites[latestValue];
	}
	
	public void SpriteChange (int data)
	{
		if(data < 40)
			
		((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = characterSprites[data];
	}
	

	
}
