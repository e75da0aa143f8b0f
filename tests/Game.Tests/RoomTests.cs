/*
 * Checks the GameMain side rooms through the scripted player. Open puts a room state into
 * SceneParams and starts GameMain directly, then registers the player and lets 20 frames pass. The
 * tests click, type and slide on hierarchy paths and compare the printed tree, or the server's
 * stored JSON, with what the room should show. Several tests re-enter a room with
 * GeneralTop.Instance.ChangeRoom to see what it shows once the server's state has changed. Frame
 * and Veil are public so that other test classes can share them.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Album, missions, achievements, help, information, review, voucher, packets, options.
public class RoomTests
{
	public const string Frame = "UI Root (2D)/Main/MainFrame/";
	/// <summary>
	/// Confirmations and warnings appear under this veil and are dismissed through its Message/OK.
	/// </summary>
	public const string Veil = "UI Root (2D)/TopVeil";

	/// <summary>GameMain opened at a room (as GeneralTop does for a scene parameter) for a registered player.</summary>
	public static Player.Game Open(Room room, params object[] kv)
	{
		var state = new Dictionary<string, object> { { "room", room } };
		// Arguments are read as key/value pairs, and a trailing key with no value is dropped.
		for (int i = 0; i + 1 < kv.Length; i += 2) state[(string)kv[i]] = kv[i + 1];
		// Set before Play.Start so that the scene finds the room state when it starts.
		MyApplication.SceneParams = new object[] { state };
		var game = Play.Start("GameMain");
		Play.World.Handle("Registration", new Dictionary<string, string> { { "nickname", "テスト" } });
		game.Frames(20);
		return game;
	}

	public static string Tree(Player.Game game, string path = "UI Root (2D)") { return game.Command("tree " + path); }
	/// <summary>
	/// Discards what the command printed and lets the UI react for the given number of frames.
	/// </summary>
	public static void Do(Player.Game game, string command, int frames = 10) { game.Command(command); game.Frames(frames); }

	[Fact]
	public void AlbumPagesAndSuit()
	{
		var game = Open(Room.Album);
		string album = Tree(game, Frame + "Album(Clone)");
		Assert.Contains("Label [label \"1/1\"]", album);
		// Counts the catalogue units whose class_code equals part.
		int Count(string part) => Play.World.Get("units").AsObject().Count(kv => (string)kv.Value["class_code"] == part);
		Assert.Contains("albumcell" + (Count("body") - 1), album);   // one cell per body of the catalogue
		// With N bodies the cells run from albumcell0 to albumcell(N-1). With 3 bodies, for
		// example, albumcell2 is present and albumcell3 is not.
		Assert.DoesNotContain("albumcell" + Count("body"), album);
		// Switching the category lists another unit class, which is why the arm1 count bounds the
		// cells instead.
		Do(game, "click " + Frame + "Album(Clone)/AlbumCategory/sel_bt GeneralAlbum.OnClickCategory");
		album = Tree(game, Frame + "Album(Clone)");
		Assert.Contains("Label [label \"メイン\"]", album);
		Assert.DoesNotContain("albumcell" + Count("arm1"), album);
		Do(game, "click " + Frame + "Album(Clone)/Tabs/Tab1 TabPanel.OnClick");
		// Tab1 and then its first cell open the suit view.
		Do(game, "click " + Frame + "Album(Clone)/AlbumPanel/albumcell0 UnitThumbnail.ContainerClick");
		string suit = Tree(game, Frame + "AlbumSuit(Clone)");
		Assert.Contains("Label [label \"ガードセット\"]", suit);
		// The suit's types are joined by "、".
		Assert.Contains("Label2 [label \"guard、heavy\"]", suit);
	}

	[Fact]
	public void MissionHonourGivesRewardAndBadgeFollows()
	{
		var game = Open(Room.Mission);
		string daily = Tree(game, Frame + "Mission(Clone)");
		Assert.Contains("ExMarkDaily", daily);
		Assert.Contains("getBt", daily);
		// Gold is read before the reward, so it can be compared after re-entering the room.
		int gold = (int)Play.World.Get("player")["gold"];
		Do(game, "click " + Frame + "Mission(Clone)/DailyList/ScrollView/form0/getBt missionForm.getOnClick");
		// The first daily mission's state becomes 2 once its reward is taken.
		Assert.Equal(2, (int)Play.World.Get("missions")["daily"][0]["state"]);
		// The reward arrives as a packet whose reason is the mission's text.
		Assert.Contains(Play.World.Get("packets").AsArray(), p => (string)p["reason_text"] == "クエストに出撃");
		// Entering again shows the new state as the server holds it.
		GeneralTop.Instance.ChangeRoom(Room.Mission);
		game.Frames(10);
		string after = Tree(game, Frame + "Mission(Clone)");
		Assert.DoesNotContain("ExMarkDaily", after);   // no accomplished daily mission left
		Assert.Equal(gold, (int)Play.World.Get("player")["gold"]);   // the reward waits in the gift box
	}

	[Fact]
	public void AchievementsListTrophies()
	{
		// Trophy names are printed wrapped in colour markup.
		string t = Tree(Open(Room.Achievement), Frame + "Achievement(Clone)");
		Assert.Contains("trophyLabel [label \"[000000]初出撃[-]\"]", t);
		Assert.Contains("trophyLabel [label \"[000000]百戦錬磨[-]\"]", t);
	}

	[Fact]
	public void HelpOpensItemsAndInformationShowsAnnouncesAndHistory()
	{
		var game = Open(Room.Help);
		Do(game, "click " + Frame + "Help(Clone)/ScrollView/helpform0 GeneralHelp.HelpButtonH");
		// helpform0 goes through HelpButtonH and helpform2 through HelpButtonS, and the window
		// then shows helpform2's content.
		Do(game, "click " + Frame + "Help(Clone)/ScrollView/helpform2 GeneralHelp.HelpButtonS");
		Assert.Contains("Content [label \"ゼンマロイドを組み立てます。\"]", Tree(game, Frame + "Help(Clone)/HelpWindow"));
		game = Open(Room.Information);
		string info = Tree(game, Frame + "Information(Clone)");
		Assert.Contains("LabelTitle [label \"[000000]メンテナンスのお知らせ[-]\"]", info);
		// Opening Information must move the player's announce_last_check away from this stored
		// value.
		Assert.NotEqual("2015-04-01 00:00:00", (string)Play.World.Get("player")["announce_last_check"]);
		Do(game, "click " + Frame + "Information(Clone)/Tabs/Tab1 TabPanel.OnClick");
		// Tab1 shows the play history panel.
		Assert.Contains("LabelTitle [label \"[000000]ガチャを回しました[-]\"]", Tree(game, Frame + "Information(Clone)/panelInfoPlay"));
	}

	[Fact]
	public void ReviewAndVoucherFillTheGiftBox()
	{
		var game = Open(Room.Review);
		Do(game, "click " + Frame + "Review(Clone)/mesWindow GeneralReview.OnClick");
		// Clicking the review message sets the player's reviewed flag on the server.
		Assert.True((bool)Play.World.Get("player")["reviewed"]);
		game = Open(Room.Voucher);
		Do(game, "type " + Frame + "Voucher(Clone)/Input WRONG");
		Do(game, "click " + Frame + "Voucher(Clone)/Submit GeneralVoucher.OnClick");
		Assert.Contains("コードが間違っています。", Tree(game, Veil));
		// The warning must be dismissed before the next code is typed.
		Do(game, "click " + Veil + "/Message/OK");
		Do(game, "type " + Frame + "Voucher(Clone)/Input WELCOME");
		Do(game, "click " + Frame + "Voucher(Clone)/Submit GeneralVoucher.OnClick");
		Assert.Contains("シリアルコードを受け付けました。", Tree(game, Veil));
		// An accepted code puts a packet in the gift box.
		Assert.Contains(Play.World.Get("packets").AsArray(), p => (string)p["reason_text"] == "シリアルコード");
	}

	[Fact]
	public void PacketsReceiveOneThenAll()
	{
		var game = Open(Room.Packet);
		// Coins and owned units are counted first, so that single and bulk receipts can be
		// measured against them.
		int coin = (int)Play.World.Get("player")["coin"], solids = Play.World.Get("solids").AsObject().Count;
		// A present with under a minute left shows 0 minutes.
		var soon = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(Play.World.Get("packets")[0].ToJsonString());
		soon["expire_at"] = System.DateTime.Now.AddSeconds(30).ToString("yyyy-MM-dd HH:mm:ss");
		// Show redraws the first row with the edited copy, whose expiry is 30 seconds away.
		UnityEngine.GameObject.Find(Frame + "Packet(Clone)/ScrollView/Grid/packet0").GetComponent<PacketEntry>().Show(new FuzzyValue(soon));
		Assert.Contains("RLabel [label \"[ffffff]あと\n0分[-]\"]", Tree(game, Frame + "Packet(Clone)/ScrollView/Grid/packet0"));
		Do(game, "click " + Frame + "Packet(Clone)/ScrollView/Grid/packet0 PacketEntry.PacketGetButton");
		// The first packet holds 3 coins.
		Assert.Equal(coin + 3, (int)Play.World.Get("player")["coin"]);
		GeneralTop.Instance.ChangeRoom(Room.Packet);   // entering again shows the box as the server holds it
		game.Frames(10);
		string t = Tree(game, Frame + "Packet(Clone)");
		Assert.DoesNotContain("コイン3個", t);
		Assert.Contains("ItemName [label \"[000000]ガトリングアーム[-]\"]", t);
		Do(game, "click " + Frame + "Packet(Clone)/AllGet GeneralPacket.PacketAllGetButton");
		// The remaining packets hold one unit between them, and the box ends empty.
		Assert.Equal(solids + 1, Play.World.Get("solids").AsObject().Count);
		Assert.Empty(Play.World.Get("packets").AsArray());
	}

	[Fact]
	public void OptionSwitchesGoToServerAndVolumesAreKept()
	{
		var game = Open(Room.Option);
		string room = Frame + "Option(Clone)/";
		// Two switches are flipped, and their values are checked on the server after leaving the
		// room.
		Do(game, "click " + room + "stamina_sw GeneralOption.stamina_OnClick");
		Do(game, "click " + room + "target_sw GeneralOption.target_OnClick");
		Assert.Contains("Label [label \"OFF\"]", Tree(game, room + "stamina_sw"));
		// Expected volume after one step down, not below 0; from 0.05 it stays at 0.
		float bgm = System.Math.Max(0f, ManagerBGM.volume - 0.1f);
		Do(game, "click " + room + "bgm_sub GeneralOption.bgm_OnClick_sub");
		// Formatted like the tree's slider text, for example 0.7 as "0.7".
		Assert.Contains("[slider " + bgm.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]", Tree(game, room + "Slider_bgm"));
		// Dragging the SE slider's thumb sets the volume of the playing sounds at once.
		Do(game, "slide " + room + "Slider_se 0.3");
		Assert.Contains("SFX_s01_btn [audio playing volume 0.3]", Tree(game, "_ManagerCore"));
		// The preferences are checked only after the room has been left for Help.
		GeneralTop.Instance.ChangeRoom(Room.Help);
		game.Frames(10);
		Assert.Equal(0, (int)Play.World.Get("preference")["stamina_notify"]);
		Assert.Equal(1, (int)Play.World.Get("preference")["initial_target"]);
		// The third argument compares to 3 decimal places.
		Assert.Equal(bgm, ManagerPlayerPrefs.BgmLevelLoad(), 3);
		Assert.Equal(bgm, ManagerBGM.volume, 3);
		Assert.Equal(0.3f, ManagerPlayerPrefs.SfxLevelLoad(), 3);
	}
}
