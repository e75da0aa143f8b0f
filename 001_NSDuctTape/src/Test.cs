/*
 * Test component: on start it sets up the audio manager and plays one BGM once loaded, and its
 * handlers show or hide a child object or write debug output.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Test : MonoBehaviour
{
    public	static		GameObject	test;

    private IEnumerator Start ()
	{
		Debug.Log( "this is Start on Test" );

		_ManagerCore.Start();

		// Play runs only after this load has completed.
		yield return StartCoroutine( ManagerBGM.Load( DataBGM.content.b10_mechanicalGirl ) );

		ManagerBGM.Play( DataBGM.content.b10_mechanicalGirl );
	}

	public void MyClick()
	{
		transform.Find("GameObject").gameObject.SetActive(true);
	}

	public void MyClick2()
	{
		transform.Find("GameObject").gameObject.SetActive(false);
	}

	public void OnChanged() {
		Debug.Log (UIProgressBar.current.value);
	}
	
	public void MyLongTap()
    {	
		Debug.Log("hmm?");
	}
	
	public void OnClick()
	{
		// Writes the current frame count into a label found by name.
		GameObject.Find( "Debug" ).GetComponent<UILabel>().text = Time.frameCount.ToString();
		GameObject.Find( "Debug2" ).GetComponent<UILabel>().text = "debug2";
	}
}
