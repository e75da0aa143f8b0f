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
		public int GetSiblingIndex() { return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : PlayerLoop.s_Roots.IndexOf(m_GameObject); }
		public void SetSiblingIndex(int i)
		{
			if (m_Parent == null) return;
			m_Parent.m_Children.Remove(this); m_Parent.m_Children.Insert(Mathf.Clamp(i, 0, m_Parent.m_Children.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (Transform c in m_Children.ToArray()) c.parent = null; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
		internal IEnumerable<Transform> AllTransforms()
		{
			yield return this;
			foreach (Transform c in m_Children.ToArray()) foreach (Transform t in c.AllTransforms()) yield return t;
		}

		public void SetParent(Transform p) { SetParent(p, true); }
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
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = localPosition + localRotation * Vector3.Scale(localScale, p);
			return m_Parent != null ? m_Parent.TransformPoint(w) : w;
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			Vector3 l = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(D(l.x, localScale.x), D(l.y, localScale.y), D(l.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public void Translate(Vector3 d) { Translate(d, Space.Self); }
		public void Translate(Vector3 d, Space space) { position += space == Space.Self ? rotation * d : d; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point); rotation = q * rotation;
		}
		public void LookAt(Vector3 target)
		{
			Vector3 f = (target - position).normalized; if (f == Vector3.zero) return;
			Vector3 axis = Vector3.Cross(Vector3.forward, f); float ang = Vector3.Angle(Vector3.forward, f);
			rotation = axis.sqrMagnitude < 1e-9f ? (ang > 90f ? Quaternion.AngleAxis(180f, Vector3.up) : Quaternion.identity) : Quaternion.AngleAxis(ang, axis);
		}
		public void LookAt(Transform target) { LookAt(target.position); }
	}
}
