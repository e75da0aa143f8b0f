/*
 * Debug button that steps the BGM, sound effect or voice volume, picked by the inspector field
 * type, and shows the current level in the object name. Any type other than bgm or sfx falls to
 * the voice branch.
 */
using UnityEngine;

public class DebugQuestBtn_Volume : MonoBehaviour 
{
	// 種類
	public enum TYPE{
		bgm,
		sfx,
		voice,
	};
	public TYPE type;
	
	private void Start() 
	{
	}
	
	private void Update() 
	{
		// 種類ごとの設定を行う
		switch(type) {
			
			case TYPE.bgm:
				gameObject.name = "bgm:" + ManagerBGM.volume;
				break;
			
			case TYPE.sfx:
				gameObject.name = "sfx:" + ManagerSFX.volume;
				break;
				
			default:
				gameObject.name = "voice:" + ManagerVoice.volume;
				break;
		}
	}
	
	/*==========================================================================*/
	// ボタンが押されたら音量を0.1ずつ上げ、最大を超えたら0に戻す
	public void Do() 
	{
		// 種類ごとの設定を行う
		switch(type) {
			
			case TYPE.bgm:
				float fBgmVolume = ManagerBGM.volume;
				fBgmVolume += 0.1f;
				// Float steps drift, so a sum just above 1.0 snaps to 1.0 and a sum at or above
				// 1.1 wraps to 0. For example, 0.9 + 0.1 may land slightly above 1.0 and becomes
				// 1.0, while 1.0 + 0.1 becomes 0.
				if(fBgmVolume > 1.0f && fBgmVolume < 1.1f)
					fBgmVolume = 1.0f;
				if(fBgmVolume >= 1.1f)
					fBgmVolume = 0.0f;
				// Applied to the manager and saved to preferences before the name is refreshed;
				// the sfx and voice branches follow the same order.
				ManagerBGM.SetAllVolume(fBgmVolume);
				ManagerPlayerPrefs.BgmLevelSave(fBgmVolume);
				gameObject.name = "bgm:" + ManagerBGM.volume;
				break;
			
			case TYPE.sfx:
				float fSfxVolume = ManagerSFX.volume;
				fSfxVolume += 0.1f;
				if(fSfxVolume > 1.0f && fSfxVolume < 1.1f)
					fSfxVolume = 1.0f;
				if(fSfxVolume >= 1.1f)
					fSfxVolume = 0.0f;
				ManagerSFX.SetAllVolume(fSfxVolume);
				ManagerPlayerPrefs.SfxLevelSave(fSfxVolume);
				gameObject.name = "sfx:" + ManagerSFX.volume;
				break;
				
			default:
				float fVoiceVolume = ManagerVoice.volume;
				fVoiceVolume += 0.1f;
				if(fVoiceVolume > 1.0f && fVoiceVolume < 1.1f)
					fVoiceVolume = 1.0f;
				if(fVoiceVolume >= 1.1f)
					fVoiceVolume = 0.0f;
				ManagerVoice.SetAllVolume(fVoiceVolume);
				ManagerPlayerPrefs.VoiceLevelSave(fVoiceVolume);
				gameObject.name = "voice:" + ManagerVoice.volume;
				break;
		}
	}
}
