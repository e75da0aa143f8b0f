// Stand-in for Unity's Transform (the real engine is not in the repository): the hierarchy with plain position values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero, m_LocalScale = Vector3.one;
		Quaternion m_LocalRotation = Quaternion.identity;
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		internal Transform() { }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		// Index of the given object among this transform's children, -1 if it is not one of them.
		public int GetChildIndex(GameObject child) { return child == null ? -1 : m_Children.IndexOf(child.transform); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
		internal IEnumerable<Transform> AllTransforms()
		{
			yield return this;
			foreach (Transform c in m_Children.ToArray()) foreach (Transform t in c.AllTransforms()) yield return t;
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself"); return; }
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool before = m_GameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this); else PlayerLoop.s_Roots.Remove(m_GameObject);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			else if (!m_GameObject.m_Asset && !m_GameObject.m_Destroyed) PlayerLoop.s_Roots.Add(m_GameObject);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(D(scale.x, ps.x), D(scale.y, ps.y), D(scale.z, ps.z));
			}
			PlayerLoop.ActiveChanged(m_GameObject, before);
		}
		static float D(float a, float b) { return b == 0f ? a : a / b; }

		public Transform Find(string name) { return PlayerLoop.FindPath(this, name); }
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 position
		{
			get { return m_Parent != null ? m_Parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * localRotation : localRotation; }
			set { localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}
		public Vector3 lossyScale { get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, localScale) : localScale; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = localPosition + localRotation * Vector3.Scale(localScale, p);
			return m_Parent != null ? m_Parent.TransformPoint(w) : w;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			Vector3 l = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(D(l.x, localScale.x), D(l.y, localScale.y), D(l.z, localScale.z));
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point); rotation = q * rotation;
		}
	}
}
