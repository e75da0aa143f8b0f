using System.Text.RegularExpressions;
using Xunit;

// The quest battle: a march from the Loading scene (as QuestStart leaves it) through the Quest scene to its end.
public class BattleTests
{
	const string A = "UI Root (2D)/HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/";
	const string Arms = A + "PanelUI/posPanelGame/QuestArmsView/bar0/";
	const string Start = A + "PanelUI/menubar/btnMenubarStart";

	// A march begun on the server for a quest, loaded as GeneralQuestReady does (Loading with the march id);
	// then the Quest scene's first frames.
	public static Player.Game March(int quest, int frames = 1, int supporter = 0)
	{
		var game = Play.Start("DALNORENLogoScene");
		var r = Play.World.Handle("QuestStart", new Dictionary<string, string> { ["quest"] = quest.ToString(), ["supporter"] = supporter.ToString(), ["deck"] = "0" });
		MyApplication.QuestReturn = Room.Quest;
		MyApplication.SceneParams = new object[] { (int)r["march"], "Quest" };
		game.Start("Loading");
		Assert.True(game.Until("Quest"));
		game.Frames(frames);
		return game;
	}

	public static void Until(Player.Game game, Q_GAME_STATE state)
	{
		for (int i = 0; i < 3000 && QuestCommon.m_eQuestState != state; i++) game.Frames(1);
		Assert.Equal(state, QuestCommon.m_eQuestState);
	}

	// A number drawn by QuestUISpriteNumber: its digit children are named by place (1, 10, ...) with the digit's sprite.
	public static int Number(Player.Game game, string path)
	{
		int n = 0;
		foreach (Match m in Regex.Matches(game.Command("tree " + path), @"^\s+(1|10|100|1000|10000) \[sprite (\d)\]", RegexOptions.Multiline))
			n += int.Parse(m.Groups[1].Value) * int.Parse(m.Groups[2].Value);
		return n;
	}

	// Attacks with the first arm each turn until the enemy breaks the leader.
	static void AttackUntilLost(Player.Game game)
	{
		for (int turn = 0; turn < 5 && QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER; turn++)
		{
			Attack(game, 0);
			for (int i = 0; i < 3000 && QuestCommon.m_eQuestState != Q_GAME_STATE.SELECT_ARM_PLAYER && QuestCommon.m_eQuestState != Q_GAME_STATE.SHOW_LOSE_DIALOG; i++) game.Frames(1);
		}
		Assert.Equal(Q_GAME_STATE.SHOW_LOSE_DIALOG, QuestCommon.m_eQuestState);
	}

	static void Attack(Player.Game game, params int[] arms)
	{
		game.Frames(120);	// the arms bar slides in before it takes touches
		foreach (int a in arms) { game.Command("click " + Arms + "arm" + a + "/goBtnArm"); game.Frames(10); }
		Q_GAME_STATE selecting = QuestCommon.m_eQuestState;
		game.Command("click " + Start);
		for (int i = 0; i < 600 && QuestCommon.m_eQuestState == selecting; i++) game.Frames(1);
	}

