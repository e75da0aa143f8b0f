/*
 * Five debug toggles. Each switches one background-related GameObject on or off and mirrors its
 * state in the button's object name. The targets are the BG camera found by path, QuestFX.goBossBG
 * entries 0 and 1, the parent of goBossBG[0], and QuestFX.goLBBG. Each Update skips when its
 * target is null, and each Do flips activeSelf and then returns all debug buttons to the main
 * state.
 */
using UnityEngine;

// レグザの描画問題調査用
public class DebugQuestBtn_RegzaBug_BGCamera : MonoBehaviour 
{
	/// <summary>
	/// Resolved once in Start from a fixed scene path. If nothing is found, Update leaves the name
	/// unchanged.
	/// </summary>
	private GameObject goCamera;
	
	private void Start() 
	{
		// BGカメラを取得
		goCamera = oCommon.Find("/_Assets/Camera/Camera09_BG");
	}
	
	// 更新
	private void Update() 
	{
		if(goCamera != null) {
			// OFF/ON
			if(goCamera.activeSelf == false) {
				// The name is assigned only when it differs, so it is not rewritten every frame.
				if(name != "BGCamera(off)")
					name = "BGCamera(off)";
			}
			else {
				if(name != "BGCamera(on)")
					name = "BGCamera(on)";
			}
		}
	}
	
	/*==========================================================================*/
	// ボタンをタップしたらOFF/ONを切り替える
	public void Do()
	{
		Debug.Log("DebugQuestBtn_RegzaBug_BGCamera.Do()");
		
		// OFF or ON
		goCamera.SetActive(!goCamera.activeSelf);
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}


// レグザの描画問題調査用
public class DebugQuestBtn_RegzaBug_BGFX_BossA : MonoBehaviour 
{
	private void Start() 
	{
	}
	
	// 更新
	private void Update() 
	{
		// Reads entry 0 of QuestFX.goBossBG; the BossB button uses entry 1.
		if(QuestFX.goBossBG[0] != null) {
			// OFF/ON
			if(QuestFX.goBossBG[0].activeSelf == false) {
				if(name != "BGFX_BossA(off)")
					name = "BGFX_BossA(off)";
			}
			else {
				if(name != "BGFX_BossA(on)")
					name = "BGFX_BossA(on)";
			}
		}
	}
	
	/*==========================================================================*/
	// ボタンをタップしたらOFF/ONを切り替える
	public void Do()
	{
		Debug.Log("DebugQuestBtn_RegzaBug_BGFX_BossA.Do()");
		
		// OFF or ON
		QuestFX.goBossBG[0].SetActive(!QuestFX.goBossBG[0].activeSelf);
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}


// レグザの描画問題調査用
public class DebugQuestBtn_RegzaBug_BGFX_BossB : MonoBehaviour 
{
	private void Start() 
	{
	}
	
	// 更新
	private void Update() 
	{
		// Same pattern as BossA, reading entry 1 instead of 0.
		if(QuestFX.goBossBG[1] != null) {
			// OFF/ON
			if(QuestFX.goBossBG[1].activeSelf == false) {
				if(name != "BGFX_BossB(off)")
					name = "BGFX_BossB(off)";
			}
			else {
				if(name != "BGFX_BossB(on)")
					name = "BGFX_BossB(on)";
			}
		}
	}
	
	/*==========================================================================*/
	// ボタンをタップしたらOFF/ONを切り替える
	public void Do()
	{
		Debug.Log("DebugQuestBtn_RegzaBug_BGFX_BossB.Do()");
		
		// OFF or ON
		QuestFX.goBossBG[1].SetActive(!QuestFX.goBossBG[1].activeSelf);
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}


// レグザの描画問題調査用
public class DebugQuestBtn_RegzaBug_BGFX_Folder : MonoBehaviour 
{
	private void Start() 
	{
	}
	
	// 更新
	private void Update() 
	{
		// The null check is on entry 0 because the folder is that entry's parent.
		if(QuestFX.goBossBG[0] != null) {
			// The folder is the parent of goBossBG[0], so turning it off hides every child under
			// that parent.
			GameObject goFolder = QuestFX.goBossBG[0].transform.parent.gameObject;
			// OFF/ON
			if(goFolder.activeSelf == false) {
				if(name != "BGFX_Folder(off)")
					name = "BGFX_Folder(off)";
			}
			else {
				if(name != "BGFX_Folder(on)")
					name = "BGFX_Folder(on)";
			}
		}
	}
	
	/*==========================================================================*/
	// ボタンをタップしたらOFF/ONを切り替える
	public void Do()
	{
		Debug.Log("DebugQuestBtn_RegzaBug_BGFX_Folder.Do()");
		
		// OFF or ON
		GameObject goFolder = QuestFX.goBossBG[0].transform.parent.gameObject;
		// Deactivating the parent leaves each child's own activeSelf unchanged, so the BossA
		// button can still read on while the folder is off.
		goFolder.SetActive(!goFolder.activeSelf);
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}


// レグザの描画問題調査用
public class DebugQuestBtn_RegzaBug_BGFX_LB : MonoBehaviour 
{
	private void Start() 
	{
	}
	
	// 更新
	private void Update() 
	{
		// goLBBG is a single object, not an array entry like goBossBG.
		if(QuestFX.goLBBG != null) {
			// OFF/ON
			if(QuestFX.goLBBG.activeSelf == false) {
				if(name != "BGFX_LB(off)")
					name = "BGFX_LB(off)";
			}
			else {
				if(name != "BGFX_LB(on)")
					name = "BGFX_LB(on)";
			}
		}
	}
	
	/*==========================================================================*/
	// ボタンをタップしたらOFF/ONを切り替える
	public void Do()
	{
		Debug.Log("DebugQuestBtn_RegzaBug_BGFX_LB.Do()");
		
		// OFF or ON
		QuestFX.goLBBG.SetActive(!QuestFX.goLBBG.activeSelf);
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}
