/*
 * Runs quest selection end to end through a scripted player. Each test opens GameMain at a room,
 * clicks hierarchy paths and reads the printed UI tree back with regexes and substrings.
 * Play.World stands in for the server: Handle answers API requests by name, and Get returns the
 * JSON it stored. Across the four tests the flow runs from the room of quest groups, through
 * choosing a supporter and the ready room, to the Loading scene and on to Quest. Path constants
 * are joined so that every click target is a full path under the main frame.
 */
using System.Collections;
using Xunit;

// Choosing a quest: the Quest, QuestEvent, QuestSupporter and QuestReady rooms, and the Loading scene.
public class QuestPickTests
{
	/// <summary>
	/// Hierarchy prefix of the main frame; each room appears under it as a "(Clone)" child.
	/// </summary>
	const string Frame = "UI Root (2D)/Main/MainFrame/";
	/// <summary>
	/// Path, inside a room, of the scrolling list's rows, which are named Entry0, Entry1 and so on
	/// in list order.
	/// </summary>
	const string Rows = "Right/QuestList/ScrollView/Contents/";
	/// <summary>
	/// Path, inside the main frame, of the supporter candidates' rows.
	/// </summary>
	const string Users = "QuestSupporter(Clone)/List/ScrollView/ContentFrame/Karyons/";

	// A registered player (the world's own Registration) in GameMain at a room, as the code loads it.
	static Player.Game Open(Room room, params object[] args) { return Open(() => { }, room, args); }

	/// <summary>
	/// setup runs after the game starts and before the Registration request, so its Play.World
	/// calls come first. args must come in key/value pairs: the loop reads args[i + 1] without a
	/// bounds check.
	/// </summary>
	static Player.Game Open(Action setup, Room room, params object[] args)
	{
		var game = Play.Start("Title");
		setup();
		Play.World.Handle("Registration", new Dictionary<string, string> { { "nickname", "テスト" } });
		var state = new Dictionary<string, object> { { "room", room } };
		// Each pair adds or overwrites a key of the state the room reads, next to "room".
		for (int i = 0; i < args.Length; i += 2) state[(string)args[i]] = args[i + 1];
		MyApplication.LoadLevel("GameMain", state);
		// Until waits for the GameMain scene, and the 60 frames let the room build its lists
		// before any tree is read.
		Assert.True(game.Until("GameMain"));
		game.Frames(60);
		return game;
	}

	/// <summary>
	/// Returns what the command printed. The frames let the UI react before the next command reads
	/// the tree.
	/// </summary>
	static string Do(Player.Game game, string command, int frames = 30)
	{
		string printed = game.Command(command);
		game.Frames(frames);
		return printed;
	}

	/// <summary>
	/// Round-trips the node through JSON text, so that game code receives MiniJSON's plain
	/// dictionaries and lists; callers cast the result to IDictionary or IList.
	/// </summary>
	static object Json(System.Text.Json.Nodes.JsonNode node) { return MiniJSON.Json.Deserialize(node.ToJsonString()); }

	/// <summary>
	/// Reads an integer field of the stored player record. The cast throws if the field is missing
	/// or not a number.
	/// </summary>
	static int Player(string key) { return (int)Play.World.Get("player")[key]; }

