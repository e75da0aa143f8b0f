using System.Collections.Generic;
using Xunit;

public class DramaTests
{
	// The drama scene as the quest's end (MyApplication.FinishQuest) or the debug panel loads it.
	static Player.Game StartAfterDrama(params object[] sceneParams)
	{
		MyApplication.SceneParams = sceneParams;
		var game = Play.Start("AfterDrama");
		game.Frames(30);
		return game;
	}

	static void TapThrough(Player.Game game, int lines)
	{
		for (int i = 0; i < lines; i++) game.Command("click AfterDrama/DramaTheater");
	}

	[Fact]
	public void AfterDramaPlaysToItsEndAndReturnsToTheQuestRoomWithTheResult()
	{
		var result = new Dictionary<string, object> { { "rewards", new Dictionary<string, object> { { "excellence", true } } } };
		var game = StartAfterDrama(1, "img/land/l1-R.png", "img/sky/s1-L.png", result);
		string tree = game.Command("tree AfterDrama");
		Assert.Contains("Name [label \"ナビ\"]", tree);
		Assert.Contains("Text [label \"お疲れさまでした、マスター！\"]", tree);
		TapThrough(game, 2);
		Assert.Contains("Name [label \"ルリ\"]", game.Command("tree AfterDrama"));
		Assert.Equal("AfterDrama", game.Command("scene").Trim());
		TapThrough(game, 1);
		Assert.True(game.Until("GameMain"));
		game.Frames(120);
		tree = game.Command("tree");
		Assert.Contains("Quest(Clone)", tree);
		Assert.Contains("総合評価「優」の報酬を獲得しました！", tree);
	}

	[Fact]
	public void AfterDramaEndingGoesToTheEpilogueAndNoParametersPlayTheTestDrama()
	{
		// hook_ending set by the drama script.
		var game = StartAfterDrama(2, "img/land/l1-R.png", "img/sky/s1-L.png", null);
		Assert.Contains("生徒会の戦いは、これでひとまず終わりです。", game.Command("tree AfterDrama"));
		TapThrough(game, 3);
		game.Frames(2);
		Assert.Equal("Epilogue", game.Command("scene").Trim());

		// No scene parameters: the fixed test drama; a script line without a speaker leaves the name empty.
		game = StartAfterDrama();
		Assert.Contains("これはドラマの確認用です。", game.Command("tree AfterDrama"));
		TapThrough(game, 1);
		string tree = game.Command("tree AfterDrama");
		Assert.Contains("Name [label \"\"]", tree);
		Assert.Contains("Text [label \"場面が切り替わりました。\"]", tree);
		TapThrough(game, 1);
		game.Frames(2);
		Assert.Equal("GameMain", game.Command("scene").Trim());
	}

	[Fact]
	public void EpiloguePlaysItsStoryboardsInOrderAndLoadsGameMain()
	{
		MyApplication.SceneParams = new object[0];
		var game = Play.Start("Epilogue");
		// The staff names shown, in order, sampled once a second until the scene changes.
		var names = new List<string>();
		for (int i = 0; i < 200 && game.Command("scene").Trim() == "Epilogue"; i++)
		{
			game.Frames(60);
			if (game.Command("scene").Trim() != "Epilogue") break;
			string tree = game.Command("tree Epilogue");
			const string mark = "txtStaffName [label \"";
			int at = tree.IndexOf(mark);
			if (at < 0) continue;
			at += mark.Length;
			string name = tree.Substring(at, tree.IndexOf('"', at) - at);
			if (names.Count == 0 || names[names.Count - 1] != name) names.Add(name);
		}
		Assert.Equal("GameMain", game.Command("scene").Trim());
		Assert.Equal(13, names.Count);
		Assert.EndsWith("STAFF", names[0]);
		Assert.Equal("- サンプルワークス -", names[7]);                       // page 9
		Assert.Equal("北川 六郎  中村 八郎\nソーダ山田  松本 九郎", names[8]); // page 15 between 9 and 10
		Assert.Equal("北川 六郎（サンプルワークス）\n南 七郎", names[9]);     // page 10
		Assert.Equal("スタジオサンプルサウンド", names[12]);                 // page 13, the last
	}

	const string QuestUI = "UI Root (2D)/HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/PanelUI/", TutorialPanel = QuestUI + "tutorial/";

	// Runs frames until the quest screen shows the talk, checks its text, taps it away and returns the tutorial panel after it.
	static string Talk(Player.Game game, string talk, string text)
	{
		string tree = "";
		for (int i = 0; i < 100 && !tree.Contains("DramaTheater" + talk + "\n"); i++) { game.Frames(30); tree = game.Command("tree " + QuestUI.TrimEnd('/')); }
		Assert.Contains(text, tree);
		game.Command("click " + TutorialPanel + "DramaTheater" + talk);
		game.Frames(30);
		return game.Command("scene").Trim() == "Quest" ? game.Command("tree " + TutorialPanel.TrimEnd('/')) : "";	// the last talk ends the quest
	}

	// Taps the arms ("zenmaroid order, arm") and the start button.
	static void Attack(Player.Game game, params string[] arms)
	{
		foreach (string a in arms) { game.Command("click " + QuestUI + "posPanelGame/QuestArmsView/bar" + a[0] + "/arm" + a[2] + "/goBtnArm"); game.Frames(10); }
		game.Command("click " + QuestUI + "menubar/btnMenubarStart");
	}

