/*
 * Debug button that clears QuestDebug.bSkillArmParamsInitDone and then loads the scene named by
 * the inspector field levelToLoad.
 */
using UnityEngine;

public class DebugQuestBtn_LoadLevel : MonoBehaviour 
{
	// シーン名
	public string levelToLoad;

	/*==========================================================================*/
	// ボタンが押されたら指定したシーンに飛ぶ
	public void Do() 
	{
		QuestDebug.bSkillArmParamsInitDone = false;
		Application.LoadLevel( levelToLoad );
	}
}
