/*
 * Runs a drag-to-sort cleanup minigame: Start picks a random subset of laundry, trash and poster
 * sprites to show and sizes a countdown from that count, and Update lets each touch grab the
 * nearest visible item and drop it near its category's holder. The per-category arrays are
 * parallel and indexed by item, and Exists, Done and Grabbed together make up each item's state.
 * Start must run before Update, which reads those arrays. Finish runs once and reports success or
 * failure to the object tagged GameController; Clean and ColorChange are optional visual
 * coroutines.
 */
using UnityEngine;
using System.Collections;
 
using System.Collections.Generic;

[System.Serializable]
public class CleanUp : MonoBehaviour
{
	/// <summary>
	/// When set, Start launches ColorChange, and Finish later broadcasts a transparent background
	/// color.
	/// </summary>
	public bool colorChange;
	public Color colorForChange;
	


[HideInInspector]
public	int	importantFinger;
[HideInInspector]
public	int	speed;
[HideInInspector]
public	int	difficulty;
[HideInInspector]
public	bool	finished;
[HideInInspector]
public	float	length;
[HideInInspector]
public	float	timer;
/// <summary>
/// One flag per touch index; set once a touch has tried to grab, so each press grabs at most one
/// item, and cleared when the touch ends.
/// </summary>
[HideInInspector]
public	bool[]	clicked;

/// <summary>
/// Drop targets: an item counts as done once it is within finishDistance of its category's holder.
/// </summary>
public	GameObject	laundryHolder;
public	GameObject	trashHolder;
public	GameObject	posterHolder;
public	GameObject[]	laundry;
public	GameObject[]	trash;
public	GameObject[]	posters;
public	SpriteRenderer[]	laundryGlows;
public	SpriteRenderer[]	trashGlows;
public	SpriteRenderer[]	postersGlows;
/// <summary>
/// Resting spots taken from the scene in Start; an item that is not grabbed snaps back here every
/// frame.
/// </summary>
[HideInInspector]
public	Vector3[]	laundryPositions;
[HideInInspector]
public	Vector3[]	trashPositions;
[HideInInspector]
public	Vector3[]	postersPositions;
[HideInInspector]
public	bool[]	laundryExists;
[HideInInspector]
public	bool[]	trashExists;
[HideInInspector]
public	bool[]	postersExists;
/// <summary>
/// Touch index holding each item, or -1 when the item is free.
/// </summary>
[HideInInspector]
public	int[]	laundryGrabbed;
[HideInInspector]
public	int[]	trashGrabbed;
[HideInInspector]
public	int[]	postersGrabbed;
/// <summary>
/// Once true, an item stays done; it is pulled into its holder and no longer counts as remaining.
/// </summary>
[HideInInspector]
public	bool[]	laundryDone;
[HideInInspector]
public	bool[]	trashDone;
[HideInInspector]
public	bool[]	postersDone;
/// <summary>
/// Per-item phase offset in [0,1], so the glows don't pulse in unison.
/// </summary>
[HideInInspector]
public	float[]	laundryGlowRandom;
[HideInInspector]
public	float[]	trashGlowRandom;
[HideInInspector]
public	float[]	postersGlowRandom;
/// <summary>
/// Maximum distance from a touch to an item for a grab to take it.
/// </summary>
[HideInInspector]
public	float	allowableDistance;
[HideInInspector]
public	float	finishDistance;

public	Color[]	laundryColors;
public	Color[]	trashColors;
public	Color[]	postersColors;

[HideInInspector]
public	string	category;


/// <summary>
/// Three overlays that Clean flashes and fades on success; Clean indexes 0 to 2.
/// </summary>
public	SpriteRenderer[]	clean;



/// <summary>
/// Sizes every per-item array to its sprite array, so laundryGlows, trashGlows and postersGlows
/// must be at least as long as their items.
/// </summary>
public void  Start (){
	importantFinger = -1;
	clicked = new bool[5];
	
	clicked = new bool[5];
	finishDistance = 2.5f;
	category = string.Empty;
	allowableDistance = 2.5f;
	laundryPositions = new Vector3[laundry.Length];
	trashPositions = new Vector3[trash.Length];
	postersPositions = new Vector3[posters.Length];
	laundryExists = new bool[laundry.Length];
	trashExists = new bool[trash.Length];
	postersExists = new bool[posters.Length];
	laundryGrabbed = new int[laundry.Length];
	trashGrabbed = new int[trash.Length];
	postersGrabbed = new int[posters.Length];
	laundryDone = new bool[laundry.Length];
	trashDone = new bool[trash.Length];
	postersDone = new bool[posters.Length];
	laundryGlowRandom = new float[laundry.Length];
	trashGlowRandom = new float[trash.Length];
	postersGlowRandom = new float[posters.Length];

	// Speed and difficulty come from MicroTester when that scene is loaded, else from GameManager.
	if(Application.loadedLevelName == "MicroTester")
	{
		speed = (int) MicroTester.timeMultiplier;
		difficulty = MicroTester.difficulty;
	}
	else
	{
		speed = (int) GameManager.speed;
		difficulty = GameManager.difficulty;
	}

	int	laundryAmount = Mathf.Min(laundry.Length, 6 + 2 * difficulty);
	// The caps below replace the value from the line above. Difficulty 1 gives 8, difficulty 2
	// gives 10, and any other value gives 7.
	if(difficulty == 1)
		laundryAmount = 8;
	else if(difficulty == 2)
		laundryAmount = 10;
	else
		laundryAmount = 7;
	// Random.Range with ints excludes the top, so with a cap of 10 each count is 2 to 9.
	int	laundryLeft	= Random.Range(2, laundryAmount);
	int	trashLeft	= Random.Range(2, laundryAmount);
	int	postersLeft	= Random.Range(2, laundryAmount);
	// Posters appear only from difficulty 3 upward.
	if(difficulty < 3)
		postersLeft = 0;


	// Seconds per item fall by 0.1 per speed step, with a floor of 0.8. For example, speed 2 with
	// 4+5+0 items gives 9 * 1.1 = 9.9 s.
	length = (laundryLeft + trashLeft + postersLeft) * Mathf.Max(0.8f, 1.3f - 0.1f * speed);
	timer = length;
	UITimer.currentTarget = length;
	UITimer.counter = 0;
	
	// Hides every item and its glow by setting alpha 0, and starts each item as not shown and not
	// grabbed.
	for(int i = 0;i < laundry.Length;i++)
	{
		laundryPositions[i] = laundry[i].transform.position;
		laundryExists[i] = false;
		
		Color tempColor = laundry[i].GetComponent<SpriteRenderer>().color;
		tempColor.a = 0;
		laundry[i].GetComponent<SpriteRenderer>().color = tempColor;
		
		tempColor = laundryGlows[i].GetComponent<SpriteRenderer>().color;
		tempColor.a = 0;
		laundryGlows[i].GetComponent<SpriteRenderer>().color = tempColor;
		
		laundryGlowRandom[i] = Random.value;
		laundryGrabbed[i] = -1;
	}

	for(int i = 0;i < trash.Length;i++)
	{
		trashPositions[i] = trash[i].transform.position;
		trashExists[i] = false;
		
		Color tempColor = trash[i].GetComponent<SpriteRenderer>().color;
		tempColor.a = 0;
		trash[i].GetComponent<SpriteRenderer>().color = tempColor;
		
		tempColor = trashGlows[i].GetComponent<SpriteRenderer>().color;
		tempColor.a = 0;
		trashGlows[i].GetComponent<SpriteRenderer>().color = tempColor;
		
		trashGlowRandom[i] = Random.value;
		trashGrabbed[i] = -1;
	}

	for(int i = 0;i < posters.Length;i++)
	{
		postersPositions[i] = posters[i].transform.position;
		postersExists[i] = false;
		
		Color tempColor = posters[i].GetComponent<SpriteRenderer>().color;
		tempColor.a = 0;
		posters[i].GetComponent<SpriteRenderer>().color = tempColor;
		
		tempColor = postersGlows[i].GetComponent<SpriteRenderer>().color;
		tempColor.a = 0;
		postersGlows[i].GetComponent<SpriteRenderer>().color = tempColor;
		
		postersGlowRandom[i] = Random.value;
		postersGrabbed[i] = -1;
	}

	// Picks random free slots, retrying until an unused one is found. The 300 retries are shared
	// by the whole loop, and once they run out the current index is used even if taken.
	int	index	= Random.Range(0, laundry.Length);
	int	attempts	= 300;
	for(int i = 0;i < laundryLeft;i++)
	{
		while(laundryExists[index] && attempts > 0)
		{
			index	= Random.Range(0, laundry.Length);
			attempts--;
		}
		Color tempColor								= laundry[index].GetComponent<SpriteRenderer>().color;
		tempColor.a									= 1;
		laundry[index].GetComponent<SpriteRenderer>().color = tempColor;
		// The palette color overwrites the one just made opaque, so the final alpha comes from
		// laundryColors.
		laundry[index].GetComponent<SpriteRenderer>().color = laundryColors[Random.Range(0,laundryColors.Length)];
		laundryExists[index]						= true;
		laundryDone[index]							= false;
	}

	index	= Random.Range(0, trash.Length);
	attempts	= 300;
	for(int i = 0;i < trashLeft;i++)
	{
		while(trashExists[index] && attempts > 0)
		{
			index	= Random.Range(0, trash.Length);
			attempts--;
		}
		Color tempColor				= trash[index].GetComponent<SpriteRenderer>().color;
		tempColor.a					= 1;
		trash[index].GetComponent<SpriteRenderer>().color = tempColor;
		trash[index].GetComponent<SpriteRenderer>().color = trashColors[Random.Range(0,trashColors.Length)];
		trashExists[index]			= true;
		trashDone[index]			= false;
	}

	index	= Random.Range(0, posters.Length);
	attempts	= 300;
	for(int i = 0;i < postersLeft;i++)
	{
		while(postersExists[index] && attempts > 0)
		{
			index	= Random.Range(0, posters.Length);
			attempts--;
		}
		Color tempColor			= posters[index].GetComponent<SpriteRenderer>().color;
		tempColor.a				= 1;
		posters[index].GetComponent<SpriteRenderer>().color = tempColor;
		posters[index].GetComponent<SpriteRenderer>().color = postersColors[Random.Range(0,postersColors.Length)];
		postersExists[index]	= true;
		postersDone[index]		= false;
	}
	
	// Started before Play, so the background change is timed from the first frames.
	if(colorChange)
		StartCoroutine(ColorChange());
		
	Play();
}

/// <summary>
/// Each frame counts down the timer, handles touches, moves items and finishes when nothing is
/// left.
/// </summary>
public void  Update (){
	timer -= Time.deltaTime;
	// Finish sets finished before it yields, so calls on later frames do nothing.
	if(timer < 0 && !finished)
		StartCoroutine(Finish(false, 0));
	
	// Loops over every touch slot that Finger exposes; clicked has 5 entries, so more slots would
	// overrun it.
	for(int i = 0;i < Finger.identity.Length;i++)
	{
		// A new in-game touch that has not yet tried to grab searches all three categories for the
		// closest item that is shown and not done.
		if(!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished)
		{
			float	currentDistance = 1000;
			int		index = -1;
			for(int j = 0;j < laundry.Length;j++)
			{
				float	dist = Vector2.Distance(laundry[j].transform.position, Finger.GetPosition(i));
				// currentDistance carries across the three loops, so the overall nearest item wins
				// and category names where it lives.
				if(dist < currentDistance && dist < allowableDistance && laundryExists[j] && !laundryDone[j])
				{
					currentDistance = dist;
					index = j;
					category = "laundry";
				}
			}
			for(int j = 0;j < trash.Length;j++)
			{
				float	dist = Vector2.Distance(trash[j].transform.position, Finger.GetPosition(i));
				if(dist < currentDistance && dist < allowableDistance && trashExists[j] && !trashDone[j])
				{
					currentDistance = dist;
					index = j;
					category = "trash";
				}
			}
			for(int j = 0;j < posters.Length;j++)
			{
				float	dist = Vector2.Distance(posters[j].transform.position, Finger.GetPosition(i));
				if(dist < currentDistance && dist < allowableDistance && postersExists[j] && !postersDone[j])
				{
					currentDistance = dist;
					index = j;
					category = "posters";
				}
			}
			// index stays -1 when nothing is within reach; the touch is still marked clicked, so
			// it cannot grab later by sliding onto an item.
			if(index != -1)
			{
				if(category == "laundry")
					laundryGrabbed[index] = i;
				else if(category == "trash")
					trashGrabbed[index] = i;
				else if(category == "posters")
					postersGrabbed[index] = i;
			}
			clicked[i] = true;
		}
		else if(!Finger.GetExists(i) || !Finger.GetInGame(i))
		{
			// A lifted or out-of-game touch releases whatever it held and may grab again on its
			// next press.
			for(int j = 0;j < laundry.Length;j++)
				if(laundryGrabbed[j] == i)
					laundryGrabbed[j] = -1;
			for(int j = 0;j < trash.Length;j++)
				if(trashGrabbed[j] == i)
					trashGrabbed[j] = -1;
			for(int j = 0;j < posters.Length;j++)
				if(postersGrabbed[j] == i)
					postersGrabbed[j] = -1;
				clicked[i] = false;
			
		}
	}
	
	// Counts items that are shown but not done; when it reaches zero, the round is won.
	int remaining = 0;
	float glowRange = 0.3f;
	for(int i = 0;i < laundry.Length;i++)
	if(	laundryExists[i])
	{
		// Reaching the holder is checked before movement, so an item dragged within 2.5 units is
		// marked done in that frame.
		if(Vector2.Distance(laundry[i].transform.position, laundryHolder.transform.position) < finishDistance)
			laundryDone[i] = true;
		if(laundryDone[i])
		{
			// Slides to a stacked spot in the holder at 10 units/s. The offset is -0.3 + 0.03*i on
			// x and y, so item 0 sits at -0.3 and item 10 at 0.
			laundry[i].transform.position = Vector3.MoveTowards(laundry[i].transform.position,laundryHolder.transform.position + new Vector3(-glowRange + glowRange/10 * i, -glowRange + glowRange/10 * i, 0.01f), Time.deltaTime * 10);
			Color newC = laundryGlows[i].color;
			newC.a = 0;
			laundryGlows[i].color = newC;
		}
		else
		{
			if(laundryGrabbed[i] != -1)
			{
				laundry[i].transform.position = Finger.GetPosition(laundryGrabbed[i]) + new Vector3(0,1);
				// After following the finger one unit above it, the local z is reset to 0 so the
				// item keeps its depth within its parent.
				laundry[i].transform.localPosition = new Vector3(laundry[i].transform.localPosition.x, laundry[i].transform.localPosition.y, 0);
			}
			else
			{
				laundry[i].transform.position = laundryPositions[i];
			}
			remaining++; 
			Color newC = laundryGlows[i].color;
			// The glow alpha pulses between 0 and 1 with a period of about 2.6 s (pi/1.2).
			newC.a = Mathf.Abs(Mathf.Sin((Time.time + laundryGlowRandom[i]) * 1.2f));
			laundryGlows[i].color = newC;
		}
	}
	for(int i = 0;i < trash.Length;i++)
	if(	trashExists[i])
	{
		if(Vector2.Distance(trash[i].transform.position, trashHolder.transform.position) < finishDistance)
			trashDone[i] = true;
		if(trashDone[i])
		{
			trash[i].transform.position = Vector3.MoveTowards(trash[i].transform.position,trashHolder.transform.position + new Vector3(-glowRange + glowRange/10 * i, -glowRange + glowRange/10 * i, 0.01f), Time.deltaTime * 10);
			Color newC = trashGlows[i].color;
			newC.a = 0;
			trashGlows[i].color = newC;
		}
		else
		{
			if(trashGrabbed[i] != -1)
			{
				trash[i].transform.position = Finger.GetPosition(trashGrabbed[i]) + new Vector3(0,1);
				trash[i].transform.localPosition = new Vector3(trash[i].transform.localPosition.x, trash[i].transform.localPosition.y, 0);
			}
			else
			{
				trash[i].transform.position = trashPositions[i];
			}
			remaining++; 
			Color newC = trashGlows[i].color;
			newC.a = Mathf.Abs(Mathf.Sin((Time.time + trashGlowRandom[i]) * 1.2f));
			trashGlows[i].color = newC;
		}
	}
	for(int i = 0;i < posters.Length;i++)
	if(	postersExists[i])
	{
		if(Vector2.Distance(posters[i].transform.position, posterHolder.transform.position) < finishDistance)
			postersDone[i] = true;
		if(postersDone[i])
		{
			// Done posters also shrink in x toward 0.1 at one unit per second.
			Vector3 scale = posters[i].transform.localScale;
			scale.x = Mathf.MoveTowards(posters[i].transform.localScale.x, 0.1f, Time.deltaTime);
			posters[i].transform.localScale = scale;
			
			posters[i].transform.position = Vector3.MoveTowards(posters[i].transform.position,posterHolder.transform.position + new Vector3(-glowRange + glowRange/10 * i, -glowRange + glowRange/10 * i, 0.01f), Time.deltaTime * 10);
			Color newC = postersGlows[i].color;
			newC.a = 0;
			postersGlows[i].color = newC;
		}
		else
		{
			if(postersGrabbed[i] != -1)
			{
				posters[i].transform.position = Finger.GetPosition(postersGrabbed[i]) + new Vector3(0,1);
				posters[i].transform.localPosition = new Vector3(posters[i].transform.localPosition.x, posters[i].transform.localPosition.y, 0);
			}
			else
			{
				posters[i].transform.position = postersPositions[i];
			} 
			remaining++; 
			Color newC = postersGlows[i].color;
			newC.a = Mathf.Abs(Mathf.Sin((Time.time + postersGlowRandom[i]) * 1.2f));
			postersGlows[i].color = newC;
		}
	}
	
	if(remaining == 0)
		StartCoroutine(Finish(true, 1));
	
}