	static Player.Game TutorialFromTheDebugPanel(string button)
	{
		var game = Play.Start("GameMain");
		game.Frames(60);
		game.Command("click UI Root (2D)/Frame/DebugButton GeneralTop.OnDebugClick");
		game.Command("click UI Root (2D)/TopVeil/Debug/" + button + " GeneralTopDebug.OnButtonClick");
		Assert.True(game.Until("Quest"));
		return game;
	}

	[Fact]
	public void Tutorial1TalksPointsAtTheWeaponsAndEndsAtHome()
	{
		var game = TutorialFromTheDebugPanel("Tutorial1");
		Talk(game, "March1Start", "戦闘開始です！落ち着いていきましょう。");
		// The player attacks first in the tutorial, so the enemy's talk comes before the first choice.
		Talk(game, "March1Enemy", "敵のゼンマロイドが現れました！");
		string tree = Talk(game, "March1Weapon", "光っている武器をタップして攻撃しましょう。");
		Assert.DoesNotContain("DramaTheater", tree);
		foreach (string part in new[] { "FX_Thumb0", "FX_Thumb1", "FX_Thumb2", "TutorialSpotLight" }) Assert.Contains(part, tree);
		Attack(game, "0,0", "0,1", "0,2");
		Talk(game, "March1Attack", "いい調子です！攻撃すると敵の耐久が減ります。");
		// Stage 2 (the stage-1 enemy fell to the first volley): the tutorial's team of three, each with its HP drawn.
		Assert.Contains("TutorialSpotLight_March1NoBullet", Talk(game, "March1NoBullet", "使った武器は弾切れになります。"));
		string status = game.Command("tree " + QuestUI + "zenmaroidStatus");
		foreach (string slot in new[] { "00", "01", "02" }) Assert.Matches("  " + slot + "\n    posByOrder\n      hpNum\n        1 \\[sprite \\d\\]", status);
		Attack(game, "0,2", "1,0", "2,0");
		Talk(game, "March1Team", "仲間と同じ色の武器を続けて使うと連携攻撃になります。");
		Talk(game, "March1Leader", "リーダー機がやられると負けです。耐久に気をつけて！");
		Talk(game, "March1Reload", "全部の武器を使うとリロードされて、また使えるようになります。");
		Attack(game, "0,0", "0,1", "0,2");
		Assert.True(game.Until("GameMain"));
		game.Frames(120);
		Assert.Contains("Home(Clone)", game.Command("tree UI Root (2D)/Main"));
		for (int i = 0; i < 600 && LateResource.DownloadingCount > 0; i++) game.Frames(1);	// Home's downloads end before the next test
	}

	[Fact]
	public void Tutorial2LongTapShowsTheSkillThenReadiesItAndEndsAtHome()
	{
		var game = TutorialFromTheDebugPanel("Tutorial2");
		string tree = Talk(game, "March2LongTap", "武器を長押しすると、その武器のスキルを確認できます。");
		Assert.Contains("FX_Thumb0", tree);
		Assert.Contains("TutorialSpotLight", tree);
		// A long tap (held half a second) opens the skill notice, one use short of charged.
		string arm = QuestUI + "posPanelGame/QuestArmsView/bar0/arm0/goBtnArm";
		game.Command("press " + arm);
		game.Frames(40);
		game.Command("release " + arm);
		Talk(game, "March2Skill", "スキルの準備ができると、武器の上にお知らせが出ます。");
		Assert.Contains("restReload [label \"[FFFF00]充填までの使用回数　02/03[-]\"]", game.Command("tree " + QuestUI + "skillNameAndDetail"));
		game.Command("click " + QuestUI + "skillNameAndDetail/dark");
		game.Frames(30);
		foreach (string part in new[] { "FX_Thumb0", "FX_Thumb1", "FX_Thumb2", "TutorialSpotLight" }) Assert.Contains(part, game.Command("tree " + TutorialPanel.TrimEnd('/')));
		Attack(game, "0,0", "0,1", "0,2");
		Talk(game, "March2Ready", "出てきた「構える」ボタンをタップしてスキルを使いましょう！");
		game.Command("press " + arm);
		game.Frames(40);
		game.Command("release " + arm);
		game.Frames(30);
		string notice = game.Command("tree " + QuestUI + "skillNameAndDetail");
		Assert.Contains("btnExecuteSkill [button enabled]", notice);
		Assert.Contains("充填完了！", notice);
		Assert.Contains("FX_Thumb2", game.Command("tree " + TutorialPanel.TrimEnd('/')));
		game.Command("click " + QuestUI + "skillNameAndDetail/btnExecuteSkill");
		game.Frames(600);
		Attack(game, "0,0");
		Talk(game, "March2Close", "これでチュートリアルは終わりです。");
		Assert.True(game.Until("GameMain"));
		game.Frames(120);
		Assert.Contains("Home(Clone)", game.Command("tree UI Root (2D)/Main"));
		for (int i = 0; i < 600 && LateResource.DownloadingCount > 0; i++) game.Frames(1);	// Home's downloads end before the next test
	}
}
