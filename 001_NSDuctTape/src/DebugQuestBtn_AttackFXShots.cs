/*
 * Chooses the number of shots used by DebugQuestBtn_AttackFX.
 */
using UnityEngine;

[SerializeField]
public class DebugQuestBtn_AttackFXShots : MonoBehaviour
{
	void Start()
	{
		QuestDebug.attackFXShots = 1;
	}

	void Update()
	{
		string strNew = "Shots:" + QuestDebug.attackFXShots;
		gameObject.name = strNew;
	}

	public void Do()
	{
		// Wraps from 9 back to 1, so the range is 1–9.
		QuestDebug.attackFXShots++;
		if (QuestDebug.attackFXShots == 10) QuestDebug.attackFXShots = 1;
	}
}
