/*
 * Runs a timed minigame where peanut bundles stacked at an injector are dropped, one per tap, into
 * a row of boxes sliding right. Start sizes the arrays from difficulty, lays out peanuts and
 * boxes, and gives UITimer a round length. Each Update then moves peanuts by their peanutsFree
 * state, slides the boxes, catches peanuts that land in a box near the centre, and decides the
 * result. Finish reports that result once, guarded by finished.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class BoxFill : MonoBehaviour
{
	[HideInInspector]
	public int speed;

	[HideInInspector]
	public int difficulty;

	[HideInInspector]
	public bool finished;

	public GameObject boxPrefab;

	public GameObject peanutBundlePrefab;

	[HideInInspector]
	public GameObject[] boxes;

	[HideInInspector]
	public GameObject[] peanuts;

	[HideInInspector]
	public float[] peanutsTarget;

	/// <summary>
	/// Per-peanut state: 0 rests in the stack, easing toward its peanutsTarget height; 1 is falling
	/// after a tap; 2 is caught and follows its box.
	/// </summary>
	[HideInInspector]
	public int[] peanutsFree;

	/// <summary>
	/// Index of the next peanut a tap releases; it keeps counting past the last peanut.
	/// </summary>
	[HideInInspector]
	public int currentPeanut;

	public GameObject injector;

	[HideInInspector]
	public float boxSpeed;

	[HideInInspector]
	public int progress;

	[HideInInspector]
	public int goal;

	[HideInInspector]
	public float length;

	[HideInInspector]
	public bool clicked;

	/// <summary>
	/// Index of the finger being followed, or -1 when none is tracked.
	/// </summary>
	[HideInInspector]
	public int importantFinger;

	public AudioClip peanutCatchSound;

	public BoxFill()
	{
	}

	public virtual void Start()
	{
		importantFinger = -1;
		clicked = false;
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
		// At difficulty 1 there are 2 + 2 = 4 peanuts and 4 + (9 - 1) = 12 boxes.
		peanuts = new GameObject[2 + difficulty * 2];
		peanutsTarget = new float[peanuts.Length];
		peanutsFree = new int[peanuts.Length];
		currentPeanut = 0;
		boxes = new GameObject[peanuts.Length + (9 - difficulty)];
		for (int i = 0; i < peanuts.Length; i = 1 + i)
		{
			// Peanuts stack upward 1.3 units apart from 3 below the injector, index 0 lowest, with
			// random sideways jitter and a random quarter-turn. Each starting height becomes that
			// peanut's resting target.
			peanuts[i] = (GameObject)UnityEngine.Object.Instantiate(peanutBundlePrefab, injector.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.3f), -3f + (float)i * 1.3f, 0.1f), Quaternion.identity);
			Quaternion rotation = peanuts[i].transform.rotation;
			Vector3 eulerAngles = rotation.eulerAngles;
			eulerAngles.z = 90 * UnityEngine.Random.Range(0, 4);
			rotation.eulerAngles = eulerAngles;
			peanuts[i].transform.rotation = rotation;
			peanutsTarget[i] = peanuts[i].transform.position.y;
			peanutsFree[i] = 0;
			peanuts[i].transform.parent = transform;
		}
		for (int j = 0; j < boxes.Length; j = 1 + j)
		{
			// Boxes queue to the left 6 units apart, starting 12 units back plus 2 more per speed
			// step.
			boxes[j] = (GameObject)UnityEngine.Object.Instantiate(boxPrefab, transform.position - new Vector3(12 + (j * 6 + speed * 2), 4.5f, 2f), Quaternion.identity);
			boxes[j].transform.parent = transform;
		}
		progress = 0;
		goal = peanuts.Length;
		// Length is the time the last box needs to reach x 3 at the rate Update uses. With speed 1
		// and this object at x 0, the twelfth box starts at -80, giving 83 / 8 ≈ 10.4 seconds.
		length = Mathf.Abs(boxes[boxes.Length - 1].transform.position.x - 3f) / (float)(speed * 3 + 5);
		UITimer.currentTarget = length;
		UITimer.counter = 0;
	}

	public virtual void Update()
	{
		// With no finger tracked, clicked is cleared and the first existing in-game finger is
		// adopted, so each new touch allows one tap.
		if (importantFinger == -1)
		{
			clicked = false;
			for (int i = 0; i < Finger.identity.Length; i = 1 + i)
			{
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}
		if (Finger.GetExists(importantFinger) && Finger.GetInGame(importantFinger))
		{
			// A touch counts only inside the 9-unit square around the origin and while not paused.
			if (!(Mathf.Abs(Finger.GetPosition(importantFinger).x) >= 9f) && !(Mathf.Abs(Finger.GetPosition(importantFinger).y) >= 9f) && !clicked && !Master.paused)
			{
				Clicked();
				clicked = true;
			}
		}
		else if (!Finger.GetExists(importantFinger))
		{
			importantFinger = -1;
		}
		boxSpeed = Time.deltaTime * (float)(speed * 3 + 5);
		// The space key taps without the once-per-touch guard.
		if (Input.GetKeyDown("space"))
		{
			Clicked();
		}
		for (int j = 0; j < peanuts.Length; j = 1 + j)
		{
			if (peanutsFree[j] == 0)
			{
				Vector3 position = peanuts[j].transform.position;
				// Resting peanuts ease toward their target at 15 units per second, so the stack
				// settles after Clicked lowers the targets.
				position.y = Mathf.MoveTowards(position.y, peanutsTarget[j], Time.deltaTime * 15f);
				peanuts[j].transform.position = position;
			}
			else if (peanutsFree[j] == 1)
			{
				Vector3 position = peanuts[j].transform.position;
				position.y -= Time.deltaTime * 25f;
				peanuts[j].transform.position = position;
			}
			else if (peanutsFree[j] == 2)
			{
				// Caught peanuts slide to their box's centre, keeping their own depth.
				peanuts[j].transform.position = Vector3.MoveTowards(peanuts[j].transform.position, new Vector3(peanuts[j].transform.parent.position.x, peanuts[j].transform.parent.position.y, peanuts[j].transform.position.z), Time.deltaTime * 15f);
			}
		}
		for (int k = 0; k < boxes.Length; k = 1 + k)
		{
			Vector3 position = boxes[k].transform.position;
			position.x += boxSpeed;
			boxes[k].transform.position = position;
			for (int l = 0; l < peanuts.Length; l = 1 + l)
			{
				// A peanut between y -3.4 and -2.5 while this box is within 2 units of x 0 is
				// parented to the box so it rides along.
				if (!(peanuts[l].transform.position.y >= -2.5f) && !(peanuts[l].transform.position.y <= -3.4f) && !(Mathf.Abs(boxes[k].transform.position.x) >= 2f))
				{
					peanuts[l].transform.parent = boxes[k].transform;
					peanutsFree[l] = 2;
					continue;
				}
				// A peanut below y -7 was missed and loses the round.
				if (!(peanuts[l].transform.position.y >= -7f) && !finished)
				{
					Finish(false);
				}
			}
		}
		// Progress is recounted every frame from the caught state, and the round is won once all
		// peanuts are caught.
		progress = 0;
		for (int m = 0; m < peanuts.Length; m = 1 + m)
		{
			if (peanutsFree[m] == 2)
			{
				progress++;
			}
		}
		if (progress >= goal && !finished)
		{
			Finish(true);
		}
		// Losing when the last box reaches x 3 matches the end of the timer length.
		if (!(boxes[boxes.Length - 1].transform.position.x < 3f) && !finished)
		{
			Finish(false);
		}
	}

	public virtual void Clicked()
	{
		// Walking from the top down, a target copies the slot below before that slot changes,
		// lowering the stack one slot.
		for (int num = peanutsTarget.Length - 1; num > 0; num--)
		{
			if (!RuntimeServices.EqualityOperator(peanutsFree[num - 1], true))
			{
				peanutsTarget[num] = peanutsTarget[num - 1];
			}
		}
		// Taps after the last peanut still shift targets and advance currentPeanut but release
		// nothing.
		if (currentPeanut < peanutsFree.Length)
		{
			AudioManager.PlaySound(peanutCatchSound, 0.09f, UnityEngine.Random.Range(0.8f, 1.1f));
			peanutsFree[currentPeanut] = 1;
		}
		currentPeanut++;
	}

	public virtual void Finish(bool completionStatus)
	{
		UITimer.soundsOn = !completionStatus;
		if (!completionStatus)
		{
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
		// finished latches so Update's checks do not report a second result.
		finished = true;
	}

	public virtual void SendTutorial()
	{
		// A per-object failure count is saved in PlayerPrefs under "TutorialFor:" plus this
		// object's name, starting at 1.
		if (PlayerPrefs.HasKey(RuntimeServices.op_Addition("TutorialFor:", transform.name)))
		{
			PlayerPrefs.SetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name), PlayerPrefs.GetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name)) + 1);
		}
		else
		{
			PlayerPrefs.SetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name), 1);
		}
		// From the second failure on, in the launcher scene, before the world's BeatEndPlayed flag
		// is set and outside hard mode, a hint shows. The count is then set to -1, so three more
		// failures are needed to reach 2 again.
		if (PlayerPrefs.GetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name)) > 1 && Application.loadedLevelName == "MicroGameLauncher" && PlayerPrefs.GetInt(RuntimeServices.op_Addition(Master.currentWorld.basic.worldNameVar, "BeatEndPlayed")) == 0 && !Master.hardMode)
		{
			((GameManager)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameManager))).TurnOnNotification("Tap the Peanut Injector as the boxes pass!");
			PlayerPrefs.SetInt(RuntimeServices.op_Addition("TutorialFor:", transform.name), -1);
		}
	}

	public virtual void Main()
	{
	}
}
