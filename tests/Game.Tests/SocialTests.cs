/*
 * Drives the social rooms through text commands and checks both the shown tree text and the world
 * data behind it: friend actions and edits on the profile, friend lists and search, messages,
 * ranking, invitation, linkage and handover. The last test builds the data helpers directly and
 * checks their counting rules. Each test opens its room afresh with helpers imported from
 * RoomTests and reads results back from Play.World, so the asserted ids, names and times rest on
 * the world's seeded data. Paths are built by appending child names to Frame, and dialogs are read
 * and closed under Veil.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static RoomTests;

// Profile, friends, messages, ranking, invitation, linkage, handover; the helper rules of their data.
public class SocialTests
{
	/// <summary>
	/// True when the world array stored under the given name holds an element that casts to the id.
	/// The tests use it on the approach list (requests the player has sent) and on the friends
	/// list.
	/// </summary>
	static bool Has(string list, int id) { return Play.World.Get(list).AsArray().Any(i => (int)i == id); }

	[Fact]
	public void ProfileFriendActions()
	{
		var game = Open(Room.Profile);
		Assert.Contains("Label [label \"テスト\"]", Tree(game, Frame + "Profile(Clone)/plate/nickname"));
		// Each click command carries the target path and then the handler name. This profile opens
		// with the type2 buttons, and its cancel withdraws the pending request to 200004.
		game = Open(Room.Profile, "info", 200004);   // the player has asked this user
		string p = Frame + "Profile(Clone)/plate/button_sys/";
		Assert.Contains("type2", Tree(game, p));
		Do(game, "click " + p + "type2/cancel GeneralProfile.GP_OnClickType22");
		Assert.Contains("申請を取り下げました。", Tree(game, Veil));
		// Withdrawing shows the notice and also takes the id out of the world's approach list.
		Assert.False(Has("approach", 200004));
		Do(game, "click " + Veil + "/Message/OK");
		// After the withdrawal the profile offers type4, whose request button puts 200004 back
		// into approach.
		Do(game, "click " + p + "type4/request GeneralProfile.GP_OnClickType42");
		Assert.True(Has("approach", 200004));
		game = Open(Room.Profile, "info", 200003);   // this user has asked the player
		// Accepting an incoming request moves 200003 into friends, and the profile then shows the
		// type1 buttons.
		Do(game, "click " + p + "type3/accept GeneralProfile.GP_OnClickType32");
		Assert.True(Has("friends", 200003));
		Assert.Contains("type1", Tree(game, p));
		Do(game, "click " + Veil + "/Message/OK");
		// type1's remove undoes the friendship that the accept made.
		Do(game, "click " + p + "type1/remove GeneralProfile.GP_OnClickType12");
		Assert.False(Has("friends", 200003));
	}

	[Fact]
	public void ProfileEditNicknameAndComment()
	{
		var game = Open(Room.Profile);
		Do(game, "click " + Frame + "Profile(Clone)/plate/button_sys/type5/edit GeneralProfile.GP_OnClickType51");
		string e = Frame + "ProfEdit(Clone)/";
		// 41 characters, one more than the 40 that the refusal message states.
		Do(game, "type " + e + "profcomment " + new string('あ', 41));
		Do(game, "click " + e + "profcomment/ok GeneralProfEdit.profcomment_OK_Button");
		Assert.Contains("最大文字数を超えています。(40文字まで)", Tree(game, Veil));
		Do(game, "click " + Veil + "/Message/OK");
		Do(game, "type " + e + "nickname");   // blank: refused, nothing posted
		Do(game, "click " + e + "nickname/ok GeneralProfEdit.nickname_OK_Button", 30);
		Assert.Contains("1文字以上必要です。", Tree(game, Veil));
		// The refused blank name leaves the stored nickname at the value that the profile label
		// showed at the start.
		Assert.Equal("テスト", (string)Play.World.Get("player")["nickname"]);
		Do(game, "click " + Veil + "/Message/OK");
		Do(game, "type " + e + "nickname ゼンマ");
		Do(game, "click " + e + "nickname/ok GeneralProfEdit.nickname_OK_Button", 30);
		Assert.Equal("ゼンマ", (string)Play.World.Get("player")["nickname"]);
		// A successful edit returns to the profile, which shows the new name.
		Assert.Contains("Label [label \"ゼンマ\"]", Tree(game, Frame + "Profile(Clone)/plate/nickname"));   // back on the profile
	}

	[Fact]
	public void FriendsListSearchAndRandom()
	{
		var game = Open(Room.FriendTop);
		Assert.Contains("caveat", Tree(game, Frame + "FriendTop(Clone)/confirmation"));   // a request waits
		Do(game, "click " + Frame + "FriendTop(Clone)/menu1 GeneralFriendTop.onClick_menu1");
		string list = Tree(game, Frame + "FriendList(Clone)");
		Assert.Contains("dat [label \"ツバキ\"]", list);
		// Counts wrapped in colour codes: 2, then 1 request (申請).
		Assert.Contains("[ff5000]2[-][000000](申請[-][ff5000]1[-]", list);
		game = Open(Room.UserFind);
		// The search button stays disabled until the id field has text.
		Assert.Contains("fBt1 [button disabled]", Tree(game, Frame + "UserFind(Clone)/idFind"));
		// The id is typed in the dotted form that the invitation screen shows (100.001 for
		// 100001). It still finds user 200002.
		Do(game, "type " + Frame + "UserFind(Clone)/idFind/input 200.002");
		Assert.Contains("fBt1 [button enabled]", Tree(game, Frame + "UserFind(Clone)/idFind"));   // the input's onChange
		Do(game, "click " + Frame + "UserFind(Clone)/idFind/fBt1 GeneralUserFind.onClickfBt1");
		Assert.Contains("dat [label \"カエデ\"]", Tree(game, Frame + "UserFind(Clone)/idFwindow"));
		Do(game, "type " + Frame + "UserFind(Clone)/idFind/input 200003");   // a new search replaces the window
		Do(game, "click " + Frame + "UserFind(Clone)/idFind/fBt1 GeneralUserFind.onClickfBt1");
		string found = Tree(game, Frame + "UserFind(Clone)");
		// Exactly one idFwindow after the second search, so a new result replaces the old window
		// rather than adding to it.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(found, "idFwindow"));
		Assert.Contains("dat [label \"ツバキ\"]", found);
		// An id with no user yields the not-found dialog under Veil.
		Do(game, "type " + Frame + "UserFind(Clone)/idFind/input 999");
		Do(game, "click " + Frame + "UserFind(Clone)/idFind/fBt1 GeneralUserFind.onClickfBt1");
		Assert.Contains("入力されたIDは見つかりませんでした。", Tree(game, Veil));
		Assert.Contains("dat [label \"ヒバリ\"]", Tree(Open(Room.UserRandom), Frame + "UserRandom(Clone)"));
	}

	[Fact]
	public void MessagesReadSendDelete()
	{
		var game = Open(Room.MessageList);
		Assert.Contains("messageLabel [label \"フレンド申請しました\"]", Tree(game, Frame + "MessageList(Clone)"));
		// Opening the list stores this check time. HelperRulesOfSocialData counts 0 unread at the
		// same time.
		Assert.Equal("2015-04-04 18:15:00", (string)Play.World.Get("player")["message_last_check"]);
		// Deleting form2 and confirming removes message_id "1" from the world's messages.
		Do(game, "click " + Frame + "MessageList(Clone)/DelMessageList(Clone)/ScrollView/form2/delete DelMessageForm.onClickDelBt");
		Do(game, "click " + Veil + "/Message/OK");
		Assert.DoesNotContain(Play.World.Get("messages").AsArray(), m => (string)m["message_id"] == "1");
		game = Open(Room.MessageSend, "to", 200002);
		string s = Frame + "MessageSend(Clone)/";
		// 120 characters typed; the stored body holds 100 of them.
		Do(game, "type " + s + "sendWindow/mesField " + new string('x', 120));
		Do(game, "click " + s + "sendWindow/send GeneralMessageSend.sendBtClick", 20);
		Assert.Equal(100, ((string)Play.World.Get("messages").AsArray().Last()["body"]).Length);   // cut to message_length
		// Entering the room again and waiting 10 frames shows the 100-character body as it was
		// stored, not as it was typed.
		GeneralTop.Instance.ChangeRoom(Room.MessageSend, "to", 200002);   // entering again shows the conversation as the server holds it
		game.Frames(10);
		Assert.Contains("messageLabel [label \"" + new string('x', 100) + "\"]", Tree(game, s));
	}

	[Fact]
	public void RankingAndRewards()
	{
		var game = Open(Room.Ranking, "genre", "event");
		string r = Tree(game, Frame + "Ranking(Clone)/List");
		Assert.Contains("dat [label \"ツバキ\"]", r);
		// Rank 1 and 500 points, each wrapped in colour codes.
		Assert.Contains("[FF8000]1[-]位[FF8000]  500[-]pt", r);
		Do(game, "click " + Frame + "Ranking(Clone)/Call GeneralRanking.CallClicked");
		Assert.Contains("コイン", Tree(game, Veil));
		// The top tab plays the note's tween forward: it reaches its end and runs onFinished.
		var note = UnityEngine.GameObject.Find("Ranking(Clone)").transform.Find("Note").GetComponent<UITweener>();
		bool finished = false;
		// The flag is raised from the tween's own onFinished list, so it proves the tween reached
		// its end.
		EventDelegate.Add(note.onFinished, () => finished = true);
		// 90 frames leave the tween time to finish. The list still shows the same top entry
		// afterwards.
		Do(game, "click " + Frame + "Ranking(Clone)/Lower/Tab1 TabPanel.OnClick", 90);
		Assert.Contains("dat [label \"ツバキ\"]", Tree(game, Frame + "Ranking(Clone)/List"));
		Assert.True(finished);
		// A finished forward play rests at factor 1 with the component switched off.
		Assert.Equal(1f, note.tweenFactor);
		Assert.False(note.enabled);
	}

	[Fact]
	public void InvitationLinkageHandover()
	{
		var game = Open(Room.Invitation);
		// The player's id is shown dotted here. Title shows the same id without the dot
		// (ID:100001).
		Assert.Contains("Label [label \"100.001\"]", Tree(game, Frame + "Invitation(Clone)/userIDArea"));
		// Command returns the printed output, and the Twitter button's output carries the
		// invitation text.
		Assert.Contains("招待IDを入力してね", game.Command("click " + Frame + "Invitation(Clone)/twitter GeneralInvitation.OnClickTwitterButton"));
		game = Open(Room.Linkage);
		Assert.Contains("Account [label \"@zenmaroid_player\"]", Tree(game, Frame + "Linkage(Clone)/Twitter"));
		// GoesOn unlinks the account: the label falls back to 未登録, and link_twitter in the world
		// becomes empty.
		Do(game, "click " + Frame + "Linkage(Clone)/Twitter/GoesOn GeneralLinkage.GoesOnClicked");
		Assert.Contains("Account [label \"未登録\"]", Tree(game, Frame + "Linkage(Clone)/Twitter"));
		Assert.Equal("", (string)Play.World.Get("sociality")["link_twitter"]);
		// The handover code shown here is the dashed passcode that StartTests enters on
		// Registration.
		Assert.Contains("Label [label \"1234-5678-9012\"]", Tree(Open(Room.Handover), Frame + "Handover(Clone)"));
	}

	// The helper rules: unread counts (messages, announces), accomplished missions, friendship.
	[Fact]
	public void HelperRulesOfSocialData()
	{
		// The helpers are built after the GameMain start. The loop pumps up to 100 frames and
		// stops once all four report Complete.
		Play.Start("GameMain");
		var messages = new MessageList(0);
		var announces = new AppAnnounces();
		var missions = new PlayerMissions();
		var friends = new FriendUsers();
		for (int i = 0; i < 100 && !(messages.Complete && announces.Complete && missions.Complete && friends.Complete); i++) UnityEngine.PlayerLoop.Frame();
		// Unread means strictly later than the given check time: 3 messages after Apr 1, 1 after
		// 09:30 on Apr 3, and none at the time that opening the list stored.
		Assert.Equal(3, messages.GetUnreadCount("2015-04-01 00:00:00"));
		Assert.Equal(1, messages.GetUnreadCount("2015-04-03 09:30:00"));   // strictly later than the check
		Assert.Equal(0, messages.GetUnreadCount("2015-04-04 18:15:00"));
		Assert.Equal(1, announces.GetUnreadCount("2015-04-01 12:00:00"));
		// An empty kind counts missions of every kind; "daily" narrows the count to 1.
		Assert.Equal(2, missions.GetAccomplishedCount(string.Empty));   // state 1 only: not 0 nor honoured (2)
		Assert.Equal(1, missions.GetAccomplishedCount("daily"));
		Assert.True(friends.IsFriend(200001));
		Assert.False(friends.IsFriend(200003));   // asked the player, not yet a friend
	}
}
