/*
 * Resolves three named layers once at Start and keeps their indices in static fields for other
 * managers.
 */
using UnityEngine;


public class ManagerLayer : MonoBehaviour
{
	//------------------------------------------------------------------------------------------------
	//
	// Variables
	//
	//------------------------------------------------------------------------------------------------

	public static bool				startDone;



	//------------------------------------------------------------
	#region Setup all Layer Mask
	//------------------------------------------------------------

	#region Mask relative to the player

		public static LayerMask	hud;
		public static LayerMask	character;
		public static LayerMask	particle;

	#endregion
	//------------------------------------------------------------

	#endregion
	//------------------------------------------------------------

	//------------------------------------------------------------------------------------------------
	
	
	
	public static void Start()
	{
		// NameToLayer gives a layer index, or -1 for a missing name, and it is stored in a
		// LayerMask without shifting, so ManagerCamera.New shifts it into a bit.
		hud			= (LayerMask)LayerMask.NameToLayer("2D GUI");
		character	= (LayerMask)LayerMask.NameToLayer("Character");
		particle	= (LayerMask)LayerMask.NameToLayer("Particle");
		
		startDone = true;
	}

}
