/*
 * Runs a bar-tending microgame with four tables, each driven by a Table coroutine that waits a
 * random time, checks that its glass was refilled, then slides the glasses across and empties one.
 * The player refills a table by touching a screen quadrant or pressing keys 1 to 4, and touching a
 * table that is still full spills it and loses. Start sizes the round from speed and difficulty,
 * while Update handles input, button sprites and the countdown. Every end goes through the Finish
 * coroutine, which sets finished at once and reports GameComplete after a delay. Surviving until
 * the timer passes zero wins.
 */
using System;
using UnityEngine;

[Serializable]
public class PeterTapper : MonoBehaviour
{
	public bool colorChange;
	/// <summary>
	/// Indexed 0 to 3, matching both the screen quadrants and keys 1 to 4.
	/// </summary>
	public Table[] tables;
	[HideInInspector]
	public float waitTime;
	public Color colorForChange;
	public Sprite emptyGlass;
	public Sprite fullGlass;
	public SpriteRenderer[] buttons;
	public Sprite upSprite;
	public Sprite downSprite;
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
	public bool[] clicked;

	public virtual void Start()
	{
		this.importantFinger = -1;
		this.clicked = new bool[5];
		this.clicked = new bool[5];
		if((UnityEngine.Application.loadedLevelName == "MicroTester"))
		{
			this.speed = ((int)MicroTester.timeMultiplier);
			this.difficulty = MicroTester.difficulty;
		}
		else
		{
			this.speed = ((int)GameManager.speed);
			this.difficulty = GameManager.difficulty;
		}
		// Difficulty lengthens the round: difficulty 1 gives 5 + 3 = 8 seconds, and difficulty 2
		// gives 11.
		this.length = (5 + (3 * this.difficulty));
		// Speed shortens the base serving interval: speed 2 gives 2.5 - 0.4 = 2.1 seconds.
		this.waitTime = (2.5f - (0.2f * this.speed));
		this.timer = this.length;
		UITimer.currentTarget = this.length;
		UITimer.counter = 0;
		if(this.colorChange)
		{
			this.StartCoroutine(this.ColorChange());
		}
		this.Play();
		// Each table gets its own coroutine, and Table overwrites progress with a randomized wait
		// before its first yield.
		for(var a = 0; a < this.tables.Length; a++)
		{
			this.tables[a].progress = this.waitTime;
			this.StartCoroutine_Auto(this.Table(a));
		}
	}

