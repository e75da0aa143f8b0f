/*
 * Cycles the shared attack colour through red, green, blue, yellow and black, and shows the
 * current one in the object's name every frame.
 */
using UnityEngine;

[SerializeField]
public class DebugQuestBtn_AttackFXColor : MonoBehaviour
{
	void Start()
	{
		QuestDebug.attackColor = Q_COLOR_CODE.red;
	}

	void Update()
	{
		string strNew = "color:" + QuestDebug.attackColor;
		gameObject.name = strNew;
	}

	public void Do()
	{
		// A colour not in the cycle is left as it is, so pressing does nothing until it is reset
		// to red.
		switch (QuestDebug.attackColor) {
		case Q_COLOR_CODE.red:		QuestDebug.attackColor = Q_COLOR_CODE.green;	break;
		case Q_COLOR_CODE.green:	QuestDebug.attackColor = Q_COLOR_CODE.blue;		break;
		case Q_COLOR_CODE.blue:		QuestDebug.attackColor = Q_COLOR_CODE.yellow;	break;
		case Q_COLOR_CODE.yellow:	QuestDebug.attackColor = Q_COLOR_CODE.black;	break;
		case Q_COLOR_CODE.black:	QuestDebug.attackColor = Q_COLOR_CODE.red;		break;
		default: break;
		}
	}
}
