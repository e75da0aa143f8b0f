/*
 * Keeps a static list of registered GameObjects; each Do call flips every registered object's
 * active state, which makes it blink, and End leaves one object in a chosen state and drops it.
 * Init must run before Start, End or Do(go), because those index the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestShowBlink{
	static List<DATA> m_sDataList;

	public static void Init(){
		m_sDataList = new List<DATA>();
	}

	public static void Start(GameObject go){
		int idx = GetListIdx(go);
		DATA stDAta = new DATA();

		stDAta.go = go;
		// Re-registering an object replaces its entry, so each object is listed at most once.
		if(idx == -1)
			m_sDataList.Add( stDAta );
		else
			m_sDataList[idx] = stDAta;
	}

	public static void Do(){
		if(m_sDataList != null){
			for(int i=0; i < m_sDataList.Count; i++){
				Do(m_sDataList[i].go);
			}
		}
	}
	public static void Do(GameObject go){
		Do(go, 10);
	}
	public static void Do(GameObject go, int iBlinkValue){

		int idx = GetListIdx(go);

		if(idx != -1){
			if(m_sDataList[idx].go.activeSelf)
				m_sDataList[idx].go.SetActive(false);
			else
				m_sDataList[idx].go.SetActive(true);
		}
	}


	public static void End(GameObject go, bool bActive){
		int idx = GetListIdx(go);

		if(idx != -1){
			m_sDataList[idx].go.SetActive(bActive);
			m_sDataList.RemoveAt(idx);
		}
	}

	static int GetListIdx(GameObject go){
		for(int i=0; i < m_sDataList.Count; i++){
			if(m_sDataList[i].go == go) return i;
		}
		return -1;
	}

	//--------------------------------------
	private struct DATA{
		public GameObject go{ set; get; }
	}
}