	[Fact]
	public void QuestRoomListsGroupsQuestsAndTheEvent()
	{
		var game = Open(Room.Quest);
		string q = Frame + "Quest(Clone)/";
		string tree = game.Command("tree " + q);
		Assert.Contains("Label [label \"エピソードを選択してください\"]", tree);
		// Only whitespace may stand between the matched nodes, so Name and NewMarker must be the
		// next nodes printed after Entry0.
		Assert.Matches("Entry0\\s+Name \\[label \"第1章\"\\]\\s+NewMarker", tree);
		Assert.Contains("Name [label \"第2章\"]", tree);

		// Tab1 switches the list from story groups to the special groups.
		Do(game, "click " + q + "Lower/Tab1 TabPanel.OnClick");
		tree = game.Command("tree " + q);
		Assert.Contains("Name [label \"特訓\"]", tree);
		// The expiry countdown must print as hours:mm:ss, for example "3:05:09".
		Assert.Matches("Expire\\s+Value \\[label \"\\d+:\\d\\d:\\d\\d\"\\]", tree);
		Assert.Contains("Name [label \"春のイベント\"]", tree);
		// The event row prints EventMarker and then ExpireEvent with a month/day label.
		Assert.Matches("EventMarker\\s+ExpireEvent\\s+Value \\[label \"4/14\"\\]", tree);
		Assert.Contains("Label [label \"150\"]", tree);

		// The event entry opens the event room: its rewards, and the caption path from ResourcePaths.
		Do(game, "click " + q + Rows + "Entry1 QuestList.EntryClick", 60);
		tree = game.Command("tree " + Frame + "QuestEvent(Clone)");
		Assert.Contains("Label [label \"100P\"]", tree);
		Assert.Contains("Label [label \"キューブ1個\"]", tree);
		Assert.Contains("Label [label \"ガチャポイント100\"]", tree);
		Assert.Contains("Explain [label \"ポイントをためて報酬を獲得しよう！\"]", tree);
		// The caption texture path is read from the LateTexture component, not from the printed
		// tree.
		Assert.Equal("img/parts/rewards_caption_prize.png", UnityEngine.GameObject.Find(Frame + "QuestEvent(Clone)/Right/Plate/Rewards/Caption").GetComponent<LateTexture>().Path);

		// Going off lists the event's quests on the special tab.
		Do(game, "click " + Frame + "QuestEvent(Clone)/Right/Plate/GoOff GeneralQuestEvent.GoOffClicked", 60);
		tree = game.Command("tree " + q);
		Assert.Contains("Name [label \"春の前哨戦\"]", tree);
		Assert.Contains("Value [label \"15\"]", tree);

		// Back to the groups, then the story's first group: stamina costs, and a cleared quest's assessments.
		Do(game, "click " + q + "Lower/Tab0 TabPanel.OnClick");
		// Entry0 is the first story group, so the list switches from groups to that group's
		// quests.
		Do(game, "click " + q + Rows + "Entry0 QuestList.EntryClick");
		tree = game.Command("tree " + q);
		Assert.Contains("Label [label \"クエストを選択してください\"]", tree);
		Assert.Matches("Name \\[label \"はじまりの街\"\\]\\s+Stamina\\s+Value \\[label \"5\"\\]", tree);
		Assert.Matches("Name \\[label \"工場地帯\"\\]\\s+NewMarker\\s+Stamina\\s+Value \\[label \"6\"\\]", tree);
		// DetailClick fills the left panel with the quest's description, stamp and assessments.
		Do(game, "click " + q + Rows + "Entry0/Detail QuestList.DetailClick");
		tree = game.Command("tree " + q + "Left");
		Assert.Contains("Label [label \"はじまりの街に出撃する。\"]", tree);
		Assert.Contains("Stamp [texture StampA]", tree);
		Assert.Matches("Assessment0\\s+Value\\s+Label \\[label \"12\"\\]", tree);
		Assert.Matches("Assessment1\\s+Label \\[label \"被撃墜数\"\\]\\s+Value\\s+Label \\[label \"1\"\\]", tree);
		Assert.Matches("Assessment2\\s+Label \\[label \"コンボ数\"\\]\\s+Value\\s+Label \\[label \"7\"\\]", tree);

		// A won quest (the goal posted as the battle posts it) drops the cached lists: the room shows its stamp and counts.
		int march = (int)Play.World.Handle("QuestStart", new Dictionary<string, string> { { "quest", "2" } })["march"];
		// Posting turn 5 is what makes Assessment0 read 5 further down, where it read 12 before.
		ApiConnector.getInstance().Post("MarchUpdate", new Dictionary<string, object> { { "march", march }, { "update", "goal" }, { "turn", 5 }, { "combo", 3 }, { "death", 0 }, { "lb", 0 } });
		// Reopening the tab and the group makes the room fetch its lists again after the goal.
		Do(game, "click " + q + "Lower/Tab0 TabPanel.OnClick");
		Do(game, "click " + q + Rows + "Entry0 QuestList.EntryClick");
		// Entry1/Detail is the second quest of the group, the one listed as 工場地帯.
		Do(game, "click " + q + Rows + "Entry1/Detail QuestList.DetailClick");
		tree = game.Command("tree " + q);
		Assert.Matches("Name \\[label \"工場地帯\"\\]\\s+Stamina", tree);
		Assert.Contains("Stamp [texture StampS]", tree);
		Assert.Matches("Assessment0\\s+Value\\s+Label \\[label \"5\"\\]", tree);

		// An event group with no expiry is listed whole, with no end date.
		var list = UnityEngine.GameObject.Find(q + "Right/QuestList").GetComponent<QuestList>();
		// The rows are replaced directly, and RefreshList redraws them as groups without a server
		// fetch.
		list.Entries.Clear();
		list.Entries.Add(new QuestList.Entry { Name = "常設イベント", EventLook = true });
		list.Entries.Add(new QuestList.Entry { Name = "特訓" });
		list.RefreshList("Group");
		// One frame is enough for the redrawn rows to show up in the tree.
		game.Frames(1);
		tree = game.Command("tree " + q + Rows);
		// The event row with no expiry prints EventMarker but no ExpireEvent, and the rows keep
		// the order in which they were added.
		Assert.Matches("Entry0\\s+Name \\[label \"常設イベント\"\\]\\s+EventMarker\\s+Entry1\\s+Name \\[label \"特訓\"\\]", tree);
	}

