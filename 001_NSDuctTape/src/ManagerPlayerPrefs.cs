/*
 * Reads and writes the BGM, SFX and voice volume levels in PlayerPrefs and passes each saved level
 * to the matching manager. A missing key is filled with its default (1, 0.8 and 1) on first load.
 * Each Load can therefore also set that manager's volume.
 */
using UnityEngine;

public class ManagerPlayerPrefs : MonoBehaviour
{
	public ManagerPlayerPrefs() {
	}
	
	static string bgmLevel = "bgmLevel";
	static float bgmLevelDefault = 1f;
		
	static string sfxLevel = "sfxLevel";
	static float sfxLevelDefault = 0.8f;
	
	static string voiceLevel = "voiceLev";
	static float voiceLevelDefault = 1f;
	
	
	
	//-------------------------------------------------------------
	#region BGM_Volume
	//-------------------------------------------------------------
	//LOAD
	public static float BgmLevelLoad()
	{
		//1st CHECK
		if(PlayerPrefs.HasKey(bgmLevel))
		{
			// Only a missing key falls back to the default; a stored 0 is returned as 0.
			return PlayerPrefs.GetFloat(bgmLevel);
		}
		//if none/0, set 1st
		else
		{
			// Inside ManagerBGM.Start this runs after the dictionaries exist, so SetAllVolume
			// stores the default there as well.
			BgmLevelSave(bgmLevelDefault);
			return bgmLevelDefault;
		}
	}
	//SAVE
	public static void BgmLevelSave(float _float)
	{
		// Saving also applies the level to every ManagerBGM copy right away.
		PlayerPrefs.SetFloat(bgmLevel,_float);
		ManagerBGM.SetAllVolume(_float);
	}
	#endregion
	//-------------------------------------------------------------
	
	
	//-------------------------------------------------------------
	#region SFX_Volume
	//LOAD
	public static float SfxLevelLoad()
	{
		//1st CHECK
		if(PlayerPrefs.HasKey(sfxLevel))
		{
			return PlayerPrefs.GetFloat(sfxLevel);
		}
		//if none/0, set 1st
		else
		{
			SfxLevelSave(sfxLevelDefault);
			return sfxLevelDefault;
		}
	}
	//SAVE
	//------------------
	public static void SfxLevelSave(float _float)
	{
		PlayerPrefs.SetFloat(sfxLevel,_float);
		// The same applies to ManagerSFX, whose SetAllVolume skips copies without an AudioSource.
		ManagerSFX.SetAllVolume(_float);
	}
	#endregion
	//-------------------------------------------------------------
	
	
	//-------------------------------------------------------------
	#region VOICE_Volume
	//LOAD
	//------------------
	public static float VoiceLevelLoad()
	{
		//1st CHECK
		if(PlayerPrefs.HasKey(voiceLevel))
		{
			return PlayerPrefs.GetFloat(voiceLevel);
		}
		//if none/0, set 1st
		else
		{
			VoiceLevelSave(voiceLevelDefault);
			return voiceLevelDefault;
		}
	}
	//SAVE
	//------------------
	public static void VoiceLevelSave(float _float)
	{
		PlayerPrefs.SetFloat(voiceLevel,_float);
		// The voice level is passed to ManagerVoice.SetAllVolume in the same way.
		ManagerVoice.SetAllVolume(_float);
	}
	#endregion
	//-------------------------------------------------------------
}
