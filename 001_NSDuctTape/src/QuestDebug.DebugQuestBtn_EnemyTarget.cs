/*
 * Debug button that cycles QuestDebug.enemyTargetOrder through the living slots 0–2 of side 0,
 * where -1 means no target, and shows the value in its object name.
 */
using UnityEngine;

public class DebugQuestBtn_EnemyTarget : MonoBehaviour 
{
	
	private void Start() 
	{
		QuestDebug.enemyTargetOrder = -1;
	}
	
	private void Update() 
	{
		int enemyTargetOrder = QuestDebug.enemyTargetOrder;
		if(enemyTargetOrder == -1)
			gameObject.name = "EnemyTarget:none";
		else
			gameObject.name = "EnemyTarget:" + QuestDebug.enemyTargetOrder;
	}
	
	/*==========================================================================*/
	public void Do()
	{
		// Dead slots are skipped. Reaching 3 wraps to -1 and stops, so from -1 with slot 0 dead
		// the value lands on 1.
		do{
			QuestDebug.enemyTargetOrder++;
			if(QuestDebug.enemyTargetOrder == 3) {
				QuestDebug.enemyTargetOrder = -1;
				break;
			}
		}while(!QuestCommon.IsAlive(0, QuestDebug.enemyTargetOrder));
	}
}
