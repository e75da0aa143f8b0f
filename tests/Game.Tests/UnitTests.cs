/*
 * Drives the garage rooms of GameMain through text commands and checks their tree text together
 * with the world's decks, solids and player records. Garage() sets up every test: a registered
 * player at Home, then a tap on the first side-menu button, which opens the garage. Run is the
 * gate for every command: it fails the test when the output holds a [Player] line, then lets
 * frames pass. Tree, Ok, Cells, Cell and Switch are built on Run. Cells are indexed in the order
 * they are shown, so the tests set sort and filter with Switch before they pick a cell by index.
 */
using System.Text.Json.Nodes;
using Xunit;

// Units and decks: each job from the Home room through the side menu, as a user goes.
public class UnitTests
{
	/// <summary>
	/// This constant hides the Room type inside the class, so Garage reaches the type as
	/// global::Room.
	/// </summary>
	const string Room = "UI Root (2D)/Main/MainFrame/";
	const string Deck = Room + "Garage(Clone)/Deck/DeckPrefab(Clone)/";

	static Player.Game Garage()
	{
		var game = Play.Start("Title");
		Play.World.Handle("Registration", new Dictionary<string, string> { { "nickname", "テスト" } });
		// Loads GameMain straight into the Home room, skipping Title's tap.
		MyApplication.LoadLevel("GameMain", new Dictionary<string, object> { { "room", global::Room.Home } });
		Assert.True(game.Until("GameMain"));
		game.Frames(60);
		Run(game, "click UI Root (2D)/Frame/Menu/Menus/MenuButton1 GeneralTop.OnSideButtonClick", 60);
		return game;
	}

	static string Run(Player.Game game, string command, int frames = 5)
	{
		string printed = game.Command(command);
		// A "[Player]" line in the output fails the test at once, before any frames run.
		Assert.DoesNotContain("[Player]", printed);
		game.Frames(frames);
		return printed;
	}

	static string Tree(Player.Game game, string path) { return Run(game, "tree " + path, 0); }

	static void Ok(Player.Game game, string message)
	{
		// Checks the text under TopVeil, then closes the dialog with its OK button and waits one
		// frame.
		Assert.Contains(message, Tree(game, "UI Root (2D)/TopVeil"));
		Run(game, "click UI Root (2D)/TopVeil/Message/OK", 1);
	}

	// The shown cells of a solid list, in order, each as its tree text (cells are clicked as Thumbnail(Clone)#i).
	static List<string> Cells(Player.Game game, string list)
	{
		var cells = new List<string>();
		// A line starting "  Thumbnail(Clone)" begins a new cell, and each deeper line that starts
		// with three spaces is added to the last cell begun.
		foreach (string line in Tree(game, list + "/ScrollView/ContentFrame/Karyons").Split('\n'))
			if (line.StartsWith("  Thumbnail(Clone)")) cells.Add(line);
			else if (line.StartsWith("   ")) cells[cells.Count - 1] += "\n" + line;
		return cells;
	}

	static void Cell(Player.Game game, string list, int index, int frames = 5)
	{
		// "#index" selects the index-th Thumbnail(Clone) among the Karyons children.
		Run(game, "click " + list + "/ScrollView/ContentFrame/Karyons/Thumbnail(Clone)#" + index + " UnitThumbnail.ContainerClick", frames);
	}

	// Taps a list's switch (sort or filter) until it shows the caption; the game keeps the last sort per filter.
	static void Switch(Player.Game game, string list, string which, string caption)
	{
		// At most 8 taps, waiting one frame after each. The final assert fails when the caption
		// never appears.
		for (int i = 0; i < 8 && !Tree(game, list + "/" + which).Contains("[label \"" + caption + "\"]"); i++)
			Run(game, "click " + list + "/" + which + " ListSwitch.Click", 1);
		Assert.Contains("[label \"" + caption + "\"]", Tree(game, list + "/" + which));
	}

	/// <summary>
	/// Null once the solid is gone from the world, as after a discard or a consolidation.
	/// </summary>
	static JsonNode Solid(int id) { return Play.World.Get("solids")[id.ToString()]; }

