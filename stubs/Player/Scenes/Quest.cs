// Stand-in for the Quest scene (scene files are engine assets, not in the repository).
using System.Collections.Generic;
using System.Linq;

namespace Player
{
	public static partial class SceneTable
	{
		// A quest button: QuestButton sends its touches to the step that waits for it.
		static SceneObject QB(string name, params SceneObject[] children) { return Obj(name, C("UIButton", "QuestButton"), children); }

		// A number drawn with one sprite per digit (QuestUISpriteNumber, its digit count set in the scene).
		static SceneObject QN(string name, int digits, params SceneObject[] children) { return Obj(name, C("QuestUISpriteNumber"), children).Set("_maxDigit", digits); }
		// The status of each slot of a side. QuestObj clones slot 0 for the others unless it finds them, and below a
		// placeholder its lookup would find a blank: the scene holds every slot.
		static SceneObject[] QStatus(int side)
		{
			SceneObject[] slots = new SceneObject[6];
			for (int i = 0; i < 6; i++) slots[i] = Obj(side + "" + i, null, Obj("posByOrder", null, QN("hpNum", 5), Obj("damageNumBase", null, QN("damageNum", 5))));
			return slots;
		}

		static SceneObject Arm(int w) { return Obj("arm" + w, null, QB("goBtnArm"), QN("goBulletNum", 2)); }

		static SceneObject[] Quest()
		{
			const string anchor = "UI Root (2D)/HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/";
			List<SceneObject> bars = new List<SceneObject>();
			SceneObject arms = Obj("QuestArmsView", C("QuestArmsView"));
			for (int q = 0; q < 3; q++)
			{
				bars.Add(Obj("bar" + q, null, Arm(0), Arm(1), Arm(2), Obj("face", null)));
				for (int w = 0; w < 3; w++) arms.Ref("armList", anchor + "PanelUI/posPanelGame/QuestArmsView/bar" + q + "/arm" + w);
			}
			for (int q = 0; q < 3; q++) arms.Ref("goFace", anchor + "PanelUI/posPanelGame/QuestArmsView/bar" + q + "/face");
			arms.Children = bars.ToArray();
			// The result panel, a prefab that QuestObj loads from Resources: its buttons carry QuestButton.
			ResourcePrefabs["Quest/Result/PanelResult"] = Obj("PanelResult", null, QB("btnResultScreen"), QB("btnResultNext"));
			return new[] {
				// QuestMain's object, found by root path (QuestConst.QUESTMAIN_OBJECT_PATH) with the coin fall of the result.
				Obj("_Scripts", null, Obj("_oGameMain", C("QuestMain", "QuestShowResult2IncreaseCoins"))),
				// The scene's cameras, found by root path (the BG camera by a debug button).
				Obj("_Assets", null, Obj("Camera", null, Obj("Camera09_BG", null))),
				// The HUD: QuestObj finds the panels by bare name, QuestMain the root by name; the buttons carry QuestButton.
				Obj("UI Root (2D)", null,
					Obj("HUD_Horizontal", null,
						Obj("AnchorCenter", null,
							Obj("HUD_Center", null,
								Obj("Anchor", null,
									Obj("PanelBG", null),
									Obj("PanelGame", null,
										Obj("zenmaroidSide1", null, Obj("zenmaroidBase10", null, QB("btnSight10")))),
									Obj("PanelUI", null,
										Obj("menubar", null,
											QB("btnMenubarStart"), QB("btnMenubarMenu"), Obj("limitBreak", null, QB("btnMenubarLimitBreak"), QN("LimitBreakNum", 3)),
											QN("stageNum", 2), QN("stageMax", 2), QN("turnNum", 3)),
										Obj("hitCombo", null, QN("hitNum", 3), QN("comboNum", 3)),
										Obj("zenmaroidStatus", null, QStatus(0).Concat(QStatus(1)).ToArray()),
										Obj("posPanelGame", null, arms),
										Obj("skillNameAndDetail", null, QB("btnExecuteSkill"), QB("dark")),
										Obj("gameover", null,
											Obj("continue", null, QB("btnGameOverContinueYes", QN("cubeNum", 3)), QB("btnGameOverContinueNo")),
											Obj("giveup", null, QB("btnGameOverGiveupYes"), QB("btnGameOverGiveupNo"))),
										Obj("menu", null, QB("btnResume"), QB("btnGiveup"), Obj("giveup", null, QB("btnYes"), QB("btnNo")))),
									Obj("PanelCutin", null))))),
					Obj("HUD_Vertical", null)),
				// The debug menu (Quest.Debug.cs).
				QuestDebugMenu(),
			};
		}
	}
}