	/// <summary>
	/// Fetches the QuestChallenges data of one group and returns the entry keyed by quest id. The
	/// result is a MiniJSON dictionary, the form that rooms take as their "quest" parameter.
	/// </summary>
	static object QuestBag(string group, string id)
	{
		return ((IDictionary)Json(Play.World.Handle("DataFetch", new Dictionary<string, string> { { "data", "QuestChallenges" }, { "group", group } })))[id];
	}

	[Fact]
	public void SupporterIsChosenFromFriendsOrOthersAndCancelGoesBack()
	{
		// The friends tab is shown first, so 'ツバキ', who is not a friend, must be absent.
		var game = Open(Room.QuestSupporter, "quest", QuestBag("story:1", "1"));
		string tree = game.Command("tree " + Frame);
		Assert.Contains("dat [label \"ミナト\"]", tree);
		Assert.Contains("dat [label \"カエデ\"]", tree);
		Assert.DoesNotContain("ツバキ", tree);

		// Others: every candidate, highest level first; the first one is chosen.
		Do(game, "click " + Frame + "QuestSupporter(Clone)/Tabs/Tab1 TabPanel.OnClick");
		tree = game.Command("tree " + Frame);
		// (?s) lets .* cross lines, so this checks the order of the names, highest level first.
		Assert.Matches("(?s)ツバキ.*ミナト.*カエデ.*ヒバリ", tree);
		// The path names no index, so the first candidate row, ツバキ, is the one clicked.
		Do(game, "click " + Frame + Users + "Entry(Clone)/Custom UserEntry.CustomClick", 60);
		tree = game.Command("tree " + Frame);
		Assert.Matches("Supporter\\s+Thumbnail[\\s\\S]*Name \\[label \"ツバキ\"\\]\\s+Skill\\s+Label \\[label \"セルフリペア\"\\]", tree);
		Assert.Contains("Label [label \"はじまりの街\"]", tree);

		// Cancel goes back to the supporters, on the tab last chosen.
		Do(game, "click " + Frame + "QuestReady(Clone)/Right/Buttons/Cancel GeneralQuestReady.OnCancelClick", 60);
		tree = game.Command("tree " + Frame);
		Assert.DoesNotContain("QuestReady", tree);
		// 'ヒバリ' was checked only in the Others list, at 126, and is the sign that that tab is
		// shown again.
		Assert.Contains("dat [label \"ヒバリ\"]", tree);
	}

