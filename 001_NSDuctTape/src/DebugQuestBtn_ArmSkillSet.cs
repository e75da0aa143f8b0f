/*
 * Builds a Q_SKILL from the arm skill chosen in the debug menu and puts it on one hero's arm, then
 * returns to the main debug button. The skill number comes from the parent's name. The hero and
 * the arm come from the shared place that DebugQuestBtn_ArmSkillPlace sets, and each parameter
 * value comes from the choice made with the param-select buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugQuestBtn_ArmSkillSet : MonoBehaviour
{
	void Start()
	{
		gameObject.name = "Set!";
	}

	void Update()
	{
	}

	public void Do()
	{
		// The first two characters of the parent's name are the skill number, e.g. a parent named
		// "03…" gives 3. This throws if they are not digits.
		int iSkillArmNo = int.Parse( gameObject.transform.parent.name.Substring(0, 2));
		int iSkillArmIdx = QuestDebug.GetSkillArmIdx(iSkillArmNo);
		// Side 0 is always used, so only heroes on that side are changed.
		int iIdx = QuestCommon.GetZenmaroidIdxFromOrder( 0, QuestDebug.skillArmSetZenmaroidOrder);

		// for debug
		string strDebug = "iCurrentSkillArmNo=" + iSkillArmNo + "\n";
		for (int i = 0; i < QuestDebug.skillArms.Count; i++) {
			int k = QuestDebug.GetSkillArmIdx(i);
			strDebug += "[" + i + "] skillType=" + QuestDebug.skillArms[k].skillType.ToString() + " param.Count=" + QuestDebug.skillArms[k].param.Count + "\n";
		}
		strDebug += "set[" + iSkillArmNo + "] to [" + QuestDebug.skillArmSetZenmaroidOrder + "][" + QuestDebug.skillArmSetArmIdx + "]\n";
		Debug.Log( "DebugQuestButton_ArmSkillSet.Do()\n" + strDebug);

		Q_SKILL cSkill = new Q_SKILL();
		cSkill.skill_type = QuestDebug.skillArms[ iSkillArmIdx].skillType;
		// The name and the explanation are placeholder text built from the skill type.
		cSkill.skill_name = "[" + cSkill.skill_type + "/name]";
		cSkill.skill_explain = "[" + cSkill.skill_type + "/explain]";
		cSkill.prepare_count_max = 0;
		cSkill.prepare_count_now = 0;
		cSkill.state = Q_SKILL.STATE.OFF;
		cSkill.param = new List<string>();
		for (int iParamIdx = 0; iParamIdx < QuestDebug.skillArms[ iSkillArmIdx].param.Count; iParamIdx++) {
			// Maps each parameter slot to the string chosen for it, so the Q_SKILL holds the
			// chosen values in slot order.
			int iParamNo = QuestDebug.GetSkillArmParamIdx(iSkillArmNo, iParamIdx);
			cSkill.param.Add( QuestDebug.skillArms[ iSkillArmIdx].param[ iParamNo].strParam);
		}
		QuestData.heroes[iIdx].arms[ QuestDebug.skillArmSetArmIdx].skill = cSkill;

		// back to main btn
		_DebugButtonMain.BackToMainBtn( gameObject);
	}
}
