/*
 * Runs a timed card-matching round in which the player touches, in each row of four cards, the
 * card that matches the target card shown for that row. Start reads speed and difficulty, derives
 * the goal and the time limit, and launches Play. Play flips the rows, deals through
 * RandomizeCards, waits for Update to record a touch in both rows, then hands off to ScoreSuccess.
 * Update and Play share topSelection, bottomSelection, checking and scoring, where -1 in a
 * selection means nothing is picked yet. Reaching the goal or running out of time ends the round
 * through Finish, which reports the result once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TarotCards : MonoBehaviour
{
	/// <summary>
	/// When true, ColorChange tints the background with colorForChange half a second in, and Finish
	/// clears the tint again.
	/// </summary>
	public bool colorChange;
	public Color colorForChange;
	
	// Pass these variables backwards (to GameManager)
	[HideInInspector] public int importantFinger = -1;
	
	// Local Gameplay Manager Variables
	[HideInInspector] public int speed;
	[HideInInspector] public int difficulty;
	
	/// <summary>
	/// Set only by Finish; once true, touches are ignored and later Finish calls do nothing.
	/// </summary>
	[HideInInspector] public bool finished;
	[HideInInspector] public float length;
	
	/// <summary>
	/// Counts down from length each frame; below zero the round is lost.
	/// </summary>
	[HideInInspector] public float timer;
	
	// Game-Specific Variables
	
	// Support
	[HideInInspector] public bool[] clicked = new bool[5];
	
	/// <summary>
	/// Each row needs four renderers, since topValues and bottomValues hold four entries. Play
	/// scales both rows in one loop over cardsTop, so cardsBottom must be at least as long as
	/// cardsTop.
	/// </summary>
	public SpriteRenderer[] cardsTop;
	public SpriteRenderer[] cardsBottom;
	
	public Sprite cardBackTop;
	public Sprite cardBackBottom;
	
	/// <summary>
	/// Indexed by the values stored in each Order and by the correct numbers, so every such value
	/// must fall inside these arrays.
	/// </summary>
	public Sprite[] cardSpritesTop;
	public Sprite[] cardSpritesBottom;
	
	/// <summary>
	/// Show the target card for each row; a row counts as correct when the touched card's value
	/// equals the target's sprite index.
	/// </summary>
	public SpriteRenderer correctTop;
	public SpriteRenderer correctBottom;
	
	public Order[] potentialOrders;
	
	// Selection locations
	[HideInInspector] public Vector3 selectionTopLocation;
	/// <summary>
	/// Where a correctly matched pair slides to before snapping back; both locations are set in
	/// Start.
	/// </summary>
	[HideInInspector] public Vector3 selectionBottomLocation;
	
	
	// Information on what number each card number belongs to
	[HideInInspector] public int[] topValues;
	/// <summary>
	/// Sprite index shown in each slot, written by RandomizeCards and compared in ScoreSuccess.
	/// </summary>
	[HideInInspector] public int[] bottomValues;
	
	public SpriteRenderer[] topHighlights;
	public SpriteRenderer[] bottomHighlights;
	
	/// <summary>
	/// Slot index touched in each row, or -1 while no card in that row has been chosen this turn.
	/// </summary>
	[HideInInspector] public int topSelection;
	[HideInInspector] public int bottomSelection;
	
	[HideInInspector] public int correctTopNumber;
	[HideInInspector] public int correctBottomNumber;
	
	// Game end variables
	[HideInInspector] public int progress;
	/// <summary>
	/// Number of correct matches needed to win, which is difficulty plus two.
	/// </summary>
	[HideInInspector] public int goal;
	
	// Difficulty Progress
	public Sprite[] difficulty1Progress;
	public Sprite[] difficulty2Progress;
	public Sprite[] difficulty3Progress;
	
	/// <summary>
	/// Chosen in Start from the three sets, and Update shows the entry at index progress, so the
	/// chosen set needs entries for 0 through goal.
	/// </summary>
	[HideInInspector] public Sprite[] difficultyProgress;
	
	public SpriteRenderer progressBar;
	
	/// <summary>
	/// True while ScoreSuccess runs; Play waits on it before moving on.
	/// </summary>
	[HideInInspector] public bool scoring;
	
	/// <summary>
	/// World-space radius within which a touch selects a card.
	/// </summary>
	[HideInInspector] public float clickDistance;
	
	/// <summary>
	/// While true, Update stops changing the selections, so the pair being scored cannot be swapped
	/// mid-check.
	/// </summary>
	[HideInInspector] public bool checking;
	
	
    public void Start()
    {
    	importantFinger = -1;
    	
		clicked = new bool[5];
    	
    	clicked = new bool[5];
		
		selectionTopLocation = new Vector3(0, -2.53F, 0);
		selectionBottomLocation = new Vector3(0, -3.93F, 0);
    	
		// Level progress
		progress = 0;
		
		// Let's see if the object is scoring
    	scoring = false;
    	
    	clickDistance = 1.5F;
    	
    	checking = false;
    	
    	topValues = new int[4];
    	bottomValues = new int[4];
    	
    	// In the MicroTester scene the settings come from MicroTester instead of GameManager;
    	// either way speed is cut to a whole number.
    	if(Application.loadedLevelName == "MicroTester")
    	{
    		speed = (int)MicroTester.timeMultiplier;
    		difficulty = MicroTester.difficulty;
    	}
    	else
    	{
    	   	speed = (int)GameManager.speed;
	    	difficulty = GameManager.difficulty;
    	}
    	
    	// Any difficulty other than 1 or 2 falls through to the third progress set.
    	if(difficulty == 1)
			difficultyProgress = difficulty1Progress;
		else if(difficulty == 2)
			difficultyProgress = difficulty2Progress;
		else
			difficultyProgress = difficulty3Progress;
    	
    	// Example: difficulty 1 gives a goal of 3, and at speed 1 the length below is 3 × (7 −
    	// 0.48) = 19.56 seconds; each speed step cuts 0.48 s per required match.
    	goal = difficulty + 2;
    	
    	// Length of game
    	// Find the right speed
    	length = goal * ( 7 - 0.48F * speed );
    	
    	timer = length;
    	
    	// The UI timer gets the same target and a reset counter, so it tracks this round.
    	UITimer.currentTarget = length;
        UITimer.counter = 0;
    	
    	if(colorChange)
    	    StartCoroutine(ColorChange());
    	
    	// Start the game
    	StartCoroutine(Play());
    }


    // Update is called once per frame
    public void Update()
    {
		// The progress bar frame follows the match count each frame.
		progressBar.sprite = difficultyProgress[Mathf.Min(progress, difficultyProgress.Length)];
    	
        // Level progression
        timer -= Time.deltaTime;
    
        // The finished check keeps a loss from being reported after a win, or more than once.
        if (timer < 0 && !finished)
        {
            Finish(false, 0);
        }
      
	    
	    
	    	    
		// Touches
		// Check if any touches exist
		for(int i = 0; i < Finger.identity.Length; i++)
		{
			// Each press is handled once: clicked stays true until that finger disappears or
			// leaves the game, so a held touch does not keep reselecting.
			if(!Master.paused && Finger.GetExists(i) == true && Finger.GetInGame(i) == true && clicked[i] == false && !finished)
			{
			    if(!checking)
			    {
			        Debug.Log(Vector2.Distance(Finger.GetPosition(i), cardsTop[0].transform.position));
			        
				    // Find out where you touched and check
				    for(int j = 0; j < cardsTop.Length; j++)
				    {
				        // If a touch is in range of several cards, the highest index wins; a touch
				        // near no card leaves the selection unchanged.
				        if(Vector2.Distance(Finger.GetPosition(i), cardsTop[j].transform.position) < clickDistance)
				            topSelection = j;
				    }
				    
				    for(int j = 0; j < cardsBottom.Length; j++)
				    {
				        if(Vector2.Distance(Finger.GetPosition(i), cardsBottom[j].transform.position) < clickDistance)
				            bottomSelection = j;
				    }
			    }
			    
				// Marked even when checking blocked the selection, so the touch is used up rather
				// than applied later.
				clicked[i] = true;
			}
			// Else is used to declare that touches that don't exist don't exist
			else if(Finger.GetExists(i) == false || Finger.GetInGame(i) == false)
			{
				clicked[i] = false;
			}
		}
		
	   
	   
	   
		// Highlighting
		for(int i = 0; i < topHighlights.Length; i++)
		    if(i == topSelection)
		    {
		        // Highlights fade at 2 alpha per second, so a full fade takes half a second; while
		        // a selection is -1, every highlight in that row fades out.
		        float alpha = Mathf.MoveTowards(topHighlights[i].color.a, 1, Time.deltaTime * 2);
		        Color color = topHighlights[i].color;
		        color.a = alpha;
		        topHighlights[i].color = color;
		    }
		    else
		    {
		        float alpha = Mathf.MoveTowards(topHighlights[i].color.a, 0, Time.deltaTime * 2);
		        Color color = topHighlights[i].color;
		        color.a = alpha;
		        topHighlights[i].color = color;
		    }
		    
		for(int i = 0; i < bottomHighlights.Length; i++)
		    if(i == bottomSelection)
		    {
		        float alpha = Mathf.MoveTowards(bottomHighlights[i].color.a, 1, Time.deltaTime * 2);
		        Color color = bottomHighlights[i].color;
		        color.a = alpha;
		        bottomHighlights[i].color = color;
		    }
		    else
		    {
		        float alpha = Mathf.MoveTowards(bottomHighlights[i].color.a, 0, Time.deltaTime * 2);
		        Color color = bottomHighlights[i].color;
		        color.a = alpha;
		        bottomHighlights[i].color = color;
		    }
    }
    
    
    /// <summary>
    /// Each pass of the outer loop is one turn: flip shut, deal, flip open, wait for both picks,
    /// score, then flip to the card backs unless the goal is reached.
    /// </summary>
    public IEnumerator Play()
    {
   		while(progress < goal)
   		{
			// The x scale shrinks at 5 per second, so 0.2 s from 1 to 0; the loop ends on
			// cardsTop[0] alone.
			while(cardsTop[0].transform.localScale.x != 0)
			{
			    for(int i = 0; i < cardsTop.Length; i++)
			    {
			        float scaleX = Mathf.MoveTowards(cardsTop[i].transform.localScale.x, 0, Time.deltaTime * 5);
			        cardsTop[i].transform.localScale = new Vector3(scaleX, cardsTop[i].transform.localScale.y, cardsTop[i].transform.localScale.z);
			        
			        scaleX = Mathf.MoveTowards(cardsBottom[i].transform.localScale.x, 0, Time.deltaTime * 5);
			        cardsBottom[i].transform.localScale = new Vector3(scaleX, cardsBottom[i].transform.localScale.y, cardsBottom[i].transform.localScale.z);
			        
			        scaleX = Mathf.MoveTowards(correctTop.transform.localScale.x, 0, Time.deltaTime * 5);
			        correctTop.transform.localScale = new Vector3(scaleX, correctTop.transform.localScale.y, correctTop.transform.localScale.z);
			        
			        scaleX = Mathf.MoveTowards(correctBottom.transform.localScale.x, 0, Time.deltaTime * 5);
			        correctBottom.transform.localScale = new Vector3(scaleX, correctBottom.transform.localScale.y, correctBottom.transform.localScale.z);
			    }
			    
			    yield return null;
			}
   			
   			// New faces are dealt while the cards are edge-on, so the swap is hidden.
   			RandomizeCards();
   			
			while(cardsTop[0].transform.localScale.x != 1)
			{
			    for(int i = 0; i < cardsTop.Length; i++)
			    {
			        float scaleX = Mathf.MoveTowards(cardsTop[i].transform.localScale.x, 1, Time.deltaTime * 5);
			        cardsTop[i].transform.localScale = new Vector3(scaleX, cardsTop[i].transform.localScale.y, cardsTop[i].transform.localScale.z);
			        
			        scaleX = Mathf.MoveTowards(cardsBottom[i].transform.localScale.x, 1, Time.deltaTime * 5);
			        cardsBottom[i].transform.localScale = new Vector3(scaleX, cardsBottom[i].transform.localScale.y, cardsBottom[i].transform.localScale.z);
			        
			        scaleX = Mathf.MoveTowards(correctTop.transform.localScale.x, 1, Time.deltaTime * 5);
			        correctTop.transform.localScale = new Vector3(scaleX, correctTop.transform.localScale.y, correctTop.transform.localScale.z);
			        
			        scaleX = Mathf.MoveTowards(correctBottom.transform.localScale.x, 1, Time.deltaTime * 5);
			        correctBottom.transform.localScale = new Vector3(scaleX, correctBottom.transform.localScale.y, correctBottom.transform.localScale.z);
			    }
			    
			    yield return null;
			}
			
			// Selections are accepted from here; RandomizeCards has just reset both to -1.
			checking = false;
			
			// Waits until Update has recorded a card in both rows.
			while(topSelection == -1 || bottomSelection == -1)
			    yield return null;
			
			// Locks the selections before scoring, so ScoreSuccess reads a stable pair.
			checking = true;
			
			scoring = true;
			
			StartCoroutine(ScoreSuccess());
			
			// ScoreSuccess clears scoring after its 0.4 s pause, plus the slide time on a match.
			while(scoring)
			    yield return null;
			
			// After the winning match the faces stay up; otherwise the cards flip to their backs,
			// and the next pass flips them shut again and deals.
			if(progress < goal)
			{
				while(cardsTop[0].transform.localScale.x != 0)
				{
				    for(int i = 0; i < cardsTop.Length; i++)
				    {
				        float scaleX = Mathf.MoveTowards(cardsTop[i].transform.localScale.x, 0, Time.deltaTime * 5);
				        cardsTop[i].transform.localScale = new Vector3(scaleX, cardsTop[i].transform.localScale.y, cardsTop[i].transform.localScale.z);
				        
				        scaleX = Mathf.MoveTowards(cardsBottom[i].transform.localScale.x, 0, Time.deltaTime * 5);
				        cardsBottom[i].transform.localScale = new Vector3(scaleX, cardsBottom[i].transform.localScale.y, cardsBottom[i].transform.localScale.z);
				        
				        scaleX = Mathf.MoveTowards(correctTop.transform.localScale.x, 0, Time.deltaTime * 5);
				        correctTop.transform.localScale = new Vector3(scaleX, correctTop.transform.localScale.y, correctTop.transform.localScale.z);
				        
				        scaleX = Mathf.MoveTowards(correctBottom.transform.localScale.x, 0, Time.deltaTime * 5);
				        correctBottom.transform.localScale = new Vector3(scaleX, correctBottom.transform.localScale.y, correctBottom.transform.localScale.z);
				    }
				    
				    yield return null;
				}
	   			
				HideCards();
				
				while(cardsTop[0].transform.localScale.x != 1)
				{
				    for(int i = 0; i < cardsTop.Length; i++)
				    {
				        float scaleX = Mathf.MoveTowards(cardsTop[i].transform.localScale.x, 1, Time.deltaTime * 5);
				        cardsTop[i].transform.localScale = new Vector3(scaleX, cardsTop[i].transform.localScale.y, cardsTop[i].transform.localScale.z);
				        
				        scaleX = Mathf.MoveTowards(cardsBottom[i].transform.localScale.x, 1, Time.deltaTime * 5);
				        cardsBottom[i].transform.localScale = new Vector3(scaleX, cardsBottom[i].transform.localScale.y, cardsBottom[i].transform.localScale.z);
				        
				        scaleX = Mathf.MoveTowards(correctTop.transform.localScale.x, 1, Time.deltaTime * 5);
				        correctTop.transform.localScale = new Vector3(scaleX, correctTop.transform.localScale.y, correctTop.transform.localScale.z);
				        
				        scaleX = Mathf.MoveTowards(correctBottom.transform.localScale.x, 1, Time.deltaTime * 5);
				        correctBottom.transform.localScale = new Vector3(scaleX, correctBottom.transform.localScale.y, correctBottom.transform.localScale.z);
				    }
				    
				    yield return null;
				}
			}
			
			yield return null;
   		}
   		
   		// The win is reported only after goal matches; the timer in Update reports the loss, and
   		// Finish ignores whichever comes second.
   		Finish(true, 0.50F);
   	}
   	
	
	/// <summary>
	/// Randomizes the cards, and makes sure the correct cards are in.
	/// </summary>
   	public void RandomizeCards()
	{
	    
	    // -1 keeps Play waiting until the player picks in both rows.
	    topSelection = -1;
	    bottomSelection = -1;
	    
	    // Randomize active ones
		Order orderTop = potentialOrders[Random.Range(0, potentialOrders.Length)];
		// Each row draws its own layout, so both rows may get the same Order; the integer
		// Random.Range excludes its upper bound, giving 0 to Length − 1.
		Order orderBottom = potentialOrders[Random.Range(0, potentialOrders.Length)];
		
		{
		    // The slots take the Order's values in sequence: slot 0 gets one, slot 3 gets four.
		    topValues[0] = orderTop.one;
		    topValues[1] = orderTop.two;
		    topValues[2] = orderTop.three;
		    topValues[3] = orderTop.four;
		    
		    cardsTop[0].sprite = cardSpritesTop[orderTop.one];
		    cardsTop[1].sprite = cardSpritesTop[orderTop.two];
		    cardsTop[2].sprite = cardSpritesTop[orderTop.three];
		    cardsTop[3].sprite = cardSpritesTop[orderTop.four];
		    
		    bottomValues[0] = orderBottom.one;
		    bottomValues[1] = orderBottom.two;
		    bottomValues[2] = orderBottom.three;
		    bottomValues[3] = orderBottom.four;
		    
		    cardsBottom[0].sprite = cardSpritesBottom[orderBottom.one];
		    cardsBottom[1].sprite = cardSpritesBottom[orderBottom.two];
		    cardsBottom[2].sprite = cardSpritesBottom[orderBottom.three];
		    cardsBottom[3].sprite = cardSpritesBottom[orderBottom.four];
		}
		
		// Setting correct number on top and bottom
	    correctTopNumber = Random.Range(0, cardSpritesTop.Length);
	    // Targets are drawn from every sprite index, independently of the dealt Orders.
	    correctBottomNumber = Random.Range(0, cardSpritesBottom.Length);
	    
	    correctTop.sprite = cardSpritesTop[correctTopNumber];
	    correctBottom.sprite = cardSpritesBottom[correctBottomNumber];
	}
	
	/// <summary>
	/// Hides the cards.
	/// </summary>
	public void HideCards()
	{
		for(int i = 0; i < cardsTop.Length; i++)
		    cardsTop[i].sprite = cardBackTop;
		    
		for(int i = 0; i < cardsBottom.Length; i++)
		    cardsBottom[i].sprite = cardBackBottom;
		
		// The target cards are turned face down too, using the same backs.
		correctTop.sprite = cardBackTop;
		correctBottom.sprite = cardBackBottom;
	 }
	
	/// <summary>
	/// Scores one pick and always ends by clearing scoring, which is what lets Play continue.
	/// </summary>
	public IEnumerator ScoreSuccess()
	{
	    // Both rows must match to score: for example, a top slot holding 1 with correctTopNumber 1
	    // and a matching bottom pick scores, but a miss in either row scores nothing.
	    if(topValues[topSelection] == correctTopNumber && bottomValues[bottomSelection] == correctBottomNumber)
		{
		    // Saves the positions so the cards can snap back after sliding.
		    Vector3 topReturn = cardsTop[topSelection].transform.position;
		    Vector3 bottomReturn = cardsBottom[bottomSelection].transform.position;
		    
		    // Slides both cards at 10 units per second until both reach their selection spots.
		    while(cardsTop[topSelection].transform.position != selectionTopLocation || cardsBottom[bottomSelection].transform.position != selectionBottomLocation)
		    {
		        cardsTop[topSelection].transform.position = Vector3.MoveTowards(cardsTop[topSelection].transform.position, 
		                                                                        selectionTopLocation, 
		                                                                        Time.deltaTime * 10);
		        cardsBottom[bottomSelection].transform.position = Vector3.MoveTowards(cardsBottom[bottomSelection].transform.position, 
		                                                                              selectionBottomLocation, 
		                                                                              Time.deltaTime * 10);
		                                                                              
		        yield return null;
		    }
		    
		    // Both paths pause 0.4 s, so feedback timing is the same whether the pick was right or
		    // wrong.
		    yield return new WaitForSeconds(0.4F);
		    
		    cardsTop[topSelection].transform.position = topReturn;
		    cardsBottom[bottomSelection].transform.position = bottomReturn;
		    
		    // progress changes only here.
		    progress++;
		}
		else
		    yield return new WaitForSeconds(0.4F);
		
		scoring = false;
	}
	
	
	/// <summary>
	/// completionStatus is true for a win from Play and false for a timeout from Update.
	/// </summary>
	public void Finish(bool completionStatus, float waitTime)
    {
        // The guard makes the broadcast happen only once.
        if (!finished)
        {
            finished = true;
        
            // Tell the GameManager we're outta here!
            GameObject.FindGameObjectWithTag("GameController").BroadcastMessage(
                "GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
            
            // Clears the tint set by ColorChange by sending fully transparent black.
            if(colorChange)
                GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage(
                "ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public IEnumerator ColorChange()
	{
		// Waits until half a second of the round has passed, then tints the background once.
		while(timer > length - 0.5F)
			yield return null;
			
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage(
				"ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		
		
		yield return null;
	}
	
    public void Main()
    {
       
    }
}
