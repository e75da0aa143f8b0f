/*
 * Destroys QuestObj.goCutinBossDramaTheater when the debug menu invokes Do.
 */
using UnityEngine;

public class DebugQuestButton_DestroyDramaTheater : MonoBehaviour {
	public void Do(){
		Destroy( QuestObj.goCutinBossDramaTheater );
	}
}
