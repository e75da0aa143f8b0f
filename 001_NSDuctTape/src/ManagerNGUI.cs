/*
 * Loads the NGUI HUD root from Resources and provides lookups that log a designer warning when
 * something is missing. Start sets the anchor paths for the horizontal layout and instantiates "UI
 * Root (2D)". It then finds the root's Camera child and the two layout objects. goRoot must be set
 * before LoadHUD is called with an anchor, because anchored HUDs are parented under it. The Find
 * helpers log and return null when an object or component is missing, so callers must check their
 * results. IsTouchUI tests whether a screen point hits any collider as seen from the UI camera.
 */
using UnityEngine;

public class ManagerNGUI : MonoBehaviour
{
	//------------------------------------------------------------
	// Vars
	//------------------------------------------------------------
	public static bool			startDone;
	
	public static string 		HUD_CENTER_PATH;
	public static string 		HUD_TOPLEFT_PATH;
	public static string 		HUD_TOPCENTER_PATH;
	public static string 		HUD_TOPRIGHT_PATH;
	public static string 		HUD_BOTTOMLEFT_PATH;
	public static string 		HUD_BOTTOMCENTER_PATH;
	public static string 		HUD_BOTTOMRIGHT_PATH;
	
	
	public static GameObject goRoot;
	public static GameObject goCamera;
	
	public static GameObject goHorizontal;
	public static GameObject goVertical;
	
	
	//------------------------------------------------------------
	
	
	private static GameObject[] goRainbows = new GameObject[3];
	
	public static UICamera uiCamera;
	
	
	
	//STARTING
	//------------------------------------------------------------
	public static void Start()
	{
		EditAnchorOrientation(false);
		
		goRoot	= LoadHUD("UI Root (2D)",string.Empty);
		
		// A slash in the name makes GameObject.Find follow a hierarchy path, and the path matches
		// because the root kept its resource name.
		goCamera	= GameObject.Find(goRoot.name + "/Camera");
		
		goHorizontal	= Find("HUD_Horizontal");
		goVertical	= Find("HUD_Vertical");
		
		uiCamera = goCamera.GetComponent<UICamera>();
		
		startDone = true;
	}

	
	static void EditAnchorOrientation(bool isVertical)
	{
		string	path	= "HUD_";
				
		if(isVertical) path+="Vertical/";
		else path+="Horizontal/";
		
		// Each path takes the form HUD_Horizontal/AnchorCenter, or HUD_Vertical/AnchorCenter when
		// isVertical is true.
		HUD_CENTER_PATH			= path + "AnchorCenter";
		HUD_TOPLEFT_PATH		= path + "AnchorTopLeft";
		HUD_TOPCENTER_PATH		= path + "AnchorTopCenter";
		HUD_TOPRIGHT_PATH		= path + "AnchorTopRight";
		HUD_BOTTOMLEFT_PATH		= path + "AnchorBottomLeft";
		HUD_BOTTOMCENTER_PATH	= path + "AnchorBottomCenter";
		HUD_BOTTOMRIGHT_PATH	= path + "AnchorBottomRight";
	}
	
	
	//LOAD and CHECK
	//------------------------------------------------------------
public static GameObject LoadHUD(string name, string anchor)
	{
		GameObject 	RESULT_G	= null;
		GameObject	Resource_G	= Resources.Load("HUD/" + name) as GameObject;

		
		if(Resource_G != null)
		{
			RESULT_G = Instantiate(Resource_G, Vector3.zero, Quaternion.identity) as GameObject;
			if(RESULT_G!=null)
			{
				// Restoring the resource's name drops the (Clone) suffix, so later lookups by name
				// succeed.
				RESULT_G.name = Resource_G.name;
				
				// An empty anchor leaves the HUD at the scene root; otherwise it goes under that
				// child of goRoot with zero local position and unit scale.
				if(anchor!=string.Empty)
				{
					RESULT_G.transform.parent =goRoot.transform.FindChild(anchor);
					RESULT_G.transform.localPosition = Vector3.zero;
					RESULT_G.transform.localScale = Vector3.one;
				}
			}
		}
		else
		{
			// A missing resource is only logged, and null is returned.
			Warning(name);
		}
		return	RESULT_G;
	}
	
	public static void CheckObject(GameObject go,string name)
	{
		if(!go)
		{
			Debug.LogWarning("@HUD Designer : '" + name + "' is empty >>> Please check the Inspector.");
		}
	}
	
