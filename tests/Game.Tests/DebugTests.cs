using System.Text.RegularExpressions;
using Xunit;

// The quest scene's debug menu (GUI buttons named after their objects), the effect tester and the test screens.
public class DebugTests
{
	const string A = "UI Root (2D)/HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/";
	const string Hp = A + "PanelUI/zenmaroidStatus/00/posByOrder/hpNum";

	// A march loaded as GeneralQuestReady does; the Quest scene is built, its first frame not yet run.
	static Player.Game March(int quest) { return BattleTests.March(quest, 0); }

	// Presses GUI buttons by their text, one frame each (a submenu opens on the frame after its press).
	static void Gui(Player.Game game, params string[] texts)
	{
		foreach (string t in texts) { game.Command("gui " + t); game.Frames(1); }
		game.Frames(1);	// the labels follow in the next Update
	}

	static void Until(Player.Game game, Q_GAME_STATE state) { BattleTests.Until(game, state); }
	static int Number(Player.Game game, string path) { return BattleTests.Number(game, path); }

	static void ResetDebug()
	{
		QuestDebug.pause = false; QuestDebug.effectTestOnlyMode = false; QuestDebug.alwaysAttackFirst = -1;
		UnityEngine.Time.timeScale = 1f;
	}

	// Battle switches: who strikes first, HP to 1 / max, the LB gauge, number overlays, game speed, lose.
	[Fact]
	public void PanelBattleSwitchesChangeTheBattle()
	{
		try
		{
			var game = March(4);
			game.Frames(1);
			Gui(game, "Debug", "Battle", "alwaysAttackfirst(none)");
			Assert.Contains("alwaysAttackfirst(0)", game.Command("tree _Debug/DebugMenu/Battle"));
			Until(game, Q_GAME_STATE.BOSS_TALK);
			game.Frames(30);
			game.Command("click " + A + "PanelCutin/bossTalk/DramaTheater");
			Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
			game.Frames(60);
			// The player struck first: the leader is unhurt (the enemy strikes first without the switch).
			Assert.Equal(0, QuestCommon.m_iFirstAttackSide);
			Assert.Equal(300, Number(game, Hp));

			Gui(game, "Debug", "Battle", "PlayersHP_1", "Debug", "Battle", "LBGaugeAlmostFull", "Debug", "Battle", "EnemiesHP_1", "Debug", "Battle", "00 ShowZenmaroidNo(off)");
			game.Frames(5);
			Assert.Equal(1, Number(game, Hp));
			Assert.Equal(97, Number(game, A + "PanelUI/menubar/limitBreak/LimitBreakNum"));
			Assert.Equal(1f, QuestData.stages[0].enemies[0].body._durability_now);
			Assert.Contains("noDebug [label \"10\"]", game.Command("tree " + A + "PanelUI/zenmaroidStatus/10"));
			Gui(game, "Debug", "Battle", "PlayersHP_Max", "Debug", "Battle", "GameSpeedx10");
			Assert.Equal(300, Number(game, Hp));
			Assert.Equal(10f, UnityEngine.Time.timeScale);
			// The speed button leaves the menu open with its list closed: "Debug" closes it, then opens it again.
			Gui(game, "Debug", "Debug", "Battle", "GameSpeedx10");
			Assert.Equal(1f, UnityEngine.Time.timeScale);

			// Lose: straight to the lose effect and the continue dialog.
			Gui(game, "Debug", "Debug", "Lose");
			Until(game, Q_GAME_STATE.SHOW_LOSE_DIALOG);
			game.Frames(30);
			Assert.Contains("btnGameOverContinueYes [button enabled]", game.Command("tree " + A + "PanelUI/gameover"));
		}
		finally { ResetDebug(); }
	}

	// Display switches: the log screen and state, pause, volume; then win goes to the result screen.
	[Fact]
	public void PanelLogPauseVolumeAndWin()
	{
		try
		{
			var game = March(2);
			Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
			game.Frames(60);
			Gui(game, "Debug", "Log", "logScreen(off)", "Debug", "Debug", "Log", "LogState");
			string log = game.Command("tree " + A + "PanelUI/screenLog");
			Assert.Contains("state=SELECT_ARM_PLAYER", log);
			Assert.Matches("\\[0,0\\] order=0 \\S+ hp=\\d+/300", log);

			Gui(game, "pause\\n(off)");
			float t = QuestCommon.m_fTimerSec;
			game.Frames(30);
			Assert.Equal(t, QuestCommon.m_fTimerSec);
			Gui(game, "pause\\n(on)");
			Assert.True(QuestCommon.m_fTimerSec > t);

			// bgm 1.0 steps past the top and wraps to 0: the playing music goes silent.
			Gui(game, "Debug", "Debug", "Volume", "bgm:1");
			Assert.Contains("bgm:0", game.Command("tree _Debug/DebugMenu/Volume"));
			Assert.Matches("BGM_\\w+ \\[audio playing volume 0\\]", game.Command("tree _ManagerCore/_ManagerBGM"));

			Gui(game, "Debug", "Debug", "Win");
			Until(game, Q_GAME_STATE.SHOW_RESULT_1);
			game.Frames(200);
			Assert.Contains("txtQuestName", game.Command("tree " + A + "PanelResult"));
			Assert.Equal(0, (int)Play.World.Get("player")["marching"]);
		}
		finally { ResetDebug(); ManagerBGM.SetAllVolume(1f); ManagerPlayerPrefs.BgmLevelSave(1f); }
	}

