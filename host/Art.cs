// The host's blank placeholders for the game's art and sound, and helpers to build scene objects and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	using Type = System.Type; // not the game's enum Type (SpriteChoice)

	public static class Art
	{
		/// <summary>A blank sprite.</summary>
		public static Sprite Sprite(string name) { return new Sprite { name = name }; }

		public static Sprite[] Sprites(string name, int count)
		{
			var list = new Sprite[count];
			// Each name gets its index appended, so Sprites("Hole", 3) gives Hole0, Hole1 and
			// Hole2. A count of zero gives an empty array.
			for (int i = 0; i < count; i++) list[i] = Sprite(name + i);
			return list;
		}

		/// <summary>A silent clip of the given length.</summary>
		public static AudioClip Clip(string name, float seconds = 1f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

		public static AudioClip[] Clips(string name, int count, float seconds = 1f)
		{
			var list = new AudioClip[count];
			for (int i = 0; i < count; i++) list[i] = Clip(name + i, seconds);
			return list;
		}

		/// <summary>A scene object with a blank SpriteRenderer, under the parent if one is given.</summary>
		public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<SpriteRenderer>().sprite = Sprite(name);
			// The parent is set before the position, so the coordinates are local to the parent.
			// Without a parent they are world coordinates.
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>A prefab (an asset out of the scene) built by the setup; Awake runs on its clones only.</summary>
		public static GameObject Prefab(string name, Action<GameObject> setup)
		{
			GameObject go = null;
			// go is only assigned inside the callback. The method returns whatever the callback
			// left there.
			Engine.Build(() =>
			{
				go = new GameObject(name);
				Engine.Prefab(go);
				setup(go);
			});
			return go;
		}

		/// <summary>Gives each empty serialized field of the component a placeholder: blank sprites and silent
		/// clips, and child objects with a blank SpriteRenderer for objects, renderers and text.</summary>
		public static T Fill<T>(T component, int arrayLength = 4) where T : Component
		{
			// Walks up the class chain and stops at Unity's own assembly, so only the game's
			// public fields are filled. DeclaredOnly makes each class's fields come up once.
			for (Type t = component.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					// Readonly and [NonSerialized] fields are not serialized, so they are left as
					// they are.
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					object value = f.GetValue(component);
					// The UnityEngine.Object test uses Unity's overloaded ==, so a destroyed
					// reference counts as empty. A non-empty array is kept even if its elements
					// are null.
					bool empty = value == null || (value is System.Array a && a.Length == 0) || (value is UnityEngine.Object o && o == null);
					if (!empty) continue;
					object made = Make(f.FieldType, f.Name, component.transform, arrayLength);
					// Fields of a type Make does not know are left untouched.
					if (made != null) f.SetValue(component, made);
				}
			return component;
		}

		/// <summary>
		/// The element types an array field may have. Arrays of anything else, including arrays of
		/// arrays, stay empty.
		/// </summary>
		static readonly Type[] makeable = { typeof(Sprite), typeof(AudioClip), typeof(Material), typeof(GameObject), typeof(Transform),
			typeof(SpriteRenderer), typeof(Renderer), typeof(TextMesh), typeof(ParticleSystem), typeof(AudioSource) };

		static object Make(Type type, string name, Transform parent, int arrayLength)
		{
			if (type == typeof(Sprite)) return Sprite(name);
			if (type == typeof(AudioClip)) return Clip(name);
			if (type == typeof(Material)) return new Material { name = name };
			if (type == typeof(GameObject)) return Object(name, parent);
			if (type == typeof(Transform)) return Object(name, parent).transform;
			// A Renderer field gets the SpriteRenderer that Object has already added.
			if (type == typeof(SpriteRenderer) || type == typeof(Renderer)) return Object(name, parent).GetComponent<SpriteRenderer>();
			if (type == typeof(TextMesh)) return Object(name, parent).AddComponent<TextMesh>();
			if (type == typeof(ParticleSystem)) return Object(name, parent).AddComponent<ParticleSystem>();
			if (type == typeof(AudioSource)) return Object(name, parent).AddComponent<AudioSource>();
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Type e = type.GetElementType();
				if (System.Array.IndexOf(makeable, e) < 0) return null;
				System.Array arr = System.Array.CreateInstance(e, arrayLength);
				// Elements are named after the field plus the index: a field frames of length 4
				// gets frames0 to frames3. Each object element is its own child of parent.
				for (int i = 0; i < arrayLength; i++) arr.SetValue(Make(e, name + i, parent, 0), i);
				return arr;
			}
			return null;
		}
	}
}
