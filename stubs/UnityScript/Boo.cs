// Stand-in for the Boo runtime: the RuntimeServices operators that the decompiled UnityScript calls.
using System;

namespace Boo.Lang.Runtime
{
	/// <summary>Boo's late-bound operators: + joins strings, an array * an int count repeats the array that many times, == compares by value.</summary>
	public static class RuntimeServices
	{
		public static string op_Addition(string a, string b) { return a + b; }

		public static string op_Addition(string a, object b) { return a + b; }

		public static object op_Multiply(object a, object b)
		{
			if (a is System.Array arr && b is int count)
			{
				System.Array r = System.Array.CreateInstance(arr.GetType().GetElementType(), arr.Length * count);
				for (int i = 0; i < count; i++) System.Array.Copy(arr, 0, r, i * arr.Length, arr.Length);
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

		static bool IsNumber(object o) { return o is int || o is float || o is double || o is long || o is short || o is byte; }
	}
}
