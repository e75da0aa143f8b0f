/*
 * Jitters GameObjects around a remembered resting position and puts them back afterwards. Start
 * records an object's current local position in a static list matched by object reference. Do
 * moves the object to that stored position plus a random offset, starting tracking on demand. End
 * restores the position and drops the entry. Init must run first, because it creates the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestShowShake {
	
	private struct SHAKE_OBJECT {
		public GameObject obj { get; set; }
		public Vector2 posInit { get; set; }
	}
	
	private static List<SHAKE_OBJECT> m_sShakeZenmaroidList;
	
//	===================================================================
	public static void Init() {
		m_sShakeZenmaroidList = new List<SHAKE_OBJECT>();
	}

	/// <summary>
	/// Calling this on an object already in the list replaces its rest position with the current
	/// one, which may already be offset.
	/// </summary>
	public static int Start(GameObject obj) {
		int idx = GetListIdx(obj);
		
		SHAKE_OBJECT s_new = new SHAKE_OBJECT();
		s_new.obj = obj;
		s_new.posInit = new Vector2(obj.transform.localPosition.x, obj.transform.localPosition.y);
		
		if (idx == -1) {
			m_sShakeZenmaroidList.Add(s_new);
			idx = m_sShakeZenmaroidList.Count-1;
		} else {
			m_sShakeZenmaroidList[idx] = s_new;
		}
		
		return idx;
	}

	public static void Do(GameObject obj) {
		// Integer Random.Range excludes its maximum, so these defaults give offsets from -10 to
		// 10.
		Do(obj, -10, 11, -10, 11);
	}
	public static void Do(GameObject obj, int iShakeMinX, int iShakeMaxX, int iShakeMinY, int iShakeMaxY) {
    	int idx = GetListIdx(obj);
		if (idx == -1) {
			idx = Start(obj);
		}
		int iRandX = UnityEngine.Random.Range(iShakeMinX, iShakeMaxX);
		int iRandY = UnityEngine.Random.Range(iShakeMinY, iShakeMaxY);
		// The offset is always applied to the stored position, never added to the current one, so
		// repeated calls do not drift. The Vector2 assignment sets local Z to 0.
		m_sShakeZenmaroidList[idx].obj.transform.localPosition = new Vector2(m_sShakeZenmaroidList[idx].posInit.x + iRandX, m_sShakeZenmaroidList[idx].posInit.y + iRandY);
	}
	public static void Do(GameObject obj, float fShakeMinX, float fShakeMaxX, float fShakeMinY, float fShakeMaxY) {
    	int idx = GetListIdx(obj);
		if (idx == -1) {
			idx = Start(obj);
		}
		// Float Random.Range includes both ends.
		float fRandX = UnityEngine.Random.Range(fShakeMinX, fShakeMaxX);
		float fRandY = UnityEngine.Random.Range(fShakeMinY, fShakeMaxY);
		m_sShakeZenmaroidList[idx].obj.transform.localPosition = new Vector2(m_sShakeZenmaroidList[idx].posInit.x + fRandX, m_sShakeZenmaroidList[idx].posInit.y + fRandY);
	}
	
	/// <summary>
	/// An object that is not tracked is left as it is.
	/// </summary>
	public static void End(GameObject obj) {
    	int idx = GetListIdx(obj);
		if (idx != -1) {
			obj.transform.localPosition = m_sShakeZenmaroidList[idx].posInit;
			m_sShakeZenmaroidList.RemoveAt(idx);
		}
	}
	
	
// ==========================================================================================
	
	private static int GetListIdx(GameObject obj) {
		for (int idx = 0; idx < m_sShakeZenmaroidList.Count; idx++) {
			if (m_sShakeZenmaroidList[idx].obj == obj) {
				return idx;
			}
		}
		return -1;
	}
}
