/*
 * Runs a timed dialing minigame in which the player pages through a phone book and dials the
 * number shown on page 0. Start picks a random number, writes it into page 0 and puts the player
 * on a random other page. Update sends key presses and one tracked finger into PageUp, PageDown
 * and AddNumber, and each of these redraws the text through UpdatePage. Dialing the goal digits,
 * or the timer running out, starts Finish. Finish sets finished first, so all later input is
 * ignored, and then reports the result to the GameController object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PhoneCall : MonoBehaviour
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
	/// <summary>
	/// Set after a tracked finger's first frame, so one touch presses at most one button. It is
	/// cleared only when that finger disappears.
	/// </summary>
	[HideInInspector]
	public bool clicked;
	public Page[] pages;
	public string[] possibleNumbersText;
	/// <summary>
	/// Parallel to possibleNumbersText: Start uses the same random index into both arrays, so their
	/// lengths must match.
	/// </summary>
	public string[] possibleNumbers;
	/// <summary>
	/// Element j is the button for digit j + 1, because Update dials button + 1.
	/// </summary>
	public GameObject[] numbers;
	public GameObject upButton;
	public GameObject downButton;
	public TextMesh displayText;
	[HideInInspector]
	public string currentNumber;
	[HideInInspector]
	public string currentNumberDisplay;
	[HideInInspector]
	public float numberDistance;
	[HideInInspector]
	public float buttonDistance;
	[HideInInspector]
	public string goalNumber;
	/// <summary>
	/// Held as a float but always a whole number; it is cast to int to index pages.
	/// </summary>
	[HideInInspector]
	public float currentPage;
	public SpriteRenderer front;
	public AudioClip ring;
	public AudioClip phoneSound;
	
	public PhoneCall()
	{
	}

	public virtual void Start()
	{
		importantFinger = -1;
		clicked = false;
		currentNumber = string.Empty;
		currentNumberDisplay = string.Empty;
		numberDistance = 2;
		buttonDistance = 2;
		int number = Random.Range(0, possibleNumbersText.Length);
		pages[0].numberText = possibleNumbersText[number];
		pages[0].phoneNumber = possibleNumbers[number];
		// Integer Random.Range excludes its maximum, so the starting page is 1 to pages.Length - 1
		// and never the page holding the number.
		currentPage = Random.Range(1, pages.Length);
		goalNumber = pages[0].phoneNumber;
		// The front sprite starts fully transparent and is shown only when the call succeeds.
		Color color  = front.color;
		color.a = 0;
		front.color = color;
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
		// The time limit drops one second per speed level but never goes below 12: speed 1 gives
		// 16 s, and speed 5 or more gives 12 s.
		length = Mathf.Max(17 - speed, 12);
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		if (colorChange) StartCoroutine(ColorChange());
		UpdatePage();
		Play();
	}

	public virtual void Update()
	{
		// Tells MicroGameManager whether the player is currently on the page that holds the
		// number.
		if (currentPage == 0)
		{
			MicroGameManager.choice = 1;
		}
		else
		{
			MicroGameManager.choice = 0;
		}
		if (Input.GetKeyDown("up")) PageUp();
		if (Input.GetKeyDown("down")) PageDown();
		if (Input.GetKeyDown("1")) AddNumber(1);
		if (Input.GetKeyDown("2")) AddNumber(2);
		if (Input.GetKeyDown("3")) AddNumber(3);
		if (Input.GetKeyDown("4")) AddNumber(4);
		if (Input.GetKeyDown("5")) AddNumber(5);
		if (Input.GetKeyDown("6")) AddNumber(6);
		if (Input.GetKeyDown("7")) AddNumber(7);
		if (Input.GetKeyDown("8")) AddNumber(8);
		if (Input.GetKeyDown("9")) AddNumber(9);
		timer -= Time.deltaTime;
		// Finish sets finished during its first synchronous step, so this starts at most one
		// failing finish.
		if (!(timer >= 0) && !finished) StartCoroutine_Auto(Finish(false, 0));
		if (importantFinger == -1)
		{
			for (int i = 0; i < Finger.identity.Length; i++)
			{
				if (Finger.GetExists(i) && Finger.GetInGame(i))
				{
					importantFinger = i;
					break;
				}
			}
		}
		if (Finger.GetExists(importantFinger) && !Master.paused)
		{
			if (!clicked)
			{
				// Finds the nearest digit button first; the up and down buttons, marked -2 and -3,
				// win only if they are strictly closer.
				float distance = 1000;
				int button = -1;
				for (int j = 0; j < numbers.Length; j++)
				{
					if (Vector2.Distance(Finger.GetPosition(importantFinger), (Vector2)(numbers[j].transform.position)) < distance)
					{
						distance = Vector2.Distance(Finger.GetPosition(importantFinger), (Vector2)(numbers[j].transform.position));
						button = j;
					}
				}
				if (Vector2.Distance(Finger.GetPosition(importantFinger), (Vector2)(upButton.transform.position)) < distance)
				{
					distance = Vector2.Distance(Finger.GetPosition(importantFinger), (Vector2)(upButton.transform.position));
					button = -2;
				}
				if (Vector2.Distance(Finger.GetPosition(importantFinger), (Vector2)(downButton.transform.position)) < distance)
				{
					distance = Vector2.Distance(Finger.GetPosition(importantFinger), (Vector2)(downButton.transform.position));
					button = -3;
				}
				// A press counts only within numberDistance, but clicked is set either way, so a
				// missed touch does nothing more until it is lifted.
				if (distance < numberDistance)
				{
					if (button == -2)
					{
						PageUp();
					}
					else if (button == -3)
					{
						PageDown();
					}
					else
					{
						AudioManager.PlaySound(phoneSound, 1, Random.Range(0.6f, 1.4f));
						AddNumber(button + 1);
					}
				}
				clicked = true;
			}
		}
		else if (!Finger.GetExists(importantFinger))
		{
			// The finger was lifted: forget it so the next touch can be tracked and can press
			// again.
			clicked = false;
			importantFinger = -1;
		}
	}

	public virtual void Play()
	{
	}

	public virtual void PageUp()
	{
		if (!finished)
		{
			currentPage += 1;
			// Wraps past the last page back to page 0; entered digits are dropped on every page
			// change.
			if (!(currentPage < pages.Length))
			{
				currentPage = 0;
			}
			currentNumber = string.Empty;
			currentNumberDisplay = string.Empty;
			UpdatePage();
		}
	}

	public virtual void PageDown()
	{
		if (!finished)
		{
			currentPage -= 1;
			if (!(currentPage >= 0))
			{
				// Going below page 0 wraps to the last page.
				currentPage = pages.Length - 1;
			}
			currentNumber = string.Empty;
			currentNumberDisplay = string.Empty;
			UpdatePage();
		}
	}
	
	public virtual void UpdatePage()
	{
		// Shows the page's three lines, its number text and the formatted digits, separated by
		// blank lines.
		displayText.text = pages[((int)currentPage)].line1 + "\n" + pages[((int)currentPage)].line2 + "\n" + pages[((int)currentPage)].line3 + "\n\n" + pages[((int)currentPage)].numberText + "\n\n" + currentNumberDisplay;
	}

	public virtual IEnumerator Finish(bool completionStatus, float waitTime)
	{
		if (!finished)
		{
			// Set before the wait so that input and repeat calls are blocked from the coroutine's
			// first synchronous step.
			finished = true;
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if (colorChange) GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void AddNumber(int number)
	{
		if (!finished)
		{
			string num = null;
			var digit = number;
			// Maps 1–9 to its character. Any other value leaves num null, and concatenating null
			// adds nothing.
			while (true)
			{
				if ((digit == 1))
				{
					num = "1";
					break;
				}
				if ((digit == 2))
				{
					num = "2";
					break;
				}
				if ((digit == 3))
				{
					num = "3";
					break;
				}
				if ((digit == 4))
				{
					num = "4";
					break;
				}
				if ((digit == 5))
				{
					num = "5";
					break;
				}
				if ((digit == 6))
				{
					num = "6";
					break;
				}
				if ((digit == 7))
				{
					num = "7";
					break;
				}
				if ((digit == 8))
				{
					num = "8";
					break;
				}
				if ((digit == 9))
				{
					num = "9";
					break;
				}
				else
				{
					break;
				}
			}
			currentNumber = currentNumber + num;
			// Keeps only the last ten digits by dropping the oldest one.
			if (currentNumber.Length > 10) currentNumber = currentNumber.Substring(1);
			// Formats from the right. Ten digits 5551234567 become (555) 123-4567, and nine digits
			// give a two-digit area code. Five to eight digits get one dash before the last four,
			// so 12345 becomes 1-2345. Up to four digits show as they are.
			if (currentNumber.Length > 8) currentNumberDisplay = "(" + currentNumber.Substring(0, currentNumber.Length - 7) + ") " + currentNumber.Substring(currentNumber.Length - 7, 3) + "-" + currentNumber.Substring(currentNumber.Length - 4);
			else if (currentNumber.Length > 4) currentNumberDisplay = currentNumber.Substring(0, currentNumber.Length - 4) + "-" + currentNumber.Substring(currentNumber.Length - 4);
			else currentNumberDisplay = currentNumber;
			UpdatePage();
			Debug.Log("Current: " + currentNumber + " GoalNumber: " + goalNumber + " Finished?: " + finished);
			// The check ignores which page is current, so the goal can be dialed from any page.
			if (currentNumber == goalNumber && !finished)
			{
				AudioManager.PlaySound(ring, 1); 
				// Success is reported after a 0.5 s delay, and the front sprite is made fully
				// visible.
				StartCoroutine_Auto(Finish(true, 0.5f));
				Color color  = front.color;
				color.a = 1;
				front.color = color;
			}
		}
	}

	public virtual IEnumerator ColorChange()
	{
		while (timer > length - 0.5f) yield return null;
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
        yield return null;
	}
	
	public virtual void Main()
	{
	}
	
}
