/*
 * Keeps static camera state and builds orthographic cameras under the shared cameras holder. Start
 * needs ManagerObject.Start to have run, because it parents its object under trScripts.
 * DetectRotation latches a flag on a width change, and the flag stays set until InitRotation
 * clears it.
 */
using UnityEngine;


public class ManagerCamera : MonoBehaviour
{
	//------------------------------------------------------------------------------------------------
	//
	// Variables
	//
	//------------------------------------------------------------------------------------------------
	
	public static bool	startDone;
	
	
	public static GameObject	go;
	
	public static float 		size;
	public static Vector3 		position;
	
	static int	screenWidthHistory;
	public static bool rotationDetected;
	
	
	
	//------------------------------------------------------------------------------------------------

	static float ratio;
	
	public static bool is2_3;
	public static bool is3_4;
	public static bool is16_9;
	public static bool isTV;
	
	
	
	//------------------------------------------------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------------------------------------------------

	public static void DetectRotation()
	{
		if(!rotationDetected)
		{
			// screenWidthHistory starts at 0, so the first call with a nonzero width already
			// counts as a change.
			if(Screen.width != screenWidthHistory)
			{
				screenWidthHistory = Screen.width;
				rotationDetected = true;
			}
		}
	}
	




	public static void Start()
	{
		go = new GameObject("_ManagerCamera");
		go.transform.parent = ManagerObject.trScripts;
		
		rotationDetected = false;
		
		InitRatio();
	
		startDone = true;
	}

	public static void InitRatio()
	{
		is16_9 = is3_4 = is2_3 = false;
		// All three flags are cleared and is2_3 is then always chosen; isTV keeps its value.
		is2_3 = true;
		
		_Debug();
	}

	public static void InitRotation()
	{
		rotationDetected = false;
	}
	
	


	public static void SetPosition(Vector3 pos)
	{
	}
	
	public static void SetSize(float size)
	{
	}
	


	
	public static GameObject	New(string baseName,int depth,LayerMask mask)
	{
		// The name puts depth first, so New("FX", 10, mask) gives "10 - Camera_FX".
		GameObject	Camera_G = new GameObject(depth + " - Camera_" + baseName);
		Camera_G.transform.parent = ManagerObject.trCameras;


		Camera camera = Camera_G.AddComponent<Camera>();
		
		camera.isOrthoGraphic	= true;
		camera.depth			= depth;
		// mask holds a layer index, as ManagerLayer stores it, so the shift turns it into a single
		// bit: layer 8 gives 256.
		camera.cullingMask		= 1 << (int)mask;
		
		// Only depth is cleared, so whatever cameras of lower depth drew stays visible beneath.
		camera.clearFlags 		= CameraClearFlags.Depth;
		camera.farClipPlane 	= 100;
		camera.backgroundColor  = Color.black;
		
		return Camera_G;
	}
	
	
	//---------------------------------------------------------------
	//		Debug
	//---------------------------------------------------------------
	
	static void _Debug()
	{


	}
	
}
