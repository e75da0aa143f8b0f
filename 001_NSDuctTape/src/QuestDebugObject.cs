/*
 * Deactivates its game object on Start in non-debug builds.
 */
using UnityEngine;

public class QuestDebugObject : MonoBehaviour {

	void Start () {
		
		if( !Debug.isDebugBuild ) {
			gameObject.SetActive( false );
		}
		
		
		return;
	}
	

}
