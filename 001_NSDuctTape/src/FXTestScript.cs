using UnityEngine;

public class FXTestScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Init must run before Space is pressed, since Update reads the statics it fills.
		TestObj.Init ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each Space press reactivates the object and restarts the particle system from the
		// beginning.
		if (Input.GetKeyDown (KeyCode.Space)) {
			TestObj.goFX_Beam.SetActive (true);
			TestObj.psFX_Beam.Play ();
		}
	}
}
