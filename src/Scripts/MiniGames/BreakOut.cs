/*
 * Runs a timed Breakout microgame: Start sizes the round from the difficulty, hides some bricks at
 * random, spawns the balls with random upward momentum and may start a background colour
 * coroutine. Update then moves each ball by hand, reflecting off walls, paddle and bricks, and
 * moves the paddle with the first tracked finger. Finish reports the result once to the
 * GameController object, either when all bricks are gone or the timer runs out (a win), or when
 * every ball has dropped out (a loss).
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BreakOut : MonoBehaviour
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
	/// Bricks are hidden by setting their alpha to 0, and brickExists holds which ones still count
	/// for collision.
	/// </summary>
	public SpriteRenderer[] bricks;
	[HideInInspector]
	public System.Boolean[] brickExists;
	[HideInInspector]
	public int bricksToDestroy;
	public GameObject paddle;
	public GameObject ballPrefab;
	[HideInInspector]
	public GameObject[] balls;
	/// <summary>
	/// Per-ball velocity in world units per second, indexed the same as balls.
	/// </summary>
	[HideInInspector]
	public Vector2[] momentum;
	[HideInInspector]
	public float brickHeight;
	[HideInInspector]
	public float brickWidth;
	[HideInInspector]
	public float paddleHeight;
	[HideInInspector]
	public float paddleWidth;
	public GameObject burst;
	[HideInInspector]
	public GameObject mostRecentBurst;
	public AudioClip hitSound;

	public virtual void Start()
	{
		// -1 means no finger is steering the paddle yet.
		importantFinger = -1;
		brickExists = new System.Boolean[bricks.Length];
		brickHeight = 1.3f;
		brickWidth = 3.1f;
		paddleHeight = 2.2f;
		paddleWidth = 7;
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
		length = 6;
		timer = length;
		UITimer.currentTarget = length;
		UITimer.counter = 0;
		// Harder rounds get fewer balls: difficulty 1 gives 3 balls, difficulty 3 gives 1.
		balls = new GameObject[4 - difficulty];
		momentum = new Vector2[balls.Length];
		// Harder rounds remove fewer bricks up front, so more remain to be cleared: difficulty 1
		// hides 16, difficulty 3 hides 5.
		switch (difficulty)
		{
			case 1:
				bricksToDestroy = 16;
				break;
			case 2:
				bricksToDestroy = 10;
				break;
			case 3:
				bricksToDestroy = 5;
				break;
		}
		for (var i = 0; i < bricks.Length; i++)
		{
			brickExists[i] = true;
		}
		for (var i = 0; i < bricksToDestroy; i++)
		{
			DestroyBrick();
		}
		for (var i = 0; i < balls.Length; i++)
		{
			balls[i] = GameObject.Instantiate(ballPrefab, new Vector3(0, 0, transform.position.z), Quaternion.identity) as GameObject;
			balls[i].transform.parent = transform;
			balls[i].transform.localScale = new Vector3(1, 1, 1);
			// Horizontal momentum grows with speed: at speed 2 it lies between -20 and 20.
			momentum[i].x = Random.Range(-16f - speed * 2, 16f + speed * 2);
			momentum[i].y = Random.Range(20 + speed * 4.5f, 24 + speed * 4.5f);
			momentum = (Vector2[])Boo.Lang.Runtime.RuntimeServices.op_Multiply(momentum, Mathf.Max(speed, 2));
		}
		if (colorChange)
		{
			StartCoroutine(ColorChange());
		}
		Play();
	}

	public virtual void DestroyBrick()
	{
		// Tries up to 30 random picks for a brick that still exists, then falls back to the first
		// existing brick in array order.
		var destroyingIndex = Random.Range(0, bricks.Length);
		var attempts = 0;
		while (!(brickExists[destroyingIndex]) && attempts < 30)
		{
			destroyingIndex = Random.Range(0, bricks.Length);
			attempts++;
		}
		if (!brickExists[destroyingIndex])
		{
			for (var j = 0; j < bricks.Length; j++)
			{
				if (brickExists[j])
				{
					destroyingIndex = j;
					break;
				}
			}
		}
		var brickColor = bricks[destroyingIndex].color;
		brickColor.a = 0;
		bricks[destroyingIndex].color = brickColor;
		brickExists[destroyingIndex] = false;
	}

	public virtual void Update()
	{
		// Balls stay still until 15% of the round has passed: with length 6 play starts once the
		// timer drops below 5.1.
		if (timer < length * 0.85f)
		{
			var ballOut = 0;
			for (var i = 0; i < balls.Length; i++)
			{
				var tally = 0;
				// Side walls sit at x = ±9; the test uses the position after this frame's move, so
				// the ball reverses before crossing.
				if (!(Mathf.Abs(balls[i].transform.position.x + momentum[i].x * Time.deltaTime) < 9))
				{
					momentum[i].x = momentum[i].x * -1;
				}
				var ballPosition = balls[i].transform.position;
				ballPosition.x = balls[i].transform.position.x + momentum[i].x * Time.deltaTime;
				balls[i].transform.position = ballPosition;
				if (!(balls[i].transform.position.y + momentum[i].y * Time.deltaTime < 9))
				{
					momentum[i].y = momentum[i].y * -1;
				}
				else if (!(balls[i].transform.position.y + momentum[i].y * Time.deltaTime > -9))
				{
					momentum[i].y = 0;
					var outPosition = balls[i].transform.position;
					outPosition.y = -30;
					balls[i].transform.position = outPosition;
				}
				// A paddle hit needs the ball inside the paddle's half height and half width; the
				// ball is lifted just above the paddle so it is not caught again next frame.
				if (!(Mathf.Abs(balls[i].transform.position.y - paddle.transform.position.y) >= paddleHeight / 2))
				{
					if (!(Mathf.Abs(balls[i].transform.position.x - paddle.transform.position.x) >= paddleWidth / 2))
					{
						var bouncePosition = balls[i].transform.position;
						bouncePosition.y = paddle.transform.position.y + paddleHeight / 1.9f;
						balls[i].transform.position = bouncePosition;
						momentum[i].y = momentum[i].y * -1;
						// The bounce angle depends on where the ball strikes: 1 unit right of the
						// paddle centre adds 5 to x momentum, and the result is clamped to ±9.
						momentum[i].x = momentum[i].x + (balls[i].transform.position.x - paddle.transform.position.x) * 5;
						if (!(momentum[i].x <= 9))
						{
							momentum[i].x = 9;
						}
						else if (!(momentum[i].x >= -9))
						{
							momentum[i].x = -9;
						}
					}
				}
				var movedPosition = balls[i].transform.position;
				movedPosition.y = balls[i].transform.position.y + momentum[i].y * Time.deltaTime;
				balls[i].transform.position = movedPosition;
				if (momentum[i].y == 0)
				{
					ballOut += 1;
				}
				// Each existing brick overlapped by the ball is hidden, a burst is spawned at it,
				// and the ball's vertical direction is set away from the brick's centre.
				for (var j = 0; j < bricks.Length; j++)
				{
					if (brickExists[j])
					{
						if (!(Mathf.Abs(bricks[j].transform.position.x - balls[i].transform.position.x) >= brickWidth / 2))
						{
							if (!(Mathf.Abs(bricks[j].transform.position.y - balls[i].transform.position.y) >= brickHeight / 2))
							{
								AudioManager.PlaySound(hitSound);
								mostRecentBurst = GameObject.Instantiate(burst, bricks[j].transform.position, Quaternion.identity) as GameObject;
								mostRecentBurst.transform.parent = transform;
								brickExists[j] = false;
								var hitColor = bricks[j].color;
								hitColor.a = 0;
								bricks[j].color = hitColor;
								if (!(Mathf.Abs(bricks[j].transform.position.x - balls[i].transform.position.x) <= brickWidth * 2 / 3))
								{
									momentum[i].x = momentum[i].x * -1;
								}
								if (!(balls[i].transform.position.y <= bricks[j].transform.position.y))
								{
									momentum[i].y = Mathf.Abs(momentum[i].y);
								}
								else
								{
									momentum[i].y = Mathf.Abs(momentum[i].y) * -1;
								}
							}
						}
					}
					// tally counts hidden bricks; when it equals the brick count the round is won.
					if (!brickExists[j])
					{
						tally += 1;
					}
				}
				if (tally == bricks.Length)
				{
					Finish(true, 0);
				}
			}
			// The round is lost only when every ball has zero vertical momentum, that is, all have
			// dropped out.
			if (ballOut == balls.Length)
			{
				Finish(false, 0);
			}
		}
		timer -= Time.deltaTime;
		// Surviving until the timer runs out also counts as a win.
		if (timer < 0 && !(finished))
		{
			Finish(true, 0);
		}
		if (importantFinger == -1)
		{
			// The first finger that exists and is in the game becomes the one steering the paddle.
			for (var i = 0; i < Finger.identity.Length; i++)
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
			// The paddle follows the finger only while the finger is within one paddle width of it
			// horizontally, then it is clamped to x = ±8.
			if (!(Mathf.Abs(Finger.GetPosition(importantFinger).x - paddle.transform.position.x) >= paddleWidth))
			{
				var paddlePosition = paddle.transform.position;
				paddlePosition.x = Finger.GetPosition(importantFinger).x;
				paddle.transform.position = paddlePosition;
				if (!(paddle.transform.position.x <= 8))
				{
					var rightPosition = paddle.transform.position;
					rightPosition.x = 8;
					paddle.transform.position = rightPosition;
				}
				if (!(paddle.transform.position.x >= -8))
				{
					var leftPosition = paddle.transform.position;
					leftPosition.x = -8;
					paddle.transform.position = leftPosition;
				}
			}
		}
		else if (!Finger.GetExists(importantFinger))
		{
			importantFinger = -1;
		}
	}

	public virtual void Play()
	{
	}

	public virtual void Finish(bool completionStatus, float waitTime)
	{
		UITimer.soundsOn = !completionStatus;
		// The finished flag makes sure GameComplete is broadcast only once, even though Update may
		// call Finish on several frames.
		if (!finished)
		{
			finished = true;
			GameObject.FindGameObjectWithTag("GameController").BroadcastMessage("GameComplete", completionStatus, SendMessageOptions.DontRequireReceiver);
			if (colorChange)
			{
				GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", new Color(0, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual IEnumerator ColorChange()
	{
		// Waits until half a second of the round has passed before changing the background colour.
		while (timer > length - 0.5f)
		{
			yield return null;
		}
		GameObject.FindGameObjectWithTag("WorldUI").BroadcastMessage("ChangeBackgroundColor", colorForChange, SendMessageOptions.DontRequireReceiver);
		yield return null;
	}

	public virtual void Main()
	{
	}
}
