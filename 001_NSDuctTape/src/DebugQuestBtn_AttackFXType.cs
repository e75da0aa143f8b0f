/*
 * Chooses the attack-origin type passed to the effect sequencer, and shows it in the object's
 * name.
 */
using UnityEngine;

[SerializeField]
public class DebugQuestBtn_AttackFXType : MonoBehaviour
{
	public bool enableSupporter = false;

	void Start()
	{
		QuestDebug.attackFromType = QuestFXSequencer.ATTACK_FROM_TYPE.normal;
	}

	void Update()
	{
		string strNew = "Type:" + QuestDebug.attackFromType;
		gameObject.name = strNew;
	}

	public void Do()
	{
		switch(QuestDebug.attackFromType)
		{
		case QuestFXSequencer.ATTACK_FROM_TYPE.normal:
			QuestDebug.attackFromType = QuestFXSequencer.ATTACK_FROM_TYPE.launch;
			break;
		case QuestFXSequencer.ATTACK_FROM_TYPE.launch:
			if (enableSupporter) QuestDebug.attackFromType = QuestFXSequencer.ATTACK_FROM_TYPE.supporter;
			else QuestDebug.attackFromType = QuestFXSequencer.ATTACK_FROM_TYPE.normal;
			break;
		default:
			QuestDebug.attackFromType = QuestFXSequencer.ATTACK_FROM_TYPE.normal;
			break;
		}
	}
}
