/*
 * Sets up the scene shown after a drama: it loads a button sound and two background images, plays
 * a drama, and when it finishes it loads either the epilogue or the main game. Entries in
 * MyApplication.SceneParams pick the drama and the images and give the quest result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfterDrama : MonoBehaviour
{
	// Use this for initialization
	public IEnumerator Start()
	{
		// When no parameters were passed, defaults are filled in. Index 0 is the drama id, 1 and 2
		// are image paths, and 3 is the quest result passed on at the end.
		if(MyApplication.SceneParams.Length == 0)
			MyApplication.SceneParams = new object[]{ 99999, "img/land/test_land_1-L.png", "img/sky/test_sky_1-L.png", null};

		_ManagerCore.Start();
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s01_btn));
		
		LateResource land = new LateResource( (string)MyApplication.SceneParams[1] );
		LateResource sky = new LateResource( (string)MyApplication.SceneParams[2] );

		// The textures are read only after the downloads are awaited.
		yield return StartCoroutine( LateResource.WaitForDownloads() );
		transform.Find("BgLand").GetComponent<UITexture>().mainTexture = (Texture)land.GetGraphic();
		transform.Find("BgSky").GetComponent<UITexture>().mainTexture = (Texture)sky.GetGraphic();
		transform.Find("DramaTheater").GetComponent<DramaTheater>().Play( (int)MyApplication.SceneParams[0] );
		transform.Find("DramaTheater").GetComponent<DramaTheater>().OnFinish += OnFinish;
	}

	void OnFinish()
	{
		FuzzyValue dramaVariables = transform.Find("DramaTheater").GetComponent<DramaTheater>().Drama;
		if( (bool)dramaVariables["hook_ending"] )
		{
			MyApplication.LoadLevel("Epilogue", new object[0]);
			return;
		}
		
		MyApplication.LoadLevel("GameMain", new object[]{ new Dictionary<string,object>{{"room", Room.Quest}, {"quest_result", MyApplication.SceneParams[3]}} });
	}
}
