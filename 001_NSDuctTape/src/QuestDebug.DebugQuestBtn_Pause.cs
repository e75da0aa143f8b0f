/*
 * Draws a GUI button at the left edge, halfway down the screen, sized to 10% of screen width (100
 * by 100 on a 1000-pixel-wide screen). Each click flips QuestDebug.pause.
 */
using UnityEngine;

public class DebugQuestBtn_Pause : MonoBehaviour 
{
	private void OnGUI()
	{
		string str;
		if(QuestDebug.pause == false)
			str = "pause" + "\n" + "(off)";
		else
			str = "pause" + "\n" + "(on)";
		
		if(GUI.Button( new Rect(0, Screen.height / 2, Screen.width * 0.10f, Screen.width * 0.10f), str)) {
			Debug.Log("DebugQuestBtn_Pause.OnGUI() pause=" + QuestDebug.pause);
			
			QuestDebug.pause = !QuestDebug.pause;
		}
	}
}
