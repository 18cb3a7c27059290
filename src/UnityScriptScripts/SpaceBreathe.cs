/*
 * Runs a timed minigame in which up to three spacemen are launched in turn while a chain of
 * asteroids scrolls upward. Start reads speed and difficulty, spawns the asteroids and sets the
 * timings. Update turns a space key press, or a newly held finger, into one Clicked call, and
 * Clicked picks Success or Failure by comparing the bar's width with a per-difficulty goal. Every
 * outcome ends through Finish, whose finished flag lets only the first one report.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpaceBreathe : MonoBehaviour
{
	public bool colorChange;
	public Color colorForChange;
	public AudioClip[] worldIntros;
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
	public GameObject asteroidPrefab;
	public GameObject[] spaceman;
	public GameObject bar;
	[HideInInspector]
	public int currentSpaceman;
	public ParticleSystem[] particleThing;
	[HideInInspector]
	public GameObject[] asteroids;
	[HideInInspector]
	public float[] barGoals;
	[HideInInspector]
	public float barTop;
	[HideInInspector]
	public float spacemanSpeed;
	[HideInInspector]
	public bool launched;
	[HideInInspector]
	public float limit;
	public SpriteRenderer light1;
	public SpriteRenderer light2;
	public Sprite[] greenLightSprites;
	public SpriteRenderer greenLight;
	public bool clicked;
	public virtual void Start()
	{
		// About one start in four plays a random intro clip; the integer Random.Range excludes its
		// upper bound, so every index of worldIntros can be picked.
		if(Random.Range(0.0f,10.0f)<2.5f)
		{
			AudioManager.PlayCutscene(worldIntros[Random.Range(0,worldIntros.Length)]);
		}
		currentSpaceman = 0;
		{
			var _hx0 = light1.color;
			_hx0.a=0;
			light1.color=_hx0;
		}
		{
			var _hx1 = light2.color;
			_hx1.a=0;
			light2.color=_hx1;
		}
		importantFinger = -1;
		clicked = false;
		launched = false;
		{
			var _hx2 = bar.transform.localScale;
			_hx2.x=22;
			bar.transform.localScale=_hx2;
		}
		// Clicked reads this at difficulty-1, so difficulty is expected to be 1 to 3; a launch
		// succeeds when the bar's x scale is at least the goal, for example 16 or more at
		// difficulty 2.
		barGoals = new float[]{ 14.4f, 16, 17.6f };
		barTop = 22;
		if(Application.loadedLevelName == "MicroTester")
		{
			speed = ((int)(MicroTester.timeMultiplier));
			difficulty = MicroTester.difficulty;
		}
		else
		{
			speed = ((int)(GameManager.speed));
			difficulty = GameManager.difficulty;
		}
		// Integer division: speed 1 gives 7 seconds, speed 2 or 3 gives 5, and speed 4 or more
		// gives 4.
		length = 4+3/speed;
		timer = length;
		asteroids = new GameObject[difficulty];
		// Asteroid i starts at y = -offset - 6i with offset 5 to 13, and all but the first are
		// parented to the first, so moving asteroids[0] moves the whole chain.
		var firstAsteroidOffset = Random.Range(5,14);
		for(var i = 0; i<asteroids.Length; i+=1)
		{
			asteroids[i]=((GameObject)Object.Instantiate(asteroidPrefab,new Vector3(0,-firstAsteroidOffset-6*i,3),Quaternion.identity));
			asteroids[i].transform.parent = transform;
			if(i>0)asteroids[i].transform.parent = asteroids[0].transform;
		}
		spacemanSpeed = 5+7*speed;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		for(var i = 0; i<asteroids.Length; i+=1)
		{
			var j = 0;
			var particles = asteroids[i].GetComponentsInChildren(typeof(ParticleSystem));
			for(var count = particles.Length; j<count; j+=1)
			{
				var p = particles[j]as ParticleSystem;
				p.startSpeed = 1-9*speed;
			}
		}
		greenLight.sprite = null;
		// Sets the height above which Update wraps the chain back down; a difficulty outside 1 to
		// 3 leaves limit at 0.
		switch(difficulty)
		{
			case 1:
			{
				limit = 12;
			}
			break;
			case 2:
			{
				limit = 15;
			}
			break;
			case 3:
			{
				limit = 19;
			}
			break;
		}
		if(colorChange)
		{
			StartCoroutine(ColorChange());
		}
		Play();
	}

	public virtual void Update()
	{
		// currentSpaceman counts launches so far, so spaceman[currentSpaceman] is the one waiting
		// and spaceman[currentSpaceman-1] the last launched.
		if(currentSpaceman>0)
		{
			greenLight.sprite = greenLightSprites[currentSpaceman-1];
		}
		if(currentSpaceman<3 && currentSpaceman>0)
		{
			var _hx1 = spaceman[currentSpaceman].transform.position;
			var _hx0 = Mathf.MoveTowards(spaceman[currentSpaceman].transform.position.x,-7.873f,Time.deltaTime*spacemanSpeed);
			_hx1.x=_hx0;
			spaceman[currentSpaceman].transform.position=_hx1;
		}
		if(Input.GetKeyDown("space"))
		{
			Clicked();
		}
		timer-=Time.deltaTime;
		if(timer<0 && !finished)
		{
			StartCoroutine(Finish(false,0));
		}
		// Clearing clicked only while no finger is tracked means each new touch yields one Clicked
		// call, and the next call needs the finger to vanish first.
		if(importantFinger == -1)
		{
			clicked = false;
			for(var i = 0; i<Finger.identity.Length; i+=1)
			{
				if(Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}
		if(Finger.GetExists(importantFinger) && !Master.paused && !clicked)
		{
			Clicked();
			clicked = true;
		}
		else
		{
			if(!Finger.GetExists(importantFinger))
			{
				importantFinger = -1;
			}
		}
		for(var i = 0; i<asteroids.Length; i+=1)
		{
			// Only the last launched spaceman is tested; HitByRock starts on every frame it stays
			// within 2.5 units, and the finished flag keeps the report to one.
			if(currentSpaceman>0)
			{
				if(Vector2.Distance(spaceman[currentSpaceman-1].transform.position,asteroids[i].transform.position)<2.5f)
				{
					StartCoroutine(HitByRock());
				}
			}
		}
		if(asteroids.Length>0)
		{
			var _hx2 = asteroids[0].transform.position;
			_hx2.y=asteroids[0].transform.position.y+Time.deltaTime*spacemanSpeed*2;
			asteroids[0].transform.position=_hx2;
			// The chain root rises at twice spacemanSpeed and jumps back to y = -14 once above
			// limit.
			if(asteroids[0].transform.position.y>limit)
			{
				var _hx4 = asteroids[0].transform.position;
				_hx4.y=-14;
				asteroids[0].transform.position=_hx4;
			}
		}
	}

	public virtual IEnumerator Success()
	{
		particleThing[currentSpaceman].emissionRate=300;
		// The count rises before the first yield, so it already includes this launch when
		// StartCoroutine returns in Clicked.
		currentSpaceman++;
		while(spaceman[currentSpaceman-1].transform.position.x<8 && !finished)
		{
			var _hx2 = spaceman[currentSpaceman-1].transform.position;
			_hx2.y=Mathf.Cos(spaceman[currentSpaceman-1].transform.position.x/4);
			spaceman[currentSpaceman-1].transform.position=_hx2;
			var _hx0 = spaceman[currentSpaceman-1].transform.position;
			_hx0.x=Mathf.MoveTowards(spaceman[currentSpaceman-1].transform.position.x,8.1f,Time.deltaTime*spacemanSpeed*2);
			spaceman[currentSpaceman-1].transform.position=_hx0;
			yield return null;
		}
		if(currentSpaceman==3)
		{
			StartCoroutine(Finish(true,0));
		}
		yield return null;
	}

	public virtual IEnumerator Failure()
	{
		particleThing[currentSpaceman].emissionRate = 300;
		// This spaceman only reaches x = -2 on a cosine arc, then falls after a Finish delayed by
		// 0.8 seconds.
		while(spaceman[currentSpaceman].transform.position.x<-2 && !finished)
		{
			var _hx0 = spaceman[currentSpaceman].transform.position;
			_hx0.y=Mathf.Cos(spaceman[currentSpaceman].transform.position.x/6);
			spaceman[currentSpaceman].transform.position=_hx0;
			var _hx2 = spaceman[currentSpaceman].transform.position;
			_hx2.x=Mathf.MoveTowards(spaceman[currentSpaceman].transform.position.x,-2.1f,Time.deltaTime*spacemanSpeed*2);
			spaceman[currentSpaceman].transform.position=_hx2;
			yield return null;
		}
		particleThing[currentSpaceman].emissionRate=0;
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(Finish(false,0.8f));
		// This loop has no exit, so the fall continues every frame.
		while(true)
		{
			var _hx4 = spaceman[currentSpaceman].transform.position;
			_hx4.y=spaceman[currentSpaceman].transform.position.y-Time.deltaTime*spacemanSpeed*2.6f;
			spaceman[currentSpaceman].transform.position=_hx4;
			yield return null;
		}
	}

	public virtual IEnumerator HitByRock()
	{
		// Lights pulse with alpha |sin(6t)| while the last launched spaceman drifts up and right;
		// this loop also has no exit.
		StartCoroutine(Finish(false,1));
		while(true)
		{
			var _hx0 = light1.color;
			_hx0.a=Mathf.Abs(Mathf.Sin(Time.time*6));
			light1.color=_hx0;
			var _hx2 = light2.color;
			_hx2.a=Mathf.Abs(Mathf.Sin(Time.time*6));
			light2.color=_hx2;
			var _hx4 = spaceman[currentSpaceman-1].transform.position;
			_hx4.y=spaceman[currentSpaceman-1].transform.position.y+Time.deltaTime*spacemanSpeed*3;
			spaceman[currentSpaceman-1].transform.position=_hx4;
			var _hx6 = spaceman[currentSpaceman-1].transform.position;
			_hx6.x=spaceman[currentSpaceman-1].transform.position.x+Time.deltaTime;
			spaceman[currentSpaceman-1].transform.position=_hx6;
			yield return null;
		}
	}

	public virtual void Play()
	{
	}

	public virtual IEnumerator Finish(bool completionStatus, float waitTime)
	{
		// Set even when finished is already true, so a later call can still change it.
		UITimer.soundsOn = !completionStatus;
		if(!finished)
		{
			finished = true;
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete",completionStatus,SendMessageOptions.DontRequireReceiver);
			if(colorChange)
			{
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",new Color(0,0,0,0),SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void Clicked()
	{
		if(!launched)
		{
			// A launch is accepted for the first spaceman, or once the previous one reaches x >= 7
			// near its stop at 8.
			if(currentSpaceman>0)
			{
				if(!(spaceman[currentSpaceman-1].transform.position.x < 7))
				{
					launched = true;
					if(!(bar.transform.localScale.x<barGoals[difficulty-1]))
					{
						StartCoroutine(Success());
					}
					else
					{
						StartCoroutine(Failure());
					}
					// Success has already raised currentSpaceman, so a third success leaves
					// launched true and blocks further clicks; after Failure the count is
					// unchanged and launched is cleared.
					if(currentSpaceman!=3)
					{
						launched = false;
					}
					return;
				}
			}
			if(currentSpaceman==0)
			{
				launched = true;
				if(!(bar.transform.localScale.x<barGoals[difficulty-1]))
				{
					StartCoroutine(Success());
				}
				else
				{
					StartCoroutine(Failure());
				}
				if(currentSpaceman!=3)
				{
					launched = false;
				}
			}
		}
	}

	public virtual IEnumerator ColorChange()
	{
		// Waits until half a second of the round has passed before tinting the background.
		while(timer>length-0.5f)
		{
			yield return null;
		}
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor",colorForChange,SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
}
