// Stand-in for the Unity engine: the frame loop. This static entry is the stand-in's own (no Unity type
// has it): host/ and tests use it to build scenes, step frames and feed touches and keys.
// It runs Awake, OnEnable, Start, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame
// coroutines, Destroy at the end of the frame, SendMessage/BroadcastMessage and Application.LoadLevel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Seconds of one frame (and of one FixedUpdate at timeScale 1).</summary>
		public const float FrameTime = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<int, Touch>> touchQueue = new List<KeyValuePair<int, Touch>>();
		static readonly List<KeyValuePair<string, bool>> keyQueue = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static int building;
		static float fixedTime;
		internal static string pendingLevel;
		internal static bool quitRequested;

		/// <summary>Called with the scene's name each time a level is loaded.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>Called for each SendMessage and BroadcastMessage: the target, the method's name and the value.</summary>
		public static event Action<GameObject, string, object> MessageSent;

		internal static void Sent(GameObject target, string name, object value) { if (MessageSent != null) MessageSent(target, name, value); }

		public static bool QuitRequested { get { return quitRequested; } }

		/// <summary>Ends every object and clears time, input, listeners, the random seed and, with clearPrefs, PlayerPrefs
		/// (kept when the app starts again).</summary>
		public static void Reset(bool clearPrefs)
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); Changed(); toDestroy.Clear(); toAwake.Clear(); touchQueue.Clear(); keyQueue.Clear();
			building = 0; fixedTime = 0; pendingLevel = null; quitRequested = false;
			Time.time = Time.deltaTime = Time.unscaledTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f; Time.frameCount = 0;
			Input.touchList.Clear(); Input.held.Clear(); Input.down.Clear(); Input.up.Clear();
			Input.deviceOrientation = DeviceOrientation.Portrait;
			if (clearPrefs) PlayerPrefs.store.Clear();
			PlayerPrefs.ClearListeners();
			Debug.ClearListeners();
			SceneLoaded = null; MessageSent = null;
			// Random starts from the same seed after every reset, so a run repeats its draws;
			// Unity instead seeds its generator differently on each start.
			Random.seed = 0;
			Application.loadedLevelName = "";
			Screen.width = 640; Screen.height = 1136;
		}

		/// <summary>Registers the code that builds a scene's objects for Application.LoadLevel(name).</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Runs code that creates objects as a scene or prefab does: Awake comes after it, once every field is set.</summary>
		public static void Build(Action create)
		{
			building++;
			try { create(); }
			finally { building--; }
			if (building == 0) FlushAwake();
		}

		/// <summary>Makes a GameObject a prefab (an asset): out of the scene, never updated, kept on loads; Instantiate clones it into the scene.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.asset = true;
			go.keep = true;
			Changed();
			return go;
		}

		/// <summary>Loads a scene at once (as the player does for the first scene).</summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
			toDestroy.RemoveAll(p => p.Key.destroyed);
			Application.loadedLevelName = name;
			Action build;
			// A name with no registered builder still unloads the current scene's objects and
			// leaves an empty scene, whereas Unity logs an error for a level it cannot find and
			// keeps the one already loaded.
			if (scenes.TryGetValue(name, out build)) Build(build);
			else Debug.Log("Scene '" + name + "' couldn't be loaded: no builder is registered for it (empty scene)");
			if (SceneLoaded != null) SceneLoaded(name);
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		/// <summary>Queues a touch change (screen pixels) for the next frames; one change a finger a frame.</summary>
		public static void Touch(int fingerId, Vector2 screenPosition, TouchPhase phase)
		{
			touchQueue.Add(new KeyValuePair<int, Touch>(fingerId, new Touch { fingerId = fingerId, position = screenPosition, phase = phase }));
		}

		/// <summary>Queues a key press (down true) or release for the next frame, by Input.GetKey's name ("space", "a", "escape").</summary>
		public static void Key(string name, bool down) { keyQueue.Add(new KeyValuePair<string, bool>(name, down)); }

		/// <summary>Sends OnApplicationFocus (and OnApplicationPause) to every active behaviour.</summary>
		public static void Focus(bool focus)
		{
			foreach (MonoBehaviour mb in Behaviours()) { Call(mb, "OnApplicationPause", !focus); Call(mb, "OnApplicationFocus", focus); }
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Runs frames until the condition holds or the seconds run out; true if it held.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			for (float t = 0; t < seconds; t += FrameTime)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		/// <summary>One frame.</summary>
		public static void Step()
		{
			// Every frame advances time by exactly FrameTime (scaled by timeScale for deltaTime
			// and time), unlike Unity, where deltaTime follows the real time the frame took.
			Time.frameCount++;
			Time.unscaledTime += FrameTime;
			Time.realtimeSinceStartup += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			ApplyInput();
			StartPass();
			fixedTime += Time.deltaTime;
			float dt = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedTime -= Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Call(mb, "FixedUpdate");
			}
			Time.deltaTime = dt;
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Call(mb, "Update");
			foreach (MonoBehaviour mb in Behaviours()) ResumeCoroutines(mb, false);
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Call(mb, "LateUpdate");
			foreach (GameObject g in AllObjects())
			{
				foreach (AudioSource a in g.GetComponents<AudioSource>()) a.Tick(FrameTime);
				foreach (ParticleSystem p in g.GetComponents<ParticleSystem>()) p.Tick(Time.deltaTime);
			}
			foreach (MonoBehaviour mb in Behaviours()) ResumeCoroutines(mb, true);
			foreach (var d in toDestroy.Where(p => p.Value <= Time.time).ToList())
			{
				toDestroy.RemoveAll(p => ReferenceEquals(p.Key, d.Key) && p.Value == d.Value);
				DestroyNow(d.Key);
			}
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.started && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in AllObjects())
				foreach (Component c in g.components)
					if (c is MonoBehaviour mb && !c.destroyed) list.Add(mb);
			return list;
		}

		static void StartPass()
		{
			for (int round = 0; round < 10; round++)
			{
				var pending = Behaviours().Where(mb => !mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy).ToList();
				if (pending.Count == 0) return;
				foreach (MonoBehaviour mb in pending)
				{
					if (mb.destroyed || mb.started) continue;
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		static void ApplyInput()
		{
			Input.down.Clear(); Input.up.Clear();
			Input.touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < Input.touchList.Count; i++)
			{
				Touch t = Input.touchList[i];
				t.phase = TouchPhase.Stationary;
				Input.touchList[i] = t;
			}
			var seen = new HashSet<int>();
			foreach (var op in touchQueue.ToList())
			{
				if (!seen.Add(op.Key)) continue;
				touchQueue.Remove(op);
				Touch n = op.Value;
				int at = Input.touchList.FindIndex(t => t.fingerId == op.Key);
				if (n.phase == TouchPhase.Began) { if (at >= 0) Input.touchList.RemoveAt(at); Input.touchList.Add(n); continue; }
				if (at < 0) continue;
				Input.touchList[at] = n;
			}
			var keys = new HashSet<string>();
			foreach (var op in keyQueue.ToList())
			{
				if (!keys.Add(op.Key)) continue;
				keyQueue.Remove(op);
				if (op.Value) { Input.held.Add(op.Key); Input.down.Add(op.Key); }
				else { Input.held.Remove(op.Key); Input.up.Add(op.Key); }
			}
		}

		// ---- objects ----

		internal static void Register(GameObject g) { objects.Add(g); Changed(); }

		static int version, cachedVersion = -1;
		static List<GameObject> cached;

		/// <summary>Called when objects are added, ended, parented or made prefabs.</summary>
		internal static void Changed() { version++; }

		/// <summary>The scene's objects (prefabs and destroyed objects left out); a list that the caller must not change.</summary>
		public static List<GameObject> AllObjects()
		{
			if (cachedVersion != version)
			{
				cached = objects.Where(g => !g.destroyed && !g.transform.root.gameObject.asset).ToList();
				cachedVersion = version;
			}
			return cached;
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (building > 0) { toAwake.Add(mb); return; }
			if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
		}

		static void FlushAwake()
		{
			var list = toAwake.ToList();
			toAwake.Clear();
			foreach (MonoBehaviour mb in list) Awaken(mb);
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			foreach (GameObject h in g.Hierarchy(true).ToList())
			{
				if (nowActive && !h.activeInHierarchy) continue;
				foreach (Component c in h.components.ToList())
				{
					if (!(c is MonoBehaviour mb) || c.destroyed) continue;
					if (nowActive)
					{
						if (!mb.awoken) Awaken(mb);
						else if (mb.enabled) Call(mb, "OnEnable");
					}
					else if (mb.awoken)
					{
						mb.StopAllCoroutines();
						if (mb.enabled) Call(mb, "OnDisable");
					}
				}
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToList()) EndComponent(c);
				g.destroyed = true;
				if (g.transform.parentT != null) g.transform.parentT.children.RemoveAll(t => ReferenceEquals(t, g.transform));
				objects.RemoveAll(o => ReferenceEquals(o, g));
				Changed();
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c)
			{
				EndComponent(c);
				c.gameObject.components.RemoveAll(o => ReferenceEquals(o, c));
			}
			else obj.destroyed = true;
		}

		static void EndComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				mb.StopAllCoroutines();
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---- messages and reflection ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return byName[name] = m;
		}

		/// <summary>Calls a method by name on a behaviour, as Unity's messages do; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			if (arg != null && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
				m = Overload(mb.GetType(), name, arg) ?? m;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) args = new[] { Convert(arg, ps[0].ParameterType) };
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator e) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			return true;
		}

		/// <summary>The overload whose one parameter takes the value, as Unity picks it for a message with a value.</summary>
		static MethodInfo Overload(Type type, string name, object arg)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) return x;
			return null;
		}

		static object Convert(object v, Type to)
		{
			if (v == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
			if (to.IsInstanceOfType(v)) return v;
			try { return System.Convert.ChangeType(v, to); }
			catch (Exception) { return to.IsValueType ? Activator.CreateInstance(to) : null; }
		}

		internal static bool Deliver(GameObject g, string name, object value)
		{
			bool any = false;
			foreach (Component c in g.components.ToList())
				if (c is MonoBehaviour mb && !c.destroyed) any |= Call(mb, name, value);
			return any;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.stack.Push(routine);
			mb.coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void ResumeCoroutines(MonoBehaviour mb, bool endOfFrame)
		{
			foreach (Coroutine c in mb.coroutines.ToList())
			{
				if (c.done || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
				if (c.waitEndOfFrame != endOfFrame || c.lastFrame == Time.frameCount) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				c.waitFor = null;
				if (c.waitUntil >= 0f && Time.time < c.waitUntil - 1e-5f) continue;
				c.waitUntil = -1f;
				c.waitEndOfFrame = false;
				Advance(c);
			}
			mb.coroutines.RemoveAll(c => c.done);
		}

		static void Advance(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w) { c.waitUntil = Time.time + w.seconds; return; }
				if (y is WaitForEndOfFrame) { c.waitEndOfFrame = true; return; }
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is Coroutine other) { if (other.done) continue; c.waitFor = other; return; }
				// Any other yielded value, null included, resumes in the next frame's coroutine
				// pass after Update; Unity instead resumes a WaitForFixedUpdate right after
				// FixedUpdate.
				return;
			}
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is Component comp)
			{
				GameObject g = (GameObject)Clone(comp.gameObject, position, rotation);
				int index = comp.gameObject.components.IndexOf(comp);
				return g.components[index];
			}
			if (!(original is GameObject src))
			{
				Object copy = original is Material m ? new Material(m) : (Object)typeof(Object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = null;
			Build(() =>
			{
				root = CloneTree(src, null, map);
				root.name = src.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
				foreach (var pair in map) if (pair.Value is MonoBehaviour mb) toAwake.Add(mb);
				Changed();
			});
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			map[src] = g;
			map[src.transform] = g.transform;
			g.tag = src.tag; g.activeSelfFlag = src.activeSelfFlag;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
				if (!child.go.destroyed) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static readonly Assembly engine = typeof(Object).Assembly;

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool own = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (own)
					{
						if (f.IsInitOnly || f.Name == "go" || f.Name == "awoken" || f.Name == "started" || f.Name == "destroyed") continue;
					}
					else if (!Serialized(f)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, 0));
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			// Only public fields of game scripts are copied into a clone, so a private field
			// marked SerializeField keeps its default here, while Unity's Instantiate copies it.
			return f.IsPublic;
		}

		static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || depth > 8) return v;
			if (v is Object o)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) return mapped;
				return o is Material m ? new Material(m) : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is System.Array a)
			{
				Type et = t.GetElementType();
				System.Array n = System.Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, t.GetGenericArguments()[0], map, depth + 1));
				return n;
			}
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(n, Serialized(f) ? CopyValue(f.GetValue(v), f.FieldType, map, depth + 1) : f.GetValue(v));
				return n;
			}
			return v;
		}
	}
}
