/*
 * Spawns a sequence of intro objects one step at a time and glides a spotlight between listed
 * positions, shaking it once when it arrives at each. Start creates the first object, and Update
 * recreates the object for the current step whenever its slot is empty, so calling IncreaseStep
 * makes the next one appear on the following frame. SetSongSprite(1) moves the spotlight on to the
 * next spot and drops its speed, which Update eases back up toward 30. Once step passes 6, or the
 * title state is no longer Intro, the spotlight fades out. End flags the TutorialObject of each
 * created object as done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class IntroManager : MonoBehaviour
{
	[HideInInspector]
	public int step;

	public GameObject[] introObjects;

	[HideInInspector]
	public GameObject[] createdObjects;

	public GameObject spotlight;

	public Vector2[] spotPositions;

	[HideInInspector]
	public bool done;

	public bool[] shakes;

	public int spot;

	public float speed;

	public virtual void Start()
	{
		spot = 0;
		done = false;
		step = 0;
		speed = 0;
		createdObjects = new GameObject[introObjects.Length];
		shakes = new bool[introObjects.Length];
		for (int i = 0; i < shakes.Length; i++)
		{
			shakes[i] = false;
		}
		createdObjects[step] = (GameObject)Instantiate(introObjects[step]);
	}

	public virtual void Update()
	{
		// Frame-rate scaled easing: at 60 fps the factor is about 0.027, so speed covers roughly
		// 2.7% of the gap to 30 each frame.
		speed = Mathf.Lerp(speed, 30f, Time.deltaTime * 1.6f);
		if (createdObjects[step] == null && introObjects[step] != null)
		{
			createdObjects[step] = (GameObject)Instantiate(introObjects[step]);
		}
		// Movement stops for good at a spot once its shake has started, so the shake is not
		// overridden.
		if (!shakes[spot])
		{
			spotlight.transform.position = Vector3.MoveTowards(spotlight.transform.position, new Vector3(spotPositions[spot].x, spotPositions[spot].y, base.transform.position.z - 1.09f), Time.deltaTime * speed);
		}
		// Exact equality works because MoveTowards lands exactly on its target once the remaining
		// distance is within one frame's step.
		if (spotlight.transform.position == new Vector3(spotPositions[spot].x, spotPositions[spot].y, base.transform.position.z - 1.09f) && !shakes[spot])
		{
			StartCoroutine(Shake(spotlight, 6));
			shakes[spot] = true;
		}
		if (step > 6 || TitleManager.currentState != TitleStatus.Intro)
		{
			Color color = ((SpriteRenderer)spotlight.GetComponent(typeof(SpriteRenderer))).color;
			// Alpha drops by 0.1 per second, so a fully opaque spotlight takes 10 seconds to
			// vanish.
			color.a = Mathf.MoveTowards(((SpriteRenderer)spotlight.GetComponent(typeof(SpriteRenderer))).color.a, 0f, Time.deltaTime * 0.1f);
			((SpriteRenderer)spotlight.GetComponent(typeof(SpriteRenderer))).color = color;
		}
	}

	public virtual void IncreaseStep()
	{
		step++;
	}

	public virtual void End()
	{
		done = true;
		for (int i = 0; i < createdObjects.Length; i++)
		{
			if (createdObjects[i] != null)
			{
				((TutorialObject)createdObjects[i].GetComponent(typeof(TutorialObject))).done = true;
			}
		}
	}

	public virtual void SetSongSprite(int spriteNumber)
	{
		if (spriteNumber == 1)
		{
			speed = 2f;
			spot++;
		}
	}

	/// <summary>
	/// Offsets start at 0.08 and flip sign while shrinking by 0.8 on each pass (0.08, -0.064,
	/// 0.0512...), 0.03 s apart; the object is put back at its starting position at the end.
	/// </summary>
	public virtual IEnumerator Shake(GameObject @object, int times)
	{
		Vector3 origin = @object.transform.position;
		int counter = 0;
		Vector2 difference = new Vector2(0.08f, 0.08f);
		while (counter < times)
		{
			Vector3 position = @object.transform.position;
			position.x = origin.x + difference.x;
			@object.transform.position = position;
			Vector3 position2 = @object.transform.position;
			position2.y = origin.y + difference.y;
			@object.transform.position = position2;
			difference.x *= -0.8f;
			difference.y *= -0.8f;
			counter++;
			yield return new WaitForSeconds(0.03f);
		}
		@object.transform.position = origin;
	}

	public virtual void Main()
	{
	}
}
