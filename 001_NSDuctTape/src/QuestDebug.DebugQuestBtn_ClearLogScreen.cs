/*
 * Button handler that empties the stored debug log strings, resets their length counter, and
 * blanks the on-screen log label.
 */
using UnityEngine;

// ログをクリア
public class DebugQuestBtn_ClearLogScreen : MonoBehaviour 
{
	public void Do()
	{
		// 蓄積した文字列をクリア
		QuestCommon.m_strDebugList.Clear();
		QuestCommon.m_iStrDebugLen = 0;
		
		// 現在の表示を削除
		oCommon.SetUILabelText(QuestObj.goScreenLog, string.Empty);
	}
}
