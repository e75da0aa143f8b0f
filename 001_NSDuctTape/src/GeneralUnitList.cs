/*
 * Lists the player's units after PlayerSolids loads. StateParams["mode"] picks the caption, hint
 * text and a blueprint filter. A click either opens the unit's detail when there is no mode, or,
 * after ValidateChoice accepts it, opens Consolidate in that mode. The same check veils cells that
 * cannot be chosen, so display and click follow one rule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralUnitList : GeneralRoom {
	public GameObject ListPrefab;

	IEnumerator Start() {
		var solids = new PlayerSolids(true);
		yield return StartCoroutine(solids);
		BuildChilds();

		switch ((string)StateParams["mode"]) {
			case "":
				GeneralTop.Instance.RoomCaption = "パーツ一覧";
				GeneralTop.Instance.NavigationText = "パーツアイコンをタップすると詳細情報が表示されます。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000並び替えボタンをタップすると並び順が変わります。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000ショップでガレージを拡張できます。";
				break;
			case "enhance":
				GeneralTop.Instance.RoomCaption = "パーツ強化";
				GeneralTop.Instance.NavigationText = "パーツアイコンをロングタップ（長押し）すると詳細情報が表示されます。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000並び替えボタンをタップすると並び順が変わります。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000";
				break;
			case "evolve":
				GeneralTop.Instance.RoomCaption = "パーツ改造";
				GeneralTop.Instance.NavigationText = "パーツアイコンをロングタップ（長押し）すると詳細情報が表示されます。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000並び替えボタンをタップすると並び順が変わります。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000";
				break;
			case "build":
				GeneralTop.Instance.RoomCaption = "パーツ開発";
				GeneralTop.Instance.NavigationText = "並び替えボタンをタップすると並び順が変わります。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000";
				break;
		}
		// Build mode lists only blueprints and sets its own empty-list message.
		if ((string)StateParams["mode"] == "build") {
            transform.Find("SolidList").GetComponent<SolidList>().FilterBind = "blueprint";
            transform.Find("SolidList").GetComponent<SolidList>().NoSolidsMessage = "設計図がありません。";
		}
		transform.Find("SolidList").GetComponent<SolidList>().Initialize(solids.Data);
		// Shows the unit count against the garage_space status value, e.g. "42/100".
		transform.Find("Spaces/Label").GetComponent<UILabel>().text = solids.Data.Count + "/" + (string)GeneralTop.Instance.Status["garage_space"];
	}

	void BuildChilds() {
		// Navigation visibility follows the mode value read as a bool.
		transform.Find("Navigation").gameObject.SetActive((bool)StateParams["mode"]);

		Transform list = ((GameObject)GameObject.Instantiate(ListPrefab)).transform;
		list.name = "SolidList";
		list.SetParentEx(transform, false);
		list.GetComponent<UIRect>().SetAnchor(gameObject, 0, 60, 0, -5);

		list.GetComponent<SolidList>().OnSolidClick += SolidClick;
		list.GetComponent<SolidList>().OnSolidDisplay += SolidDisplay;
	}

	void SolidClick(UnitThumbnail solid, SolidList list) {
		ManagerSFX.Play(DataSFX.content.s01_btn);

		// When the mode reads false, a tap goes straight to the unit detail with no validation.
		if (!(bool)StateParams["mode"]) {
			GeneralTop.Backer.PushBackHistory();
			GeneralTop.Instance.ChangeRoom(Room.UnitDetail, new object[] { "info", solid.Data });
			return;
		}

		string validationMessage = ValidateChoice(solid.Data);
		if (validationMessage != null) {
            GeneralTop.Veil.PopupMessage(validationMessage, "warning");
			return;
		}

		GeneralTop.Backer.PushBackHistory();
		GeneralTop.Instance.ChangeRoom(Room.Consolidate, new object[] { "mode", (string)StateParams["mode"], "eater", solid.Data["solid_id"] });
	}

	void SolidDisplay(UnitThumbnail cell, SolidList list) {
        // A cell is veiled exactly when a click on it would be rejected.
        cell.Veiled = ValidateChoice(cell.Data) != null;
	}

	/// <summary>
	/// Returns a warning message to show, or null when the unit may be chosen.
	/// </summary>
	string ValidateChoice(FuzzyValue solid) {
		switch ((string)StateParams["mode"]) {
			case "enhance":
				if ((string)solid["class_code"] == "material" || (string)solid["class_code"] == "blueprint") {
					return "マテリアルや設計図は強化できません";
				} else {
					return null;
				}
			case "evolve":
				if (!(bool)solid["has_potential"]) {
					return "これ以上改造できません。";
				}
				// Evolving needs the level at its limit, so 29/30 is rejected and 30/30 passes.
				if ((int)solid["level"]["level_no"] < (int)solid["level"]["level_limit"]) {
					return "最大レベルでないと改造できません。";
				}
				return null;
			case "build":
				// Build mode rejects favourite-locked units.
				if ((bool)solid["safety_lock"]) {
					return "お気に入り登録されています。";
				} else {
					return null;
				}
			default:
				return null;
		}
	}
}
