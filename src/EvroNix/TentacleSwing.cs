/*
 * Runs a ten-second swinging minigame: a player hangs from one of fifteen scrolling chains, and
 * each tap must hop to the next chain while both swing into range. Start places the player and
 * chains and starts one Chains coroutine per chain. Each coroutine advances its chain's swing
 * phase, picks its sprite and, for the attached chain, moves the player. Update scrolls the
 * chains, turns space or a new touch into Tap, and fails the round when the player drifts off
 * screen. Tap either advances attached or starts BadEnd together with a failing Finish. Surviving
 * until the timer runs out wins.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TentacleSwing : MonoBehaviour{
    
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
	
    [HideInInspector]
	public bool clicked;
	
    public GameObject swingPrefab;
	[HideInInspector]
	public GameObject[] chains;
    /// <summary>
    /// Swing phase in radians for each chain. Its sine drives both the sprite frame and the
    /// player's position.
    /// </summary>
    [HideInInspector]
	public float[] chainsProgress;
    /// <summary>
    /// Per-chain multiplier on the phase rate, so the chains swing at different speeds.
    /// </summary>
    [HideInInspector]
	public float[] chainsWaitTime;
	[HideInInspector]
	public float chainHeight;
	[HideInInspector]
	public float chainGap;
	/// <summary>
	/// Index of the chain the player currently hangs from. Tap advances it, and the Chains
	/// coroutine with this index moves the player.
	/// </summary>
	[HideInInspector]
	public int attached;
	[HideInInspector]
	public int numberOfChains;
	[HideInInspector]
	public float gameSpeed;
	
	public Sprite[] chainSprites;
	public GameObject playerPrefab;
	[HideInInspector]
	public GameObject player;

    public virtual void  Start (){
		
        importantFinger = -1;
        clicked = false;
        
		chainHeight = 4.5f;
		chainGap = 10;
        attached = 0;
		numberOfChains = 15;
		
		// The player is small, starts at world (0, 4), and its PlayerManager is set to step 3 in
		// the Cutscene state with a speed override. Once attached, the player is moved by Chains.
		player = Object.Instantiate(playerPrefab) as GameObject;
        player.transform.parent = transform;
        player.transform.localScale = new Vector3(0.08f,0.08f,0.08f);
        
		player.transform.position = new Vector3(player.transform.position.x, 4, 0);
        player.transform.position = new Vector3(0, player.transform.position.y, player.transform.position.z);
        
        player.transform.localPosition = new Vector3(player.transform.localPosition.x, player.transform.localPosition.y, 0.1f);
        (player.GetComponent(typeof(PlayerManager)) as PlayerManager).step = 3;
		(player.GetComponent(typeof(PlayerManager)) as PlayerManager).currentState = PlayerState.Cutscene;
		(player.GetComponent(typeof(PlayerManager)) as PlayerManager).speedOverride = true;
		(player.GetComponent(typeof(PlayerManager)) as PlayerManager).thisSpeed = 10000000000000;
		
		if(Application.loadedLevelName == "MicroTester")
        {
            speed = (int)MicroTester.timeMultiplier;
            difficulty = MicroTester.difficulty;
        }else
        {
            speed = (int)GameManager.speed;
            difficulty = GameManager.difficulty;
        }
			
        // The limit is fixed at 10 seconds no matter the speed.
        length = 10f;
        
        timer = length;
        UITimer.currentTarget = length;
        UITimer.counter = 0;
        
        chains = new GameObject[numberOfChains];
        chainsProgress = new float[numberOfChains];
        chainsWaitTime = new float[numberOfChains];
        
        // Swing rate grows with difficulty. At difficulty 0 it is about 3.77 rad/s, and the chains
        // scroll at 0.75 times that, about 2.83 units/s.
        gameSpeed = Mathf.PI*(1.2f + 0.3f*difficulty);
        
        for(int i = 0; i < chains.Length; i++)
        {
            chains[i] = Object.Instantiate(swingPrefab) as GameObject;
            chains[i].transform.parent = transform;
                
            chains[i].transform.localScale = new Vector3(1,1,1);

            chains[i].transform.position = new Vector3(chains[i].transform.position.x, chainHeight, chains[i].transform.position.z);
            // Chain i starts at world x 10 + 10i, at height 4.5.
            chains[i].transform.position = new Vector3(10 + chainGap*i, chains[i].transform.position.y, chains[i].transform.position.z);
            chains[i].transform.localPosition = new Vector3(chains[i].transform.localPosition.x, chains[i].transform.localPosition.y, 0.2f);
            
            chainsProgress[i] = Random.Range(0f, Mathf.PI);
            chainsWaitTime[i] = Random.Range(0.6f, 1.4f);
            
            if(i > 0)
            {
                // Neighbouring chains are rerolled until their rates differ by at least 0.3, so
                // adjacent swings drift in and out of phase.
                while(Mathf.Abs(chainsWaitTime[i]-chainsWaitTime[i-1]) < 0.3f) 
                {
                    chainsWaitTime[i] = Random.Range(0.6f, 1.4f);
                }
            }
            
            StartCoroutine(Chains(i));
        }
        
		if(colorChange)	StartCoroutine(ColorChange());			
        Play();
    }

    public virtual void  Update (){
        
        timer -= Time.deltaTime;
		
		if(timer < 0 && !finished) StartCoroutine(Finish(true, 0));
		
        if(Input.GetKeyDown("space"))
        {
            Tap();
        }
        
        int i = 0;
        
        // Adopts the first existing in-game finger as the one to track.
        if(importantFinger == -1)
        {
            for(i = 0; i < Finger.identity.Length; i++)
            {
                if(Finger.GetExists(i) && Finger.GetInGame(i))
                {
                    importantFinger = i;
                    break;
                }
            }
        }

        // A finger taps once when it first appears. Letting it go clears the flag and frees the
        // slot for the next finger.
        if(Finger.GetExists(importantFinger) && !Master.paused)
        {
            if(!clicked)
            {
                Tap();
                clicked = true;
            }
            
        }else if(!Finger.GetExists(importantFinger))
        {      
            clicked = false;
			importantFinger = -1;
        }
        
        for(i = 0; i < chains.Length; i++)
        {
            chains[i].transform.position = new Vector3(chains[i].transform.position.x - Time.deltaTime*gameSpeed*0.75f, chains[i].transform.position.y, chains[i].transform.position.z);   
        }
		
        // If the chains scroll the player past x -10, the player falls and the round fails
        // immediately.
        if(player.transform.position.x < -10)
        {
            if(!finished)StartCoroutine(BadEnd());
            StartCoroutine(Finish(false, 0));
        }
        
        // Sets choice to 1 only inside a window two frames narrower than the one Tap accepts.
        if(Mathf.Sin(chainsProgress[attached])*3.6f + 3.6f >= chainSprites.Length - 2 && Mathf.Sin(chainsProgress[attached+1])*3.6f + 3.6f <= 2 && !finished)
        {
            MicroGameManager.choice = 1;
        }else
        {
            MicroGameManager.choice = 0;
        }
    }

    public virtual void  Play (){
		
    }

    public virtual void  Tap (){
        // The tap succeeds only while the current chain swings high and the next one swings low.
        // For example, with 8 sprites the current chain's frame value must be at least 5 (sine ≥
        // about 0.39) and the next one's at most 3 (sine ≤ about -0.17).
        if(Mathf.Sin(chainsProgress[attached])*3.6f + 3.6f >= chainSprites.Length - 3 && Mathf.Sin(chainsProgress[attached+1])*3.6f + 3.6f <= 3 && !finished)
        {
            attached++;
        }else
        {
            if(!finished)StartCoroutine(BadEnd());
            StartCoroutine(Finish(false, 1));
        }
    }

    public virtual IEnumerator  BadEnd (){
        // Never ends by itself. It drops the player at four times gameSpeed per second until the
        // object is destroyed.
        while(true)
        {
            player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y - Time.deltaTime*gameSpeed*4, player.transform.position.z);
            
            yield return null;
        }
    }

    public virtual IEnumerator  Chains ( int which  ){
        
        while(true)
        {
            chainsProgress[which] += Time.deltaTime*gameSpeed*chainsWaitTime[which];
            
            // The frame value ranges from 0 to 7.2. It is rounded and clamped to the available
            // sprites.
            float frame = Mathf.Sin(chainsProgress[which])*3.6f + 3.6f;
            
            (chains[which].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = chainSprites[Mathf.Clamp(Mathf.RoundToInt(frame), 0, chainSprites.Length-1)];
            
            if(attached == which && !finished)
            {
                // The player swings 3.3 units either side of the chain's x, and its height is 1
                // plus the absolute sine of the phase.
                player.transform.position = new Vector3(Mathf.Lerp(chains[which].transform.position.x - 3.3f, chains[which].transform.position.x + 3.3f, Mathf.Sin(chainsProgress[which])*0.5f+0.5f), player.transform.position.y, player.transform.position.z);
                player.transform.position = new Vector3(player.transform.position.x , 1 + Mathf.Abs(Mathf.Sin(chainsProgress[which])), player.transform.position.z);
                (player.GetComponent(typeof(PlayerManager)) as PlayerManager).step = 4;
            }
            
            yield return null;
        }
    }

    public virtual IEnumerator  Finish ( bool completionStatus ,   float waitTime  ){
		
		// The flag is set before the wait, so the first call decides the reported result.
		if(!finished)
		{
			finished = true;
			
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			
			if(colorChange)	GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);			
		}
    }

    public virtual IEnumerator  ColorChange (){
        while(timer > length - 0.5f)
        {
            yield return null;
        }
        
        GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
        
        yield return null;
    }
}