	[Fact]
	public void GarageShowsDecksAndZenmaroidsAndChangesTheMainDeck()
	{
		var game = Garage();
		string deck = Tree(game, Room + "Garage(Clone)/Deck");
		Assert.Contains("DeckNo [label \"デッキ1\"]", deck);
		// The deck's total cost is 22 of a limit of 40.
		Assert.Contains("Value [label \"22/40\"]", deck);
		Assert.Contains("ChangeSwitch [button disabled]", deck);

		Run(game, "click " + Deck + "Roid0/Container", 60);
		string roid = Tree(game, Room + "Zenmaroid(Clone)");
		Assert.Contains("Name [label \"1st/スクールボディ\"]", roid);
		Assert.Contains("Value [label \"15\"]", roid);
		foreach (string part in new[] { "スクールボディ", "ガトリングアーム", "ミサイルポッド", "ブレードアーム" }) Assert.Contains("UnitName [label \"" + part + "\"]", roid);
		// Next and Prev step to the following and the preceding robot of the deck.
		string info = Room + "Zenmaroid(Clone)/LeftContainer/Information/Switcher/";
		// Each slide waits 60 frames before the name is read.
		Run(game, "click " + info + "Next GeneralZenmaroid.OnSlideClick", 60);
		Assert.Contains("Name [label \"2nd/ジャンクボディ\"]", Tree(game, info + "Name"));
		Run(game, "click " + info + "Prev GeneralZenmaroid.OnSlideClick", 60);
		Assert.Contains("Name [label \"1st/スクールボディ\"]", Tree(game, info + "Name"));
		Run(game, "click UI Root (2D)/Frame/Menu/BackButton GeneralTopBacker.OnBackButtonClick", 60);

		Run(game, "click " + Deck + "Switch/Next DeckDisplayer.OnSlideClick");
		Assert.Contains("DeckNo [label \"デッキ2\"]", Tree(game, Deck + "Switch"));
		// Making the second deck main sets active_deck to 1, so the index counts from 0.
		Run(game, "click " + Room + "Garage(Clone)/Deck/ChangeSwitch GeneralGarage.OnSwitchClick", 30);
		Assert.Contains("メインデッキに設定中", Tree(game, Room + "Garage(Clone)/Deck/ChangeSwitch"));
		Assert.Equal(1, (int)Play.World.Get("player")["active_deck"]);

		// The third deck's leader is not operable: it cannot become the main deck.
		Run(game, "click " + Deck + "Switch/Next DeckDisplayer.OnSlideClick");
		// The third deck costs 0, and choosing it is refused until its leader is built.
		// active_deck stays at 1.
		Assert.Contains("Value [label \"0/40\"]", Tree(game, Deck + "Switch"));
		Run(game, "click " + Room + "Garage(Clone)/Deck/ChangeSwitch GeneralGarage.OnSwitchClick", 30);
		Ok(game, "まずリーダー機を組み上げてください");
		Assert.Equal(1, (int)Play.World.Get("player")["active_deck"]);
	}

