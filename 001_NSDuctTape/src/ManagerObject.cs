/*
 * Builds or reuses the scene's top-level holder objects and publishes them as static fields. Start
 * must run before managers that parent under these holders, such as ManagerCamera.Start and the FX
 * camera. Each holder is looked up by name first, so a second run of Start, or a scene that
 * already contains the holders, reuses the existing objects.
 */
using UnityEngine;


public class ManagerObject : MonoBehaviour
{
	//------------------------------------------------------------------------------------------------
	//
	// Variables
	//
	//------------------------------------------------------------------------------------------------
	
	
	public static bool startDone;
	
	public static GameObject	goSTART;
	
	
	// ASSETS
	public static GameObject	goAssets;
	public static Transform		trAssets;
	
	  // CAMERAS
	public static GameObject	goCameras;
	public static Transform		trCameras;
	
	  // COLLIDER
	public static GameObject	goCollider;
	public static Transform		trCollider;
	
	  // LEVEL CURRENT
	public static GameObject	goLevel;
	public static Transform		trLevel;
	
	
	// SCRIPTS
	public static GameObject	goScripts;
	public static Transform		trScripts;
	
	public static GameObject	goScriptsPersistent;
	public static Transform		trScriptsPersistent;
	
	
	
	//------------------------------------------------------------------------------------------------
	
	
	
	
	
	//------------------------------------------------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------------------------------------------------

	public static void Start()
	{	
		goSTART  = New("__START");
		
		goAssets = New("_Assets");
		trAssets = goAssets.transform;
		
		
		
		// These come after _Assets because NewSubAsset parents under trAssets; created earlier,
		// they would stay at the scene root.
		goCameras 		= NewSubAsset("_Cameras");
		trCameras 		= goCameras.transform;
		
		goCollider 		= NewSubAsset("_Collider");
		trCollider 		= goCollider.transform;
		
		goLevel   		= NewSubAsset("_Level");
		trLevel   		= goLevel.transform;
		
		
		
		//---------------------------------------------------------------------------
		goScripts 				= New("_Scripts");
		trScripts 				= goScripts.transform;
	
		// Of the holders created here, only this one goes to DontDestroyOnLoad; it is created as a
		// root object, which that call needs.
		goScriptsPersistent 	= New("_ScriptsPersitent");
		trScriptsPersistent 	= goScriptsPersistent.transform;
		
		// persistent
		DontDestroyOnLoad(goScriptsPersistent);
		//---------------------------------------------------------------------------
		
		
		
		startDone = true;
	}
	
	
	
	
	
	
	
	
	
	
	//------------------------------------------------------------------------------------------------
	
	static GameObject	New(string name)
	{
		GameObject go = GameObject.Find(name);
		if(!go) go = new GameObject(name);
		return go;
	}
	
	
	static GameObject	NewSubAsset(string name)
	{
		// An object found by name keeps its current parent; only newly created ones are moved
		// under _Assets.
		GameObject go = GameObject.Find(name);
		if(!go)
		{
			// create gameobject
			go = new GameObject(name);
			
			// add to asset
			if(trAssets) go.transform.parent = trAssets;
		}
		return go;
	}
	
}
