using UnityEngine;
using System.Collections;

// The touch helper every game uses: each touch of the screen keeps one slot of identity while it lasts.
// Positions are in world units through the main camera.
[System.Serializable]
public class Finger : MonoBehaviour
{
	// the fingerId held by each slot, -1 where the slot is free
	static public int[] identity = new int[] { -1, -1, -1, -1, -1 };

	static public Vector3[] positions = new Vector3[] { Far(), Far(), Far(), Far(), Far() };

	static public TouchPhase[] phases = new TouchPhase[5];

	static int readFrame = -1;

	static Vector3 Far()
	{
		return new Vector3(-10000, -10000, 0);
	}

	public virtual void Update()
	{
		Read();
	}

	// takes this frame's touches into the slots, once a frame
	static public void Read()
	{
		if (readFrame == Time.frameCount)
			return;
		readFrame = Time.frameCount;
		for (int i = 0; i < identity.Length; i++)
		{
			bool found = false;
			for (int t = 0; t < Input.touchCount; t++)
				found |= Input.GetTouch(t).fingerId == identity[i];
			if (!found)
				identity[i] = -1;
		}
		for (int t = 0; t < Input.touchCount; t++)
		{
			Touch touch = Input.GetTouch(t);
			int slot = System.Array.IndexOf(identity, touch.fingerId);
			if (slot < 0)
			{
				slot = System.Array.IndexOf(identity, -1);
				if (slot < 0)
					continue;
				identity[slot] = touch.fingerId;
			}
			phases[slot] = touch.phase;
			if (Camera.main != null)
			{
				Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
				positions[slot] = new Vector3(position.x, position.y, 0);
			}
		}
	}

	static public bool GetExists(int i)
	{
		Read();
		if (i < 0 || i >= identity.Length || identity[i] == -1)
			return false;
		return phases[i] != TouchPhase.Ended && phases[i] != TouchPhase.Canceled;
	}

	static public Vector3 GetPosition(int i)
	{
		Read();
		if (i < 0 || i >= identity.Length)
			return Far();
		return positions[i];
	}

	static public TouchPhase GetPhase(int i)
	{
		Read();
		if (i < 0 || i >= identity.Length)
			return TouchPhase.Ended;
		return phases[i];
	}

	// inside the microgame's square
	static public bool GetInGame(int i)
	{
		return GetExists(i) && Mathf.Abs(GetPosition(i).x) < 9 && Mathf.Abs(GetPosition(i).y) < 9;
	}
}
