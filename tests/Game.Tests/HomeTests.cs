using System.Collections.Generic;
using System.Reflection;
using Xunit;

// The GameMain frame, the Home room, the debug panel, and the sound path.
public class HomeTests
{
	const string Root = "UI Root (2D)/";
	const string Home = Root + "Main/MainFrame/Home(Clone)/";
	const string Debug = Root + "TopVeil/Debug/";

	static void Handle(string api, params string[] kv)
	{
		var p = new Dictionary<string, string>();
		for (int i = 0; i < kv.Length; i += 2) p[kv[i]] = kv[i + 1];
		Play.World.Handle(api, p);
	}

	/// <summary>A fresh process at the title with a registered player (through the world's own API); a finished
	/// tutorial takes the player through each step's post, as the game would.</summary>
	static Player.Game AtTitle(bool tutorialDone)
	{
		MyApplication.SceneParams = new object[0];
		var game = Play.Start("Title");
		Handle("Registration", "nickname", "Tester");
		if (tutorialDone)
		{
			Handle("DeckEdit", "deck", "0", "position", "0", "solid", "1");
			Handle("QuestTest", "march", "-1");
			Handle("LotteryDraw", "lottery", "1");
			Handle("QuestTest", "march", "-2");
		}
		game.Frames(30);
		return game;
	}

	static Player.Game AtGameMain(bool tutorialDone)
	{
		var game = AtTitle(tutorialDone);
		Do(game, "click Title GameTitle.OnTitleClick", 0);
		Assert.True(game.Until("GameMain"));
		game.Frames(120);
		return game;
	}

	static string Tree(Player.Game game, string path) { return game.Command("tree " + path); }
	static void Do(Player.Game game, string command, int frames = 10) { game.Command(command); game.Frames(frames); }

	[Fact]
	public void FrameShowsStatusLoginAndSwitchesRooms()
	{
		var game = AtGameMain(true);
		string frame = Tree(game, Root + "Frame");
		Assert.Contains("Nickname [label \"Tester\"]", frame);
		Assert.Contains("Gold [label \"1,000\"]", frame);
		Assert.Contains("Coin [label \"5\"]", frame);
		Assert.Contains("Value [label \"20/20\"]", frame);
		Assert.Contains("Value [label \"0/20\"]", frame);
		Assert.Contains("MarqueeText [label \"ようこそ", frame);
		Assert.Contains("RoomCaption [label \"ホーム\"]", frame);
		// The login popup shows what LoginCheck answered (the first day) and the server kept the bonus.
		Assert.Contains("ログインです", Tree(game, Root + "TopVeil/LoginPopup/getBonus"));
		Assert.Equal(1, (int)Play.World.Get("player")["login_checks"]);
		Do(game, "click " + Root + "TopVeil/LoginPopup/getBonus/Close GeneralLoginPopup.CloseClick");

		string[] rooms = { "Garage", "Quest", "Shop", "LotteryTop", "Home" };
		for (int i = 0; i < rooms.Length; i++)
		{
			Do(game, "click " + Root + "Frame/Menu/Menus/MenuButton" + (i + 1) % 5 + " GeneralTop.OnSideButtonClick", 30);
			Assert.Contains(rooms[i] + "(Clone)", Tree(game, Root + "Main/MainFrame"));
		}
		// Back returns through the history: Home -> Mission (pushes Home) -> back.
		Do(game, "click " + Home + "LeftMenus/Menu3 GeneralHomeLeft.OnMenuButtonClick", 30);
		Assert.Contains("Mission(Clone)", Tree(game, Root + "Main/MainFrame"));
		GeneralTop.Backer.PushBackHistory(Room.Shop);
		Do(game, "click " + Root + "Frame/Menu/BackButton GeneralTopBacker.OnBackButtonClick", 30);
		Assert.Contains("Shop(Clone)", Tree(game, Root + "Main/MainFrame"));
		// A side jump clears what is left (Home), so back from there lands on the default, Home, by the empty history.
		GeneralTop.Backer.PushBackHistory(Room.Garage);
		Do(game, "click " + Root + "Frame/Menu/Menus/MenuButton4 GeneralTop.OnSideButtonClick", 30);
		Do(game, "click " + Root + "Frame/Menu/BackButton GeneralTopBacker.OnBackButtonClick", 30);
		Assert.Contains("Home(Clone)", Tree(game, Root + "Main/MainFrame"));
		Do(game, "click " + Home + "LeftMenus/Menu3 GeneralHomeLeft.OnMenuButtonClick", 30);
		Do(game, "click " + Root + "Frame/Menu/Menus/MenuButton3 GeneralTop.OnSideButtonClick", 30);
		Do(game, "click " + Root + "Frame/Menu/BackButton GeneralTopBacker.OnBackButtonClick", 30);
		Assert.Contains("Home(Clone)", Tree(game, Root + "Main/MainFrame"));
	}

