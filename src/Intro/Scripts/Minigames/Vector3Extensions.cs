using UnityEngine;

// A copy of a vector with one coordinate changed: position = position.SetLocX(x).
public static class Vector3Extensions
{
	public static Vector3 SetLocX(this Vector3 v, float x)
	{
		v.x = x;
		return v;
	}

	public static Vector3 SetLocY(this Vector3 v, float y)
	{
		v.y = y;
		return v;
	}

	public static Vector3 SetLocZ(this Vector3 v, float z)
	{
		v.z = z;
		return v;
	}
}