	[Fact]
	public void SubmitStartsTheQuestAndGoesToLoadingWithTheMarch()
	{
		// FriendSearch returns a list of candidates. Item 2 is the one that shows as ツバキ with id
		// 200003 below.
		var supporter = ((IList)Json(Play.World.Handle("FriendSearch", new Dictionary<string, string>())))[2];
		var game = Open(Room.QuestReady, "quest", QuestBag("story:1", "1"), "supporter", supporter);
		string tree = game.Command("tree " + Frame);
		Assert.Contains("Label [label \"はじまりの街\"]", tree);
		Assert.Contains("Name [label \"ツバキ\"]", tree);
		Assert.Contains("DeckNo [label \"デッキ1\"]", tree);
		Assert.Contains("Value [label \"22/40\"]", tree);

		// The second robot lacks parts: the player confirms going without it.
		Do(game, "click " + Frame + "QuestReady(Clone)/Right/Buttons/Submit GeneralQuestReady.OnSubmitClick", 5);
		Assert.Contains("未完成ゼンマロイドを外して出撃しますか？", game.Command("tree UI Root (2D)/TopVeil"));
		game.Command("click UI Root (2D)/TopVeil/Message/OK");
		Assert.True(game.Until("Loading"));
		// Marches are keyed by id as a string. In a new world this first march gets id 1.
		var march = Play.World.Get("marches")["1"];
		Assert.Equal(1, (int)march["quest"]);
		Assert.Equal(200003, (int)march["supporter"]);
		// Deck 0 is the one shown as デッキ1.
		Assert.Equal(0, (int)march["deck"]);
		Assert.Equal(1, Player("marching"));
		// Quest 1 costs 5 stamina, so the full 20 drops to 15.
		Assert.Equal(15, Player("stamina"));
		// Loading goes on with that march (and its downloads end before the next test).
		Assert.Equal(1, MyApplication.SceneParams[0]);
		Assert.True(game.Until("Quest"));
	}