	[Fact]
	public void WonMarchBossTalkLimitBreakResultsClosingDramaAndBackToTheQuestRoom()
	{
		var game = March(4);
		Until(game, Q_GAME_STATE.BOSS_TALK);
		game.Frames(30);
		Assert.Contains("Text [label \"ここから先へは通さないわ！\"]", game.Command("tree " + A + "PanelCutin/bossTalk"));
		game.Command("click " + A + "PanelCutin/bossTalk/DramaTheater");
		Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
		game.Frames(60);
		// The enemy struck first: the leader's HP (300 from its body's durability) less the hit, as drawn.
		Assert.Equal(285, Number(game, A + "PanelUI/zenmaroidStatus/00/posByOrder/hpNum"));
		Assert.Matches("goBtnArm \\[button enabled\\] \\[sprite btn_weapon_red_gatling\\]\\s+goBulletNum\\s+1 \\[sprite 6\\]", game.Command("tree " + Arms + "arm0"));

		// Each shot adds its arm's grasp (from world.json) to the limit-break gauge, drawn as a number, until it is full.
		for (int turn = 0; turn < 3 && QuestCommon.m_fLimitBreakGauge < 100f; turn++)
		{
			Attack(game, 0, 1);
			Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
			game.Frames(60);
			Assert.Equal((int)QuestCommon.m_fLimitBreakGauge, Number(game, A + "PanelUI/menubar/limitBreak/LimitBreakNum"));
		}
		Assert.Equal(100, Number(game, A + "PanelUI/menubar/limitBreak/LimitBreakNum"));
		Assert.Contains("btnMenubarLimitBreak [button enabled]", game.Command("tree " + A + "PanelUI/menubar"));
		// The enemy (durability 25 in world.json) still stands; the leader's HP drawn is what the battle left.
		Assert.InRange(QuestData.stages[0].enemies[0].body._durability_now, 1f, 24f);
		Assert.Equal((int)QuestData.heroes[0].body._durability_now, Number(game, A + "PanelUI/zenmaroidStatus/00/posByOrder/hpNum"));

		game.Command("click " + A + "PanelUI/menubar/limitBreak/btnMenubarLimitBreak");
		Until(game, Q_GAME_STATE.SELECT_LIMITBREAK_ARM);
		game.Frames(60);
		Assert.True(QuestCommon.m_fLimitBreakGauge < 100f && QuestCommon.m_eLBState == QuestCommon.LB_STATE.now);
		Attack(game, 0, 1, 2);
		Until(game, Q_GAME_STATE.SHOW_RESULT_1);
		game.Frames(400);
		string result = game.Command("tree " + A + "PanelResult");
		Assert.Contains("txtQuestName [label \"特訓場\"]", result);
		Assert.Contains("cardBase01", result);
		// MarchUpdate goal carried the counts; the server kept them and ended the march.
		var kept = Play.World.Get("marches")["1"]["result"]["assessments"];
		Assert.Equal("S", (string)kept["total"]);
		Assert.Equal(QuestCommon.m_iTotalTurn + 1, (int)kept["turn"]);
		Assert.Equal(QuestCommon.m_iTotalCombo, (int)kept["combo"]);
		Assert.Equal(0, (int)kept["death"]);
		Assert.Equal(0, (int)Play.World.Get("player")["marching"]);

		game.Command("click " + A + "PanelResult/btnResultNext");
		Until(game, Q_GAME_STATE.SHOW_RESULT_2);
		game.Frames(300);
		result = game.Command("tree " + A + "PanelResult");
		Assert.Contains("txtTurn [label \"" + (int)kept["turn"] + "\"]", result);
		Assert.Contains("txtCombo [label \"" + (int)kept["combo"] + "\"]", result);
		Assert.Contains("rate [sprite rate_a]", result);
		Assert.Contains("txtExp [label \"20\"]", result);
		// The quest's close_drama (1 in world.json) plays before the quest room, which gets the result.
		game.Command("click " + A + "PanelResult/btnResultNext");
		Assert.True(game.Until("AfterDrama"));
		game.Frames(30);
		Assert.Contains("Text [label \"お疲れさまでした、マスター！\"]", game.Command("tree AfterDrama"));
		for (int i = 0; i < 3; i++) game.Command("click AfterDrama/DramaTheater");
		Assert.True(game.Until("GameMain"));
		var back = (System.Collections.IDictionary)MyApplication.SceneParams[0];
		Assert.Equal(Room.Quest, back["room"]);
		Assert.Equal("S", (string)new FuzzyValue(back["quest_result"])["assessments"]["total"]);
	}