	// The effect tester: a starter button reloads the quest in effect-test-only mode; the attack effect hits the
	// chosen target with the chosen shots and the battle stays paused after it. FXTestScript replays its beam on Space.
	[Fact]
	public void EffectTesterAndBeam()
	{
		try
		{
			var game = March(4);
			game.Command("add _Scripts/Starter _DebugButtonMain");
			game.Command("add _Scripts/Starter/GoToEffectTester DebugStarterButton_GoToEffectTester");
			game.Frames(1);
			// Two menus draw a "Debug" button: both open in the same frame.
			game.Command("gui Debug");
			Gui(game, "Debug");
			game.Command("gui GoToEffectTester");
			game.Frames(1);
			Assert.True(game.Until("Quest"));
			Assert.True(QuestDebug.effectTestOnlyMode);
			Until(game, Q_GAME_STATE.BOSS_TALK);
			game.Frames(30);
			game.Command("click " + A + "PanelCutin/bossTalk/DramaTheater");
			Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
			game.Frames(60);
			float hp = QuestData.stages[0].enemies[0].body._durability_now;
			Gui(game, "Debug", "Effect", "Shots:1", "Attack");
			Assert.Contains("Shots:2", game.Command("tree _Debug/DebugMenu/Effect"));
			game.Frames(30);
			Assert.Equal(hp - 20f, QuestData.stages[0].enemies[0].body._durability_now);
			float t = QuestCommon.m_fTimerSec;
			game.Frames(30);
			Assert.True(QuestDebug.pause);
			Assert.Equal(t, QuestCommon.m_fTimerSec);

			game.Command("add _Scripts/FX_Beam FXTestScript");
			game.Frames(1);
			Assert.Contains("FX_Beam [particles stopped]", game.Command("tree _Scripts"));
			game.Command("key Space");
			game.Frames(1);
			Assert.Contains("FX_Beam [particles playing]", game.Command("tree _Scripts"));
		}
		finally { ResetDebug(); }
	}

	// Test screens: ApiTest2 pages through the API names and sends one; apitest_lanvobex logs what JsonUtil built;
	// ShowMemory's text; Test's handlers toggle its child and set its labels.
	[Fact]
	public void TestScreens()
	{
		var connector = ApiConnector.getInstance();
		string uid = connector.uid;
		try
		{
			var game = Play.Start("Title");
			game.Frames(5);
			game.Command("add Title/Api ApiTest2");
			game.Frames(1);
			// Rows start at Echo; down once shows UnitList, Registration, DeckEdit.
			Gui(game, "▼", "Registration");
			game.Frames(5);
			Assert.Equal("TestUser", (string)Play.World.Get("player")["nickname"]);
			// Up twice wraps to the last name (QuestTest), once more shows EditProfile.
			Gui(game, "▲", "▲", "▲", "EditProfile");
			game.Frames(5);
			Assert.Equal("TestUser改", (string)Play.World.Get("player")["nickname"]);

			game.Command("add Title/Lanvobex apitest_lanvobex");
			// JsonUtil builds its test classes from the QuestTest answer (march 0: quest 1, supporter 200001, deck 0 of six places).
			string log = game.Command("frames 5");
			Assert.Contains("[Log] got : b03_boss\n[Log] got : blue\n[Log] got : img/sky/s1-L.png\n[Log] got : 0\n[Log] got : False\n[Log] got : 6\n[Log] end", log);

			game.Command("add Title/Memory ShowMemory");
			game.Frames(1);
			Assert.Matches("Memory \\[text \"mono:\\d+/\\d+ kb\\(\\d+\\.\\d%\\)\\ntotal:", game.Command("tree Title/Memory"));

			game.Command("add Title/Debug UILabel");
			game.Command("add Title/Debug2 UILabel");
			game.Command("add Title/Test UIButton");
			game.Command("add Title/Test Test");
			game.Frames(1);
			game.Command("click Title/Test Test.MyClick2");
			Assert.DoesNotContain("GameObject", game.Command("tree Title/Test"));
			game.Command("click Title/Test Test.MyClick");
			string tree = game.Command("tree Title");
			Assert.Contains("    GameObject", tree);
			Assert.Contains("Debug2 [label \"debug2\"]", tree);
		}
		finally { connector.uid = uid; }
	}
}
