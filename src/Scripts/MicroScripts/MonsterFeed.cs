/*
 * A tapping microgame in which a level value starts at the goal and drains every frame in Play,
 * while each tap or space press adds 5 through Clicked. While the level sits outside the leniency
 * band around the goal, monsterTimer counts down and the warning sign flashes, and the monster's
 * sprite and shake grow until the timer passes zero and the game is lost. Lasting until Update's
 * length timer runs out wins instead. Start sets every scale and limit before launching the Play
 * and MonsterShake coroutines, and Finish reports the result to whichever controller the loaded
 * scene uses.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MonsterFeed : MonoBehaviour
{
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

	public GameObject monster;

	public GameObject aim;

	public GameObject aimAmount;

	[HideInInspector]
	public float aimAmountComplete;

	public GameObject[] pointer;

	[HideInInspector]
	public float pointerBottom;

	[HideInInspector]
	public float pointerTop;

	[HideInInspector]
	public float pointerAmount;

	[HideInInspector]
	public float currentLevel;

	[HideInInspector]
	public float goal;

	[HideInInspector]
	public float[] goalLeniency;

	[HideInInspector]
	public float monsterTimer;

	[HideInInspector]
	public float monsterOrigin;

	[HideInInspector]
	public float monsterShake;

	public GameObject peanutEmitter;

	public Sprite[] monsterSprites;

	public Sprite[] aimSprites;

	public Sprite[] warningSprites;

	[HideInInspector]
	public int warningHolder;

	public SpriteRenderer warningRenderer;

	[HideInInspector]
	public float warningCounter;

	[HideInInspector]
	public int importantFinger;

	[HideInInspector]
	public bool clicked;

	public AudioClip peanutPoop;

	public virtual void Start()
	{
		warningHolder = 0;
		warningCounter = 0.2f;
		if (Application.loadedLevelName == "MicroTester")
		{
			speed = (int)MicroTester.timeMultiplier;
			difficulty = MicroTester.difficulty;
		}
		else
		{
			speed = GameManager.bossDifficulty;
			difficulty = GameManager.bossDifficulty;
		}
		// Difficulties 1 to 3 each get their own aim sprite, and anything higher reuses the third.
		if (difficulty < 4)
		{
			((SpriteRenderer)aim.GetComponent(typeof(SpriteRenderer))).sprite = aimSprites[difficulty - 1];
		}
		else
		{
			((SpriteRenderer)aim.GetComponent(typeof(SpriteRenderer))).sprite = aimSprites[2];
		}
		// The full-bar y scale, which Play later multiplies by the level taken as a percentage.
		aimAmountComplete = aimAmount.transform.localScale.y;
		goal = 68.5f;
		goalLeniency = new float[3]
		{
			27f,
			15.5f,
			8.5f
		};
		pointerBottom = -7.5f;
		pointerTop = 4.4f;
		// A span of 11.9 world units, and currentLevel is a 0 to 100 percentage of it.
		pointerAmount = pointerTop - pointerBottom;
		monsterTimer = 1.5f;
		monsterOrigin = monster.transform.position.y;
		monsterShake = 0.1f;
		for (int i = 0; i < pointer.Length; i++)
		{
			Vector3 position = pointer[i].transform.position;
			position.y = pointerBottom;
			pointer[i].transform.position = position;
		}
		currentLevel = goal;
		// This is integer division, so speeds 1 and 2 give 5 seconds, speed 3 gives 4 and speed 6
		// gives 3.
		length = 5 - speed / 3;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		timer = length;
		for (int i = 0; i < pointer.Length; i++)
		{
			Vector3 position = pointer[i].transform.position;
			// At the goal of 68.5 this gives y = -7.5 + 0.119 * 68.5, about 0.65.
			position.y = pointerBottom + pointerAmount / 100 * currentLevel;
			pointer[i].transform.position = position;
		}
		StartCoroutine(MonsterShake());
		StartCoroutine(Play());
	}

	public virtual void Update()
	{
		// -1 means no finger is tracked, so the first existing in-game finger is adopted and
		// clicked is cleared to let its touch count as a tap.
		if (importantFinger == -1)
		{
			clicked = false;
			for (int i = 0; i < Finger.identity.Length; i++)
			{
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}
		// clicked makes a held finger count once, and it only resets after that finger vanishes
		// and another is adopted.
		if (Finger.GetExists(importantFinger) && Finger.GetInGame(importantFinger) && !Master.paused && !clicked)
		{
			Clicked();
			clicked = true;
		}
		else if (!Finger.GetExists(importantFinger))
		{
			importantFinger = -1;
		}
		if (Input.GetKeyDown("space"))
		{
			Clicked();
		}
		timer -= Time.deltaTime;
		// finished stops this from firing twice, and getting to zero without having lost counts as
		// a win.
		if (!(timer >= 0f) && !finished)
		{
			Finish(true);
		}
	}

	public virtual IEnumerator Play()
	{
		yield return new WaitForSeconds(0.4f);
		while (true)
		{
			// The drain is 20 per second at speed 1 and 30 at speed 3, so at difficulty 1 an
			// untouched level leaves the band 27 below the goal after 1.35 seconds.
			currentLevel -= Time.deltaTime * (20 + 5 * (speed - 1));
			for (int i = 0; i < pointer.Length; i++)
			{
				Vector3 position = pointer[i].transform.position;
				position.y = pointerBottom + pointerAmount / 100 * currentLevel;
				pointer[i].transform.position = position;
			}
			// The index is clamped, so difficulty 3 and above all use the tightest band of 8.5.
			if (!(Mathf.Abs(currentLevel - goal) <= goalLeniency[Mathf.Min(difficulty - 1, goalLeniency.Length - 1)]))
			{
				monsterTimer -= Time.deltaTime;
				Warning();
			}
			else
			{
				// Coming back into the band resets the sign to its idle frame, but monsterTimer
				// keeps whatever time it has lost.
				warningRenderer.sprite = warningSprites[0];
				warningHolder = 0;
				warningCounter = 0f;
			}
			// monsterTimer starts at 1.5, shows the second sprite with light shake between 1 and
			// 0.5, the third with stronger shake between 0.5 and 0, and loses below 0.
			if (!(monsterTimer >= 1f) && !(monsterTimer <= 0.5f))
			{
				monsterShake = 0.1f;
				((SpriteRenderer)monster.GetComponent(typeof(SpriteRenderer))).sprite = monsterSprites[1];
			}
			else if (!(monsterTimer >= 0.5f) && !(monsterTimer <= 0f))
			{
				monsterShake = 0.3f;
				((SpriteRenderer)monster.GetComponent(typeof(SpriteRenderer))).sprite = monsterSprites[2];
			}
			else if (!(monsterTimer >= 0f) && !finished)
			{
				Finish(false);
			}
			Vector3 scale = aimAmount.transform.localScale;
			// At a level of 100 this is just under the full scale aimAmountComplete.
			scale.y = currentLevel * 0.01f * aimAmountComplete - 0.01f;
			aimAmount.transform.localScale = scale;
			yield return null;
		}
	}

	public virtual void Warning()
	{
		// Advances one frame every 0.2 seconds and wraps to index 1, so frame 0 is kept for the
		// idle sign.
		if (!(warningCounter > 0f))
		{
			warningHolder++;
			if (warningHolder >= warningSprites.Length)
			{
				warningHolder = 1;
			}
			warningRenderer.sprite = warningSprites[warningHolder];
			warningCounter = 0.2f;
		}
		warningCounter -= Time.deltaTime;
	}

	public virtual void Clicked()
	{
		AudioManager.PlaySound(peanutPoop, 0.1f, UnityEngine.Random.Range(0.7f, 1.1f));
		peanutEmitter.GetComponent<ParticleSystem>().Emit(1);
		// The last particle in the buffer is treated as the one just emitted and gets a random
		// quarter-turn rotation.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[peanutEmitter.GetComponent<ParticleSystem>().particleCount];
		peanutEmitter.GetComponent<ParticleSystem>().GetParticles(particles);
		particles[particles.Length - 1].rotation = UnityEngine.Random.Range(0, 4) * 90;
		peanutEmitter.GetComponent<ParticleSystem>().SetParticles(particles, peanutEmitter.GetComponent<ParticleSystem>().particleCount);
		currentLevel += 5f;
	}

	public virtual IEnumerator MonsterShake()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			Vector3 position = monster.transform.position;
			// monsterShake is read on each step, so changes from Play show on the next jitter.
			position.y = UnityEngine.Random.Range(monsterOrigin - monsterShake, monsterOrigin + monsterShake);
			monster.transform.position = position;
			yield return null;
		}
	}

	public virtual void Finish(bool completionStatus)
	{
		if (!completionStatus)
		{
			// Only losses count toward the tutorial hint.
			SendTutorial();
		}
		if (Application.loadedLevelName == "MicroTester")
		{
			((MicroTester)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(MicroTester))).GameComplete(completionStatus);
		}
		else
		{
			((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).GameComplete(completionStatus);
		}
		finished = true;
	}

	public virtual void SendTutorial()
	{
		// The loss counter is stored per game under the object's name.
		if (PlayerPrefs.HasKey("TutorialFor:" + transform.name))
		{
			PlayerPrefs.SetInt("TutorialFor:" + transform.name, PlayerPrefs.GetInt("TutorialFor:" + transform.name) + 1);
		}
		else
		{
			PlayerPrefs.SetInt("TutorialFor:" + transform.name, 1);
		}
		// The hint appears from the second loss in the launcher scene, before the world's ending
		// has played and outside hard mode, and the reset to -1 means it takes three more losses
		// to show again.
		if (PlayerPrefs.GetInt("TutorialFor:" + transform.name) > 1 && Application.loadedLevelName == "MicroGameLauncher" && PlayerPrefs.GetInt(Master.currentWorld.basic.worldNameVar + "BeatEndPlayed") == 0 && !Master.hardMode)
		{
			((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).TurnOnNotification("Keep the arrow in the green zone by tapping!");
			PlayerPrefs.SetInt("TutorialFor:" + transform.name, -1);
		}
	}
}
