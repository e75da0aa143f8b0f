/*
 * Creates the _ManagerCore root, which ManagerVoice uses as the parent for its objects. It then
 * starts NGUI if asked, followed by the BGM, SFX and voice managers.
 */
using UnityEngine;

public class _ManagerCore : MonoBehaviour
{
	public static GameObject go;
	public static Transform tr;
	
	public static void Start()
	{
		Start(false);
	}

	public static void Start(bool createNGUI)
	{
		go = new GameObject("_ManagerCore");
		tr = go.transform;

		// start the NGUI manager only when requested
		if(createNGUI)
		{
			ManagerNGUI.Start();
		}
		
		ManagerBGM.Start();
		ManagerSFX.Start();
		ManagerVoice.Start();
	}
}