	// The supporter (a user of world.json) joins once, on the third player turn, while the enemy stands: its hit
	// is drawn on the enemy, ceil(beam arm 60 x 0.06 x 0.8 blue on black) = 3.
	[Fact]
	public void SupporterAttacksOnTheThirdPlayerTurn()
	{
		var game = March(4, 1, 200001);
		Until(game, Q_GAME_STATE.BOSS_TALK);
		game.Frames(30);
		game.Command("click " + A + "PanelCutin/bossTalk/DramaTheater");
		Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
		Assert.Contains("UnitVisual [texture", game.Command("tree " + A + "PanelUI/menubar/supporter"));
		var turns = new List<int>();
		int shown = 0;
		for (int turn = 0; turn < 3; turn++)
		{
			Attack(game, 0);
			for (int i = 0; i < 3000 && QuestCommon.m_eQuestState != Q_GAME_STATE.SELECT_ARM_PLAYER && QuestCommon.m_eQuestState != Q_GAME_STATE.SHOW_RESULT_1; i++)
			{
				game.Frames(1);
				if (QuestCommon.m_eQuestState != Q_GAME_STATE.SHOW_BATTLE_PLAYER || QuestShowBattle.m_eState != QuestShowBattle.STATE.SUPPORTER_SHOW_ATTACK) continue;
				if (!turns.Contains(QuestCommon.m_iTotalTurn)) turns.Add(QuestCommon.m_iTotalTurn);
				shown = Math.Max(shown, Number(game, A + "PanelUI/zenmaroidStatus/10/posByOrder/damageNumBase/damageNum"));
			}
		}
		Assert.Equal(new[] { 2 }, turns);
		Assert.Equal(3, shown);
		Assert.Equal(Q_GAME_STATE.SHOW_RESULT_1, QuestCommon.m_eQuestState);
	}

