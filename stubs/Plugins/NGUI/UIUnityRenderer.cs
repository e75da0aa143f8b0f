// Stand-in for the UIUnityRenderer NGUI add-on (not in the repository): the depth at which a plain renderer is drawn among widgets.
using UnityEngine;

public class UIUnityRenderer : MonoBehaviour
{
	public int depth = 0;
}
