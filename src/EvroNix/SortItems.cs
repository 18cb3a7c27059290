/*
 * Runs a timed sorting minigame: clamps carrying peanut, vase or (only at difficulty 3) brick
 * items scroll in from the right, and each new touch releases the items nearest it into one of
 * three pipes. Start reads speed and difficulty, derives the item count, scroll speed and time
 * limit, and spawns every item. Update releases items, moves them and checks for loss. Drop
 * animates each fall, and a wrong pipe ends the round. Finish reports success or failure to the
 * GameController only once, guarded by the shared finished flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SortItems : MonoBehaviour
{
    /// <summary>
    /// When set, ColorChange sends colorForChange to WorldUI half a second in, and Finish resets
    /// the background to transparent black.
    /// </summary>
    public bool colorChange;
    public Color colorForChange;
    
    [HideInInspector]
    public int importantFinger;
    
    [HideInInspector]
    public int speed;
	[HideInInspector]
	public int difficulty;
	
    [HideInInspector]
	public bool finished;
    [HideInInspector]
	public float length;
	[HideInInspector]
	public float timer;
	
    /// <summary>
    /// One flag per finger index. It is set once that finger's touch has been handled and cleared
    /// when the finger leaves, so holding a finger down releases items only on the first frame.
    /// </summary>
    [HideInInspector]
	public bool[] clicked;
	
    public GameObject clampPrefab;
    public GameObject brickPrefab;
    public GameObject peanutPrefab;
    public GameObject vasePrefab;
    [HideInInspector]
	public int numberOfItems;
    /// <summary>
    /// X positions of the three pipe mouths, indexed by pipe number. Drop slides a falling item
    /// toward one of these.
    /// </summary>
    [HideInInspector]
	public float[] locations;
	[HideInInspector]
	public Droppable[] items;
	[HideInInspector]
	public float gameSpeed;
	[HideInInspector]
	public float distanceBetweenObjects;
	
    public Sprite clampOpen;
    /// <summary>
    /// Indexed by pipe number 0 to 2. A wrong drop sets that pipe's alpha to 1.
    /// </summary>
    public SpriteRenderer[] pipes;
    public AudioClip pipeSound;

    public virtual void  Start (){
		
        importantFinger = -1;
        clicked = new bool[5];
        
        clicked = new bool[5];
        locations = new float[3];
        
        locations[0] = -6.25f;
        locations[1] = 0;
        locations[2] = 6.25f;
		
        distanceBetweenObjects = 10;
        
        // Inside the MicroTester scene, speed and difficulty come from MicroTester's statics;
        // otherwise they come from GameManager.
        if(Application.loadedLevelName == "MicroTester")
        {
            speed = (int)MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }else
        {
            speed = (int)GameManager.speed;
            difficulty = GameManager.difficulty;
        }
        
        // The time limit covers the run of items plus a margin. With speed 1 and difficulty 0,
        // gameSpeed = 15 and there are 7 items, so length = (7*10*2 + 25)/15 = 11 seconds.
        gameSpeed = 12.5f + 2.5f*(float)speed;
        numberOfItems = 7 + 1*difficulty;
        length = ((float)numberOfItems*distanceBetweenObjects*2 + 25)/gameSpeed;
        
        timer = length;
        UITimer.currentTarget = length;
        UITimer.counter = 0;
        
        items = new Droppable[numberOfItems];
        
        for(int i = 0; i < numberOfItems; i++)
        {
            items[i] = new Droppable();
            items[i].clamp = Object.Instantiate(clampPrefab) as GameObject;    
            items[i].clamped = true;
            
            // itemValue is the index of the correct pipe. Below difficulty 3 only 0 and 1 are
            // rolled, so pipe 2 never matches an item.
            int which;
            if(difficulty == 3) which = Random.Range(0,3);
            else which = Random.Range(0,2);
            
            items[i].itemValue = which;
            
            
            if(which == 0)  items[i].item = Object.Instantiate(peanutPrefab)as GameObject;
            else if(which == 1)  items[i].item = Object.Instantiate(vasePrefab)as GameObject;
            else items[i].item =  Object.Instantiate(brickPrefab) as GameObject;
            
            items[i].clamp.transform.parent = transform;
            items[i].item.transform.parent= transform;
                
            items[i].clamp.transform.localScale = new Vector3(1,1,1);
            items[i].item.transform.localScale = new Vector3(1,1,1);
                    
            // Height and depth are set in local space relative to this object. X is set in world
            // space, so item i starts at world x 15 + 10i, one distanceBetweenObjects apart.
            items[i].clamp.transform.localPosition = new Vector3(items[i].clamp.transform.localPosition.x,0.45f, items[i].clamp.transform.localPosition.z);

            items[i].clamp.transform.position = new Vector3(15 + i*distanceBetweenObjects, items[i].clamp.transform.position.y, items[i].clamp.transform.position.z);
            items[i].clamp.transform.localPosition = new Vector3(items[i].clamp.transform.localPosition.x, items[i].clamp.transform.localPosition.y, 0.01f);

            items[i].item.transform.localPosition = new Vector3(items[i].item.transform.localPosition.x, 0.36f, items[i].item.transform.localPosition.z);
             
            items[i].item.transform.position = new Vector3(15 + i*distanceBetweenObjects, items[i].item.transform.position.y, items[i].item.transform.position.z);
            items[i].item.transform.localPosition = new Vector3(items[i].item.transform.localPosition.x, items[i].item.transform.localPosition.y, 0);
        }
        
		if(colorChange)	StartCoroutine(ColorChange());			
        // Empty virtual hook, run after all items exist.
        Play();
    }

    public virtual void  Update (){
        
        timer -= Time.deltaTime;
		
		// Reaching the time limit with no earlier failure counts as a win.
		if(timer < 0 && !finished) StartCoroutine(Finish(true, 0));
		
		for(int i = 0; i < Finger.identity.Length; i++)
        {	
            // This handles only a touch's first frame while the game is running and unpaused. The
            // else branch clears the flag once the finger is gone or leaves the game.
            if(!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished)
            {	
                for(int j = 0; j < items.Length; j++)
                {
                    // Every clamped item within 5 units of the finger's x is released, not just
                    // the closest one.
                    if(Mathf.Abs(items[j].item.transform.position.x - Finger.GetPosition(i).x) < 5 && items[j].clamped)
                    {
                        items[j].clamped = false;
                        
                        // The pipe is chosen by the item's x at release: above 3.2 gives pipe 2,
                        // below -3.2 gives pipe 0, and anything between gives pipe 1.
                        if(items[j].item.transform.position.x > 3.2f)	StartCoroutine(Drop(j, 2));
                        else if(items[j].item.transform.position.x < -3.2f)	StartCoroutine(Drop(j, 0));
                        else StartCoroutine(Drop(j, 1));
                    }
                }
                
                clicked[i] = true;
            }else if(!Finger.GetExists(i) || !Finger.GetInGame(i))
            {
                clicked[i] = false;
            }
        }
        
        // Once finished is set, all scrolling stops.
        for(int i = 0; i < items.Length; i++)
        {
			if(finished) continue;
			
            // Right of x 8, clamps and items move at half speed, so items enter slowly and speed
            // up once they are over the pipes. Released items are moved only by Drop.
            if(items[i].clamp.transform.position.x > 8)
            {
                items[i].clamp.transform.position = new Vector3(items[i].clamp.transform.position.x - Time.deltaTime*gameSpeed*0.5f, items[i].clamp.transform.position.y, items[i].clamp.transform.position.z);
                
                if(items[i].clamped)
                {
                    items[i].item.transform.position = new Vector3(items[i].item.transform.position.x - Time.deltaTime*gameSpeed*0.5f,  items[i].item.transform.position.y, items[i].item.transform.position.z);
                }
                    
            }else
            {
                items[i].clamp.transform.position = new Vector3(items[i].clamp.transform.position.x - Time.deltaTime*gameSpeed,  items[i].clamp.transform.position.y, items[i].clamp.transform.position.z);
                
                if(items[i].clamped)
                {
                    items[i].item.transform.position = new Vector3(items[i].item.transform.position.x - Time.deltaTime*gameSpeed,  items[i].item.transform.position.y, items[i].item.transform.position.z);
                }
                
                if(items[i].clamped)
                {
                    // A clamped item that scrolls past x -9 without being released loses the round
                    // after 0.2 seconds.
                    if(items[i].item.transform.position.x < -9)
                    {
                        StartCoroutine(Finish(false, 0.2f));
                    }
                }
            }
        }
    }

    public virtual void  Play (){
		
    }

    public virtual IEnumerator  Drop ( int index ,   int pipe  ){
        
        AudioManager.PlaySound(pipeSound);
        // The sound plays for every drop. A wrong pipe starts a one-second delayed failure, but
        // the fall still animates.
        if(items[index].itemValue != pipe)
        {
            pipes[pipe].color = new Color(pipes[pipe].color.r, pipes[pipe].color.g, pipes[pipe].color.b, 1);
            StartCoroutine(Finish(false, 1));
        }
        
        // The item falls toward y -8 at 10 units per second and eases its x toward the pipe. The
        // loop stops within 0.1 of -8.
        while(Mathf.Abs(items[index].item.transform.position.y + 8) > 0.1f)
        {
            items[index].item.transform.position = new Vector3(items[index].item.transform.position.x, Mathf.MoveTowards(items[index].item.transform.position.y, -8, Time.deltaTime*10), items[index].item.transform.position.z);
            items[index].item.transform.position = new Vector3(Mathf.Lerp(items[index].item.transform.position.x, locations[pipe], Time.deltaTime*1), items[index].item.transform.position.y, items[index].item.transform.position.z);
            
            yield return null;
        }
    }

    public virtual IEnumerator  Finish ( bool completionStatus ,   float waitTime  ){
		
		// finished is set before the wait, so the first Finish to run decides the result and any
		// later calls do nothing.
		if(!finished)
		{
			finished = true;
			
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			
			if(colorChange)	GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);			
		}
    }

    public virtual IEnumerator  ColorChange (){
        // Waits until half a second of the timer has elapsed.
        while(timer > length - 0.5f)
        {
            yield return null;
        }
        
        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
        
        yield return null;
    }
}
