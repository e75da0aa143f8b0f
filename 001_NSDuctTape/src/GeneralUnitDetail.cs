/*
 * Shows one unit from StateParams["info"]: the left side builds name, thumbnail, favourite toggle
 * and experience meter, and the right side fills property rows chosen by the unit's class_code.
 * Start must set unit before both builders run. Buttons lead to a skill popup, to the Consolidate
 * room, or toggle the favourite lock locally while posting the change to the server.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralUnitDetail : GeneralRoom {
	public GameObject SkillPrefab, ThumbnailPrefab, MeterPrefab;
    public Sprite SubmitSprite, CancelSprite;

	FuzzyValue unit;

	public void Start() {
		unit = StateParams["info"];
		BuildLeft();
		BuildRight();
	}

	void BuildLeft() {
		Transform container = transform.Find("LeftContainer");

		container.transform.Find("Name/Label").GetComponent<UILabel>().text = (string)unit["unit_name"];
		container.transform.Find("Name/Symbol").GetComponent<PartSymbol>().Show((string)unit["class_code"]);

		Transform thumb = ((GameObject)GameObject.Instantiate(ThumbnailPrefab)).transform;
		thumb.SetParentEx(container.transform.Find("Visual"), false);
		thumb.transform.localPosition = Vector3.zero;
		thumb.GetComponent<UnitThumbnail>().Data = unit;

		container.transform.Find("Name/MarkerNew").gameObject.SetActive((bool)StateParams["mark_new"]);

		// The solid_id branch adds the favourite button, experience meter and action button;
		// otherwise those parts are hidden and Visual's bottom anchor is zeroed so it fills the
		// freed space.
		if ((bool)unit["solid_id"]) {
			RefreshProtect();
			Transform meter = ((GameObject)GameObject.Instantiate(MeterPrefab)).transform;
			meter.SetParentEx(container.transform.Find("Exp"), false);
			var expRect = meter.GetComponent<UIRect>();
			// Meter stretches across Exp with a 10-unit side inset, spanning from 5 above the
			// bottom to 5 below the middle.
			expRect.leftAnchor.Set(0f, 10);
			expRect.rightAnchor.Set(1f, -10);
			expRect.bottomAnchor.Set(0f, 5f);
			expRect.topAnchor.Set(0.5f, -5f);
			expRect.SetAnchor(meter.parent);
			meter.GetComponent<BarMeter>().Type = "exp";
			meter.GetComponent<BarMeter>().Display = "max";
			meter.GetComponent<BarMeter>().Caption = "next";
			meter.GetComponent<BarMeter>().Set((int)unit["level"]["relative_next"], (int)unit["level"]["relative_exp"]);
			// Blueprints get a "develop" button, materials none, all other classes "enhance".
			switch((string)unit["class_code"]) {
				case "blueprint":
					container.transform.Find("Exp/Button/Label").GetComponent<UILabel>().text = "開発";
					break;
				case "material":
					container.transform.Find("Exp/Button").gameObject.SetActive(false);
					break;
				default:
					container.transform.Find("Exp/Button/Label").GetComponent<UILabel>().text = "強化";
					break;
			}
		} else {
			container.transform.Find("Visual/Protect").gameObject.SetActive(false);
			container.transform.Find("Exp").gameObject.SetActive(false);
			var visualRect = container.transform.Find("Visual").GetComponent<UIRect>();
			visualRect.bottomAnchor.absolute = 0;
			visualRect.ResetAnchors();
			visualRect.UpdateAnchors();
		}
	}

	void BuildRight() {
		object[,] levelMap = new object[,] {
			{"level_no", "Lv"},
			{"retention_cost", "コスト"},
			{"durability", "耐久力"},
			{"resilience", "回復力"},
			{"serve_type_text", "タイプ"},
			{"features", "特性"},
			{"skill", "スキル"},
		};
		object[,] partMap = new object[,] {
			{"level_no", "Lv"},
			{"retention_cost", "コスト"},
			{"attack", "攻撃力"},
			{"shots", "HIT数"},
			{"graspability", "打ち上げ"},
			{"bullets", "エネルギー"},
			{"skill", "スキル"},
		};
		object[,] materialMap = new object[,] {
			{"level_no", "Lv"},
		};
		object[,] map;
		// Materials and blueprints show only the level; "body" uses the body table; any other
		// class uses the part table.
		switch ((string)unit["class_code"]) {
			case "material":
			case "blueprint":
				map = materialMap;
				break;
			case "body":
				map = levelMap;
				break;
			default:
				map = partMap;
				break;
		}

		Transform container = transform.Find("RightContainer");
		GameObject prefab = container.Find("Property0").gameObject;
		// Eight blank rows are made from the Property0 template, each shifted down by the template
		// height minus 3; no map has more than 7 rows, so at least one stays empty.
		Transform[] props = new Transform[8];
		for (int i = 0; i < 8; i++) {
			props[i] = ((GameObject)GameObject.Instantiate(prefab.gameObject)).transform;
			props[i].name = "property" + i;
			props[i].SetParentEx(container, false);
			props[i].localPosition += new Vector3(0f, -i * (prefab.GetComponent<UIWidget>().height - 3));
			props[i].gameObject.SetActive(true);
			props[i].Find("Caption/Label").GetComponent<UILabel>().text = string.Empty;
			props[i].Find("Value/Label").GetComponent<UILabel>().text = string.Empty;
		}

		int j = 0;
		// Each map has two columns, so Length / 2 is its row count (levelMap: 14 / 2 = 7).
		for (int i = 0; i < map.Length / 2; i++) {
			// Units whose "level" casts to false skip the level row, and j only advances on filled
			// rows, so no blank gap is left.
			if ((string)map[i, 0] == "level_no" && !(bool)unit["level"]) {
				continue;
			}
			var prop = props[j++];
			prop.Find("Caption/Label").GetComponent<UILabel>().text = (string)map[i, 1];
			switch ((string)map[i, 0]) {
				case "level_no":
					prop.Find("Value/Label").GetComponent<UILabel>().text = (string)unit["level"]["level_no"] + "/" + (string)unit["level"]["level_limit"];
					break;
				case "features":
					prop.Find("Value/Label").GetComponent<UILabel>().text = string.Join(" ", unit["features"].ToArray<string>());
					break;
				case "skill":
					prop.Find("Value/Label").GetComponent<UILabel>().text = (string)unit["skill"]["skill_name"];
					break;
				case "graspability":
					prop.Find("Value/Label").GetComponent<UILabel>().text = (string)unit["graspability"] + "%";
					break;
				default:
					prop.Find("Value/Label").GetComponent<UILabel>().text = (string)unit[(string)map[i, 0]];
					break;
			}

			// Only the skill row enables its button, wired to the skill popup, and turns its value
			// white.
			if ((string)map[i, 0] == "skill") {
				prop.Find("Value/Button").gameObject.SetActive(true);
				prop.Find("Value/Button").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnSkillClick));
				prop.Find("Value/Label").GetComponent<UILabel>().color = Color.white;
			}
		}

		container.transform.Find("FlavorText").GetComponent<UILabel>().text = (string)unit["explain"];
	}

	void OnSkillClick() {
		ManagerSFX.Play(DataSFX.content.s01_btn);
		GameObject skillGO = GeneralTop.Veil.PopupWindow(SkillPrefab);
		skillGO.GetComponent<SkillDisplayer>().Show(unit["skill"]);
	}

	public void OnExpClick() {
		ManagerSFX.Play(DataSFX.content.s01_btn);
		GeneralTop.Backer.PushBackHistory();
		// Blueprints open Consolidate in "build" mode, everything else in "enhance", passing this
		// unit's solid_id as "eater".
		string mode = (string)unit["class_code"] == "blueprint" ? "build" : "enhance";
		GeneralTop.Instance.ChangeRoom(Room.Consolidate, new object[] { "mode", mode, "eater", unit["solid_id"] });
	}

    public void OnProtectClick() {
        // The setting is taken before the flip, so a locked unit sends "off"; the local value then
        // flips and the button is redrawn before the request, which has a null callback.
        string safetySetting = (bool)unit["safety_lock"] ? "off" : "on";
        unit.SetKey("safety_lock", !(bool)unit["safety_lock"]);
        RefreshProtect();
        var param = new Dictionary<string, string>() {
			{ "solid", (string)unit["solid_id"] },
            { "safety", safetySetting },
		};
		ApiConnector.getInstance().Post("UnitProtect", param, null);
    }

    void RefreshProtect() {
        // Locked units show CancelSprite with a "remove favourite" label; unlocked ones show
        // SubmitSprite with an "add favourite" label.
        if ((bool)unit["safety_lock"]) {
            transform.Find("LeftContainer/Visual/Protect").GetComponent<UI2DSprite>().sprite2D = CancelSprite;
            transform.Find("LeftContainer/Visual/Protect/Label").GetComponent<UILabel>().text = "お気に入り解除";
        } else {
            transform.Find("LeftContainer/Visual/Protect").GetComponent<UI2DSprite>().sprite2D = SubmitSprite;
            transform.Find("LeftContainer/Visual/Protect/Label").GetComponent<UILabel>().text = "お気に入り登録";
        }
    }
}
