/*
 * Animates a number rising into place. Do writes the value into the tracked GameObject and moves
 * it from fUpY below its stored rest Y up to that rest Y as fPercent advances. End clears the
 * number, restores the rest position and drops the entry. Entries are matched by object reference,
 * and Init must create the list first.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestShowUpNum {
	
	private struct DATA {
		public GameObject go { get; set; }
		public Vector2 posInit { get; set; }
	}
	
	private static List<DATA> m_sDataList;
	
//	===================================================================
	public static void Init() {
		m_sDataList = new List<DATA>();
	}

	/// <summary>
	/// Calling this again for a tracked object overwrites its rest position with wherever the
	/// object currently is.
	/// </summary>
	public static int Start(GameObject go) {
		int idx = GetListIdx(go);
		
		DATA s_new = new DATA();
		s_new.go = go;
		s_new.posInit = new Vector2(go.transform.localPosition.x, go.transform.localPosition.y);
		
		if (idx == -1) {
			m_sDataList.Add(s_new);
			idx = m_sDataList.Count-1;
		} else {
			m_sDataList[idx] = s_new;
		}
		
		return idx;
	}

	/// <summary>
	/// The caller drives progress through fPercent. With fUpY 30, the move starts at rest Y - 30
	/// and ends at rest Y.
	/// </summary>
	public static void Do(GameObject go, int iDamage, float fUpY, float fPercent) {
    	int idx = GetListIdx(go);
		if (idx == -1) {
			idx = Start(go);
		}

		QuestUISpriteNumber.Set(m_sDataList[idx].go, iDamage);
        oCommon.MoveObject(m_sDataList[idx].go, fPercent, m_sDataList[idx].posInit.x, m_sDataList[idx].posInit.y - fUpY, m_sDataList[idx].posInit.x, m_sDataList[idx].posInit.y);
    }
	
	public static void End(GameObject go) {
    	int idx = GetListIdx(go);
		if (idx != -1) {
			// The number is cleared and the object is placed back at its rest position before the
			// entry is removed.
			QuestUISpriteNumber.Clear(m_sDataList[idx].go);
			oCommon.SetObjectPos(m_sDataList[idx].go, m_sDataList[idx].posInit.x, m_sDataList[idx].posInit.y);
			m_sDataList.RemoveAt(idx);
		}
	}
	
	
// ==========================================================================================
	
	private static int GetListIdx(GameObject go) {
		for (int idx = 0; idx < m_sDataList.Count; idx++) {
			if (m_sDataList[idx].go == go) {
				return idx;
			}
		}
		return -1;
	}
}
