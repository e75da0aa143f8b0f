/*
 * Options screen that edits three audio volumes and five preference switches, keeping each setting
 * as an _old copy and a _new working value. Start reads the volumes from the audio managers, then
 * waits for the preferences to sync from the server before filling the switch labels. The button
 * and slider handlers change only the _new fields and refresh the labels, and volume changes are
 * also applied to the managers at once so they can be heard. OnUnload compares _new with _old and
 * saves only the groups that differ, so nothing is written when the screen closes unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralOption : GeneralRoom {

	/// <summary>
	/// Values captured when the screen opens; OnUnload compares against them to decide whether
	/// anything needs saving.
	/// </summary>
	public float 	bgm_old;
	public float	se_old;
	public float 	voice_old;
	public int		stamina_old;
	public int		quest_old;
	public int		target_old;
	public int		friend_old;
	public int		drama_old;

	/// <summary>
	/// Working values edited by the handlers; for the five int settings 0 and 1 are the switch
	/// states, and friend_new also uses 2.
	/// </summary>
	public float 	bgm_new;
	public float	se_new;
	public float 	voice_new;
	public int		stamina_new;
	public int		quest_new;
	public int		target_new;
	public int		friend_new;
	public int		drama_new;

	/// <summary>
	/// Found by path in Start, and dereferenced by the *_labelname_chg methods, so those methods
	/// work only once Start has got past the preference download.
	/// </summary>
	private UILabel stamina_label;
	private UILabel quest_label;
	private UILabel target_label;
	private UILabel friend_label;
	private UILabel drama_label;

	private UILabel stamina_comment_label;
	private UILabel quest_comment_label;
	private UILabel target_comment_label;
	private UILabel friend_comment_label;
	private UILabel drama_comment_label;

	public IEnumerator Start()
	{
		// save current value
		bgm_old = ManagerBGM.volume;
		bgm_new = bgm_old;
		se_old = ManagerSFX.volume;
		se_new = se_old;
		voice_old = ManagerVoice.volume;
		voice_new = voice_old;

		// The sliders are set before the yield, so they show the current volume while the
		// preferences are still downloading.
		UISlider	bgm_slider = GameObject.Find("Slider_bgm").GetComponent<UISlider>();
		bgm_slider.value = bgm_new;
		UISlider	se_slider = GameObject.Find("Slider_se").GetComponent<UISlider>();
		se_slider.value = se_new;
		UISlider	voice_slider = GameObject.Find("Slider_voice").GetComponent<UISlider>();
		voice_slider.value = voice_new;

		// preferenceをサーバから更新
		var prefs = new PlayerPreference(syncNow: true);
		// Waits for the server sync to finish, so the indexer below reads the refreshed values.
		yield return StartCoroutine(prefs);

		// Old and new start equal, so OnUnload sends nothing unless a handler changes a value.
		stamina_old = (int)prefs["stamina_notify"];
		stamina_new = stamina_old;
		quest_old = (int)prefs["quest_notify"];
		quest_new = quest_old;
		target_old = (int)prefs["initial_target"];
		target_new = target_old;
		friend_old = (int)prefs["friend_accept"];
		friend_new = friend_old;
		drama_old = (int)prefs["cleared_drama"];
		drama_new = drama_old;

		stamina_label = GameObject.Find ("stamina_sw/Label").GetComponent<UILabel> ();
		stamina_comment_label = GameObject.Find ("comment_stamina").GetComponent<UILabel> ();


		// Each label pair is looked up just before its refresh call, because the refresh writes to
		// both fields.
		stamina_labelname_chg();

		quest_label = GameObject.Find ("quest_sw/Label").GetComponent<UILabel> ();
		quest_comment_label = GameObject.Find ("comment_quest").GetComponent<UILabel> ();
		quest_labelname_chg();

		target_label = GameObject.Find ("target_sw/Label").GetComponent<UILabel> ();
		target_comment_label = GameObject.Find ("comment_target").GetComponent<UILabel> ();
		target_labelname_chg();

		friend_label = GameObject.Find ("friend_sw/Label").GetComponent<UILabel> ();
		friend_comment_label = GameObject.Find ("comment_friend").GetComponent<UILabel> ();
		friend_labelname_chg();

		drama_label = GameObject.Find ("drama_sw/Label").GetComponent<UILabel> ();
		drama_comment_label = GameObject.Find ("comment_drama").GetComponent<UILabel> ();
		dramalabelname_chg();
	}

	public override bool OnUnload()
	{

		// apply new value
		if(( bgm_new != bgm_old ) || ( se_new != se_old ) || ( voice_new != voice_old  ) ) {
			ManagerPlayerPrefs.BgmLevelSave(bgm_new);
			ManagerPlayerPrefs.SfxLevelSave(se_new);
			ManagerPlayerPrefs.VoiceLevelSave(voice_new);
		}
		// The five preferences are posted as one full set with no callback, so the screen closes
		// without waiting for the server.
		if(( stamina_new != stamina_old ) || ( quest_new != quest_old ) || ( target_new != target_old ) 
		   || ( friend_new != friend_old ) || ( drama_new != drama_old )) {
			Dictionary<string, object> data = new Dictionary<string, object>(){
				{"stamina_notify",stamina_new},
				{"quest_notify",quest_new},
				{"initial_target",target_new},
				{"friend_accept",friend_new},
				{"cleared_drama",drama_new}
			};
			ApiConnector.getInstance().Post("PreferenceUpdate", data,null);			
		}

		// Always returns true, so this override never holds up the unload.
		return true;
	}

	public void stamina_OnClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// Any nonzero value, including one such as 2 from the server, becomes 0 on the next click;
		// only 0 becomes 1.
		if (stamina_new == 0)
		{
			stamina_new = 1;
		}
		else
		{
			stamina_new = 0;
		}
		stamina_labelname_chg();
	}

	private void stamina_labelname_chg()
	{
		// Nonzero shows ON, which matches the toggle rule in stamina_OnClick.
		if (stamina_new == 0)
		{
			stamina_label.text = "OFF";
			stamina_comment_label.text = "スタミナ全回復時の\n通知をOFFにします";
		}
		else
		{
			stamina_label.text = "ON";
			stamina_comment_label.text = "スタミナ全回復時に\n通知バーで通知します";
		}
	}

	public void quest_OnClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (quest_new == 0)
		{
			quest_new = 1;
		}
		else
		{
			quest_new = 0;
		}
		quest_labelname_chg();
	}

	private void quest_labelname_chg()
	{
		if (quest_new == 0)
		{
			quest_label.text = "OFF";
			quest_comment_label.text = "ランダムクエスト発生時の\n通知をOFFにします";
		}
		else
		{
			quest_label.text = "ON";
			quest_comment_label.text = "ランダムクエスト発生時に\n通知バーで通知します";
		}
	}

	public void target_OnClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (target_new == 0)
		{
			target_new = 1;
		}
		else
		{
			target_new = 0;
		}
		target_labelname_chg();
	}

	private void target_labelname_chg()
	{
		// 0 shows the leader choice and any other value the wingman choice.
		if (target_new == 0)
		{
			target_label.text = "リーダー";
			target_comment_label.text = "リーダー機を優先的に\n攻撃します";
		}
		else
		{
			target_label.text = "僚機";
			target_comment_label.text = "僚機を優先的に\n攻撃します";
		}
	}

	public void friend_OnClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// Cycles 0 → 1 → 2 → 0; a value outside 0..2 matches no case and stays as it is, and the
		// label refresh then leaves the text as it was.
		switch(friend_new)
		{
		case 0:
			friend_new = 1;
			break;
			
		case 1:
			friend_new = 2;
			break;
			
		case 2:
			friend_new = 0;
			break;
		}
		friend_labelname_chg();
	}
	
	private void friend_labelname_chg()
	{

		switch(friend_new)
		{
		case 0:
			friend_label.text = "自動";
			friend_comment_label.text = "フレンド申請を\n自動で承認します";
			break;
			
		case 1:
			friend_label.text = "手動";
			friend_comment_label.text = "フレンド申請を\n手動で承認します";
			break;
			
		case 2:
			friend_label.text = "拒否";
			friend_comment_label.text = "フレンド申請を\n拒否します";
			break;
		}

	}

	public void drama_OnClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (drama_new == 0)
		{
			drama_new = 1;
		}
		else
		{
			drama_new = 0;
		}
		dramalabelname_chg();
	}
	
	private void dramalabelname_chg()
	{
		// 0 shows the skip choice for cleared-quest dialogue and any other value the play choice.
		if (drama_new == 0)
		{
			drama_label.text = "スキップ";
			drama_comment_label.text = "クリア済みクエストの\n会話をスキップします";
		}
		else
		{
			drama_label.text = "再生";
			drama_comment_label.text = "クリア済みクエスト\nでも会話を再生します";
		}
	}

	/// <summary>
	/// Reads the slider back instead of taking a parameter and applies the volume at once; the
	/// value is only saved in OnUnload.
	/// </summary>
	public void bgm_OnValueChange()
	{
		UISlider bgm_slider = GameObject.Find("Slider_bgm").GetComponent<UISlider>();
		bgm_new = bgm_slider.value;
		ManagerBGM.SetAllVolume (bgm_new);
	}

	public void bgm_OnClick_add()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		UISlider bgm_slider = GameObject.Find("Slider_bgm").GetComponent<UISlider>();
		// bgm_new is read back from the slider after the step, so the two stay equal; e.g. 0.5
		// becomes 0.6 and is heard at once.
		bgm_slider.value += 0.1f;
		bgm_new = bgm_slider.value;
		ManagerBGM.SetAllVolume (bgm_new);	
	}

	public void bgm_OnClick_sub()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		UISlider bgm_slider = GameObject.Find("Slider_bgm").GetComponent<UISlider>();
		bgm_slider.value -= 0.1f;
		bgm_new = bgm_slider.value;
		ManagerBGM.SetAllVolume (bgm_new);	
	}

	/// <summary>
	/// Same pattern as the bgm handlers, applied to the sound effect manager.
	/// </summary>
	public void se_OnValueChange()
	{
		UISlider se_slider = GameObject.Find("Slider_se").GetComponent<UISlider>();
		se_new = se_slider.value;
		ManagerSFX.SetAllVolume (se_new);
	}

	public void se_OnClick_add()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		UISlider se_slider = GameObject.Find("Slider_se").GetComponent<UISlider>();
		se_slider.value += 0.1f;
		se_new = se_slider.value;
		ManagerSFX.SetAllVolume (se_new);
	}
	
	public void se_OnClick_sub()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		UISlider se_slider = GameObject.Find("Slider_se").GetComponent<UISlider>();
		se_slider.value -= 0.1f;
		se_new = se_slider.value;
		ManagerSFX.SetAllVolume (se_new);
	}

	/// <summary>
	/// Same pattern for voice, though the click sound still goes through ManagerSFX.
	/// </summary>
	public void voice_OnValueChange()
	{
		UISlider voice_slider = GameObject.Find("Slider_voice").GetComponent<UISlider>();
		voice_new = voice_slider.value;
		ManagerVoice.SetAllVolume (voice_new);
	}
	
	public void voice_OnClick_add()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		UISlider voice_slider = GameObject.Find("Slider_voice").GetComponent<UISlider>();
		voice_slider.value += 0.1f;
		voice_new = voice_slider.value;
		ManagerVoice.SetAllVolume (voice_new);
	}
	
	public void voice_OnClick_sub()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		UISlider voice_slider = GameObject.Find("Slider_voice").GetComponent<UISlider>();
		voice_slider.value -= 0.1f;
		voice_new = voice_slider.value;
		ManagerVoice.SetAllVolume (voice_new);
	}
}
