/*
 * Drags this object with a touch. While no finger is claimed, Update claims the first existing
 * finger within fingerRange, with -1 in importantFinger meaning none. On each later frame it turns
 * that finger's position into moveAmount according to the movement mode and applies it. The claim
 * is released once the finger no longer exists.
 */
using UnityEngine;

[System.Serializable]
public class ObjectMovementManager : MonoBehaviour 
{
	//movement
	public bool allowMovement = true;
	
	public MovementType movement;
	
	//linear
	public Vector3 linearVertex1;
	public Vector3 linearVertex2;
	/// <summary>
	/// Finger position from the previous frame, which Linear mode uses to measure how far the
	/// finger moved.
	/// </summary>
	public Vector2 lastLoc;
	
	//follow
	public float followSpeed;
	public bool constant;
	
	//general vars
	public float fingerRange;
	public int importantFinger;
	public Vector3 moveAmount;
	public bool immediate;
	
	public bool inMinigame;
	
	public virtual void Start () 
	{
		importantFinger = -1;
		moveAmount = new Vector3(0, 0, 0);
	}
	
	public virtual void Update () 
	{
		if(allowMovement)
		{
			//Choose Finger
			if(importantFinger == -1)
			{
				for(var i = 0; i < Finger.identity.Length; i++)
				{
					if(Finger.GetExists(i))
					{
						//✓ This finger should be within the targetting range
						if(Vector2.Distance(new Vector2(transform.position.x, transform.position.y), Finger.GetPosition(i)) < fingerRange)
						{
							//✓ This finger should be far enough away so it's not unmovable
							if(Vector2.Distance(new Vector2(transform.position.x, transform.position.y), Finger.GetPosition(i)) > 0)
							{
								lastLoc = Finger.GetPosition(i);
								importantFinger = i;
								break;
							}
						}
					}
				}
			}
			
			//Move the Platform
			if(Finger.GetExists(importantFinger))
			{	
				// Outside a minigame movement always proceeds; inside one it needs a GameManager
				// on the GameController object that is not paused, otherwise moveAmount becomes
				// zero and the object stays put.
				if(!inMinigame || (inMinigame && (GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager)) as GameManager) != null && !(GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager)) as GameManager).paused))
				{
					switch(movement)
					{
						//BASIC MOVEMENT | move with your finger, snap into position
						case MovementType.Basic:
							immediate = true;
							
							moveAmount = new Vector3(Finger.GetPosition(importantFinger).x, Finger.GetPosition(importantFinger).y, 0) -
							             new Vector3(transform.position.x, 				 transform.position.y,        0);	
						break;
						
						case MovementType.Follow:
							immediate = false;
							
							moveAmount = new Vector3(Finger.GetPosition(importantFinger).x, Finger.GetPosition(importantFinger).y, 0) -
							             new Vector3(transform.position.x, 				 transform.position.y, 		  0);	
						break;
						
						//LINEAR MOVEMENT | move only in the direction of the linear vertecies
						case MovementType.Linear:
							immediate = true;
							
							// Only the finger's motion since the last frame counts, projected onto
							// the line through the two vertices; e.g. with vertices (0,0,0) and
							// (4,0,0), a finger step of (1,2) moves the object by (1,0,0).
							moveAmount = Vector3.Project(new Vector3(((Vector2)Finger.GetPosition(importantFinger) - lastLoc).x, ((Vector2)Finger.GetPosition(importantFinger) - lastLoc).y, 0), 
							                                     linearVertex1 - linearVertex2);
							
							lastLoc = Finger.GetPosition(importantFinger);
						break;
						
						//RADIAL MOVEMENT | move directly away from a designated circle in the center
						case MovementType.Radial:
							// Sets only immediate and leaves moveAmount as it was.
							immediate = true;
						break;
						
						default:
						break;
					}
				}
				else
					moveAmount = Vector3.zero;
				
				// When immediate is set, moveAmount's x and y are added in one step. Otherwise,
				// with constant set, MoveTowards covers at most followSpeed units per second:
				// followSpeed 5 at deltaTime 0.02 moves 0.1 units. Without constant, Lerp covers
				// the fraction deltaTime * followSpeed of the gap: the same numbers give 10%, so 1
				// unit of a 10-unit gap.
				if(immediate)
				    transform.position = transform.position + new Vector3(moveAmount.x, moveAmount.y, 0);
				    
				else if(constant)
				    transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(moveAmount.x, moveAmount.y, 0), Time.deltaTime * followSpeed);
				    
				else
				    transform.position = Vector3.Lerp(transform.position, transform.position + new Vector3(moveAmount.x, moveAmount.y, 0), Time.deltaTime * followSpeed);
				
			}
			
			// Runs even when no movement was applied, so a lifted finger frees the claim and the
			// next frame searches again.
			if(!Finger.GetExists(importantFinger))
				importantFinger = -1;
		}
	}
}
