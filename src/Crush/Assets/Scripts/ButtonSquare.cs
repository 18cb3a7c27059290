using UnityEngine;

public class ButtonSquare : MonoBehaviour {
	[HideInInspector] public int importantFinger;
	[HideInInspector] public Bounds button;
	[HideInInspector] public Vector3 startPosition;
	public bool continuous;
	[HideInInspector] public Vector2 location;
	public float boundMultiplier = 1; //this is the amount the object gets bigger by for the bounds.  1 is default amount, higher is a bigger button
	public Sprite down;
	public Sprite up;
	public GameObject subText;
	[HideInInspector] public Vector3 textOrigin;
	public Vector3 textOffset;
	
	public AudioClip clickSound;
	public bool click;
	public float volume;
	public bool inMinigame;
	public bool inMinigameContinuousOverride;
	public bool notificationWatch;
	
	public void Start ()
	{
		if(gameObject.transform.Find("Icon") != null)
			subText = gameObject.transform.Find("Icon").gameObject;
		if(subText != null){
			textOrigin = subText.transform.localPosition;
			if(textOffset == Vector3.zero)
				textOffset = new Vector3(0,0.01f,0);
		}
		importantFinger = -1;
		button = new Bounds(new Vector3(transform.position.x,transform.position.y,0) , new Vector3(transform.lossyScale.x * boundMultiplier, transform.lossyScale.y * boundMultiplier, 2f));
	}
	
	public void FixedUpdate ()
	{
		if(importantFinger == -1 ) //if there is not a finger attatched, get one.
		{
			if(gameObject.GetComponent(typeof(SpriteRenderer)) != null && up != null && down != null)
				((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = up;
			for(int i = 0; i < Finger.identity.Length; i++) //check every touch.
			{
				if(Finger.GetExists(i))
				{
					button = new Bounds(new Vector3(transform.position.x,transform.position.y,0) , new Vector3(transform.lossyScale.x * boundMultiplier, transform.lossyScale.y * boundMultiplier, 2f));
					
					if(button.Contains(new Vector3(Finger.GetPosition(i).x, Finger.GetPosition(i).y,0)) && Finger.GetPhase(i) == TouchPhase.Began) //send drag start message if we find a touch and its down
					{
						startPosition = new Vector3(Finger.GetPosition(i).x, Finger.GetPosition(i).y,0);
						if(click && clickSound != null)
						AudioManager.PlaySound(clickSound, volume);
						if(!notificationWatch || !Master.notifying)
						importantFinger = i; //we are interested in this finger
						if(down != null && gameObject.GetComponent(typeof(SpriteRenderer)) != null)
						{
							((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = down;	
							if(subText != null)
								subText.transform.localPosition = textOrigin - textOffset;
						}
						break;
					}
				}
			}
		}
	
		if(Finger.GetExists(importantFinger)) //we found a touch.
		{
			location = Finger.GetPosition(importantFinger);
			if(continuous)
			{
				if(!inMinigame)
				gameObject.SendMessage("Clicked", SendMessageOptions.DontRequireReceiver); //send drag message if we have a touch and its down or moved
				if(inMinigame && inMinigameContinuousOverride)
				gameObject.SendMessage("Clicked", SendMessageOptions.DontRequireReceiver); //send drag message if we have a touch and its down or moved
			}
			if(!button.Contains(new Vector3(Finger.GetPosition(importantFinger).x, Finger.GetPosition(importantFinger).y,0)))
			if(up != null && gameObject.GetComponent(typeof(SpriteRenderer)) != null)
			{
				((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = up;
				if(subText != null)
					subText.transform.localPosition = textOrigin;
			}
		}
		
		if(!Finger.GetExists(importantFinger)) //no finger we are interested but wait because stuff may be happening
		{
			button = new Bounds(new Vector3(transform.position.x,transform.position.y,0) , new Vector3(transform.lossyScale.x * boundMultiplier, transform.lossyScale.y * boundMultiplier, 2f));
			if(!WorldMapManager.mapMove)
			if(
				!(Vector3.Distance(startPosition, new Vector3(Finger.GetPosition(importantFinger).x, Finger.GetPosition(importantFinger).y,0)
				) >= button.extents.x)
			)
			if(button.Contains(  
				new Vector3(Finger.GetPosition(importantFinger).x, Finger.GetPosition(importantFinger).y,0)
				) //send click and stop message if we find a touch and its up and inside
			)
			{
				if(Application.loadedLevelName != "MicroTester" && Application.loadedLevelName != "Arcade")
				{
					if(!inMinigame || !!GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))
						&& !((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).paused
					)
					{
		
						gameObject.SendMessage("Clicked", SendMessageOptions.DontRequireReceiver);  
						gameObject.SendMessage("Unclicked", SendMessageOptions.DontRequireReceiver); 
					}
				}else
				{
					gameObject.SendMessage("Clicked", SendMessageOptions.DontRequireReceiver);  
					gameObject.SendMessage("Unclicked", SendMessageOptions.DontRequireReceiver); 
				}
				
				if(up != null && gameObject.GetComponent(typeof(SpriteRenderer)) != null)
				{
					((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = up;
					if(subText != null)
						subText.transform.localPosition = textOrigin;
				}
			}
			
			importantFinger = -1; //we are not interested in anything
		}
		
	}
}