	[Fact]
	public void TutorialCursorShowsWhenTheStatusAsks()
	{
		var game = AtGameMain(false);
		Assert.DoesNotContain("Tutorial", Tree(game, "UI Root (2D)"));
		Assert.Contains("DramaTheater(Clone)", Tree(game, "UI Root (2D)"));
		for (int i = 0; i < 20 && Tree(game, "UI Root (2D)").Contains("DramaTheater(Clone)"); i++) Do(game, "click " + Root + "DramaTheater(Clone)", 1);
		game.Frames(5);
		string tutorial = Tree(game, Root + "Tutorial");
		Assert.Contains("FX_Thumb", tutorial);
		Assert.Contains("center", tutorial);
		// The registered player has no login stamp yet: LoginCheck is only asked once the tutorial is over.
		Assert.Equal(0, (int)Play.World.Get("player")["login_checks"]);
	}

	// A drag on Home turns the three robots round the ellipse; on release they snap to a place.
	[Fact]
	public void DragTurnsTheRobotsAndTheySnapToTheNextPlace()
	{
		var game = AtGameMain(true);
		Assert.Contains("Roid0 [panel depth 5]", Tree(game, Home + "Roids"));
		Do(game, "drag " + Home + "DragArea -25", 120);	// 20 at release: the edge snaps forward
		Assert.Equal(120f, GeneralHomeDrag.angle_drag_ct, 1);
		Assert.Contains("Roid1 [panel depth 5]", Tree(game, Home + "Roids"));
	}

	[Fact]
	public void HomeShowsBannersBadgesRoidsAndItsMenus()
	{
		var game = AtGameMain(true);
		Do(game, "click " + Root + "TopVeil/LoginPopup/getBonus/Close GeneralLoginPopup.CloseClick", 60);
		string home = System.Text.RegularExpressions.Regex.Replace(Tree(game, Home), @"\s*\n\s*", "|");
		// Badges: friend requests and unread messages on Misc, packets (with the login bonus), unread announcements, missions.
		Assert.Contains("Menu0 [button enabled]|Label [label \"その他\"]|CountBadge|Label [label \"1\"]|CountBadge|Label [label \"3\"]", home);
		Assert.Contains("Label [label \"ボックス\"]|CountBadge|Label [label \"3\"]", home);
		Assert.Contains("Label [label \"お知らせ\"]|CountBadge|Label [label \"2\"]", home);
		Assert.Contains("Label [label \"ミッション\"]|CountBadge|Label [label \"2\"]", home);
		Assert.Contains("DeckIndex|Label [label \"デッキ01\"]", home);
		Assert.Contains("LeaderMark", home);
		Assert.Equal(3, home.Split("BannerEntry(Clone)").Length - 1);
		// The terms window from the Misc menu.
		Do(game, "click " + Home + "LeftMenus/Menu0 GeneralHomeLeft.OnMenuButtonClick");
		Assert.Contains("Label [label \"オプション\"]", Tree(game, Root + "TopVeil/MiscMenu"));
		Do(game, "click " + Root + "TopVeil/MiscMenu/Terms GeneralHomeLeft.OnTermsButtonClick");
		Assert.Contains("利用規約", Tree(game, Root + "TopVeil/TermsDisplayer"));
		Do(game, "click " + Root + "TopVeil");
		// Banners: the first opens the Lobi community (the Android stand-in logs it), the next the lottery room.
		string banners = Home + "Banners(Clone)/";
		for (int i = 0; i < 3; i++) Do(game, "click " + banners + "SlideLeft BannerSlider.OnSliderClick", 1);
		string lobi = game.Command("click " + banners + "BannerView BannerSlider.OnContentClick");
		Assert.Contains("UnityPlayer.currentActivity.startActivity", lobi);
		Assert.Contains("Lobiに遷移します。", lobi);
		Do(game, "click " + banners + "SlideRight BannerSlider.OnSliderClick");
		Do(game, "click " + banners + "BannerView BannerSlider.OnContentClick", 30);
		Assert.Contains("LotteryTop(Clone)", Tree(game, Root + "Main/MainFrame"));
		// The roids lead to their deck position.
		Do(game, "click " + Root + "Frame/Menu/Menus/MenuButton0 GeneralTop.OnSideButtonClick", 60);
		Do(game, "click " + Home + "Roids/Roid1/Container", 30);
		Assert.Contains("Zenmaroid(Clone)", Tree(game, Root + "Main/MainFrame"));
		Assert.Equal(1, (int)GeneralTop.Instance.CurrentRoom.StateParams["position"]);
		// The changer turns to the back row: the same roid leads to position 4.
		Do(game, "click " + Root + "Frame/Menu/BackButton GeneralTopBacker.OnBackButtonClick", 60);
		Do(game, "click " + Home + "Roids/Changer GeneralHomeRoids.OnSquadronChangeClick");
		Do(game, "click " + Home + "Roids/Roid1/Container", 30);
		Assert.Equal(4, (int)GeneralTop.Instance.CurrentRoom.StateParams["position"]);
		// An announcement row pops up its title and body; the popup's own script shows it.
		Do(game, "click " + Root + "Frame/Menu/Menus/MenuButton0 GeneralTop.OnSideButtonClick", 60);
		Do(game, "click " + Home + "LeftMenus/Menu2 GeneralHomeLeft.OnMenuButtonClick", 60);
		game.Command("click " + Root + "Main/MainFrame/Information(Clone)/panelInfoOsirase/ScrollView/Grid/announce1 AnnounceList.announceskoumoku_OnClick");
		Assert.Contains("ぽっぷあっぷした！！", game.Command("frames 10"));
		string popup = Tree(game, Root + "TopVeil/AnnounceBody");
		Assert.Contains("LabelTitle [label \"[000000]メンテナンスのお知らせ[-]\"]", popup);
		Assert.Contains("LabelAnnounce [label \"[000000]メンテナンスを行います。[-]\"]", popup);
	}

