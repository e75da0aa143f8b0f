/*
 * Chooses the target for the attack-effect tests, with the same side×10+slot encoding as From.
 */
using UnityEngine;

[SerializeField]
public class DebugQuestBtn_AttackFXTo : MonoBehaviour
{
	void Start()
	{
		QuestDebug.attackFXTo = 10;
	}

	void Update()
	{
		string strNew = "To:" + oCommon.Get0PaddingNumber(QuestDebug.attackFXTo, 2);
		gameObject.name = strNew;
	}

	public void Do()
	{
		// Follows the same cycle as From. It starts at 10, the first slot on side 1.
		QuestDebug.attackFXTo++;
		if (QuestDebug.attackFXTo == 3) QuestDebug.attackFXTo = 10;
		else if (QuestDebug.attackFXTo == 13) QuestDebug.attackFXTo = 0;
	}
}