	[Fact]
	public void CustomPostsTheChosenPartAndRefusesOverCostAssignedAndLeaderUnmount()
	{
		var game = Garage();
		Run(game, "click " + Deck + "Roid1/Container", 60);
		// A hold that slid off the panel (released with no click) leaves the next tap working.
		string panel = Room + "Zenmaroid(Clone)/RightContainer/BodyPanel";
		var held = UnityEngine.GameObject.Find(panel);
		// The press, a drag, 70 frames and a release without a click stand in for a hold that slid
		// off the panel. The click that follows must still open Custom.
		Run(game, "press " + panel, 0);
		held.SendMessage("OnDrag", new UnityEngine.Vector2(10, 0));
		game.Frames(70);
		held.SendMessage("OnPress", false);
		Run(game, "click " + panel, 60);
		string list = Room + "Custom(Clone)/RightContainer/SolidList";
		Switch(game, list, "SortSwitch", "レベル");
		var cells = Cells(game, list);
		// Bodies by level: the free Lv10, the Lv3 costing 24 (over the 22 left), and two in this deck.
		Assert.Equal(4, cells.Count);
		Assert.Contains("MAX", cells[0]);
		Assert.Contains("Caution", cells[1]);
		Assert.Contains("Assign", cells[2]);
		// Cell 1 costs 24 against 22 left and is refused. Cell 2 is already in this deck and is
		// refused as well.
		Cell(game, list, 1);
		Ok(game, "コストオーバー！");
		Cell(game, list, 2);
		Ok(game, "デッキ内の他の機体で");
		Cell(game, list, 0);
		Assert.Contains("UnitName [label \"スクールボディ\"]", Tree(game, Room + "Custom(Clone)/LeftContainer/Spec/AfterSpec"));
		// Mounting the free Lv10 body changes the robot's cost to 9 and stores solid 12 as robot
		// 1's body in deck 0.
		Run(game, "click " + Room + "Custom(Clone)/BottomContainer/ButtonSubmit GeneralCustom.OnSubmitClicked", 60);

		string roid = Tree(game, Room + "Zenmaroid(Clone)/LeftContainer/Information");
		Assert.Contains("Name [label \"2nd/スクールボディ\"]", roid);
		Assert.Contains("Value [label \"9\"]", roid);
		Assert.Equal(12, (int)Play.World.Get("decks")[0][1]["body"]);
		Run(game, "click UI Root (2D)/Frame/Menu/BackButton GeneralTopBacker.OnBackButtonClick", 60);
		// After the swap the deck's cost rises from 22 to 24.
		Assert.Contains("Value [label \"24/40\"]", Tree(game, Deck + "Switch"));

		// The main deck's leader keeps its parts.
		Run(game, "click " + Deck + "Roid0/Container", 60);
		Run(game, "click " + Room + "Zenmaroid(Clone)/RightContainer/Arm1Panel", 60);
		// Unmounting is refused for the main deck's leader, and its arm1 stays solid 2.
		Run(game, "click " + Room + "Custom(Clone)/RightContainer/SolidList/ScrollView/ContentFrame/LeaderCell GeneralCustom.UnmountClicked");
		Ok(game, "アクティブデッキのリーダー機は");
		Assert.Equal(2, (int)Play.World.Get("decks")[0][0]["arm1"]);
	}

	[Fact]
	public void UnitListSortsFiltersAndOpensTheDetailThatProtects()
	{
		var game = Garage();
		Run(game, "click " + Room + "Garage(Clone)/Menu0 GeneralGarage.OnMenuClick", 60);
		string list = Room + "UnitList(Clone)/SolidList";
		// 12 of 50 spaces used, and the unfiltered list shows all 12.
		Assert.Contains("Label [label \"12/50\"]", Tree(game, Room + "UnitList(Clone)/Spaces"));
		Assert.Equal(12, Cells(game, list).Count);
		Switch(game, list, "FilterSwitch", "ボディ");
		Switch(game, list, "SortSwitch", "レベル");
		var cells = Cells(game, list);
		// Each cell becomes MAX, Lv3 or Lv1 so that the order can be compared: bodies sorted by
		// level.
		Assert.Equal(new[] { "MAX", "Lv3", "Lv1", "Lv1" }, cells.Select(c => c.Contains("MAX") ? "MAX" : c.Contains("Lv3") ? "Lv3" : "Lv1"));

		// Cell 1 is the Lv3 heavy body, level 3 of 10, with cost 24.
		Cell(game, list, 1, 30);
		string detail = Tree(game, Room + "UnitDetail(Clone)");
		Assert.Contains("Label [label \"ヘビーボディ\"]", detail);
		Assert.Contains("Label [label \"3/10\"]", detail);
		Assert.Contains("Label [label \"24\"]", detail);
		Assert.Contains("Label [label \"お気に入り登録\"]", detail);
		Run(game, "click " + Room + "UnitDetail(Clone)/LeftContainer/Visual/Protect GeneralUnitDetail.OnProtectClick");
		Assert.Contains("Label [label \"お気に入り解除\"]", Tree(game, Room + "UnitDetail(Clone)/LeftContainer/Visual/Protect"));
		// The protect tap sets safety_lock on solid 11, and the list marks its cell Safety after
		// returning.
		Assert.True((bool)Solid(11)["safety_lock"]);

		Run(game, "click UI Root (2D)/Frame/Menu/BackButton GeneralTopBacker.OnBackButtonClick", 30);
		Assert.Contains("Safety", Cells(game, list)[1]);
	}

