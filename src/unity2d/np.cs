/*
 * Runs a plate-refilling arcade round. Each plate empties step by step on its own coroutine, and a
 * tap refills the plate nearest in x, but tapping a plate that still holds more than one step
 * overfills it and ends the round. Start seeds the arrays and launches Play, which refills plates
 * 0 to 3 once and then starts one FoodServe loop for each. Update redraws sprites from
 * plateFullness, walks the background people and turns new touches into ClickPlate calls.
 * plateFullness, plateSpeed and finished are shared between Update and the coroutines, and Finish
 * reports the elapsed-time score.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class np : MonoBehaviour {
	bool finished;

    private object darknessObject;
	
	public GameObject failBack;
	
	public bool failBackMove;
	
	public Color darknessAmount;
	public GameObject[] plates;
	public SpriteRenderer[] buttons;
	public Color offColor;
	public Sprite[] food0Sprites;
	public Sprite[] food1Sprites;
	public Sprite[] food2Sprites;
	public Sprite[] food3Sprites;
	public Sprite overfillSprite;
	
	[HideInInspector]public int[] plateFullness;
	[HideInInspector]public float[] plateSpeed;
	[HideInInspector]public int[] plateFoodType;
	[HideInInspector]public bool[] clicked;
	
	[HideInInspector]public float distance;
	
	public GameObject[] people;
	[HideInInspector]public float[] peopleSpeed;
	[HideInInspector]public bool firstNotify;
	
	[HideInInspector]public float clickWait;
	[HideInInspector]public float score;
	[HideInInspector]public float gameSpeed;
	
	public virtual void  Start (){
	    gameSpeed = 0.5f;
	    score = 0;
		failBackMove = false;
		
		int i = 0;
		
		// Parks the fail backdrop above view at y 12; once failBackMove is set, Update slides it
		// to 0 at 10 units per second, which takes 1.2 s, the same delay ClickPlate waits before
		// Finish.
		var failBackPosition = failBack.transform.position;
		failBackPosition.y = 12;
		failBack.transform.position = failBackPosition;
		
		clickWait = 0.1f;
		firstNotify = false;
		distance = 5;
		clicked = new bool[5];
		clicked = new bool[5];
		
		peopleSpeed = new float[System.Linq.Enumerable.Count(people)];
		while (i < System.Linq.Enumerable.Count(peopleSpeed))
		{
			// Speeds are negated for anyone starting right of x 0, so each person first walks
			// toward the centre.
			peopleSpeed[i] = Random.Range(2.5f, 10.5f);
			if (people[i].transform.position.x > 0)
			{
				peopleSpeed[i] *= -1;
			}
			i++;
		}
		
		plateFullness = new int[System.Linq.Enumerable.Count(plates)];
		plateSpeed = new float[System.Linq.Enumerable.Count(plates)];
		plateFoodType = new int[System.Linq.Enumerable.Count(plates)];
		
		i = 0;
		while (i < System.Linq.Enumerable.Count(plates))
		{
			plateFullness[i] = 1;
			plateSpeed[i] = 1;
			// The int overload of Random.Range excludes its maximum, so this picks 0 up to
			// food1Sprites.Length minus one.
			plateFoodType[i] = Random.Range(0, food1Sprites.Length);
			i++;
		}
		
		StartCoroutine(Play());
	}
	
	public virtual void  Update (){
	    if (finished){
	        
	    } else {
	        // Dividing by gameSpeed slows the growth: gameSpeed squared rises by 0.2 per second,
	        // so from 0.5 it reaches 1.5 after 10 s.
	        gameSpeed += 0.1f * Time.deltaTime / gameSpeed;
	        score += Time.deltaTime;
	        ArcadeTimer.currentTime = score;
	    }
	    
		if (failBackMove)
		{
			var failBackPosition = failBack.transform.position;
			failBackPosition.y = Mathf.MoveTowards(failBack.transform.position.y, 0f, Time.deltaTime * 10f);
			failBack.transform.position = failBackPosition;
		}
		
		clickWait-= Time.deltaTime;
		
		//Set the sprites and button colors
		var i = 0;
        while (i < System.Linq.Enumerable.Count(plates))
        {
            if (!finished)
            {
                // plateFullness (0 to 3) indexes the sprite array for the plate's food type, so
                // each food array needs at least four sprites.
                if (plateFoodType[i] == 0)
                    ((SpriteRenderer) plates[i].GetComponent(typeof(SpriteRenderer))).sprite = food0Sprites[plateFullness[i]];
                if (plateFoodType[i] == 1)
                    ((SpriteRenderer) plates[i].GetComponent(typeof(SpriteRenderer))).sprite = food1Sprites[plateFullness[i]];
                if (plateFoodType[i] == 2)
                    ((SpriteRenderer) plates[i].GetComponent(typeof(SpriteRenderer))).sprite = food2Sprites[plateFullness[i]];
                if (plateFoodType[i] == 3)
                    ((SpriteRenderer) plates[i].GetComponent(typeof(SpriteRenderer))).sprite = food3Sprites[plateFullness[i]];
            }
            // White marks a plate that can be tapped without overfilling it (one step left or
            // empty).
            if (plateFullness[i] <= 1)
                buttons[i].color = Color.white;
            else
                buttons[i].color = offColor;
            i++;
        }
		
		//People moving left and right
		i = 0;
		while (i < System.Linq.Enumerable.Count(peopleSpeed))
		{
			// If this frame's step would carry the person past an absolute x of 9, the sprite is
			// mirrored and the direction reversed instead of moving.
			if (Mathf.Abs(people[i].transform.position.x + (peopleSpeed[i] * Time.deltaTime)) > 9)
			{
                var scale = people[i].transform.localScale;
                scale.x = people[i].transform.localScale.x * -1;
                people[i].transform.localScale = scale;
                
                peopleSpeed[i] *= -1;
			} else
			{
                var personPosition = people[i].transform.position;
                personPosition.x = people[i].transform.position.x + (peopleSpeed[i] * Time.deltaTime);
                people[i].transform.position = personPosition;
			}		
			i++;
		}
		
		//Fingers
		i = 0;
		while (i < System.Linq.Enumerable.Count(Finger.identity))
		{
		    // clicked latches while a finger stays down, so a held touch triggers only once; it
		    // clears when the finger is gone.
		    if (Finger.GetExists(i) && Finger.GetInGame(i)) {
			         if (!clicked[i]){
			             if (!finished){
				            clicked[i] = true;
				            float closestDistance = 1000;
				            var closestPlate = -1;
				            
				            var plate = 0;
				            // Picks the plate whose x is closest to the touch; y is ignored.
				            while (plate < System.Linq.Enumerable.Count(plates))
				            {
					            if (Mathf.Abs(Finger.GetPosition(i).x- plates[plate].transform.position.x)<closestDistance)
					            {
						            closestDistance = Mathf.Abs(Finger.GetPosition(i).x - plates[plate].transform.position.x);
						            closestPlate = plate;
					            }
					            plate++;
				            }
				            
				            clickWait = 0.1f;
				            StartCoroutine(ClickPlate(closestPlate));
				            // At most one new touch is handled per frame; any others keep clicked
				            // false and are picked up on later frames.
				            break;
			            }
			        }
			} else {
				clicked[i] = false;
			}
			i++;
		}
	}
	
	public virtual IEnumerator  Play (){
		// Plates start at fullness 1, so these calls take the refill branch and give each plate
		// food, fullness 3 and a speed.
		StartCoroutine(ClickPlate(0));
		StartCoroutine(ClickPlate(1));
		StartCoroutine(ClickPlate(2));
		StartCoroutine(ClickPlate(3));
		yield return new WaitForSeconds(0.4f);
		StartCoroutine(FoodServe(0));
		StartCoroutine(FoodServe(1));
		StartCoroutine(FoodServe(2));
		StartCoroutine(FoodServe(3));
	}
	
	public virtual IEnumerator  ClickPlate (int thisPlate){
		// More than one step left counts as overfill: the plate shows overfillSprite, the backdrop
		// slides in, and after 1.2 s the round ends.
		if (plateFullness[thisPlate] > 1) {
		    if (!finished) {
			    ((SpriteRenderer) plates[thisPlate].GetComponent(typeof(SpriteRenderer))).sprite = overfillSprite;
			    failBackMove = true;
			    yield return new WaitForSeconds(1.2f);
			    Finish();
            }
		} else {
			plateFoodType[thisPlate] = Random.Range(0, 4);
			plateFullness[thisPlate] = 3;
			// Example: with gameSpeed 1.5, rolls of 2.0 and 0.6 give 2.9, so FoodServe removes a
			// step every 2.5 / 2.9, about 0.86 s.
			plateSpeed[thisPlate] = Random.Range(1.7f, 3.1f) + (Random.Range(0.4f, 0.9f) * gameSpeed);
		}
	}
	
	public virtual IEnumerator  FoodServe (int thisPlate){
		while (!finished) {
			var counter = 2.5f;
			while (counter>0){
				// plateSpeed is read every frame, so a refill during this countdown changes its
				// rate at once.
				counter-= plateSpeed[thisPlate] * Time.deltaTime;
				yield return null;
			}
			// From 3 the plate empties in three steps; one more step while it is at 0 ends the
			// round.
			if (plateFullness[thisPlate] > 0) {
				plateFullness[thisPlate]--;
			} else if (!finished) {
			    Finish();
			}
		}
		yield return null;
	}
	
	public virtual void  Finish (){
	    Debug.Log("hey");
	    // The guard keeps FinishGame to one call even when an overfill and an empty plate both
	    // reach Finish.
	    if (!finished){
	        finished = true;
	        ((ArcadeManager) GameObject.FindGameObjectWithTag("ArcadeManager").GetComponent(typeof(ArcadeManager))).FinishGame(score);
	    }
	}
}
