/*
 * Draws a toggle button on every OnGUI pass; each click flips a flag that is shown in the button's
 * label.
 */
using UnityEngine;

public class TN_TestButton : MonoBehaviour 
{
	private bool	bTestButtonValue;

	// Use this for initialization
	void Start () 
	{
		bTestButtonValue = false;
	}
	
	void OnGUI () 
	{
		string	strTestButtonValue;
		if( bTestButtonValue == true )	strTestButtonValue = "TestButton(on)";
		else							strTestButtonValue = "TestButon(off)";

		float fWidth = Screen.width * 0.2f;
		float fHeight = Screen.height * 0.2f;

		// The button sits at the left edge, with its top at 0.5h + 0.1h, which is 60% of the
		// screen height.
		if (GUI.Button (new Rect (0, Screen.height * 0.5f + fHeight * 0.5f, fWidth, fHeight), 
		                strTestButtonValue)) 
		{
			bTestButtonValue = !bTestButtonValue;
		}
	}
}
