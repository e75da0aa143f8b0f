using UnityEngine;

public class AppStart : MonoBehaviour {

	void Start () {
		
		// Asks Unity to render at sixty frames per second.
		Application.targetFrameRate = 60;
		
		return;
	}
	
}
