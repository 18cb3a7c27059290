// Stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs, Debug, Camera and Social.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledTime, realtimeSinceStartup;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = Engine.FrameTime;
		public static int frameCount;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum DeviceOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public enum ScreenOrientation { Portrait, AutoRotation }

	public enum KeyCode { Backspace, C, Delete, Escape, LeftArrow, LeftShift, RightArrow, Space }

	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

		public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait;

		public static int touchCount { get { return touchList.Count; } }

		public static Touch GetTouch(int index) { return touchList[index]; }

		/// <summary>The name of a key as Input.GetKey(string) knows it ("space", "a", "1", "left", "escape").</summary>
		public static string KeyName(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.LeftShift: return "left shift";
			}
			return key.ToString().ToLowerInvariant();
		}

		/// <summary>
		/// A key name that is not known gives false in this stub, unlike Unity, which throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
	}

	public static class Screen
	{
		public static int width = 640, height = 1136;
		public static int sleepTimeout;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;

		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int targetFrameRate = 60;

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static void Quit() { Engine.quitRequested = true; Debug.Log("Application.Quit"); }

		/// <summary>
		/// This stub only logs the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> store = new Dictionary<string, object>();

		/// <summary>Called with each key whose value changed (the host prints them).</summary>
		public static event Action<string, object> Changed;

		static void Set(string key, object value)
		{
			object old;
			if (store.TryGetValue(key, out old) && Equals(old, value)) return;
			store[key] = value;
			if (Changed != null) Changed(key, value);
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { object v; return store.TryGetValue(key, out v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { object v; return store.TryGetValue(key, out v) && v is float f ? f : 0f; }
		public static string GetString(string key) { object v; return store.TryGetValue(key, out v) && v is string s ? s : ""; }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteAll()
		{
			var keys = new List<string>(store.Keys);
			store.Clear();
			if (Changed != null) foreach (string k in keys) Changed(k, null);
		}
		internal static void ClearListeners() { Changed = null; }
	}

	public enum LogType { Error, Log, Exception }

	public static class Debug
	{
		/// <summary>Every Debug.Log, print, warning and error; the host prints them, tests read them.</summary>
		public static event Action<LogType, string> Logged;

		static void Emit(LogType t, object message)
		{
			string s = message == null ? "Null" : message.ToString();
			if (Logged != null) Logged(t, s);
		}

		public static void Log(object message) { Emit(LogType.Log, message); }
		public static void LogError(object message) { Emit(LogType.Error, message); }
		public static void LogException(Exception e) { Emit(LogType.Exception, e); }
		internal static void ClearListeners() { Logged = null; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Color backgroundColor;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects())
					if (go.activeInHierarchy && go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		/// <summary>
		/// Setting aspect is ignored in this stub, unlike Unity, where it overrides the ratio taken
		/// from the screen.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } set { } }

		/// <summary>
		/// This stub always maps as an unrotated orthographic camera and ignores both rotation and
		/// the orthographic flag, unlike Unity, which applies the camera's full projection and
		/// transform.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}

	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	/// <summary>Stand-in for Game Center sign-in and leaderboards: a sign-in service, so it never signs in.</summary>
	public static class Social
	{
		sealed class NoUser : SocialPlatforms.ILocalUser
		{
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		static readonly NoUser user = new NoUser();

		public static SocialPlatforms.ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.ReportScore " + board + " " + score + ": not connected");
			if (callback != null) callback(false);
		}

		public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI: not connected"); }
	}
}
