/*
 * Chooses which hero and which arm the arm-skill debug menu writes to, kept in two shared
 * QuestDebug fields that DebugQuestBtn_ArmSkillSet reads. Start resets both to 0, and each Do
 * steps through them like a counter.
 */
using UnityEngine;

public class DebugQuestBtn_ArmSkillPlace : MonoBehaviour
{
	private _DebugButtonSub			cDebugButtonSub;

	void Start()
	{
		cDebugButtonSub = null;
		GameObject goP = transform.parent.gameObject;
		if (goP) cDebugButtonSub = goP.GetComponent<_DebugButtonSub>();

		QuestDebug.skillArmSetZenmaroidOrder = 0;
		QuestDebug.skillArmSetArmIdx = 0;
	}

	void Update()
	{
		if (cDebugButtonSub) {
			if (cDebugButtonSub.bDo) {
				string strNew = "Place(" + QuestDebug.skillArmSetZenmaroidOrder + "," + QuestDebug.skillArmSetArmIdx + ")";
				gameObject.name = strNew;
			}
		}
	}

	public void Do()
	{
		Debug.Log( "DebugQuestBtn_ArmSkillPlace.Do()");

		QuestDebug.skillArmSetArmIdx++;
		if (QuestDebug.skillArmSetArmIdx > 2) {
			QuestDebug.skillArmSetArmIdx = 0;
			QuestDebug.skillArmSetZenmaroidOrder++;
			if (QuestDebug.skillArmSetZenmaroidOrder > 2) {
				QuestDebug.skillArmSetZenmaroidOrder = 0;
				QuestDebug.skillArmSetArmIdx = 0;
			}
		}
	}
}
