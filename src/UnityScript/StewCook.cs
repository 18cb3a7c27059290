/*
 * Runs a timed cooking minigame. Fifty items, mostly good foods with some garbage, are released
 * one by one along a path of locations, and players drag them with any fingers into the pot at
 * goalLocation. Start rolls 2 + difficulty required foods, shown as black silhouettes, and builds
 * the items. Play then launches SendFood for each item in turn, which advances a track position
 * that Update copies onto every item that is not held. An item reaching the pot is judged once: a
 * required food lights its silhouette and all silhouettes lit wins, while garbage or the timer
 * running out loses.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StewCook : MonoBehaviour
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
	/// Per finger index: true once that finger holds an item, so it grabs only one item until it
	/// leaves. Start sizes it for five fingers.
	/// </summary>
	[HideInInspector]
	public bool[] clicked;
	public GameObject[] goodFoods;
	public GameObject[] garbage;
	[HideInInspector]
	public int[] requiredFoodNumbers;
	[HideInInspector]
	public bool[] requiredFoodDone;
	[HideInInspector]
	public GameObject[] requiredGood;
	[HideInInspector]
	public GameObject[] spinningFoods;
	/// <summary>
	/// The goodFoods index of each item: -1 for garbage and -10 once the item has filled a slot.
	/// </summary>
	[HideInInspector]
	public int[] spinningFoodsValues;
	[HideInInspector]
	public bool[] spinningFoodsGood;
	[HideInInspector]
	public bool[] spinningFoodsDone;
	/// <summary>
	/// Finger index holding each item, or -1 when the item follows its track.
	/// </summary>
	[HideInInspector]
	public int[] spinningFoodsHeld;
	/// <summary>
	/// Track position written by SendFood. It keeps advancing while the item is held, so a released
	/// item snaps to where it would have been.
	/// </summary>
	[HideInInspector]
	public Vector3[] spinningFoodsPosition;
	/// <summary>
	/// Index 0 holds items not yet released and 1 is where SendFood releases them. Indices 2 to the
	/// second-to-last are walked in order, and the last is jumped to at the end.
	/// </summary>
	public Vector3[] locations;
	public ParticleSystem particleObject;
	[HideInInspector]
	public float allowableDistance;
	[HideInInspector]
	public Vector2 goalLocation;
	[HideInInspector]
	public float submitDistance;
	[HideInInspector]
	public float gameSpeed;
	public AudioClip bubbles;
	public AudioClip burn;
	public Color goodColor;
	public Color badColor;
	
	public StewCook()
	{
	}

	public virtual void Start()
	{
		importantFinger = -1;
		clicked = new bool[5];
		clicked = new bool[5];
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
		// Track speed in units per second; speed 1 gives 5.7.
		gameSpeed = 3 + 2.7f * speed;
		allowableDistance = 3.2f;
		goalLocation = new Vector2(0, -7);
		submitDistance = 3.5f;
		// These three arrays have one slot per required food, 2 + difficulty in all.
		requiredFoodNumbers = new int[2 + difficulty];
		requiredFoodDone = new bool[2 + difficulty];
		requiredGood = new GameObject[2 + difficulty];
		spinningFoods = new GameObject[50];
		spinningFoodsValues = new int[50];
		spinningFoodsGood = new bool[50];
		spinningFoodsDone = new bool[50];
		spinningFoodsPosition = new Vector3[50];
		spinningFoodsHeld = new int[50];
		// Time scales with the number of required foods: difficulty 1 and speed 1 give 3 × 2.8 =
		// 8.4 s.
		length = (difficulty + 2) * (3 - speed * 0.2f);
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		for (int i = 0; i < requiredFoodNumbers.Length; i++)
		{
			// Required foods are drawn independently, so the same food can be wanted twice.
			int num = Random.Range(0, goodFoods.Length);
			requiredFoodNumbers[i] = num;
			requiredFoodDone[i] = false;
			requiredGood[i] = (GameObject)(GameObject.Instantiate(goodFoods[requiredFoodNumbers[i]]));
			requiredGood[i].transform.parent = transform;
			requiredGood[i].transform.localScale = Vector3.one;
			Vector3 newPosition = requiredGood[i].transform.position;
			newPosition.y = -7.3f;
			requiredGood[i].transform.position = newPosition;
			Vector3 newPosition2 = requiredGood[i].transform.position;
			// Silhouettes sit in a row along the bottom, 1.48 units apart starting at x = -3.7.
			newPosition2.x = -3.7f + i * 1.48f;
			requiredGood[i].transform.position = newPosition2;
			Vector3 newPosition3 = requiredGood[i].transform.position;
			newPosition3.z = 3;
			requiredGood[i].transform.position = newPosition3;
			((SpriteRenderer)requiredGood[i].GetComponent(typeof(SpriteRenderer))).color = Color.black;
		}
		int goodFoodIndex = -1;
		for (int i = 0; i < spinningFoods.Length; i++)
		{
			// About one item in five is garbage. The rest cycle through goodFoods in order, so
			// every food type keeps appearing.
			if (!(Random.value >= 0.2f))
			{
				spinningFoods[i] = (GameObject)(GameObject.Instantiate(garbage[Random.Range(0, garbage.Length)]));
				spinningFoodsValues[i] = -1;
				spinningFoodsGood[i] = false;
			}
			else
			{
				goodFoodIndex++;
				if (goodFoodIndex == goodFoods.Length) goodFoodIndex = 0;
				spinningFoods[i] = (GameObject)(GameObject.Instantiate(goodFoods[goodFoodIndex]));
				spinningFoodsValues[i] = goodFoodIndex;
				spinningFoodsGood[i] = true;
			}
			spinningFoods[i].transform.parent = transform;
			spinningFoods[i].transform.localScale = Vector3.one;
			// All items wait at locations[0] until SendFood picks them up.
			spinningFoods[i].transform.position = locations[0];
			spinningFoodsPosition[i] = locations[0];
			spinningFoodsHeld[i] = -1;
			spinningFoodsDone[i] = false;
		}
		if (colorChange) StartCoroutine(ColorChange());
		StartCoroutine_Auto(Play());
	}

	public virtual void Update()
	{
		timer -= Time.deltaTime;
		if (!(timer >= 0) && !finished) 
		{
			// Starting Finish sets finished at once, so the burn sound plays only on the first
			// expired frame.
			StartCoroutine_Auto(Finish(false, 0));
			AudioManager.PlaySound(burn, 1);
		}
		for (int i = 0; i < Finger.identity.Length; i++)
			{
				// A free finger grabs the nearest item not yet in the pot. A touch that lands on
				// nothing stays free and keeps trying as it moves.
				if (!Master.paused && Finger.GetExists(i) && Finger.GetInGame(i) && !clicked[i] && !finished)
				{
					float distance = 1000;
					int food = -1;
					for (int j = 0; j < spinningFoods.Length; j++)
					{
						if (Vector2.Distance(Finger.GetPosition(i), (Vector2)(spinningFoods[j].transform.position)) < distance)
						{
							if (!spinningFoodsDone[j])
							{
								distance = Vector2.Distance(Finger.GetPosition(i), (Vector2)(spinningFoods[j].transform.position));
								food = j;
							}
						}
					}
					// food stays -1 only while distance stays 1000, so this test also keeps the
					// index valid.
					if (distance < allowableDistance)
					{
						spinningFoodsHeld[food] = i;
						clicked[i] = true;
					}
				}
				else if (!Finger.GetExists(i) || !Finger.GetInGame(i))
				{
					// A lifted finger drops whatever it held, and that item snaps back to its
					// track position.
					for (int j = 0; j < spinningFoods.Length; j++)
					{
						if (spinningFoodsHeld[j] == i) spinningFoodsHeld[j] = -1;
					}
					clicked[i] = false;
				}	
			}
		for (int i = 0; i < spinningFoods.Length; i++)
		{
			// Each item is judged once, when it first comes within submitDistance of the pot,
			// whether it is held or not.
			if (Vector2.Distance((Vector2)(spinningFoods[i].transform.position), goalLocation) < submitDistance && !spinningFoodsDone[i])
			{
				spinningFoodsDone[i] = true;
				if (spinningFoodsGood[i])
				{
					// Counts down from the full number of slots: each slot filled earlier, and the
					// one this item fills, subtracts one.
					int remaining = requiredFoodNumbers.Length;
					for (int j = 0; j < requiredFoodNumbers.Length; j++)
					{
						if (requiredFoodDone[j])
						{
							remaining--;
							((SpriteRenderer)requiredGood[j].GetComponent(typeof(SpriteRenderer))).color = Color.white;
						}
						else if (spinningFoodsValues[i] == requiredFoodNumbers[j])
						{
							// Marks the item as used so it fills only one slot; a second matching
							// slot must wait for another item.
							spinningFoodsValues[i] = -10;
							remaining--;
							requiredFoodDone[j] = true;
							((SpriteRenderer)requiredGood[j].GetComponent(typeof(SpriteRenderer))).color = Color.white;
						}
					}
					// A good food that no slot wants still goes into the pot but does not change
					// the outcome.
					if (remaining == 0)
					{
						 if (!this.finished) AudioManager.PlaySound(bubbles, 1);
						StartCoroutine_Auto(Finish(true, 1));
						particleObject.emissionRate = 140;
						particleObject.startColor = goodColor;
					}
				}
				else
				{
					 // Garbage loses at once unless Finish has already run, since Finish acts only
					 // on its first call.
					 StartCoroutine_Auto(Finish(false, 1));
					particleObject.emissionRate = 300;
					particleObject.startColor = badColor;
				}
			}
			if (spinningFoodsHeld[i] == -1)
			{
				if (spinningFoodsDone[i])
				{
					// Items in the pot slide toward goalLocation at 20 units per second and are
					// placed at z = 10.
					spinningFoods[i].transform.position = Vector2.MoveTowards((Vector2)(spinningFoods[i].transform.position), goalLocation, Time.deltaTime * 20);
					Vector3 newPosition = spinningFoods[i].transform.position;
					newPosition.z = 10;
					spinningFoods[i].transform.position = newPosition;
				}
				else
				{
					spinningFoods[i].transform.position = spinningFoodsPosition[i];
					Color color  = ((SpriteRenderer)spinningFoods[i].GetComponent(typeof(SpriteRenderer))).color;
					// Fades items near the top of the track: alpha is the distance from y = 8, so
					// y = 7.5 gives 0.5.
					color.a = Mathf.Abs(spinningFoods[i].transform.position.y - 8);
					((SpriteRenderer)spinningFoods[i].GetComponent(typeof(SpriteRenderer))).color = color;
				}
			}
			else
			{
				// Held items follow their finger and are drawn fully opaque.
				spinningFoods[i].transform.position = Finger.GetPosition(spinningFoodsHeld[i]);
				Color color  = ((SpriteRenderer)spinningFoods[i].GetComponent(typeof(SpriteRenderer))).color;
				color.a = 1;
				((SpriteRenderer)spinningFoods[i].GetComponent(typeof(SpriteRenderer))).color = color;
			}
		}
	}
	
	public virtual IEnumerator Play()
	{
		for (int i = 0; i < spinningFoods.Length; i++)
		{
			StartCoroutine_Auto(SendFood(i));
			// Items are released 3 / gameSpeed seconds apart, about 0.53 s at speed 1, which keeps
			// them about three units apart on the track.
			yield return new WaitForSeconds(3 / gameSpeed);
		}
	}
	
	public virtual IEnumerator SendFood(int number)
	{
		spinningFoodsPosition[number] = locations[1];
		// Walks each intermediate location in turn at gameSpeed units per second, counting a point
		// as reached within 0.1.
		for (int i = 2; i < locations.Length - 1; i++)
		{
			while (Vector2.Distance((Vector2)(spinningFoodsPosition[number]), (Vector2)(locations[i])) > 0.1f)
			{
				spinningFoodsPosition[number] = Vector3.MoveTowards(spinningFoodsPosition[number], locations[i], Time.deltaTime * gameSpeed);
				yield return null;
			}
		}
		// Finally jumps to the last location instead of moving toward it.
		spinningFoodsPosition[number] = locations[locations.Length - 1];
        yield break;
	}

	public virtual IEnumerator Finish(bool completionStatus, float waitTime)
	{
		if (!finished)
		{
			// Set before the wait, so any later win or loss in the same game is ignored.
			finished = true;
			yield return new WaitForSeconds(waitTime);
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if (colorChange) GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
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
