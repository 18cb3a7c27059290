/*
 * Colors one pixel of a grid from its row and column in response to SetSongSprite codes. The
 * patterns are diagonal wipes driven by a shared progress counter, a checkerboard and a
 * column-stripe pattern, each in two polarities.
 */
using UnityEngine;

public class GameDevScreenPixel : MonoBehaviour {
	public int row;
	public int column;

	public Color color1;
	public Color color2;
	
	[HideInInspector] public int progress;
	[HideInInspector] public SpriteRenderer sprite;
	

	public void Start ()
	{
		progress = 1;
		
		sprite = ((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer)));
	}
	
	
	public void SetSongSprite (int spriteNumber)
	{
		// Codes 1 and 2 add one to progress on each call, moving the color1/color2 diagonal
		// boundary; codes 3 to 7 reset progress to 1, and 8, 9 or any other value changes nothing.
		switch(spriteNumber)
		{
		case 1:
			progress++;
			Below (progress);
			break;
		case 2:
			progress++;
			Above (progress);
			break;
		case 3:
			progress = 1;
			ChessBoard(true);
			break;
		case 4:
			progress = 1;
			ChessBoard(false);
			break;
		case 5:
			progress = 1;
			Border(true);
			break;
		case 6:
			progress = 1;
			Border(false);
			break;
		case 7:
			progress = 1;
			Above(progress);
			break;
		case 8:
			
			break;
		case 9:
		
		break;

		}
	}
	
	public void Below (int number)
	{
	
		// Example: with progress 3, row 1 column 1 (sum 2) gets color1, while row 2 column 1 (sum
		// 3) gets color2.
		if(row + column < number)
		sprite.color = color1;
		else
		sprite.color = color2;
	}
	
	public void Above (int number)
	{
		if(row + column > number)
		sprite.color = color1;
		else
		sprite.color = color2;
	}
	
	public void ChessBoard (bool on)
	{
		if((row + column) % 2== 0)
		{
			if(on)
			sprite.color = color1;
			else
			sprite.color = color2;
		}
		else
		{
			if(on)
			sprite.color = color2;
			else
			sprite.color = color1;
		}
	}
	
	public void Border (bool on)
	{
		// Only columns 1, 2, 5 and 6 alternate colors by row parity; every other column takes
		// color2.
		if(column == 1 || column == 2 || column == 5 || column == 6)
		{
			if(row % 2== 0)
			{
				if(on)
				sprite.color = color1;
				else
				sprite.color = color2;
			}
			else
			{
				if(on)
				sprite.color = color2;
				else
				sprite.color = color1;
			}
		}
		else
			sprite.color = color2;
	}
	

}
