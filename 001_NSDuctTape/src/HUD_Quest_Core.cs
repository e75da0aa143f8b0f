using UnityEngine;

/// <summary>
/// クエスト画面の HUD を読み込む。UI Root (2D)/HUD_Horizontal/AnchorCenter/HUD_Center の下に PanelUI などがある。
/// ManagerNGUI.Start（_ManagerCore.Start(true)）の後に呼ぶこと。
/// </summary>
public class HUD_Quest_Core
{
	public static GameObject goHUD;

	public static void Start()
	{
		goHUD = ManagerNGUI.LoadHUD("HUD_Center", ManagerNGUI.HUD_CENTER_PATH);
	}
}
