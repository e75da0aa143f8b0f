// Stand-in for NGUI's UICamera (the real library is not in the repository): the input scheme and key of the event being handled.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Controller }

	public static ControlScheme currentScheme = ControlScheme.Mouse;
	public static KeyCode currentKey = KeyCode.None;
}
