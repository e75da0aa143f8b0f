/*
 * Cycles one parameter of an arm skill through the strings set in the inspector, and registers
 * this button with QuestDebug so the chosen value can be read later. Start finds the parent
 * _DebugButtonSub, reads the parameter number from the object name and registers the first string.
 * Each Do advances the choice and replaces the registered value. Update rewrites the object's name
 * while the parent's bDo is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugQuestBtn_ArmSkillParamSelect : MonoBehaviour
{
	public List<string> strParams;

	private _DebugButtonSub			cDebugButtonSub;
	QuestDebug.SKILL_ARM			m_skillArm;
	private int						m_iParamNo = -1;
	private int						m_iParamIdx = -1;

	void Start()
	{
		cDebugButtonSub = null;
		GameObject goP = transform.parent.gameObject;
		if (goP) cDebugButtonSub = goP.GetComponent<_DebugButtonSub>();

		// The single character at index 5 of the name is parsed as the parameter number, e.g.
		// "param3" gives 3. The renamed form "param{n}\n…" keeps that digit in the same place.
		m_iParamNo = int.Parse(gameObject.name.Substring(5, 1));

		if ( strParams.Count > 0) {
			m_iParamIdx = 0;
			QuestDebug.AddSkillParam( gameObject, strParams[0]);
		} else {
			QuestDebug.AddSkillParam( gameObject, null);
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (cDebugButtonSub) {
			if (cDebugButtonSub.bDo) {
				string strNew = "param" + m_iParamNo + "\n" + strParams[ m_iParamIdx];
				gameObject.name = strNew;
			}
		}
	}

	public void Do()
	{
		if (0 < strParams.Count) {
			m_iParamIdx++;
			// Wraps to the first string, e.g. with 3 strings the index goes 0,1,2,0.
			if (m_iParamIdx >= strParams.Count) m_iParamIdx = 0;
			QuestDebug.ReplaceSkillParam( gameObject, strParams[ m_iParamIdx]);
		}
	}
}
