/*
 * Turns a menu button into one of seven labelled actions and reports clicks to the parent
 * WorldMenuManager. SetText stores the label and gives every child sprite the matching icon. For
 * Sound, Music and Facebook it also clears the up and down sprites of the button component. It
 * then picks the on or off background from PlayerPrefs. Unclicked passes the stored label to
 * MenuEffect, so the label also serves as the action name.
 */
using System;
using UnityEngine;

[System.Serializable]
public class WorldMenuButton : MonoBehaviour
{

	public GameObject[] sprite;
	public string currentText;
	public Sprite buttonOn;
	public Sprite buttonOff;
	public Sprite facebookSprite;
	public Sprite musicSprite;
	public Sprite soundSprite;
	public Sprite backSprite;
	public Sprite titleSprite;
	public Sprite continueSprite;
	public Sprite optionsSprite;
	public virtual void Start()
	{
	}
	public virtual void Unclicked()
	{
		((WorldMenuManager)GetComponentInParent(typeof(WorldMenuManager))).MenuEffect(currentText);
	}
	public virtual void SetText(string newText)
	{
		currentText = newText;

		for (int i = 0; i < sprite.Length; i++)
		{
			// Every child gets the same icon. A label outside the seven cases leaves the child
			// sprites unchanged.
			switch (currentText)
			{
				case "Facebook":
					((SpriteRenderer)sprite[i].GetComponent(typeof(SpriteRenderer))).sprite = facebookSprite;
					break;
				case "Music":
					((SpriteRenderer)sprite[i].GetComponent(typeof(SpriteRenderer))).sprite = musicSprite;
					break;
				case "Sound":
					((SpriteRenderer)sprite[i].GetComponent(typeof(SpriteRenderer))).sprite = soundSprite;
					break;
				case "Back":
					((SpriteRenderer)sprite[i].GetComponent(typeof(SpriteRenderer))).sprite = backSprite;
					break;
				case "Title Screen":
					((SpriteRenderer)sprite[i].GetComponent(typeof(SpriteRenderer))).sprite = titleSprite;
					break;
				case "Continue":
					((SpriteRenderer)sprite[i].GetComponent(typeof(SpriteRenderer))).sprite = continueSprite;
					break;
				case "Options":
					((SpriteRenderer)sprite[i].GetComponent(typeof(SpriteRenderer))).sprite = optionsSprite;
					break;
			}

		}
		if (currentText == "Sound" || currentText == "Music" || currentText == "Facebook")//then the sprite is a round button
		{
			// Only one component is cleared. ButtonRectangle is checked only when there is no
			// ButtonSquare.
			if(gameObject.GetComponent(typeof(ButtonSquare)) != null)
			{
				((ButtonSquare)gameObject.GetComponent(typeof(ButtonSquare))).down = null;
				((ButtonSquare)gameObject.GetComponent(typeof(ButtonSquare))).up = null;
			}
			else if (gameObject.GetComponent(typeof(ButtonRectangle)) != null)
			{
				((ButtonRectangle)gameObject.GetComponent(typeof(ButtonRectangle))).down = null;
				((ButtonRectangle)gameObject.GetComponent(typeof(ButtonRectangle))).up = null;
			}
		}
		// The button is off for Sound or Music when their value is 0, which is also what a missing
		// key returns, and for Facebook when IgnoreTimeOfDay is 1. For example, Music with Music =
		// 0 moves the first icon to (-0.045, -0.025) and uses buttonOff. Any other label, Back
		// included, gets buttonOn at (0, 0.02).
		if ((currentText == "Sound" && PlayerPrefs.GetInt("Sound") == 0) || (currentText == "Music" && PlayerPrefs.GetInt("Music") == 0) ||
			(currentText == "Facebook" && PlayerPrefs.GetInt("IgnoreTimeOfDay") == 1))
		{
			sprite[0].transform.localPosition = new Vector3(-0.045f, -0.025f, -0.1f);
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = buttonOff;
		}
		else
		{
			sprite[0].transform.localPosition = new Vector3(0, 0.020f, -0.1f);
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = buttonOn;
		}

	}
	public virtual void Main()
	{
	}
}