	[Fact]
	public void DiscardTakesChosenUnitsButNotProtectedOnes()
	{
		var game = Garage();
		// Solid 7 is protected in the world before the discard room opens. Among the three
		// material cells, it is the one marked Safety.
		Play.World.Handle("UnitProtect", new Dictionary<string, string> { { "solid", "7" }, { "safety", "on" } });
		Run(game, "click " + Room + "Garage(Clone)/Menu4 GeneralGarage.OnMenuClick", 60);
		Assert.Contains("Submit [button disabled]", Tree(game, Room + "Discard(Clone)/Command"));
		Run(game, "click " + Room + "Discard(Clone)/Panel/Slots/Choice CardingSlot.ChoiceClicked", 60);
		// Cancel with nothing chosen goes back; with choices it only clears them.
		string cancel = Room + "UnitChoice(Clone)/Command/Cancel";
		Run(game, "click " + cancel + " GeneralUnitChoice.CancelClicked", 60);
		Run(game, "click " + Room + "Discard(Clone)/Panel/Slots/Choice CardingSlot.ChoiceClicked", 60);
		string list = Room + "UnitChoice(Clone)/SolidList(Clone)";
		Switch(game, list, "FilterSwitch", "マテリアル");
		var cells = Cells(game, list);
		int locked = cells.FindIndex(c => c.Contains("Safety"));
		Assert.Equal(3, cells.Count);
		Cell(game, list, locked);
		// Choosing the protected cell is refused with a notice.
		Ok(game, "お気に入り登録されています。");
		// 全解除 empties the picks that the room keeps through the detail (a long tap) and back.
		Cell(game, list, locked == 0 ? 1 : 0);
		// Cancel with one pick clears it and stays in the room; the button then reads キャンセル.
		Run(game, "click " + cancel + " GeneralUnitChoice.CancelClicked");
		Assert.Contains("Label [label \"キャンセル\"]", Tree(game, cancel));
		// The two unprotected cells are picked.
		for (int i = 0; i < 3; i++) if (i != locked) Cell(game, list, i);
		// A press held for 90 frames opens the detail. The picks must survive the detail and the
		// return.
		Run(game, "press " + list + "/ScrollView/ContentFrame/Karyons/Thumbnail(Clone)#" + locked, 90);	// a long tap opens the detail
		Assert.Contains("UnitDetail(Clone)", Tree(game, Room));
		Run(game, "click UI Root (2D)/Frame/Menu/BackButton GeneralTopBacker.OnBackButtonClick", 60);
		Run(game, "click " + Room + "UnitChoice(Clone)/Command/Decide GeneralUnitChoice.DecideClicked", 60);

		string discard = Tree(game, Room + "Discard(Clone)");
		// The two picks are worth 100. Submitting removes solids 8 and 9, keeps 7, and leaves gold
		// at 1100.
		Assert.Contains("Value [label \"100\"]", discard);
		Assert.Contains("Submit [button enabled]", discard);
		Run(game, "click " + Room + "Discard(Clone)/Command/Submit GeneralDiscard.SubmitClicked", 60);
		Ok(game, "パーツを解体しました。");
		Assert.Contains("Value [label \"0\"]", Tree(game, Room + "Discard(Clone)/Panel/Price"));
		Assert.Null(Solid(8));
		Assert.Null(Solid(9));
		Assert.NotNull(Solid(7));
		Assert.Equal(1100, (int)Play.World.Get("player")["gold"]);
	}

