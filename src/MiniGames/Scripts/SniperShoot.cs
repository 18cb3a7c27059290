/*
 * Runs a sniper minigame in which a train scrolls past, the first press or space zooms the scope
 * and slows the train, the second press fires, and hitting the walking figure within shootDistance
 * wins. Start reads speed and difficulty, then launches Play, which moves the train every frame.
 * It also starts Walk on difficulty 3 and the optional ColorChange. Update sends input to Zoom and
 * then Shoot through the zoomed and shot flags. Every ending goes through Finish, whose finished
 * flag lets only the first result report.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SniperShoot : MonoBehaviour
{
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
	
	public GameObject doubleStuff;
	public SpriteRenderer train;
	public SpriteRenderer reticle;
	public SpriteRenderer dude;
	
	[HideInInspector]
	public float trainSpeed;
	[HideInInspector]
	public float originalSpeed;
	[HideInInspector]
	public float shootDistance;
	[HideInInspector]
	public bool zoomed;
	
	public Sprite[] dudeSprites;
	[HideInInspector]
	public bool shot;
	
	public SpriteRenderer button;
	public SpriteRenderer aimer;
	[HideInInspector]
	public int correctOrder;
	public SpriteRenderer line1;
	public SpriteRenderer line2;
	
	public AudioClip gunshot;
	
	public void Start()
	{
		importantFinger = -1;
		
		clicked = false;
		zoomed = false;
		// Hit radius in world units. Shoot compares the reticle-to-figure distance against it, and
		// Update fails the round once the figure is this far past the reticle.
		shootDistance = 2;
		shot = false;
		correctOrder = 0;
		
		var line1Position = line1.transform.localPosition;
		line1Position.x = -0.4f;
		line1.transform.localPosition = line1Position;
		var line2Position = line2.transform.localPosition;
		line2Position.x = 0.4f;
		line2.transform.localPosition = line2Position;
	
		if (Application.loadedLevelName == "MicroTester")
		{
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else
		{
			speed = (int)GameManager.speed;
			difficulty = GameManager.difficulty;
		}
		
		// Speed 1 gives 18 units per second; Play uses this value both for the initial pull-back
		// and for per-frame movement.
		trainSpeed = 12 + 6 * speed;
		originalSpeed = trainSpeed;
		
		length = 20;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		
		if (colorChange) StartCoroutine(ColorChange());
		
		// The figure only walks on difficulty 3; otherwise it stays where the scene placed it.
		if (difficulty == 3) StartCoroutine(Walk());
		StartCoroutine(Play());
	}
	
	public void Update()
	{
		var line1Position = line1.transform.localPosition;
		var line2Position = line2.transform.localPosition;
		if (zoomed)
		{
			line1Position.x = 100;
			line2Position.x = 100;
		}
		else
		{
			// The guide lines close in as the figure nears x = -3.5. At that x the blend is 1 and
			// both lines sit at 0, while 20 or more units away Lerp clamps the blend and they stay
			// at ±0.4.
			line1Position.x = Mathf.Lerp(-0.4f, 0, 1 - Mathf.Abs(dude.transform.position.x + 3.5f) * 0.05f);
			line2Position.x = Mathf.Lerp(0.4f, 0, 1 - Mathf.Abs(dude.transform.position.x + 3.5f) * 0.05f);
		}
		line1.transform.localPosition = line1Position;
		line2.transform.localPosition = line2Position;
		
		timer -= Time.deltaTime;
		if (timer < 0 && !finished) StartCoroutine(Finish(false, 0));
		
		// The first existing in-game finger is latched and kept until it lifts, so other touches
		// are ignored meanwhile.
		if (importantFinger == -1)
		{
			for (var i = 0; i < Finger.identity.Length; i++)
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
		}
		
		if ((Finger.GetExists(importantFinger) && !Master.paused))
		{	
			// clicked makes one touch act once: the first touch zooms, the next separate touch
			// shoots, and holding does nothing further.
			if (!clicked)
			{
				if(zoomed)
				{
					if(!shot) Shoot();
				}
				else Zoom();
				clicked = true;
			}
		}
		else if (!Finger.GetExists(importantFinger))
		{
			clicked = false;
			importantFinger = -1;
		}
		
		if (Input.GetKeyDown("space"))
			if(zoomed)
			{
				if(!shot) Shoot();
			}
			else Zoom();
		
		// Once the unshot figure has moved more than shootDistance to the right of the reticle,
		// the round is lost after 0.4 seconds.
		if(!shot)	
		if(dude.transform.position.x > reticle.transform.position.x + shootDistance) StartCoroutine(Finish(false, 0.4f));
	}
	
	public IEnumerator Walk()
	{
		var which = 0;
		while (true)
		{
			// Toggles between sprites 0 and 1 as a two-frame walk cycle; after the shot, the hit
			// sprite set by Shoot is left in place.
			if(which == 0) which = 1;
			else which = 0;
			if(!shot) dude.sprite = dudeSprites[which];
			var dudePosition = dude.transform.position;
			dudePosition.x += 0.2f;
			dude.transform.position = dudePosition;
			yield return new WaitForSeconds(0.4f);
			yield return null;
		}
	}
	

	public IEnumerator NoteWait(float waitAmount)
	{
		yield return new WaitForSeconds(waitAmount);
		// correctOrder becomes 1 only if Zoom has not already set it to 5, marking that this
		// notification came first.
		if(correctOrder == 0) correctOrder = 1;
		SendMessage("NextNotify", SendMessageOptions.DontRequireReceiver);
	}
	
	
	public IEnumerator Play()
	{
		// The train is pulled back by trainSpeed times this random 1 to 2.9 seconds. At its
		// initial speed it takes about that long to return to its placed position, the same delay
		// NoteWait uses.
		var amount = Random.Range(1, 2.9f);
		var trainPosition = train.transform.position;
		trainPosition.x -= trainSpeed * amount;
		train.transform.position = trainPosition;
		StartCoroutine(NoteWait(amount));
		
		while (true)
		{
			var reticleColor = reticle.color;
			var buttonColor = button.color;
			var aimerColor = aimer.color;
			if(zoomed)
			{
				reticleColor.a = 1;
				buttonColor.a = 0;
				aimerColor.a = 0;
				reticle.color = reticleColor;
				button.color = buttonColor;
				aimer.color = aimerColor;
				// Multiplying by 1 + deltaTime each frame grows the speed roughly exponentially,
				// about 2.7 times per second, while scoped and unfired.
				if(!shot) trainSpeed = trainSpeed * (1 + Time.deltaTime);
			}
			else
			{
				reticleColor.a = 0;
				buttonColor.a = 1;
				aimerColor.a = 1;
				reticle.color = reticleColor;
				button.color = buttonColor;
				aimer.color = aimerColor;
			}
			trainPosition = train.transform.position;
			trainPosition.x += Time.deltaTime * trainSpeed;
			train.transform.position = trainPosition;
			yield return null;
		}	
	}
	
	public void Zoom()
	{
		SendMessage("NextNotify", SendMessageOptions.DontRequireReceiver);
		// Zooming before NoteWait has fired leaves correctOrder at 0, so it is set to 5 and a
		// second NextNotify is sent.
		if(correctOrder != 1)
		{
			correctOrder = 5;
			SendMessage("NextNotify", SendMessageOptions.DontRequireReceiver);
		}
		
		trainSpeed *= 0.4f;
		
		doubleStuff.transform.localScale = new Vector3(3,3,3);
		zoomed = true;
	}
	
	public void Shoot()
	{
		shot = true;
		AudioManager.PlaySound(gunshot, 0.8f, 0.5f);
		if(Vector2.Distance(reticle.transform.position, dude.transform.position) < shootDistance)
		{
			// On a hit the train is reset to 40% of its starting speed, which drops any scoped
			// acceleration.
			trainSpeed = originalSpeed * 0.4f;
			StartCoroutine(MoveDude());
			dude.sprite = dudeSprites[2];
			StartCoroutine(Finish(true, 1.7f));
		}
		else
		{
			StartCoroutine(Finish(false, 1));
			trainSpeed *= 5;
		}
	}
	
	public IEnumerator MoveDude()
	{
		// The figure is flung left at 10 units per second. Its vertical rate starts at 1.5 upward
		// and drops by 3 per second, so it rises for half a second, then falls.
		float amount = -1.5f;
		while(true)
		{
			dude.transform.position -= Time.deltaTime * new Vector3(10, amount, 0);
			amount += Time.deltaTime * 3;
			yield return null;
		}
	}
	
	public IEnumerator Finish(bool completionStatus, float waitTime)
	{
		// finished is set before the wait, so repeated calls from Update during the delay do
		// nothing and only the first result is broadcast.
		if(finished == false)
		{
			finished = true;

			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			
			// Setting the background to transparent black replaces the tint that ColorChange
			// applied.
			if (colorChange) GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0,0,0,0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public IEnumerator ColorChange()
	{
		// Waits until half a second of the round has elapsed before tinting the background.
		while (timer > length - 0.5f)
			yield return null;

		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		
		yield return null;
	}
}
