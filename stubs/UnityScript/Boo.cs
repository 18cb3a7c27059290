// Stand-in for the Boo runtime: the RuntimeServices operators that the decompiled UnityScript calls.
using System;
using System.Collections;
using UnityEngine;

namespace Boo.Lang
{
	/// <summary>Boo's built-in functions (the namespace is imported by the decompiled files).</summary>
	public static class Builtins
	{
		public static IEnumerable range(int max) { for (int i = 0; i < max; i++) yield return i; }
	}
}

namespace Boo.Lang.Runtime
{
	/// <summary>Boo's late-bound operators: + joins strings or adds numbers, * multiplies numbers or each element of an array, == compares by value.</summary>
	public static class RuntimeServices
	{
		public static string op_Addition(string a, string b) { return a + b; }

		public static string op_Addition(string a, object b) { return a + Str(b); }

		public static string op_Addition(object a, string b) { return Str(a) + b; }

		public static object op_Addition(object a, object b)
		{
			if (a is string || b is string) return Str(a) + Str(b);
			if (IsNumber(a) && IsNumber(b)) return Number(Convert.ToDouble(a) + Convert.ToDouble(b), a, b);
			throw new InvalidOperationException("+ is not defined for " + a + " and " + b);
		}

		public static object op_Multiply(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b)) return Number(Convert.ToDouble(a) * Convert.ToDouble(b), a, b);
			if (a is System.Array arr && IsNumber(b))
			{
				float f = Convert.ToSingle(b);
				System.Array r = System.Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) r.SetValue(Scale(arr.GetValue(i), f), i);
				return r;
			}
			if (IsNumber(b) && !IsNumber(a)) return Scale(a, Convert.ToSingle(b));
			if (IsNumber(a)) return op_Multiply(b, a);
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
			if (IsNumber(v)) return Number(Convert.ToDouble(v) * f, v, f);
			throw new InvalidOperationException("* is not defined for " + v + " and " + f);
		}

		static string Str(object o) { return o == null ? "" : o.ToString(); }

		static bool IsNumber(object o) { return o is int || o is float || o is double || o is long || o is short || o is byte; }

		static object Number(double v, object a, object b)
		{
			if (a is double || b is double) return v;
			if (a is float || b is float) return (float)v;
			if (a is long || b is long) return (long)v;
			return (int)v;
		}
	}
}
