// Stand-in for NGUI's EventDelegate (the real library is not in the repository).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A callback that a widget runs: a delegate, or a target behaviour and a method name, as a scene stores it.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { Set(value, mMethodName); } }
	public string methodName { get { return mMethodName; } set { Set(mTarget, value); } }

	public void Set(Callback call)
	{
		mCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}

	public void Set(MonoBehaviour target, string methodName) { mCallback = null; mTarget = target; mMethodName = methodName; }

	/// <summary>Runs the callback; a method that returns IEnumerator runs as a coroutine of its target.</summary>
	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo m = null;
		for (Type t = mTarget.GetType(); m == null && t != null; t = t.BaseType)
			m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)
				?? t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(GameObject) }, null);
		if (m == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType()); return false; }
		// A GameObject parameter gets the pressed button's object, as the scene's delegate parameter names it.
		object r = m.Invoke(mTarget, m.GetParameters().Length == 0 ? null : new object[] { UIButton.current != null ? UIButton.current.gameObject : null });
		if (r is IEnumerator) mTarget.StartCoroutine((IEnumerator)r);
		return true;
	}

	bool Matches(Callback call)
	{
		if (call == null) return false;
		if (mCallback != null) return mCallback.Equals(call);
		return ReferenceEquals(mTarget, call.Target) && mMethodName == call.Method.Name;
	}

	/// <summary>Runs every delegate of the list; an exception is logged and the rest still run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try { del.Execute(); }
				catch (Exception ex) { Debug.LogException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex); }
				// A handler that removed itself (or an earlier entry) does not make the next one be skipped.
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}

	/// <summary>Adds the callback unless the list already holds it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Matches(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Matches(callback)) { list.RemoveAt(i); return true; }
		return false;
	}
}
