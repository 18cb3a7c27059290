/*
 * Dims and restores the theater's house pieces for the show. FindPieces waits two end-of-frame
 * points, then caches the SpriteRenderers of the current pieces held by the TheaterManager on the
 * same object. StartOfShow and EndOfShow read those fields, so they need FindPieces to have
 * finished first. Both fade a single gray level across the ceiling, theater wall, theater floor,
 * curtain and chairs, while the cached stage wall and floor are left unchanged.
 */
using System.Collections;
using UnityEngine;

public class ShowTheaterManager : MonoBehaviour
{
	[HideInInspector]
	public SpriteRenderer stageWall;
	[HideInInspector]
	public SpriteRenderer stageFloor;

	[HideInInspector]
	public SpriteRenderer ceiling;

	[HideInInspector]
	public SpriteRenderer theaterWall;
	[HideInInspector]
	public SpriteRenderer theaterFloor;
	[HideInInspector]
	public SpriteRenderer curtain;
	[HideInInspector]
	public SpriteRenderer chairs;
	
	public void Start ()
	{
		StartCoroutine(FindPieces());
	}
	
	public IEnumerator FindPieces()
	{
		// Because of the two end-of-frame waits, the pieces are read only after every Start method
		// of the objects loaded with the scene has run.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		TheaterManager manager = GetComponent<TheaterManager>();
		
		stageWall 		 = manager.currentStageWall.GetComponent<SpriteRenderer>();
		stageFloor    	 = manager.currentStageFloor.GetComponent<SpriteRenderer>();
		
		ceiling			 = manager.currentCeiling.GetComponent<SpriteRenderer>();
		
		theaterWall   	 = manager.currentTheaterWall.GetComponent<SpriteRenderer>();
		theaterFloor  	 = manager.currentTheaterFloor.GetComponent<SpriteRenderer>();
		curtain 	   	 = manager.currentCurtain.GetComponent<SpriteRenderer>();
		chairs 	   	     = manager.currentChairs.GetComponent<SpriteRenderer>();
	}
	
	public IEnumerator StartOfShow()
	{
		// The chairs' red channel is the starting level, and every piece gets alpha 1. At 0.3 per
		// second, a fade from 1 to 0.14 takes about 2.9 s, and MoveTowards lands exactly on 0.14,
		// which ends the loop.
		float brightness = chairs.color.r;
		
		while (brightness != 0.14f)
		{
			ceiling.color       = new Color(brightness, brightness, brightness);
			theaterWall.color   = new Color(brightness, brightness, brightness);
			theaterFloor.color  = new Color(brightness, brightness, brightness);
			curtain.color 	    = new Color(brightness, brightness, brightness);
			chairs.color 	    = new Color(brightness, brightness, brightness);
			
			brightness = Mathf.MoveTowards(brightness, 0.14f, Time.deltaTime * 0.3f);
			
			yield return null;
		}
	}
	
	public IEnumerator EndOfShow()
	{
		// Fades toward full white at the same rate, so starting from 0.14 it also takes about 2.9
		// s.
		float brightness = chairs.color.r;
		
		while (brightness != 1)
		{
			ceiling.color       = new Color(brightness, brightness, brightness);
			theaterWall.color   = new Color(brightness, brightness, brightness);
			theaterFloor.color  = new Color(brightness, brightness, brightness);
			curtain.color 	    = new Color(brightness, brightness, brightness);
			chairs.color 	    = new Color(brightness, brightness, brightness);
			
			brightness = Mathf.MoveTowards(brightness, 1, Time.deltaTime * 0.3f);
			
			yield return null;
		}
	}
	
	public void Update () 
	{
	}
}
