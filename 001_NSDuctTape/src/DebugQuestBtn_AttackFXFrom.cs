/*
 * Chooses the attacker for the attack-effect tests, encoded as side×10+slot.
 */
using UnityEngine;

[SerializeField]
public class DebugQuestBtn_AttackFXFrom : MonoBehaviour
{
	void Start()
	{
		QuestDebug.attackFXFrom = 0;
	}

	void Update()
	{
		string strNew = "From:" + oCommon.Get0PaddingNumber(QuestDebug.attackFXFrom, 2);
		gameObject.name = strNew;
	}

	public void Do()
	{
		// The value runs 0,1,2,10,11,12, then back to 0: slots 0–2 on side 0, then slots 0–2 on
		// side 1.
		QuestDebug.attackFXFrom++;
		if (QuestDebug.attackFXFrom == 3) QuestDebug.attackFXFrom = 10;
		else if (QuestDebug.attackFXFrom == 13) QuestDebug.attackFXFrom = 0;
	}
}
