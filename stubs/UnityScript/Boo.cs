// Stand-in for the Boo runtime: the RuntimeServices operators that the decompiled UnityScript calls.
using System;
using UnityEngine;

namespace Boo.Lang
{
	/// <summary>Boo's built-in functions; the decompiled files import this namespace and call none of them.</summary>
	public static class Builtins
	{
	}
}

namespace Boo.Lang.Runtime
{
	/// <summary>Boo's late-bound operators: + joins strings, * multiplies each element of an array, == compares by value.</summary>
	public static class RuntimeServices
	{
		public static string op_Addition(string a, string b) { return a + b; }

		public static string op_Addition(string a, object b) { return a + b; }

		public static object op_Multiply(object a, object b)
		{
			if (a is System.Array arr && IsNumber(b))
			{
				float f = Convert.ToSingle(b);
				System.Array r = System.Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) r.SetValue(Scale(arr.GetValue(i), f), i);
				return r;
			}
			throw new InvalidOperationException("* is not defined for " + a + " and " + b);
		}

		public static bool EqualityOperator(object a, object b)
		{
			if (a == null || b == null) return a == b;
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a) == Convert.ToDouble(b);
			return a.Equals(b);
		}

		static object Scale(object v, float f)
		{
			if (v is Vector2 v2) return v2 * f;
			if (v is Vector3 v3) return v3 * f;
			if (IsNumber(v)) return Convert.ToSingle(v) * f;
			throw new InvalidOperationException("* is not defined for " + v + " and " + f);
		}

		static bool IsNumber(object o) { return o is int || o is float || o is double || o is long || o is short || o is byte; }
	}
}
