/*
 * Runs a timed microgame round that the player wins by letting the clock run out. Start reads
 * speed and difficulty from MicroTester when that scene is loaded, and from GameManager otherwise.
 * It then sizes the round and hands that length to UITimer. Update counts the round down and calls
 * Finish once the timer passes zero. Finish reports the result through a GameComplete broadcast
 * and clears any background tint that ColorChange applied half a second in.
 */
using System;
using UnityEngine;

[Serializable]
public class SoftShower : MonoBehaviour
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
		// Integer division: speed 1 gives 3 + 5 = 8 seconds, speed 2 gives 3 + 2 = 5, and any
		// speed above 5 gives 3.
		this.length = (3 + (5 / this.speed));
		this.timer = this.length;
		UITimer.currentTarget = this.length;
		UITimer.counter = 0;
		if(this.colorChange)
		{
			this.StartCoroutine(this.ColorChange());
		}
		this.Play();
	}

	public virtual void Update()
	{
		this.timer -= UnityEngine.Time.deltaTime;
		// Expiry counts as a win, and the finished flag keeps Finish from acting again on later
		// frames.
		if(!(this.timer >= 0))
		{
			if(!(this.finished))
			{
				this.Finish(true, 0);
			}
		}
		for(var a = 0; a < UnityScript.Lang.Extensions.get_length(Finger.identity); a++)
		{
			if(!(Master.paused))
			{
				this.clicked[a] = true;
			}
			if((((Finger.GetExists(a) && Finger.GetInGame(a)) && !(this.clicked[a])) && !(this.finished)))
			{
				this.clicked[a] = true;
			}
			else
			{
				if((!(Finger.GetExists(a)) || !(Finger.GetInGame(a))))
				{
					this.clicked[a] = false;
				}
			}
		}
	}

	public virtual void Play()
	{
		
	}

	public virtual void Finish(bool completionStatus, float waitTime)
	{
		// Once finished is set, repeated calls broadcast nothing further.
		if(!(this.finished))
		{
			this.finished = true;
			UnityEngine.GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, UnityEngine.SendMessageOptions.DontRequireReceiver);
			if(this.colorChange)
			{
				UnityEngine.GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new UnityEngine.Color(0, 0, 0, 0), UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Waits until half a second of the round has elapsed, then tints the background once.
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
