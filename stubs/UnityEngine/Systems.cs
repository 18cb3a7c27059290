// Stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs, Debug, Camera and Social.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = Engine.FrameTime;
		public static int frameCount;
		public static float timeSinceLevelLoad { get { return time - Engine.levelLoadTime; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public enum KeyCode
	{
		None, Backspace, Delete, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		LeftShift, RightShift, LeftControl, RightControl, Mouse0
	}

	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

		public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait;

		public static Vector3 acceleration;

		public static bool multiTouchEnabled = true;

		public static int touchCount { get { return touchList.Count; } }

		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static Touch GetTouch(int index) { return touchList[index]; }

		/// <summary>The name of a key as Input.GetKey(string) knows it ("space", "a", "1", "left", "escape").</summary>
		public static string KeyName(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.LeftShift: return "left shift";
				case KeyCode.RightShift: return "right shift";
				case KeyCode.LeftControl: return "left ctrl";
				case KeyCode.RightControl: return "right ctrl";
				case KeyCode.Return: return "return";
			}
			string n = key.ToString();
			if (n.StartsWith("Alpha")) return n.Substring(5);
			return n.ToLowerInvariant();
		}

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(KeyName(key)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(KeyName(key)); }
		public static bool GetMouseButton(int b) { return b == 0 && touchList.Count > 0; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && touchList.Exists(t => t.phase == TouchPhase.Began); }
		public static bool GetMouseButtonUp(int b) { return b == 0 && touchList.Exists(t => t.phase == TouchPhase.Ended); }
		public static Vector3 mousePosition { get { return touchList.Count > 0 ? (Vector3)touchList[0].position : Vector3.zero; } }
	}

	public static class Screen
	{
		public static int width = 640, height = 1136;
		public static int sleepTimeout;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static float dpi = 326;

		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, OSXPlayer, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel;
		public static int targetFrameRate = 60;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor;
		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }
		public static string persistentDataPath = System.IO.Path.GetTempPath();

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static void LoadLevel(int index) { Engine.RequestLevel(index.ToString(CultureInfo.InvariantCulture)); }

		public static void Quit() { Engine.quitRequested = true; Debug.Log("Application.Quit"); }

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
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return store.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return store.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return store.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteKey(string key) { if (store.Remove(key) && Changed != null) Changed(key, null); }
		public static void DeleteAll()
		{
			var keys = new List<string>(store.Keys);
			store.Clear();
			if (Changed != null) foreach (string k in keys) Changed(k, null);
		}
		public static void Save() { }

		internal static void ClearListeners() { Changed = null; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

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
		public static void Log(object message, Object context) { Emit(LogType.Log, message); }
		public static void LogWarning(object message) { Emit(LogType.Warning, message); }
		public static void LogError(object message) { Emit(LogType.Error, message); }
		public static void LogException(Exception e) { Emit(LogType.Exception, e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void Break() { }
		internal static void ClearListeners() { Logged = null; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public Color backgroundColor;
		public float depth;
		public int cullingMask = -1;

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

		public float aspect { get { return (float)Screen.width / Screen.height; } set { } }

		public int pixelWidth { get { return Screen.width; } }

		public int pixelHeight { get { return Screen.height; } }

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

		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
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
			public string userName { get { return ""; } }
			public string id { get { return ""; } }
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
