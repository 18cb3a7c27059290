/*
 * This object moves from start toward goal while the title is in Intro, then heads for finish and
 * is destroyed once it sits exactly there. Each frame, each axis gets a MoveTowards step followed
 * by a Lerp step, which adds easing on top of a constant rate. When done is true, the exit uses
 * faster speeds.
 */
using UnityEngine;

[System.Serializable]
public class TutorialObject : MonoBehaviour
{
	public Vector2 start;
	public Vector2 goal;
	public Vector2 finish;
	[HideInInspector]
	public bool done;
	[HideInInspector]
	public float speed;
	
	/// <summary>
	/// Only x and y come from start; z keeps its value from the scene.
	/// </summary>
	public virtual void Start()
	{
		done = false;
		speed = 2.5f;
		Vector3 position = transform.position;
		position.x = start.x;
		transform.position = position;
		position = transform.position;
		position.y = start.y;
		transform.position = position;
	}
	
	public virtual void Update()
	{
		Vector3 position;
		// For example, at speed 2.5 and 60 fps, MoveTowards moves each axis up to about 0.042
		// units, and the Lerp then closes about 3% of the gap that remains.
		if (TitleManager.currentState == TitleStatus.Intro && !done)
		{
			position = transform.position;
			position.x = Mathf.MoveTowards(position.x, goal.x, speed * Time.deltaTime);
			transform.position = position;
			position = transform.position;
			position.y = Mathf.MoveTowards(position.y, goal.y, speed * Time.deltaTime);
			transform.position = position;
			position = transform.position;
			position.x = Mathf.Lerp(position.x, goal.x, (speed * .75f) * Time.deltaTime);
			transform.position = position;
			position = transform.position;
			position.y = Mathf.Lerp(position.y, goal.y, (speed * .75f) * Time.deltaTime);
			transform.position = position;
		}
		else
		{
			if (done)
			{
				position = transform.position;
				// With done set, the exit is faster: up to 2.5/0.7 ≈ 3.57 units per second, with a
				// Lerp factor of 2.5/3.5 ≈ 0.71 per second.
				position.x = Mathf.MoveTowards(position.x, finish.x, (speed / .7f) * Time.deltaTime);
				transform.position = position;
				position = transform.position;
				position.y = Mathf.MoveTowards(position.y, finish.y, (speed / .7f) * Time.deltaTime);
				transform.position = position;
				position = transform.position;
				position.x = Mathf.Lerp(position.x, finish.x, (speed / 3.5f) * Time.deltaTime);
				transform.position = position;
				position = transform.position;
				position.y = Mathf.Lerp(position.y, finish.y, (speed / 3.5f) * Time.deltaTime);
				transform.position = position;
			}
			else
			{
				position = transform.position;
				position.x = Mathf.MoveTowards(position.x, finish.x, speed * Time.deltaTime);
				transform.position = position;
				position = transform.position;
				position.y = Mathf.MoveTowards(position.y, finish.y, speed * Time.deltaTime);
				transform.position = position;
				position = transform.position;
				position.x = Mathf.Lerp(position.x, finish.x, (speed * 1 / 2) * Time.deltaTime);
				transform.position = position;
				position = transform.position;
				position.y = Mathf.Lerp(position.y, finish.y, (speed * 1 / 2) * Time.deltaTime);
				transform.position = position;
			}
			// Exact equality is reached because MoveTowards snaps onto finish once the remaining
			// distance is within one step.
			if (transform.position.x == finish.x)
			{
				if (transform.position.y == finish.y)
				{
					Destroy(this.gameObject);
				}
			}
		}
	}
}