	// はじまりの街 (world.json), won with the starting deck: its first stage's gold prize (100, in the prize's rarity)
	// shows between the stages (with the coin sound) and in the menu's count, the result counts it, and the status
	// bar's gold rises by it.
	[Fact]
	public void WonStoryQuestShowsTheStageGoldAndRaisesTheStatusBarGold()
	{
		var game = March(1);
		string prize = "", menu = "", sounds = "";
		for (int turn = 0; turn < 20 && QuestCommon.m_eQuestState != Q_GAME_STATE.SHOW_RESULT_1; turn++)
		{
			for (int i = 0; i < 3000 && QuestCommon.m_eQuestState != Q_GAME_STATE.SELECT_ARM_PLAYER && QuestCommon.m_eQuestState != Q_GAME_STATE.SHOW_RESULT_1; i++)
			{
				game.Frames(1);
				if (QuestCommon.m_eQuestState == Q_GAME_STATE.STAGE_END && !prize.Contains("num")) prize = game.Command("tree " + A + "PanelUI/intervalPrize");
				if (QuestCommon.m_eQuestState == Q_GAME_STATE.STAGE_END) sounds = game.Command("tree _ManagerCore/_ManagerSFX");
			}
			if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER && QuestCommon.m_iStage == 1 && menu == "")
			{
				game.Command("click " + A + "PanelUI/menubar/btnMenubarMenu");
				menu = game.Command("tree " + A + "PanelUI/menu/prize");
				game.Command("click " + A + "PanelUI/menu/btnResume");
			}
			if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER) Attack(game, 0, 1, 2);
		}
		Assert.Equal(Q_GAME_STATE.SHOW_RESULT_1, QuestCommon.m_eQuestState);
		Assert.Contains("num [label \"x100\"]", prize);
		Assert.DoesNotContain("card", prize);
		Assert.Contains("SFX_s03_coin", sounds);
		Assert.Contains("txtCoin [label \"100\"]", menu);
		game.Frames(400);
		game.Command("click " + A + "PanelResult/btnResultNext");
		Until(game, Q_GAME_STATE.SHOW_RESULT_2);
		game.Frames(300);
		Assert.Contains("txtCoin [label \"100\"]", game.Command("tree " + A + "PanelResult"));
		game.Command("click " + A + "PanelResult/btnResultNext");
		Assert.True(game.Until("GameMain"));
		game.Frames(60);
		Assert.Contains("Gold [label \"1,100\"]", game.Command("tree UI Root (2D)/Frame/Status"));
	}

	[Fact]
	public void LostMarchContinuesForACoinThenGivesUp()
	{
		var game = March(2);
		Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
		AttackUntilLost(game);
		game.Frames(30);
		// The strong enemy of world.json (attack 6000) breaks the leader in one hit.
		Assert.Equal(0, Number(game, A + "PanelUI/zenmaroidStatus/00/posByOrder/hpNum"));
		string dialog = game.Command("tree " + A + "PanelUI/gameover");
		Assert.Contains("btnGameOverContinueYes [button enabled]", dialog);
		Assert.Equal(1, Number(game, A + "PanelUI/gameover/continue/btnGameOverContinueYes/cubeNum"));

		game.Command("click " + A + "PanelUI/gameover/continue/btnGameOverContinueYes");
		Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
		game.Frames(30);
		Assert.Equal(300, Number(game, A + "PanelUI/zenmaroidStatus/00/posByOrder/hpNum"));
		Assert.Equal(4, (int)Play.World.Get("player")["coin"]);
		Assert.Equal(1, (int)Play.World.Get("marches")["1"]["continues"]);

		AttackUntilLost(game);
		game.Frames(30);
		game.Command("click " + A + "PanelUI/gameover/continue/btnGameOverContinueNo");
		game.Frames(5);
		Assert.Contains("btnGameOverGiveupYes [button enabled]", game.Command("tree " + A + "PanelUI/gameover"));
		game.Command("click " + A + "PanelUI/gameover/giveup/btnGameOverGiveupYes");
		Assert.True(game.Until("GameMain"));
		Assert.Equal(0, (int)Play.World.Get("player")["marching"]);
		Assert.Equal(4, (int)Play.World.Get("player")["coin"]);
	}

	[Fact]
	public void QuestMenuPausesResumesAndGivesUp()
	{
		var game = March(2);
		Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
		game.Command("click " + A + "PanelUI/menubar/btnMenubarMenu");
		float t = QuestCommon.m_fTimerSec;
		game.Frames(60);
		Assert.Equal(t, QuestCommon.m_fTimerSec);
		Assert.Contains("btnResume", game.Command("tree " + A + "PanelUI/menu"));
		game.Command("click " + A + "PanelUI/menu/btnResume");
		game.Frames(10);
		Assert.True(QuestCommon.m_fTimerSec > t);
		Assert.DoesNotContain("btnResume", game.Command("tree " + A + "PanelUI"));

		game.Command("click " + A + "PanelUI/menubar/btnMenubarMenu");
		game.Command("click " + A + "PanelUI/menu/btnGiveup");
		Assert.Contains("btnYes", game.Command("tree " + A + "PanelUI/menu/giveup"));
		game.Command("click " + A + "PanelUI/menu/giveup/btnYes");
		Assert.True(game.Until("GameMain"));
		Assert.Equal(0, (int)Play.World.Get("player")["marching"]);
	}

	// The rules the steps rest on, on a march in progress: the enemy skill that starts, a new stage's first charge,
	// order/index mapping and alive lists with a short deck, the gauge's limits, conditions (colour, overwrite,
	// removal) and the coefficients that read them; teaming and the supporter's target after a reserve came in.
	[Fact]
	public void BattleRulesSkillChargeOrderAliveGaugeConditionsCoefficientsAndReserves()
	{
		var game = March(2);
		Until(game, Q_GAME_STATE.SELECT_ARM_PLAYER);
		// Both front enemies fully charged: the first one's skill starts, the second keeps its charge.
		foreach (int e in new[] { 0, 1 }) QuestSkill.Get(1, e, 0).prepare_count_now = QuestSkill.Get(1, e, 0).prepare_count_max;
		Assert.Equal(Q_GAME_STATE_RET.CONTINUE, QuestShowArmSkill.InitEnemy());
		Assert.Equal(0, QuestShowArmSkill.m_iSrcZenmaroidIdx);
		Assert.Equal(QuestSkill.Get(1, 1, 0).prepare_count_max, QuestSkill.Get(1, 1, 0).prepare_count_now);
		// A stage that starts after one left the enemy cornered charges the normal skill, not the cornered one.
		Q_ZENMAROID_ARM arm = QuestData.stages[0].enemies[0].arms[0];
		arm.cornered_skill = new Q_SKILL { skill_type = Q_SKILL.TYPE.damage_simple, prepare_count_max = 3 };
		arm.skill.prepare_count_now = 0;
		QuestCommon.m_bEnemyCornered = true;
		QuestStageStart.Init();
		Assert.Equal(1, arm.skill.prepare_count_now);
		Assert.Equal(0, arm.cornered_skill.prepare_count_now);

		// One hero: order 1 is empty (-1), which the LB cut-in and the menu skip.
		Assert.Equal(0, QuestCommon.GetZenmaroidIdxFromOrder(0, 0));
		Assert.Equal(-1, QuestCommon.GetZenmaroidIdxFromOrder(0, 1));
		Assert.Equal(1, QuestCommon.GetZenmaroidOrderFromIdx(1, 1));
		QuestCommon.GetZenmaroidBody(1, 0)._durability_now = 0;
		Assert.Equal(new[] { 1 }, QuestCommon.GetAliveList(1, true, QuestCommon.CHECK_ORDER.ALL));
		Assert.Equal(new[] { 0 }, QuestCommon.GetAliveList(1, false, QuestCommon.CHECK_ORDER.ALL));

		QuestBattleCommon.AddLimitBreakGauge(250f);
		Assert.Equal(100f, QuestCommon.m_fLimitBreakGauge);
		Assert.True(QuestCommon.IsLimitBreakBtnActivatable());
		QuestBattleCommon.AddLimitBreakGauge(-500f);
		Assert.Equal(0f, QuestCommon.m_fLimitBreakGauge);

		long plain = QuestCalcCoef.Attack(1, 1, 0, false, 0, 0);
		QuestSkill.AddCondition(1, 1, Q_CONDITION_TYPE.cheer_attack, Q_COLOR_CODE.none, Q_BODY_TYPE.none, 0.5f, 2);
		QuestSkill.AddCondition(1, 1, Q_CONDITION_TYPE.cheer_attack, Q_COLOR_CODE.none, Q_BODY_TYPE.none, 1.0f, 2);
		Assert.Single(QuestSkill.m_sCondition[1, 1]);
		Assert.InRange(QuestCalcCoef.Attack(1, 1, 0, false, 0, 0), 2 * plain - 1, 2 * plain);
		QuestSkill.AddCondition(0, 0, Q_CONDITION_TYPE.jeer_color_attack, Q_COLOR_CODE.red, Q_BODY_TYPE.none, 0.4f, 1);
		Assert.Equal(0.4f, QuestSkill.GetCondition(0, 0, Q_CONDITION_TYPE.jeer_color_attack, Q_COLOR_CODE.red));
		Assert.Equal(0f, QuestSkill.GetCondition(0, 0, Q_CONDITION_TYPE.jeer_color_attack, Q_COLOR_CODE.blue));
		QuestSkill.RemoveCondition(1, 1, Q_CONDITION_TYPE.cheer_attack);
		Assert.Equal(plain, QuestCalcCoef.Attack(1, 1, 0, false, 0, 0));

		// The hero's gatling skill (damage-simple, param1 1.5 in world.json); another type gives the default.
		Assert.Equal(1.5f, QuestSkill.GetCoef(Q_SKILL.TYPE.damage_simple, 0, 0, 0, false, 1, 1, (int)Q_ZENMAROID_JOB.NUM));
		Assert.Equal(7f, QuestSkill.GetCoef(Q_SKILL.TYPE.increase_attack, 0, 0, 0, false, 1, 1, (int)Q_ZENMAROID_JOB.NUM, 7f));

		// A reserve came in: enemies junk, guard, junk again and a school body stand in the order 0, 1, 3, 2.
		var enemies = QuestData.stages[0].enemies;
		enemies.Add(enemies[0]);
		enemies.Add(QuestData.heroes[0]);
		enemies[0].body._durability_now = 1;
		QuestCommon.m_iZenmaroidOrderList[1] = new List<int> { 0, 1, 3, 2 };
		// The alive regulars (0, 1, 3) are three names that share a feature: teaming holds.
		Assert.Equal(1.1f, QuestCalcCoef.Teaming(1));
		// With the target fallen, the supporter aims at the first alive regular: index 3 (in slot 2).
		enemies[0].body._durability_now = enemies[1].body._durability_now = 0;
		QuestCommon.m_iTargetZenmaroidIdx[1] = 0;
		QuestCommon.m_iAttackSide = 0; QuestCommon.m_iTotalTurn = 2;
		QuestData.supporter = new Q_SUPPORTER();
		QuestShowBattle.m_eState = QuestShowBattle.STATE.SUPPORTER_GO_FORWARD_ZENMAROID_INIT;
		QuestShowBattle.Do();
		Assert.Equal(3, QuestCommon.m_iTargetZenmaroidIdx[1]);
	}
}
