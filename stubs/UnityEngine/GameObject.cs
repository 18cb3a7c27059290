// Stand-in for the Unity engine: GameObject, its components, tags, activity and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keep, asset;
		readonly Transform _transform;

		/// <summary>
		/// In this stub the tag is a plain field that accepts any string, unlike Unity, where tag
		/// is a property and assigning a tag not defined in the Tag Manager throws.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			this.components.Add(_transform);
			Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfFlag && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy) Engine.Awaken(mb);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal IEnumerable<Component> Live() { return components.Where(c => !c.destroyed); }

		public Component GetComponent(Type type) { return Live().FirstOrDefault(c => type.IsInstanceOfType(c)); }

		public Component GetComponent(string type) { return Live().FirstOrDefault(c => c.GetType().Name == type); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return Live().Where(c => type.IsInstanceOfType(c)).ToArray(); }

		public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }

		internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
		{
			if (destroyed || (!includeInactive && !activeInHierarchy)) yield break;
			yield return this;
			foreach (Transform child in transform.Children())
				foreach (GameObject g in child.gameObject.Hierarchy(includeInactive)) yield return g;
		}

		public Component GetComponentInChildren(Type type)
		{
			return Hierarchy(false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return Hierarchy(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Hierarchy(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Sent(this, methodName, value);
			if (!Engine.Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Sent(this, methodName, value);
			bool received = false;
			foreach (GameObject g in Hierarchy(false).ToList()) received |= Engine.Deliver(g, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				GameObject root = Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
				Transform t = root == null ? null : root.transform.Find(string.Join("/", parts.Skip(1)));
				return t == null || parts.Length == 1 ? root : t.gameObject;
			}
			return Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// In this stub a tag that is not defined gives null, unlike Unity, which throws a
			// UnityException.
			return Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// In this stub an undefined tag gives an empty array, where Unity throws.
			return Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}
}
