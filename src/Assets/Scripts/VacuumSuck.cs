/*
 * Runs a timed minigame in which ghosts rise from the bottom of the screen and the player drags a
 * vacuum with one finger to suck them in. Start builds the ghost pool and sizes the timer from
 * difficulty, Play releases the ghosts one by one, and Update moves them, pulls nearby ones toward
 * the nozzle and counts captures each frame. Finish ends the round only once, guarded by the
 * shared finished flag, and starts either the GoodFin or the BadFin animation. It then broadcasts
 * the result to the object tagged GameController.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class VacuumSuck : MonoBehaviour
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
	public GameObject ghostPrefab;
	public SpriteRenderer lightGood;
	public SpriteRenderer lightBad;
	[HideInInspector]
	public GameObject[] ghosts;
	[HideInInspector]
	public float[] ghostSpeedModifiers;
	[HideInInspector]
	public float[] ghostLeftRightRandomness;
	[HideInInspector]
	public bool[] ghostOn;
	[HideInInspector]
	public float ghostStartLimit;
	[HideInInspector]
	public float ghostSpeed;
	[HideInInspector]
	public Vector2 ghostGoal;
	public GameObject vacuum;
	[HideInInspector]
	public float vacuumDifference;
	[HideInInspector]
	public float allowableDistance;
	[HideInInspector]
	public Vector3 currentVacuumLocation;
	
	public void Start ()
	{
		// A stored Sound preference of 0 mutes this object's AudioSource for the whole round.
		if ( PlayerPrefs.GetInt( "Sound" ) == 0 ) { ( GetComponent( typeof ( AudioSource ) ) as AudioSource ).volume = 0; }
		// -1 means no finger is tracked yet; Update adopts the first existing in-game finger.
		this.importantFinger = -1;
		this.clicked = false;
		this.ghostStartLimit = -1.7f;
		this.ghostGoal = new Vector2( 0, 8 );
		var lightGoodColor = this.lightGood.color;
		lightGoodColor.a = 0;
		this.lightGood.color = lightGoodColor;
		var lightBadColor = this.lightBad.color;
		lightBadColor.a = 0;
		this.lightBad.color = lightBadColor;
		// Offset added to the vacuum's y to get the suction point, so distances are measured from
		// above the vacuum's pivot rather than from the pivot itself.
		this.vacuumDifference = 3.72f;
		// The vacuum only follows a finger that is within this distance of it, so a drag must
		// begin near the vacuum.
		this.allowableDistance = 3.5f;
		
		if ( Application.loadedLevelName == "MicroTester" )
		{
			this.speed = (int)MicroTester.timeMultiplier;
			this.difficulty = MicroTester.difficulty;
		}
		else
		{
			this.speed = (int)GameManager.speed;
			this.difficulty = GameManager.difficulty;
		}
		
		// For example, speed 2 gives a base rise rate of 2.5 units per second, which each ghost
		// then scales by its own 0.7 to 1.3 modifier.
		this.ghostSpeed = 1.5f + ( this.speed * 0.5f );
		
		// The ghost count grows with difficulty: difficulty 1 gives 35 ghosts. The round length is
		// 0.3 s per ghost, so that case gets 10.5 s.
		this.ghosts = new GameObject[ 25 + ( 10 * this.difficulty ) ];
		this.ghostSpeedModifiers = new float[ this.ghosts.Length ];
		this.ghostLeftRightRandomness = new float[ this.ghosts.Length ];
		this.ghostOn = new bool[ this.ghosts.Length ];
		this.length = this.ghosts.Length * 0.3f;
		this.timer = this.length;
		UITimer.currentTarget = this.length;
		UITimer.counter = 0;

		for ( var a = 0; a < this.ghosts.Length; a++ )
		{
			this.ghosts[ a ] = Instantiate( this.ghostPrefab );
			this.ghosts[ a ].transform.parent = this.transform;
			this.ghosts[ a ].transform.localScale = Vector3.one;
			var ghostPosition = this.ghosts[ a ].transform.position;
			// Ghosts spawn invisible (alpha 0) at x within ±8.8 and y between -8.8 and
			// ghostStartLimit, so all start below the goal line. They do not move until Play
			// switches them on.
			ghostPosition.x = UnityEngine.Random.Range( 8.8f, -8.8f );
			this.ghosts[ a ].transform.position = ghostPosition;
			ghostPosition = this.ghosts[ a ].transform.position;
			ghostPosition.y = UnityEngine.Random.Range( this.ghostStartLimit, -8.8f );
			this.ghosts[ a ].transform.position = ghostPosition;
			ghostPosition = this.ghosts[ a ].transform.position;
			ghostPosition.z = 6;
			this.ghosts[ a ].transform.position = ghostPosition;
			var ghostRenderer = this.ghosts[ a ].GetComponent( typeof ( SpriteRenderer ) ) as SpriteRenderer;
			var ghostColor = ghostRenderer.color;
			ghostColor.a = 0;
			ghostRenderer.color = ghostColor;
			this.ghostSpeedModifiers[ a ] = UnityEngine.Random.Range( 0.7f, 1.3f );
			// Phase offset for each ghost's sideways sine drift, so the ghosts do not sway in
			// step.
			this.ghostLeftRightRandomness[ a ] = UnityEngine.Random.Range( 0.0f, 0.9999f );
			this.ghostOn[ a ] = false;
		}
		
		if ( this.colorChange )
		{
			StartCoroutine( ColorChange() );
		}
		
		StartCoroutine( Play() );
    }
	
	public void Update ()
	{
		this.currentVacuumLocation = this.vacuum.transform.position + new Vector3( 0, this.vacuumDifference, 0 );
		
		// When the timer runs out, the round is lost; Finish ignores the repeat calls made on
		// later frames.
		this.timer -= Time.deltaTime;
		
		if ( this.timer < 0 )
		{
			if ( !this.finished )
			{
				StartCoroutine( Finish( false, 0 ) );
			}
		}
		
		if ( this.importantFinger == -1 )
		{
			for ( var a = 0; a < Finger.identity.Length; a++ )
			{
				if ( Finger.GetExists( a ) && Finger.GetInGame( a ) )
				{
					this.importantFinger = a;
					break;
				}
			}
		}
		
		if ( Finger.GetExists( this.importantFinger ) && !Master.paused && Finger.GetInGame( this.importantFinger ) )
		{
			// The vacuum jumps to the finger's position each frame only while the finger stays
			// within allowableDistance of it. A fast swipe that leaves that radius drops the
			// vacuum where it is.
			if ( Vector2.Distance( Finger.GetPosition( this.importantFinger ), this.vacuum.transform.position ) < this.allowableDistance )
			{
				this.vacuum.transform.position = Finger.GetPosition( this.importantFinger );
			}
			
			if ( !this.clicked )
			{
				this.clicked = true;
			}
		}
		else if ( !Finger.GetExists( this.importantFinger ) )
		{
			// Lifting the finger clears the tracked finger so another one can take over next
			// frame.
			this.clicked = false;
			this.importantFinger = -1;
		}
		
		// Captures are recounted from scratch every frame. A ghost counts for every frame it is
		// within 1.5 units of the suction point.
		var good = 0;
		
		for ( var a = 0; a < this.ghosts.Length; a++ )
		{
			if ( !this.finished )
			{
				if ( this.ghostOn[ a ] )
				{
					var ghostPosition = this.ghosts[ a ].transform.position;
					// Rise plus sine drift, then a slow pull toward x = 0 that is 5% of the rise
					// rate.
					ghostPosition.y = this.ghosts[ a ].transform.position.y + ( Time.deltaTime * this.ghostSpeed * this.ghostSpeedModifiers[ a ] );
					this.ghosts[ a ].transform.position = ghostPosition;
					ghostPosition = this.ghosts[ a ].transform.position;
					ghostPosition.x = this.ghosts[ a ].transform.position.x + ( ( Mathf.Sin( Time.time + this.ghostLeftRightRandomness[ a ] ) ) * Time.deltaTime );
					this.ghosts[ a ].transform.position = ghostPosition;
					ghostPosition = this.ghosts[ a ].transform.position;
					ghostPosition.x = Mathf.MoveTowards( this.ghosts[ a ].transform.position.x, 0, Time.deltaTime * this.ghostSpeed * 0.05f );
					this.ghosts[ a ].transform.position = ghostPosition;
					var ghostRenderer = this.ghosts[ a ].GetComponent( typeof( SpriteRenderer ) ) as SpriteRenderer;
					var ghostColor = ghostRenderer.color;
					// Alpha is |y - 7| with the goal at y = 8. So a ghost fades out near y = 7 and
					// becomes visible again as it passes the goal.
					ghostColor.a = Mathf.Abs( this.ghosts[ a ].transform.position.y - this.ghostGoal.y + 1 );
					ghostRenderer.color = ghostColor;
					
					// A ghost that passes the goal grows in size and loses the round after 0.4 s.
					if ( this.ghosts[ a ].transform.position.y > this.ghostGoal.y )
					{
						this.ghosts[ a ].transform.localScale = this.ghosts[ a ].transform.localScale + ( Time.deltaTime * Vector3.one );
						StartCoroutine( Finish( false, 0.4f ) );
					}
				}
				
				if ( Vector2.Distance( this.ghosts[ a ].transform.position, this.currentVacuumLocation ) < 3 )
				{
					if ( this.ghostOn[ a ] )
					{
						// Suction gets stronger the closer a ghost is: at distance 2 the step is
						// (3 - 2) * 0.3 = 0.3 units per second, and at distance 2.9 it is only
						// 0.03.
						this.ghosts[ a ].transform.position = Vector3.MoveTowards( this.ghosts[ a ].transform.position, this.currentVacuumLocation, Time.deltaTime * Mathf.Max( 0, 3 - Vector2.Distance( this.ghosts[ a ].transform.position, this.currentVacuumLocation ) ) * 0.3f );
					}
				}
				
				if ( Vector2.Distance( this.ghosts[ a ].transform.position, this.currentVacuumLocation ) < 1.5f )
				{
					good++;
					this.ghostOn[ a ] = false;
					// A captured ghost is switched off and parented to the vacuum, so it follows
					// the vacuum from then on. It keeps being drawn toward the suction point at 5
					// units per second.
					this.ghosts[ a ].transform.parent = this.vacuum.transform;
					this.ghosts[ a ].transform.position = Vector3.MoveTowards( this.ghosts[ a ].transform.position, this.currentVacuumLocation, Time.deltaTime * 5 );
				}
			}
		}
		
		// Winning needs all ghosts but one within capture range in the same frame. With 35 ghosts,
		// that means 34.
		if ( good >= this.ghosts.Length - 1 )
		{
			StartCoroutine( Finish( true, 1 ) );
		}
	}
	
	/// <summary>
	/// Ghosts are released after a 0.4 s delay and then 0.1 s apart. With 35 ghosts, the last is
	/// released at about 3.8 s.
	/// </summary>
	public IEnumerator Play ()
	{
		yield return new WaitForSeconds( 0.4f );
		
		for ( var a = 0; a < this.ghosts.Length; a++ )
		{
			this.ghostOn[ a ] = true;
			yield return new WaitForSeconds( 0.1f );
		}
		
		yield return null;
	}
	
	public IEnumerator GoodFin ()
	{
		var lightGoodColor = this.lightGood.color;
		lightGoodColor.a = 1;
		this.lightGood.color = lightGoodColor;
		var lightBadColor = this.lightBad.color;
		lightBadColor.a = 0;
		this.lightBad.color = lightBadColor;
		
		for ( var a = 0; a < this.ghosts.Length; a++ )
		{
			// Captured ghosts are parented to the vacuum, so these small local offsets of up to
			// ±0.1 cluster them at the vacuum before the burst.
			var ghostLocalPosition = this.ghosts[ a ].transform.localPosition;
			ghostLocalPosition.x = UnityEngine.Random.Range( -0.1f, 0.1f );
			this.ghosts[ a ].transform.localPosition = ghostLocalPosition;
			ghostLocalPosition = this.ghosts[ a ].transform.localPosition;
			ghostLocalPosition.y = UnityEngine.Random.Range( -0.1f, 0.1f );
			this.ghosts[ a ].transform.localPosition = ghostLocalPosition;
		}
		
		while ( true )
		{
			for ( var a = 0; a < this.ghosts.Length; a++ )
			{
				var ghostLocalPosition = this.ghosts[ a ].transform.localPosition;
				// Multiplying the local offset by about 1.5 each frame grows it geometrically: 0.1
				// becomes 0.15, then 0.225. This loops until the object is destroyed or its
				// coroutines stop.
				ghostLocalPosition.x = this.ghosts[ a ].transform.localPosition.x * ( Time.deltaTime + 1.5f );
				this.ghosts[ a ].transform.localPosition = ghostLocalPosition;
				ghostLocalPosition = this.ghosts[ a ].transform.localPosition;
				ghostLocalPosition.y = this.ghosts[ a ].transform.localPosition.y * ( Time.deltaTime + 1.5f );
				this.ghosts[ a ].transform.localPosition = ghostLocalPosition;
			}
			
			yield return null;
		}
	}
	
	public IEnumerator BadFin ()
	{
		for ( var a = 0; a < this.ghosts.Length; a++ )
		{
			var ghostRenderer = this.ghosts[ a ].GetComponent( typeof ( SpriteRenderer ) ) as SpriteRenderer;
			var ghostColor = ghostRenderer.color;
			// Every ghost, including those never released, is made fully visible before the
			// fade-out.
			ghostColor.a = 1;
			ghostRenderer.color = ghostColor;
		}
		
		while ( true )
		{
			for ( var a = 0; a < this.ghosts.Length; a++ )
			{
				var ghostScale = this.ghosts[ a ].transform.localScale;
				// Each frame the scale grows by deltaTime + 0.1, while alpha falls by 1 per
				// second. Ghosts therefore swell and vanish within about a second.
				ghostScale.x = this.ghosts[ a ].transform.localScale.x + ( Time.deltaTime + 0.1f );
				this.ghosts[ a ].transform.localScale = ghostScale;
				ghostScale = this.ghosts[ a ].transform.localScale;
				ghostScale.y = this.ghosts[ a ].transform.localScale.y + ( Time.deltaTime + 0.1f );
				this.ghosts[ a ].transform.localScale = ghostScale;
				var ghostRenderer = this.ghosts[ a ].GetComponent( typeof ( SpriteRenderer ) ) as SpriteRenderer;
				var ghostColor = ghostRenderer.color;
				ghostColor.a = Mathf.MoveTowards( ghostRenderer.color.a, 0, Time.deltaTime );
				ghostRenderer.color = ghostColor;
			}
			
			yield return null;
		}
	}
	
	public IEnumerator Finish ( bool completionStatus, float waitTime )
	{
		if ( !this.finished )
		{
			if ( completionStatus )
			{
				StartCoroutine( GoodFin() );
			}
			else
			{
				StartCoroutine( BadFin() );
			}
			
			// finished is set before the wait, so calls made during waitTime, such as the
			// per-frame timeout and goal checks, do nothing.
			this.finished = true;
			yield return new WaitForSeconds( waitTime );
			// The win or loss result is sent only after waitTime, which lets the end animation
			// play first.
			GameObject.FindGameObjectWithTag( "GameController" ).BroadcastMessage( "GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver );
			
			if ( this.colorChange )
			{
				// Resets the background to transparent black after ColorChange tinted it.
				GameObject.FindGameObjectWithTag( "WorldUI" ).BroadcastMessage( "ChangeBackgroundColor", new Color( 0, 0, 0, 0 ), SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
	public IEnumerator ColorChange ()
	{
		// Waits until 0.5 s of the round have elapsed before tinting the background.
		while ( timer > length - 0.5f )
		{
			yield return null;
		}
		
		GameObject.FindGameObjectWithTag( "WorldUI" ).BroadcastMessage( "ChangeBackgroundColor", this.colorForChange, SendMessageOptions.DontRequireReceiver );
		yield return null;
	}
}
