/*
 * Drifts a set of cutscene characters around the view. Start places each one at a random spot 20
 * to 24 units from the origin on each axis and starts a CharMovement coroutine for it, which keeps
 * re-rolling its velocity and spin. Update applies those values every frame and wraps any
 * character that leaves the ±25 square to the opposite edge.
 */
using System;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;

[Serializable]
public class CutsceneCharacterFloat : MonoBehaviour
{
	public GameObject[] characters;

	/// <summary>
	/// Per-character speeds in units per second, subtracted each frame, so positive values move
	/// left or down; CharMovement fills all three arrays.
	/// </summary>
	[HideInInspector]
	public float[] xMoveAmount;

	[HideInInspector]
	public float[] yMoveAmount;

	[HideInInspector]
	public float[] rotateAmount;

	public virtual void Start()
	{
		xMoveAmount = new float[characters.Length];
		yMoveAmount = new float[characters.Length];
		rotateAmount = new float[characters.Length];
		for (int i = 0; i < characters.Length; i++)
		{
			// Integer Range gives 20 to 24, inside the ±25 wrap bounds, so no character wraps on
			// the first frame.
			int num = UnityEngine.Random.Range(20, 25);
			Vector3 position = characters[i].transform.position;
			position.x = num;
			characters[i].transform.position = position;
			// A value above 0.5 mirrors the character to the negative side; the same test on y
			// picks the vertical side.
			if (!(UnityEngine.Random.value <= 0.5f))
			{
				float num2 = characters[i].transform.position.x * -1;
				Vector3 position2 = characters[i].transform.position;
				position2.x = num2;
				characters[i].transform.position = position2;
			}
			int num3 = UnityEngine.Random.Range(20, 25);
			Vector3 position3 = characters[i].transform.position;
			position3.y = num3;
			characters[i].transform.position = position3;
			if (!(UnityEngine.Random.value <= 0.5f))
			{
				float num4 = characters[i].transform.position.y * -1;
				Vector3 position4 = characters[i].transform.position;
				position4.y = num4;
				characters[i].transform.position = position4;
			}
			StartCoroutine(CharMovement(i));
		}
	}

	public virtual void Update()
	{
		for (int i = 0; i < characters.Length; i++)
		{
			// Moves by the current speed scaled by frame time, then spins by rotateAmount degrees
			// per second about z.
			float x = characters[i].transform.position.x - Time.deltaTime * xMoveAmount[i];
			Vector3 position = characters[i].transform.position;
			position.x = x;
			characters[i].transform.position = position;
			float y = characters[i].transform.position.y - Time.deltaTime * yMoveAmount[i];
			Vector3 position2 = characters[i].transform.position;
			position2.y = y;
			characters[i].transform.position = position2;
			characters[i].transform.Rotate(new Vector3(0, 0, rotateAmount[i]) * Time.deltaTime);
			// Leaving past 25 on either axis puts the character at the opposite edge, so it keeps
			// drifting on screen without its velocity changing.
			if (!(characters[i].transform.position.x <= 25))
			{
				Vector3 position3 = characters[i].transform.position;
				position3.x = -25;
				characters[i].transform.position = position3;
			}
			if (!(characters[i].transform.position.x >= -25))
			{
				Vector3 position4 = characters[i].transform.position;
				position4.x = 25;
				characters[i].transform.position = position4;
			}
			if (!(characters[i].transform.position.y <= 25))
			{
				Vector3 position5 = characters[i].transform.position;
				position5.y = -25;
				characters[i].transform.position = position5;
			}
			if (!(characters[i].transform.position.y >= -25))
			{
				Vector3 position6 = characters[i].transform.position;
				position6.y = 25;
				characters[i].transform.position = position6;
			}
		}
	}

	/// <summary>
	/// Runs for as long as the object runs the coroutine. Each pass rolls integer speeds from -15
	/// to 14 and a spin from -40 to 39, then keeps them for 2.5 to 6.7 seconds.
	/// </summary>
	public virtual IEnumerator CharMovement(int which)
	{
		while (true)
		{
			xMoveAmount[which] = UnityEngine.Random.Range(-15, 15);
			yMoveAmount[which] = UnityEngine.Random.Range(-15, 15);
			rotateAmount[which] = UnityEngine.Random.Range(-40, 40);
			yield return new WaitForSeconds(UnityEngine.Random.Range(2.5f, 6.7f));
		}
	}
}