	public static void CheckUILabel(UILabel uilabel,string name)
	{
		if(uilabel==null)
		{
			Debug.LogWarning("@HUD Designer : '" + name + "' is empty >>> Please check the Inspector.");
		}
	}
	
	//FIND
	//------------------------------------------------------------
	public static GameObject 	Find(string name)
	{
		GameObject go	= GameObject.Find(name);
		// A missing object is logged under the name searched for, and null is returned.
		if(!go) Warning(name);
		return	go;
	}
	
	//Find && Edit
	public static UILabel 		FindAndEditUILabel(string name,string label)
	{
		UILabel uilabel	= FindUILabel(name);
		
		if(uilabel)
		{
			// The text is set only when the label was found.
			uilabel.text = label;
		}
		
		return uilabel;
	}
	
	
	
	//LABEL = text_info
	public static UILabel FindUILabel(string name)
	{
		GameObject go = Find(name);
		if(go)
		{
			UILabel result_uilabel = go.GetComponent<UILabel>();
			// The two warnings are separate, so a missing object can be told apart from an object
			// that lacks the component.
			if(result_uilabel) return	result_uilabel;
			else Debug.LogWarning("@HUD Designer : UILabel component not found on the object called '" + name + "';");
		}
		return null;
	}
	
	
	//SLIDER
	public static UISlider FindUISlider(string name)
	{
		GameObject go = Find(name);
		if(go)
		{
			UISlider result_uislider = go.GetComponent<UISlider>();
			if(result_uislider) return	result_uislider;
			else Debug.LogWarning("@HUD Designer : UISlider component not found on the object called '" + name + "';");
		}
		return null;
	}
	
	
	public static void Warning(string name)
	{
		Debug.LogWarning("@HUD Designer: Not able to find '" + name + "'");
	}
	
	
	public static UITexture FindUITexture(string name)
	{
		GameObject go = Find(name);
		if(go)
		{
			UITexture result_uitexture = go.GetComponent<UITexture>();
			if(result_uitexture) return	result_uitexture;
			else Debug.LogWarning("@HUD Designer : UITexture component not found on the object called '" + name + "';");
		}
		return null;
	}
	
	public static UISprite FindUISprite(string name)
	{
		GameObject go = Find(name);
		if(go)
		{
			UISprite result_uisprite = go.GetComponent<UISprite>();
			if(result_uisprite) return	result_uisprite;
			else Debug.LogWarning("@HUD Designer : UISprite component not found on the object called '" + name + "';");
		}
		return null;
	}
	
	public static UIButton FindUIButton(string name)
	{
		GameObject go = Find(name);
		if(go)
		{
			UIButton result_uibutton = go.GetComponent<UIButton>();
			if(result_uibutton) return	result_uibutton;
			else Debug.LogWarning("@HUD Designer : UIButton component not found on the object called '" + name + "';");
		}
		return null;
	}
	
	//Detect ui
	//----------------------
	public static void ClickState(bool state)
	{
	}
	
	
	#region UI_Detect
	public static bool IsTouchUI(Vector2 position)
	{
		UICamera uicamera	= goCamera.GetComponent<UICamera>();
		
		// The ray starts at the UI camera and passes through the given screen point.
		Ray ray				= uicamera.camera.ScreenPointToRay(position);

        RaycastHit hit;
        // The cast reaches 100 units with no layer mask, so any collider in range counts as a
        // touch, UI or not.
        if( Physics.Raycast( ray, out hit, 100 ) )
        {
            return true;
        }

         return false;
    }
	#endregion
	
	#region SFX
		
	public static void	SFX_ButtonValid()
	{
	}
	
	public static void	SFX_ButtonState(bool state)
	{
		// true plays the confirm sound and false plays the cancel one.
		if(state)	SFX_ButtonValid();
		else		SFX_ButtonCancel();
	}
	
	public static void	SFX_ButtonCancel()
	{
	}
	
	
	public static void	SFX_ButtonOpenMenu()
	{
		
	}
	
	public static void	SFX_WindowShow()
	{
		// Showing a window fades the black background in, and hiding a window fades it out.
		BlackBackgroundDoFade(true);
	}
	
	public static void	SFX_WindowHide()
	{
		BlackBackgroundDoFade(false);
	}
	
	#endregion
	
	
	public static void BlackBackgroundDoFade(bool isCrossIn)
	{
	}
}