	// Evolve, build and enhance in one world: each plays the consolidation scene and returns to its room.
	[Fact]
	public void ConsolidateEvolvesBuildsAndEnhancesThroughTheConsolidationScene()
	{
		var game = Garage();
		// A set draw (a coin) and an enhance of the Lv10 body with three of its parts spend 300: the last enhance has exactly its cost.
		Play.World.Handle("LotteryDraw", new Dictionary<string, string> { { "lottery", "5" } });
		Play.World.Handle("UnitEnhance", new Dictionary<string, string> { { "solid", "12" }, { "materials", "13,14,15" } });
		string list = Room + "UnitList(Clone)/SolidList";
		Run(game, "click " + Room + "Garage(Clone)/Menu2 GeneralGarage.OnMenuClick", 60);
		Switch(game, list, "FilterSwitch", "ボディ");
		Switch(game, list, "SortSwitch", "レベル");
		// After its sort, cell 1 is a body that cannot be evolved further.
		Cell(game, list, 1);
		Ok(game, "これ以上改造できません。");
		// Cell 0 is the Lv10 body at its maximum, 10/10, and evolving it costs 300.
		Cell(game, list, 0, 60);
		Assert.Contains("Value [label \"10/10\"]", Tree(game, Room + "Consolidate(Clone)/Eater"));
		Assert.Contains("Value [label \"300\"]", Tree(game, Room + "Consolidate(Clone)/Recipe/Info"));
		Consolidate(game, "改造成功！", "リペアボディ");
		string detail = Tree(game, Room + "UnitDetail(Clone)/LeftContainer/Name");
		Assert.Contains("Label [label \"リペアボディ\"]", detail);
		Assert.Contains("MarkerNew", detail);
		// Evolving consumes solid 12, and the result is marked new.
		Assert.Null(Solid(12));

		Run(game, "click UI Root (2D)/Frame/Menu/Menus/MenuButton1 GeneralTop.OnSideButtonClick", 30);
		Run(game, "click " + Room + "Garage(Clone)/Menu3 GeneralGarage.OnMenuClick", 60);
		// Exactly one unit can be built, at a cost of 200, and building consumes solid 10.
		Assert.Single(Cells(game, list));
		Cell(game, list, 0, 60);
		Assert.Contains("Value [label \"200\"]", Tree(game, Room + "Consolidate(Clone)/Recipe/Info"));
		Consolidate(game, "開発成功！", "ガードボディ");
		Assert.Contains("Label [label \"ガードボディ\"]", Tree(game, Room + "UnitDetail(Clone)/LeftContainer/Name"));
		Assert.Null(Solid(10));

		// Enhance the Lv3 body with the two new bodies (80 exp on 40): Lv4.
		Run(game, "click UI Root (2D)/Frame/Menu/Menus/MenuButton1 GeneralTop.OnSideButtonClick", 30);
		Run(game, "click " + Room + "Garage(Clone)/Menu1 GeneralGarage.OnMenuClick", 60);
		Switch(game, list, "FilterSwitch", "ボディ");
		Switch(game, list, "SortSwitch", "レベル");
		// The Lv3 body is found by its label, since the new bodies change the positions in the
		// list.
		Cell(game, list, Cells(game, list).FindIndex(c => c.Contains("Lv3")), 60);
		Run(game, "click " + Room + "Consolidate(Clone)/Recipe/Slots/Choice CardingSlot.ChoiceClicked", 60);
		string choice = Room + "UnitChoice(Clone)/SolidList(Clone)";
		Switch(game, choice, "FilterSwitch", "ボディ");
		Switch(game, choice, "SortSwitch", "入手");
		var cells = Cells(game, choice);
		// Cells gained today (0日前) are the two bodies just made. Picking them gives 80 exp for 200
		// gold.
		for (int i = 0; i < cells.Count; i++) if (cells[i].Contains("[000000]0日前")) Cell(game, choice, i);
		Run(game, "click " + Room + "UnitChoice(Clone)/Command/Decide GeneralUnitChoice.DecideClicked", 60);
		string info = Tree(game, Room + "Consolidate(Clone)/Recipe/Info");
		Assert.Contains("Value [label \"80\"]", info);
		Assert.Contains("Value [label \"200\"]", info);
		Assert.Contains("Submit [button enabled]", Tree(game, Room + "Consolidate(Clone)/Command"));
		Consolidate(game, "成功！\nLv3 → Lv4", "ヘビーボディ");
		Assert.Contains("Value [label \"4/10\"]", Tree(game, Room + "Consolidate(Clone)/Eater"));
		Assert.Equal(4, (int)Solid(11)["level"]);
		// This last enhance leaves gold at exactly 0.
		Assert.Equal(0, (int)Play.World.Get("player")["gold"]);
	}

	// Submits the Consolidate room, plays the consolidation scene to its end and taps back to GameMain.
	static void Consolidate(Player.Game game, string result, string name)
	{
		// Waits no frames, so the wait for the Consolidation scene starts at once.
		Run(game, "click " + Room + "Consolidate(Clone)/Command/Submit GeneralConsolidate.SubmitClicked", 0);
		Assert.True(game.Until("Consolidation"));
		// 450 frames let the scene reach its result board before the labels are read.
		game.Frames(450);
		string board = Tree(game, "UI Root (2D)");
		Assert.Contains("[label \"" + result + "\"]", board);
		Assert.Contains("[label \"" + name + "\"]", board);
		// A tap on the root returns to GameMain, and 60 frames let the room settle.
		Run(game, "click UI Root (2D)", 0);
		Assert.True(game.Until("GameMain"));
		game.Frames(60);
	}
}