	public virtual void Update()
	{
		// Assumes at least four tables and four buttons; a button shows downSprite while its table
		// holds a full glass.
		if(this.tables[0].full)
		{
			this.buttons[0].sprite = this.downSprite;		
		}
		else
		{
			this.buttons[0].sprite = this.upSprite;
		}
		if(this.tables[1].full)
		{
			this.buttons[1].sprite = this.downSprite;
		}
		else
		{
			this.buttons[1].sprite = this.upSprite;
		}
		if(this.tables[2].full)
		{
			this.buttons[2].sprite = this.downSprite;
		}
		else
		{
			this.buttons[2].sprite = this.upSprite;
		}
		if(this.tables[3].full)
		{
			this.buttons[3].sprite = this.downSprite;
		}
		else
		{
			this.buttons[3].sprite = this.upSprite;
		}
		// Keys fill a table directly, without the spill check that touches get.
		if(UnityEngine.Input.GetKeyDown("1"))
		{
			this.tables[0].full = true;
			((UnityEngine.SpriteRenderer)(this.tables[0].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
		}
		if(UnityEngine.Input.GetKeyDown("2"))
		{
			this.tables[1].full = true;
			((UnityEngine.SpriteRenderer)(this.tables[1].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
		}
		if(UnityEngine.Input.GetKeyDown("3"))
		{
			this.tables[2].full = true;
			((UnityEngine.SpriteRenderer)(this.tables[2].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
		}
		if(UnityEngine.Input.GetKeyDown("4"))
		{
			this.tables[3].full = true;
			((UnityEngine.SpriteRenderer)(this.tables[3].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
		}
		this.timer -= UnityEngine.Time.deltaTime;
		// Running out the clock is the win condition.
		if(!(this.timer >= 0))
		{
			if(!this.finished)
			{
				this.StartCoroutine_Auto(this.Finish(true, 0));
			}
		}
		for(var a = 0; a < UnityScript.Lang.Extensions.get_length(Finger.identity); a++)
		{
			// clicked[a] makes a held touch act only once. It is cleared only when the finger
			// stops existing or leaves the game, so the player must press again to serve another
			// table.
			if(((!Master.paused && Finger.GetExists(a)) && Finger.GetInGame(a)) && (!(this.clicked[a]) && !(this.finished)))
			{
				// Screen quadrants map to tables: upper right is table 1, lower right (y at or
				// below -3.5) is table 3, upper left is table 0, and lower left is table 2.
				if(!(!((Finger.GetPosition(a).x > 0))))
				{
					if(!(Finger.GetPosition(a).y <= (-3.5f)))
					{
						if(!(this.tables[1].full))
						{
							this.tables[1].full = true;
							((UnityEngine.SpriteRenderer)(this.tables[1].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
						}
						else
						{
							// Serving a table that is already full makes its spill visible and
							// ends the round as a loss after half a second.
							var spillColor = this.tables[1].spill.color;
							spillColor.a = 1;
							this.tables[1].spill.color = spillColor;
							this.StartCoroutine_Auto(this.Finish(false, 0.5f));
						}
					}
					else
					{
						if(!(this.tables[3].full))
						{
							this.tables[3].full = true;
							((UnityEngine.SpriteRenderer)(this.tables[3].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
						}
						else
						{
							var spillColor = this.tables[3].spill.color;
							spillColor.a = 1;
							this.tables[3].spill.color = spillColor;
							this.StartCoroutine_Auto(this.Finish(false, 0.5f));
						}
					}
				}
				else
				{
					if(!(Finger.GetPosition(a).y <= (-3.5f)))
					{
						if(!(this.tables[0].full))
						{
							this.tables[0].full = true;
							((UnityEngine.SpriteRenderer)(this.tables[0].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
						}
						else
						{
							var spillColor = this.tables[0].spill.color;
							spillColor.a = 1;
							this.tables[0].spill.color = spillColor;
							this.StartCoroutine_Auto(this.Finish(false, 0.5f));
						}
					}
					else
					{
						if(!(this.tables[2].full))
						{
							this.tables[2].full = true;
							((UnityEngine.SpriteRenderer)(this.tables[2].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
						}
						else
						{
							var spillColor = this.tables[2].spill.color;
							spillColor.a = 1;
							this.tables[2].spill.color = spillColor;
							this.StartCoroutine_Auto(this.Finish(false, 0.5f));
						}
					}
				}
				this.clicked[a] = true;
			}
			else if((!(Finger.GetExists(a)) || !(Finger.GetInGame(a))))
			{
				this.clicked[a] = false;
			}
		}
	}

	public virtual void Play()
	{
		
	}

	/// <summary>
	/// Loops for one table. It counts down a randomized wait and loses if the glass was not
	/// refilled in that time. Otherwise it slides the two glasses toward each other's side and
	/// swaps their roles, leaving the table empty.
	/// </summary>
	public virtual System.Collections.IEnumerator Table(int which)
	{
		this.tables[which].leftLocation = -0.1f;
		this.tables[which].rightLocation = 0.18f;
		// Each table draws its own interval between half and one and a half times the shared
		// waitTime, so 2.1 gives a value from 1.05 to 3.15 seconds.
		this.tables[which].waitTime = UnityEngine.Random.Range(this.waitTime * 0.5f, this.waitTime * 1.5f);
		var spillColor = this.tables[which].spill.color;
		spillColor.a = 0;
		this.tables[which].spill.color = spillColor;
		// Tables start full, so the first check after the opening wait passes.
		this.tables[which].full = true;
		((UnityEngine.SpriteRenderer)(this.tables[which].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
		((UnityEngine.SpriteRenderer)(this.tables[which].beer2.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.fullGlass;
		while(true)
		{
			this.tables[which].progress = this.tables[which].waitTime;
			while(this.tables[which].progress > 0)
			{
				this.tables[which].progress = this.tables[which].progress - UnityEngine.Time.deltaTime;
				yield return null;
			}
			// An unfilled glass at the end of the wait loses, and break ends this table's loop.
			// Finish calls from other tables after that do nothing, because finished is already
			// set.
			if(!(this.tables[which].full))
			{
				this.StartCoroutine_Auto(this.Finish(false, 0.2f));
				break;
			}
			// MoveTowards lands exactly on its target, so these inequality checks end; the glasses
			// move at 2 units per second in local x.
			while((this.tables[which].beer1.transform.localPosition.x != this.tables[which].rightLocation) || (this.tables[which].beer2.transform.localPosition.x != this.tables[which].leftLocation))
			{
				var beer1Position = this.tables[which].beer1.transform.localPosition;
				beer1Position.x = UnityEngine.Mathf.MoveTowards(beer1Position.x, this.tables[which].rightLocation, UnityEngine.Time.deltaTime * 2);
				this.tables[which].beer1.transform.localPosition = beer1Position;
				var beer2Position = this.tables[which].beer2.transform.localPosition;
				beer2Position.x = UnityEngine.Mathf.MoveTowards(beer2Position.x, this.tables[which].leftLocation, UnityEngine.Time.deltaTime * 2);
				this.tables[which].beer2.transform.localPosition = beer2Position;
				yield return null;
			}
			// beer2 takes over beer1's sprite and beer1 becomes the empty glass. Both then jump
			// back to the opposite ends and have their x scale negated.
			this.tables[which].full = false;
			((UnityEngine.SpriteRenderer)(this.tables[which].beer2.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = ((UnityEngine.SpriteRenderer)(this.tables[which].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite;
			((UnityEngine.SpriteRenderer)(this.tables[which].beer1.GetComponent( typeof(UnityEngine.SpriteRenderer) ))).sprite = this.emptyGlass;
			var resetPosition1 = this.tables[which].beer1.transform.localPosition;
			resetPosition1.x = this.tables[which].leftLocation;
			this.tables[which].beer1.transform.localPosition = resetPosition1;
			var scale1 = this.tables[which].beer1.transform.localScale;
			scale1.x = scale1.x * -1;
			this.tables[which].beer1.transform.localScale = scale1;
			var resetPosition2 = this.tables[which].beer2.transform.localPosition;
			resetPosition2.x = this.tables[which].rightLocation;
			this.tables[which].beer2.transform.localPosition = resetPosition2;
			var scale2 = this.tables[which].beer2.transform.localScale;
			scale2.x = scale2.x * -1;
			this.tables[which].beer2.transform.localScale = scale2;
			yield return null;
		}
	}

	/// <summary>
	/// Loss animation that lifts every glass by 3 units per second in world y, rotating beer1 by 45
	/// and beer2 by -45 degrees per second, every frame with no exit.
	/// </summary>
	public virtual System.Collections.IEnumerator BadEnd()
	{
		while(true)
		{
			for(var a = 0; a < this.tables.Length; a++)
			{
				var beer1Position = this.tables[a].beer1.transform.position;
				beer1Position.y = beer1Position.y + (UnityEngine.Time.deltaTime * 3);
				this.tables[a].beer1.transform.position = beer1Position;
				var beer2Position = this.tables[a].beer2.transform.position;
				beer2Position.y = beer2Position.y + (UnityEngine.Time.deltaTime * 3);
				this.tables[a].beer2.transform.position = beer2Position;
				this.tables[a].beer1.transform.Rotate(new UnityEngine.Vector3(0, 0, 45) * UnityEngine.Time.deltaTime);
				this.tables[a].beer2.transform.Rotate(new UnityEngine.Vector3(0, 0, -45) * UnityEngine.Time.deltaTime);
			}
			yield return null;
		}
	}

	public virtual System.Collections.IEnumerator Finish(bool completionStatus, float waitTime)
	{
		// finished is set before the wait, so calls that arrive during the delay do nothing,
		// whether from touches, the timer or other tables.
		if(!(this.finished))
		{
			if(!completionStatus)
			{
				this.StartCoroutine_Auto(this.BadEnd());
			}
			this.finished = true;
			yield return new UnityEngine.WaitForSeconds(waitTime);
			// When colorChange is set, the background is also reset to transparent black after the
			// result is sent.
			UnityEngine.GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, UnityEngine.SendMessageOptions.DontRequireReceiver);
			if(this.colorChange)
			{
				UnityEngine.GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new UnityEngine.Color(0, 0, 0, 0), UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Waits until half a second of the round has passed, then broadcasts colorForChange to the
	/// WorldUI object.
	/// </summary>
	public virtual System.Collections.IEnumerator ColorChange()
	{
		while(this.timer > (this.length - 0.5f))
		{
			yield return null;
		}
		UnityEngine.GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", this.colorForChange, UnityEngine.SendMessageOptions.DontRequireReceiver);
		yield return null;
	}

	public virtual void Main()
	{
	}
}
