// Stand-in for the Unity engine: Transform (local and world position, rotation, scale, parent, children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		internal IEnumerable<Transform> Children() { return children.FindAll(c => !c.go.destroyed); }

		/// <summary>
		/// This stub enumerates a copy made by FindAll, so reparenting children inside a foreach
		/// does not change the loop. Unity's enumerator reads the live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t != null; t = t.parentT) if (t == this) return; // never itself or under its own child
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool was = go.activeInHierarchy;
			if (parentT != null) parentT.children.RemoveAll(t => ReferenceEquals(t, this));
			parentT = p;
			if (p != null) p.children.Add(this);
			Engine.Changed();
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (was != go.activeInHierarchy) Engine.ActiveChanged(go, !was);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform root { get { return parentT == null ? this : parentT.root; } }

		public Transform GetChild(int index) { return children.FindAll(c => !c.go.destroyed)[index]; }

		public Transform Find(string n)
		{
			if (string.IsNullOrEmpty(n)) return this;
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.Children()) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
	}
}