	public void Play ()
	{

	}

/// <summary>
/// Runs its body only once. On success it starts the three Clean flashes, waits waitTime, then
/// broadcasts GameComplete with the result.
/// </summary>
public IEnumerator  Finish ( bool completionStatus ,   float  waitTime  ){
	if(!finished)
	{
		if(completionStatus)
		{
			StartCoroutine(Clean(0));
			StartCoroutine(Clean(1));
			StartCoroutine(Clean(2));
		}
		finished = true;
		yield return new WaitForSeconds(waitTime);
		GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete",completionStatus, SendMessageOptions.DontRequireReceiver);
		if(colorChange)
			GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Staggers the overlays by 0.3 s each (0, 0.3, 0.6 s), shows each fully and then fades it at 1.5
/// alpha per second, about 0.67 s to clear.
/// </summary>
public IEnumerator  Clean ( int which  ){
	yield return new WaitForSeconds(0.3f * which);
	Color goodColor = clean[which].color;
	goodColor.a = 1;
	clean[which].color = goodColor;
	// Never exits; it keeps setting alpha, which stays 0 once the fade ends, until the object is
	// destroyed.
	while(true)
	{
		goodColor = clean[which].color;
		goodColor.a = Mathf.MoveTowards(clean[which].color.a, 0, Time.deltaTime * 1.5f);
		clean[which].color = goodColor;
		yield return null;
	}
}

public IEnumerator ColorChange ()
	{
		// Waits until half a second of the countdown has passed before changing the background.
		while(timer > length - 0.5f)
		{
			yield return null;
		}
		
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",colorForChange, SendMessageOptions.DontRequireReceiver);
			
		yield return null;
	}
}
