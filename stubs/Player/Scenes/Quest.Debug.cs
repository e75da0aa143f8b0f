// Stand-in for the Quest scene's debug menu (scene files are engine assets, not in the repository).
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class SceneTable
	{
		// A debug button: its object's name is its label; the menu sends it "Do".
		static SceneObject DB(string name, string component, params SceneObject[] children) { return Obj(name, C(component), children); }
		// A submenu: opens its children as buttons (an empty list, as the scene serializes it); keep = stays open on a press.
		static SceneObject DSub(string name, bool keep, params SceneObject[] children)
		{
			return Obj(name, C("_DebugButtonSub"), children).Set("goLs", new List<GameObject>()).Set("closeListOnClick", !keep);
		}
		// An arm skill row "NN type": its parameter buttons (each with its choices) and the Set button.
		static SceneObject SkillRow(string name, params string[][] choices)
		{
			List<SceneObject> c = new List<SceneObject>();
			for (int i = 0; i < choices.Length; i++) c.Add(DB("param" + (i + 1), "DebugQuestBtn_ArmSkillParamSelect").Set("strParams", new List<string>(choices[i])));
			c.Add(DB("Set", "DebugQuestBtn_ArmSkillSet"));
			return DSub(name, true, c.ToArray());
		}
		// Effect sequencers played by the effect buttons (goEffect / goEffectList).
		static SceneObject FXs(SceneObject button, string path, int n)
		{
			SceneObject[] fx = new SceneObject[n];
			for (int i = 0; i < n; i++) { fx[i] = Obj("FX" + i, C("QuestFXSequencer")); button.Ref(n == 1 ? "goEffect" : "goEffectList", path + "/FX" + i); }
			button.Children = fx;
			return button;
		}

		// QuestDebugObject hides the debug objects outside a debug build; _DebugButtonMain draws the "Debug" button. Whole: the
		// buttons test which menu class their parent has.
		static SceneObject QuestDebugMenu()
		{
			const string effect = "_Debug/DebugMenu/Effect/";
			List<SceneObject> conditions = new List<SceneObject> { DB("zenmaroid", "DebugQuestBtn_ConditionSelectZenmaroid") };
			for (int i = 0; i < 9; i++) conditions.Add(DB(i + "_" + (Q_CONDITION_TYPE)i, "DebugQuestBtn_ConditionSet"));
			conditions.Add(DB("Do", "DebugQuestBtn_ConditionDo"));
			return Obj("_Debug", C("QuestDebugObject"),
				Obj("DebugMenu", C("_DebugButtonMain"),
					DSub("Battle", false,
						DB("alwaysAttackFirst", "DebugQuestBtn_AlwaysAttackFirst"), DB("alwaysAirAssault", "DebugQuestBtn_AlwaysAirAssault"),
						DB("AlwaysSuperLimitBreak", "DebugQuestBtn_AlwaysSuperLimitBreak"), DB("EnemyTarget", "DebugQuestBtn_EnemyTarget"),
						DB("PlayersHP_1", "DebugQuestBtn_PlayersHP_1"), DB("PlayersHP_Max", "DebugQuestBtn_PlayersHP_Max"),
						DB("EnemiesHP_1", "DebugQuestBtn_EnemiesHP_1"), DB("EnemiesHP_Max", "DebugQuestBtn_EnemiesHP_Max"),
						DB("LBGaugeAlmostFull", "DebugQuestBtn_LBGaugeAlmostFull"), DB("GameSpeedx10", "DebugQuestBtn_GameSpeedx10"),
						DB("ShowZenmaroidNo", "DebugQuestBtn_ShowShowZenmaroidNo"), DB("SupporterAttack", "DebugQuestButton_SupporterAttack")),
					DSub("Effect", true,
						DB("From", "DebugQuestBtn_AttackFXFrom"), DB("To", "DebugQuestBtn_AttackFXTo"), DB("Shots", "DebugQuestBtn_AttackFXShots"),
						DB("Color", "DebugQuestBtn_AttackFXColor"), DB("Type", "DebugQuestBtn_AttackFXType").Set("enableSupporter", true),
						FXs(DB("Attack", "DebugQuestBtn_AttackFX"), effect + "Attack", 1),
						FXs(DB("SkillAttackToAll", "DebugQuestBtn_SkillAttackToAll"), effect + "SkillAttackToAll", 5),
						FXs(DB("SkillAttackToEnemyAll", "DebugQuestBtn_SkillAttackToEnemyAll"), effect + "SkillAttackToEnemyAll", 3),
						DB("Switch_Launch", "DebugEffectSwitchLaunch")),
					DSub("ArmSkill", true,
						DB("Place", "DebugQuestBtn_ArmSkillPlace"),
						SkillRow("00 increase-attack", new[] { "1.5", "2.0", "3.0" }),
						SkillRow("01 damage-simple", new[] { "2.0", "5.0" }),
						SkillRow("02 recover-self", new[] { "0.5", "1.0" }, new string[0])),
					DSub("Condition", true, conditions.ToArray()),
					DSub("Log", false,
						DB("logScreen", "DebugQuestBtn_LogScreen"), DB("LogState", "DebugQuestBtn_LogState"),
						DB("ClearLogScreen", "DebugQuestBtn_ClearLogScreen"), DB("LogCoef", "DebugQuestBtn_LogCoef")),
					DSub("Volume", true,
						DB("bgm", "DebugQuestBtn_Volume").Set("type", DebugQuestBtn_Volume.TYPE.bgm),
						DB("sfx", "DebugQuestBtn_Volume").Set("type", DebugQuestBtn_Volume.TYPE.sfx),
						DB("voice", "DebugQuestBtn_Volume").Set("type", DebugQuestBtn_Volume.TYPE.voice)),
					DSub("Show", false,
						DB("Result1", "DebugQuestButton_Result1"), DB("Result2", "DebugQuestButton_Result2"),
						DB("Boss", "DebugQuestButton_Boss"), DB("Warning", "DebugQuestButton_Warning"),
						DB("Cutin_LimitBreak", "DebugQuestButton_CutinTest_LimitBreak"), DB("Cutin_SuperLimitBreak", "DebugQuestButton_CutinTest_SuperLimitBreak"),
						DB("DestroyDramaTheater", "DebugQuestButton_DestroyDramaTheater")),
					DSub("IPHONE4Bug", false,
						DB("CutinCharacterLoad", "DebugQuestBtn_IPHONE4Bug_CutinCharacterLoad"), DB("CutinCharacterShow", "DebugQuestBtn_IPHONE4Bug_CutinCharacterShow"),
						DB("CutinFrameShow", "DebugQuestBtn_IPHONE4Bug_CutinFrameShow"), DB("CutinZenmaroidLoad", "DebugQuestBtn_IPHONE4Bug_CutinZenmaroidLoad"),
						DB("CutinZenmaroidShow", "DebugQuestBtn_IPHONE4Bug_CutinZenmaroidShow")),
					DSub("RegzaBug", false,
						DB("BGCamera", "DebugQuestBtn_RegzaBug_BGCamera"), DB("BGFX_BossA", "DebugQuestBtn_RegzaBug_BGFX_BossA"),
						DB("BGFX_BossB", "DebugQuestBtn_RegzaBug_BGFX_BossB"), DB("BGFX_Folder", "DebugQuestBtn_RegzaBug_BGFX_Folder"),
						DB("BGFX_LB", "DebugQuestBtn_RegzaBug_BGFX_LB"), DB("BG_Half", "DebugQuestBtn_RegzaBug_BG_Half"),
						DB("BlackForBGFX_Color", "DebugQuestBtn_RegzaBug_BlackForBGFX_Color")),
					DB("Win", "DebugQuestBtn_Win"), DB("Lose", "DebugQuestBtn_Lose"), DB("StageClear", "DebugQuestBtn_StageClear"),
					DB("Reload", "DebugQuestBtn_LoadLevel").Set("levelToLoad", "Quest")).Set("goLs", new List<GameObject>()),
				// Two buttons that draw themselves at the left edge.
				DB("Pause", "DebugQuestBtn_Pause"), DB("ShowLog", "DebugQuestBtn_ShowLog")).Whole();
		}
	}
}