	[Fact]
	public void LoadingBeginsTheMarchDownloadsItsImagesThenLoadsQuest()
	{
		var game = Open(Room.Quest);
		string cache = MyApplication.temporaryCachePath;
		// Starts quest 5 on the server directly, naming the supporter and the deck, without going
		// through the ready room.
		int march = (int)Play.World.Handle("QuestStart", new Dictionary<string, string> { { "quest", "5" }, { "supporter", "200001" }, { "deck", "0" } })["march"];
		MyApplication.GotoQuest(march);
		Assert.True(game.Until("Loading"));
		var counts = new List<string>();
		// Runs at most 200 frames while the scene is still Loading, recording the Monitor label
		// after each frame.
		for (int i = 0; i < 200 && game.Command("scene").Trim() == "Loading"; i++)
		{
			game.Frames(1);
			if (game.Command("scene").Trim() == "Loading") counts.Add(System.Text.RegularExpressions.Regex.Match(game.Command("tree Loading/Monitor"), "label \"(.*)\"").Groups[1].Value);
		}
		Assert.Equal("Quest", game.Command("scene").Trim());
		// Keeps only labels that start with a digit. int.Parse throws if such a label also holds
		// anything other than a number.
		var numbers = counts.Where(c => c.Length > 0 && char.IsDigit(c[0])).Select(int.Parse).ToList();
		// The count must change more than three times and end lower than it began. On failure the
		// message lists every recorded label.
		Assert.True(numbers.Count > 3 && numbers[0] > numbers[numbers.Count - 1], string.Join(",", counts));
		foreach (string path in new[] { "img/land/l2-L.png", "img/land/l2-R.png", "img/sky/s2-L.png", "img/character/face/navi.png",
			"img/unit/overall/b1001.body.top.png", "img/unit/overall/a4001.arm3.low.png", "img/character/full/pilot_skill.png", "img/character/full/pilot_lb.png",
			"img/character/full/u200001.png", "img/character/face/enemy2.png", "img/character/face/boss2.png", "img/unit/overall/b1003.body.top.png", "img/unit/overall/a4002.arm3.mid.png" })
			Assert.True(File.Exists(cache + path), path);
		// Quest receives a dictionary with the march id and the quest name. Quest 5 is the event
		// quest listed at 69.
		var data = (IDictionary)MyApplication.SceneParams[0];
		Assert.Equal(march, Convert.ToInt32(data["march_id"]));
		Assert.Equal("春の前哨戦", data["quest_name"]);

		// With a path list, Loading downloads those and loads the scene named next with the rest.
		MyApplication.LoadLevel("Loading", new List<string> { "img/banner/b1.png", "img/banner/b2.png" }, "GameMain", new Dictionary<string, object> { { "room", Room.Quest } });
		Assert.True(game.Until("Loading"));
		Assert.True(game.Until("GameMain"));
		Assert.True(File.Exists(cache + "img/banner/b1.png") && File.Exists(cache + "img/banner/b2.png"));
		game.Frames(60);
		Assert.Contains("Name [label \"第1章\"]", game.Command("tree " + Frame));
	}

	[Fact]
	public void ShortStaminaOffersACubeAndALeaderlessDeckIsRefused()
	{
		// Two marches of 8 leave 4 stamina, short of the 5 that the first quest costs.
		var game = Open(() => {
			Play.World.Handle("QuestStart", new Dictionary<string, string> { { "quest", "3" } });
			Play.World.Handle("QuestStart", new Dictionary<string, string> { { "quest", "3" } });
		}, Room.Quest, "group", "story:1");
		string q = Frame + "Quest(Clone)/";
		Do(game, "click " + q + Rows + "Entry0 QuestList.EntryClick", 5);
		Assert.Contains("スタミナが不足しています。", game.Command("tree UI Root (2D)/TopVeil"));
		Assert.Contains("Quest(Clone)", game.Command("tree " + Frame));
		Do(game, "click UI Root (2D)/TopVeil/Message/OK", 60);
		Assert.Equal(20, Player("stamina"));
		Assert.Equal(4, Player("coin"));
		Do(game, "click " + q + Rows + "Entry0 QuestList.EntryClick", 60);
		Assert.Contains("QuestSupporter(Clone)", game.Command("tree " + Frame));

		// The third deck has no leader: the start is refused and nothing is posted.
		Do(game, "click " + Frame + Users + "Entry(Clone)/Custom UserEntry.CustomClick", 60);
		Do(game, "click " + Frame + "QuestReady(Clone)/Right/Deck(Clone)/Switch/Next DeckDisplayer.OnSlideClick");
		Do(game, "click " + Frame + "QuestReady(Clone)/Right/Deck(Clone)/Switch/Next DeckDisplayer.OnSlideClick");
		Assert.Contains("DeckNo [label \"デッキ3\"]", game.Command("tree " + Frame));
		Do(game, "click " + Frame + "QuestReady(Clone)/Right/Buttons/Submit GeneralQuestReady.OnSubmitClick", 5);
		Assert.Contains("リーダー機が完成しているデッキを選択してください。", game.Command("tree UI Root (2D)/TopVeil"));
		Assert.Null(Play.World.Get("marches")["3"]);
		Assert.Equal("GameMain", game.Command("scene").Trim());
	}
}
