/*
 * Shows the result of an enhance, evolve or develop. GotoConsolidation collects the emphasis
 * graphics and opens the Loading scene, passing Consolidation and the same parameters. Start shows
 * the eater and up to five material slots, then starts ConsolidationFX. OnWhiteout fills in the
 * result boards, OnAnimationEnd unlocks tapping, and OnClick returns to GameMain with the "state"
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 強化・改造・開発の演出シーン。ConsolidationFX が時間で演出を進め、ホワイトアウトで結果を表示させ、
/// 演出が終わった後のタップで、パラメータの "state" のルームへ戻る。
/// </summary>
public class ConsolidationScene : MonoBehaviour {

	private FuzzyValue sceneParams;
	private bool m_bAnimationEnd;

	/// <summary>
	/// 必要な絵をロードシーンで読み込んでから "Consolidation" を開く。
	/// pars: mode, eater, materials, after, state（強化は happy、改造・開発は is_new も）
	/// </summary>
	static public void GotoConsolidation(Dictionary<string, object> pars) {
		FuzzyValue fpars = new FuzzyValue(pars);

		List<string> paths = new List<string>();
		// Paths are listed in order: eater, each material, then the result. LoadLevel receives
		// this list, then the target scene name, then pars unchanged.
		paths.Add(fpars["eater"]["graph_emphasis"]);
		foreach (FuzzyValue material in fpars["materials"].Values) {
			paths.Add(material["graph_emphasis"]);
		}
		paths.Add(fpars["after"]["graph_emphasis"]);

		MyApplication.LoadLevel("Loading", new object[] {
			paths,
			"Consolidation",
			pars,
		});
	}

	void Start () {
		sceneParams = new FuzzyValue(MyApplication.SceneParams[0]);

		transform.Find("Eater/Graphic").GetComponent<UnitVisual>().Show(sceneParams["eater"]);
		// 素材は Feed0..Feed4、使わない枠は隠す
		for (int i = 0; i < 5; i++) {
			Transform feed = transform.Find("Feeds/Feed" + i);
			FuzzyValue material = sceneParams["materials"][i];
			// Feed i shows materials[i], and the slot is hidden only when that entry is null.
			// Materials past the fifth are never shown.
			feed.gameObject.SetActive(!material.IsNull());
			if (!material.IsNull()) {
				feed.Find("Graphic").GetComponent<UnitVisual>().Show(material);
			}
		}

		ManagerSFX.Play(DataSFX.content.s04_consolidation);
		ConsolidationFX.Start();
	}

	// 画面のタップ
	void OnClick () {
		// Taps before OnAnimationEnd are ignored. The flag is cleared at once, so repeated taps
		// load GameMain only once.
		if (!m_bAnimationEnd) return;
		m_bAnimationEnd = false;
		MyApplication.LoadLevel("GameMain", new object[] {
			sceneParams["state"].Value
		});
	}

	/// <summary>
	/// 結果を表示する。強化はレベルの結果だけを出すので 1、改造・開発は新しいパーツの札も出すので 0 を返す。
	/// </summary>
	public int OnWhiteout() {
		FuzzyValue after = sceneParams["after"];
		GameObject.Find("/UI Root (2D) infront of FX").transform.Find("After/Graphic").GetComponent<UnitVisual>().Show(after);

		transform.Find("Board_right/MarkerName/Label").GetComponent<UILabel>().text = after["unit_name"];
		// The star count equals rarity_no; for example, 3 gives ★★★.
		transform.Find("Board_right/MarkerRarity/Label").GetComponent<UILabel>().text = new string('★', (int)after["rarity_no"]);
		transform.Find("Board_right/MarkerNew").gameObject.SetActive(sceneParams["is_new"]);

		string result;
		// Any mode other than enhance and evolve shows the develop message.
		switch ((string)sceneParams["mode"]) {
		case "enhance":
			result = string.Format("{0}\nLv{1} → Lv{2}",
				sceneParams["happy"] ? "大成功！" : "成功！",
				sceneParams["eater"]["level"]["level_no"], after["level"]["level_no"]);
			break;
		case "evolve":
			result = "改造成功！";
			break;
		default:
			result = "開発成功！";
			break;
		}
		transform.Find("Board_left/MarkerResult/Label").GetComponent<UILabel>().text = result;

		return (string)sceneParams["mode"] == "enhance" ? 1 : 0;
	}

	/// <summary>
	/// 演出の終わり。ここからのタップで戻る。
	/// </summary>
	public void OnAnimationEnd() {
		m_bAnimationEnd = true;
	}
}
