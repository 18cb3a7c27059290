/*
 * On Start this picks a random index and gives the ButtonRectangle and SpriteRenderer the matching
 * up and down sprites.
 */
using UnityEngine;

[System.Serializable]
public class RandomButton : MonoBehaviour 
{
	public Sprite[] upSprites;
	/// <summary>
	/// This array must be at least as long as upSprites, because both use the same index.
	/// </summary>
	public Sprite[] downSprites;
	[HideInInspector]
	public int number;
		
	public virtual void Start () 
	{
		//Choose the button
		number = Random.Range(0, upSprites.Length);
		
		(this.GetComponent(typeof (ButtonRectangle)) as ButtonRectangle).down = downSprites[number];
		(this.GetComponent(typeof (ButtonRectangle)) as ButtonRectangle).up = upSprites[number];
		(this.GetComponent(typeof (SpriteRenderer)) as SpriteRenderer).sprite = upSprites[number];
	}
}