	[Fact]
	public void DebugPanel()
	{
		var game = AtGameMain(true);
		Do(game, "click " + Root + "TopVeil/LoginPopup/getBonus/Close GeneralLoginPopup.CloseClick", 60);
		Do(game, "click " + Root + "Frame/DebugButton GeneralTop.OnDebugClick", 5);
		Assert.Contains("persPath=", Tree(game, Debug + "Message"));
		// No sound folder yet: the img folder goes and the done message shows.
		Assert.True(System.IO.Directory.Exists(MyApplication.temporaryCachePath + "img"));
		Do(game, "click " + Debug + "ResetCache GeneralTopDebug.OnButtonClick", 0);
		Assert.Contains("削除中...", Tree(game, Debug + "Message"));
		game.Frames(3);
		Assert.Contains("削除しました", Tree(game, Debug + "Message"));
		Assert.False(System.IO.Directory.Exists(MyApplication.temporaryCachePath + "img"));
		Assert.False(System.IO.Directory.Exists(MyApplication.temporaryCachePath + "sound"));
		Do(game, "click " + Debug + "MemoryCheck GeneralTopDebug.OnButtonClick", 2);
		Assert.Contains("MemoryChecker", game.Command("tree"));
		Do(game, "click " + Debug + "MemoryCheck GeneralTopDebug.OnButtonClick", 2);
		Assert.DoesNotContain("MemoryChecker", game.Command("tree"));
		Do(game, "click " + Debug + "NotifyCheck GeneralTopDebug.OnButtonClick", 0);
		Assert.Matches(@"スタミナ:\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d, ランダム:" + System.DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") + "T12:00:00", Tree(game, Debug + "Message"));
		Assert.Contains("Echo failed: 900", game.Command("click " + Debug + "Something GeneralTopDebug.OnButtonClick") + game.Command("frames 3"));
		// DramaCheck: a blank or non-numeric number does nothing (the sound managers stay); a number plays that drama.
		Do(game, "click " + Debug + "DramaCheck GeneralTopDebug.OnButtonClick", 5);
		game.Command("type " + Debug + "DramaCheck/InputField abc");
		Do(game, "click " + Debug + "DramaCheck GeneralTopDebug.OnButtonClick", 5);
		Assert.Equal("GameMain", game.Command("scene").Trim());
		Assert.Contains("_ManagerBGM", Tree(game, "_ManagerCore"));
		game.Command("type " + Debug + "DramaCheck/InputField 1");
		Do(game, "click " + Debug + "DramaCheck GeneralTopDebug.OnButtonClick", 0);
		Assert.True(game.Until("AfterDrama"));
		game.Frames(30);
		Assert.Contains("Text [label \"お疲れさまでした、マスター！\"]", Tree(game, "AfterDrama/DramaTheater"));
		for (int i = 0; i < 3; i++) Do(game, "click AfterDrama/DramaTheater", 1);
		Assert.True(game.Until("GameMain"));
		game.Frames(60);
		// The tutorial quests, the prologue and the epilogue.
		foreach (string[] b in new[] { new[] { "Tutorial1", "Quest" }, new[] { "Prologue", "Prologue" }, new[] { "Epilogue", "Epilogue" } })
		{
			Do(game, "click " + Root + "Frame/DebugButton GeneralTop.OnDebugClick", 2);
			Do(game, "click " + Debug + b[0] + " GeneralTopDebug.OnButtonClick", 0);
			Assert.True(game.Until(b[1]));
			game = AtGameMain(true);
		}
	}

	[Fact]
	public void SoundPath()
	{
		var game = AtTitle(true);
		string title = Tree(game, "_ManagerCore");
		Assert.Contains("BGM_b01_menu [audio playing", title);
		Assert.Contains("VOICE_v01_titleCall [audio playing", title);
		Do(game, "click Title GameTitle.OnTitleClick", 0);
		Assert.True(game.Until("GameMain"));
		game.Frames(120);
		// GeneralTop's first start loads every listed clip, then plays the menu music.
		Assert.Equal(15, ManagerSFX.library.Count);
		Assert.True(ManagerVoice.library.ContainsKey(DataVoice.content.v01_titleCall));
		Assert.Contains("BGM_b01_menu [audio playing volume 1]", Tree(game, "_ManagerCore"));
		Do(game, "click " + Root + "TopVeil/LoginPopup/getBonus/Close GeneralLoginPopup.CloseClick", 60);
		// The option screen's volume goes through ManagerPlayerPrefs to the playing source when the screen is left.
		Do(game, "click " + Home + "LeftMenus/Menu0 GeneralHomeLeft.OnMenuButtonClick");
		Do(game, "click " + Root + "TopVeil/MiscMenu/Menu1 GeneralHomeLeft.OnMiscButtonClick", 30);
		Do(game, "click " + Root + "Main/MainFrame/Option(Clone)/bgm_sub GeneralOption.bgm_OnClick_sub");
		Do(game, "click " + Root + "Frame/Menu/Menus/MenuButton0 GeneralTop.OnSideButtonClick", 30);
		Assert.Contains("BGM_b01_menu [audio playing volume 0.9]", Tree(game, "_ManagerCore"));
		Assert.Equal(0.9f, UnityEngine.PlayerPrefs.GetFloat("bgmLevel"), 3);
		// A button sound stops when its clip has played, and its source is used again for the next tap.
		int Sources() { return Tree(game, "_ManagerCore").Split("SFX_s01_btn [audio").Length - 1; }
		game.Frames(70);
		int sources = Sources();
		for (int i = 0; i < 3; i++) Do(game, "click " + Root + "Frame/Menu/Menus/MenuButton0 GeneralTop.OnSideButtonClick", 70);
		Assert.Equal(sources, Sources());
		Assert.DoesNotContain("SFX_s01_btn [audio playing", Tree(game, "_ManagerCore"));
		// ManagerBGM.Stop at the prologue's end stops its music.
		Do(game, "click " + Root + "Frame/DebugButton GeneralTop.OnDebugClick", 2);
		Do(game, "click " + Debug + "Prologue GeneralTopDebug.OnButtonClick", 0);
		Assert.True(game.Until("Prologue"));
		game.Frames(300);
		Assert.Contains("BGM_b09_op_ed [audio playing", Tree(game, "_ManagerCore"));
		bool stopped = false;
		for (int i = 0; i < 3000 && !stopped && game.Command("scene").Trim() == "Prologue"; i++)
		{
			if (i % 30 == 0) game.Command("key Mouse0");
			game.Frames(1);
			stopped = Tree(game, "_ManagerCore").Contains("BGM_b09_op_ed [audio stopped");
		}
		Assert.True(stopped);
	}
}
