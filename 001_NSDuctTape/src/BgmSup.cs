using UnityEngine;

/// <summary>
/// BGM の補助.
/// set_home_bgm_flag : ホームのサウンド (_ManagerCore, シーンをまたいで残る) が用意済みなら true.
/// それを消すとき (クエストやドラマへ行くとき) に false に戻し, 次の GeneralTop が用意し直す.
/// </summary>
public static class BgmSup
{
	public static bool set_home_bgm_flag = false;

	/// <summary>
	/// タイトルのメインBGM (メニューの曲) を鳴らす.
	/// ホームのサウンドがまだ無ければ, このシーンだけのサウンドを用意して, タイトルで使う音
	/// (曲, タイトルコール, ボタン音) をアプリ同梱のリソースからその場で読む (ダウンロード前でも鳴るように).
	/// </summary>
	public static void mainbgm_play()
	{
		if (!set_home_bgm_flag)
		{
			_ManagerCore.Start();
			ManagerBGM.library[DataBGM.content.b01_menu] = ManagerSound.LoadFromResource("BGM", DataBGM.content.b01_menu.ToString(), _ManagerCore.tr, ManagerBGM.volume);
			ManagerSFX.library[DataSFX.content.s01_btn] = ManagerSound.LoadFromResource("SFX", DataSFX.content.s01_btn.ToString(), _ManagerCore.tr, ManagerSFX.volume);
			ManagerVoice.library[DataVoice.content.v01_titleCall] = ManagerSound.LoadFromResource("VOICE", DataVoice.content.v01_titleCall.ToString(), _ManagerCore.tr, ManagerVoice.volume);
		}
		ManagerBGM.Play(DataBGM.content.b01_menu);
	}
}
