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
		Assert.StartsWith("女子メカ！", names[0]);
		Assert.Equal("- サンプルワークス -", names[7]);                       // page 9
		Assert.Equal("北川 六郎  中村 八郎\nソーダ山田  松本 九郎", names[8]); // page 15 between 9 and 10
		Assert.Equal("北川 六郎（サンプルワークス）\n南 七郎", names[9]);     // page 10
		Assert.Equal("スタジオサンプルサウンド", names[12]);                 // page 13, the last
	}

	const string TutorialPanel = "UI Root (2D)/HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/PanelUI/tutorial/";

	// Runs frames until the quest screen shows the talk, and returns the screen.
	static string UntilTalk(Player.Game game, string talk)
	{
		string tree = "";
		for (int i = 0; i < 100 && !tree.Contains("DramaTheater" + talk + "\n"); i++) { game.Frames(30); tree = game.Command("tree"); }
		return tree;
	}

	[Fact]
	public void Tutorial1FromTheDebugPanelTalksThenPointsAtTheWeapons()
	{
		var game = Play.Start("GameMain");
		game.Frames(60);
		game.Command("click UI Root (2D) GeneralTop.OnDebugClick");
		game.Command("click UI Root (2D)/TopVeil/Debug/Tutorial1 GeneralTopDebug.OnButtonClick");
		Assert.True(game.Until("Quest"));
		Assert.Contains("戦闘開始です！落ち着いていきましょう。", UntilTalk(game, "March1Start"));
		game.Command("click " + TutorialPanel + "DramaTheaterMarch1Start");
		Assert.Contains("光っている武器をタップして攻撃しましょう。", UntilTalk(game, "March1Weapon"));
		game.Command("click " + TutorialPanel + "DramaTheaterMarch1Weapon");
		game.Frames(30);
		string tree = game.Command("tree " + TutorialPanel.TrimEnd('/'));
		Assert.DoesNotContain("DramaTheater", tree);
		foreach (string part in new[] { "FX_Thumb0", "FX_Thumb1", "FX_Thumb2", "TutorialSpotLight" }) Assert.Contains(part, tree);
	}
}
