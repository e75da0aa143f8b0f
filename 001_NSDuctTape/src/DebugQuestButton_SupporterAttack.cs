/*
 * Debug menu entry whose Do performs no action.
 */
using UnityEngine;

public class DebugQuestButton_SupporterAttack : MonoBehaviour {

	public void Do(){

	}

}
