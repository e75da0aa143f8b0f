/*
 * Runs the treasure-draw (lottery) result scene. The static GotoLotteryScene collects every
 * graphic path the draws will need and sends them, with the parameters, to the "Loading" level,
 * naming "Lottery" as the level to follow. Start reads those parameters, then picks the background
 * from "lottery_index" and the door sprites from "shutter_grade". OnAppearStart and OnProgress are
 * then called in turns: OnAppearStart fills the result board for the current treasure, and
 * OnProgress decides what comes next. OnProgress returns 2 for a retry effect, 1 for the next
 * treasure, or 0 once it has loaded GameMain. The two share lot_count, retryPhase and lotParams,
 * so OnAppearStart must run before each OnProgress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LotteryScene : MonoBehaviour {
	
	/// <summary>
	/// Start picks one lottery1_* background by lottery_index: 0 red, 1 green, 2 silver, 3 gold, 4
	/// violet, 99 red. Any other index leaves the scene's own background texture.
	/// </summary>
	public Texture2D lottery1_gold;
	public Texture2D lottery1_green;
	public Texture2D lottery1_red;
	public Texture2D lottery1_silver;
	public Texture2D lottery1_violet;

	public Texture2D lottery2_aqua;
	public Texture2D lottery2_green;
	public Texture2D lottery2_red;
	public Texture2D lottery2_violet;
	public Texture2D lottery2_white;
	public Texture2D lottery2_yellow;

	/// <summary>
	/// Start puts the same shutter sprite on both door halves by shutter_grade: 0 white, 1 aqua, 2
	/// yellow, 3 green, 4 red, 5 violet.
	/// </summary>
	public Sprite shutter_aqua;
	public Sprite shutter_green;
	public Sprite shutter_red;
	public Sprite shutter_violet;
	public Sprite shutter_white;
	public Sprite shutter_yellow;

	/// <summary>
	/// OnAppearStart overwrites this for single-graphic treasures with the texture loaded from
	/// their graph_overall path.
	/// </summary>
	public Texture2D TreasureGraph;
	public GameObject ThumbnailPrefab;

	/// <summary>
	/// Chosen by rarity_no 1 to 6. Any other value leaves the rarity marker showing whatever
	/// texture it had before.
	/// </summary>
	public Texture2D rarity1;
	public Texture2D rarity2;
	public Texture2D rarity3;
	public Texture2D rarity4;
	public Texture2D rarity5;
	public Texture2D rarity6;

	/// <summary>
	/// Parameter set for the whole scene; the code reads its "lottery_index", "shutter_grade",
	/// "treasures" and "state" keys.
	/// </summary>
	private FuzzyValue sceneParams;

	/// <summary>
	/// Zero-based index into sceneParams["treasures"]. Start resets it and OnProgress increments
	/// it.
	/// </summary>
	private int lot_count; //今何回目のガチャか

	/// <summary>
	/// True after OnProgress has started a retry, so the next OnAppearStart shows the treasure's
	/// "retry" entry instead of the treasure itself.
	/// </summary>
	private bool retryPhase = false;

	/// <summary>
	/// Looked up in Awake so it is already set when Start assigns the shutter sprites.
	/// </summary>
	private GameObject door;
	/// <summary>
	/// Entry currently on show, set by OnAppearStart. OnProgress reads its "retry" and
	/// "graph_break" keys.
	/// </summary>
	private FuzzyValue lotParams;

	/// <summary>
	/// Example: a treasure with graph_overall A and graph_break B, whose retry has body and arm
	/// parts, gives [A, B, body, arm1, arm2, arm3] plus the retry's own graph_break if it has one.
	/// </summary>
	static public void GotoLotteryScene(Dictionary<string, object> pars) {
		FuzzyValue fpars = new FuzzyValue(pars);

		List<string> paths = new List<string>();
		foreach (FuzzyValue treasure in fpars["treasures"].Values) {
			AddGraphPaths(paths, treasure);

			if (treasure["retry"]) {
				AddGraphPaths(paths, treasure["retry"]);
			}
		}

		// The object array holds the paths to load, the level to open next, and the original
		// parameter dictionary.
		MyApplication.LoadLevel("Loading", new object[] {
			paths,
			"Lottery",
			pars,
		});
	}

	/// <summary>
	/// A treasure with its own graph_overall adds that one path. Otherwise it adds the four part
	/// paths in the order body, arm1, arm2, arm3. graph_break is added only when present.
	/// </summary>
	static private void AddGraphPaths(List<string> paths, FuzzyValue treasure) {
		if (treasure["graph_overall"]) {
			paths.Add(treasure["graph_overall"]);
		} else {
			paths.Add(treasure["body"]["graph_overall"]);
			paths.Add(treasure["arm1"]["graph_overall"]);
			paths.Add(treasure["arm2"]["graph_overall"]);
			paths.Add(treasure["arm3"]["graph_overall"]);
		}

		if (treasure["graph_break"]) {
			paths.Add(treasure["graph_break"]);
		}
	}

	public void Awake() {
		door = GameObject.Find("FX_Gacha_Door");
	}

	// Use this for initialization
	void Start () {
		ManagerSFX.Play(DataSFX.content.s35_gachaReady);

		// With no scene parameters passed in, the scene falls back to GetDevData.
		if (MyApplication.SceneParams.Length == 0) {
			sceneParams = new FuzzyValue(GetDevData());

		} else {
			sceneParams = new FuzzyValue(MyApplication.SceneParams[0]);

		}

		lot_count = 0;

		switch ((int)sceneParams["lottery_index"]) {
		case 0:
			GameObject.Find("Background").GetComponent<UITexture>().mainTexture = lottery1_red;

			break;

		case 1:
			GameObject.Find("Background").GetComponent<UITexture>().mainTexture = lottery1_green;

			break;

		case 2:
			GameObject.Find("Background").GetComponent<UITexture>().mainTexture = lottery1_silver;

			break;

		case 3:
			GameObject.Find("Background").GetComponent<UITexture>().mainTexture = lottery1_gold;

			break;

		case 4:
			GameObject.Find("Background").GetComponent<UITexture>().mainTexture = lottery1_violet;

			break;

		case 99:
			GameObject.Find("Background").GetComponent<UITexture>().mainTexture = lottery1_red;

			break;

		}

		switch ((int)sceneParams["shutter_grade"]) {
		case 0:
			door.transform.Find("Door/Door_Bottom").GetComponent<SpriteRenderer>().sprite = shutter_white;
			door.transform.Find("Door/Door_Top").GetComponent<SpriteRenderer>().sprite = shutter_white;

			break;

		case 1:
			door.transform.Find("Door/Door_Bottom").GetComponent<SpriteRenderer>().sprite = shutter_aqua;
			door.transform.Find("Door/Door_Top").GetComponent<SpriteRenderer>().sprite = shutter_aqua;

			break;

		case 2:
			door.transform.Find("Door/Door_Bottom").GetComponent<SpriteRenderer>().sprite = shutter_yellow;
			door.transform.Find("Door/Door_Top").GetComponent<SpriteRenderer>().sprite = shutter_yellow;

			break;

		case 3:
			door.transform.Find("Door/Door_Bottom").GetComponent<SpriteRenderer>().sprite = shutter_green;
			door.transform.Find("Door/Door_Top").GetComponent<SpriteRenderer>().sprite = shutter_green;

			break;

		case 4:
			door.transform.Find("Door/Door_Bottom").GetComponent<SpriteRenderer>().sprite = shutter_red;
			door.transform.Find("Door/Door_Top").GetComponent<SpriteRenderer>().sprite = shutter_red;

			break;

		case 5:
			door.transform.Find("Door/Door_Bottom").GetComponent<SpriteRenderer>().sprite = shutter_violet;
			door.transform.Find("Door/Door_Top").GetComponent<SpriteRenderer>().sprite = shutter_violet;

			break;

		}

	}

	public void OnAppearStart() {

		// The retry entry replaces the treasure only while retryPhase is set.
		lotParams = sceneParams["treasures"][lot_count];
		if (retryPhase) {
			lotParams = lotParams["retry"];
		}

		// Clears the glass-break image that OnProgress shows during a retry, so it does not linger
		// over the next entry.
		transform.Find("BreakMediocrity").GetComponent<UITexture>().mainTexture = null;

		//名前
		transform.Find("Board_right/MarkerName/Label").GetComponent<UILabel>().text = lotParams["name"];

		//・レア度
		int rarity_no;

		// Part-based treasures keep their rarity on the body; single-graphic ones keep it at the
		// top level.
		if (!lotParams["body"]) {
			rarity_no = lotParams["rarity_no"];

		} else {
			rarity_no = lotParams["body"]["rarity_no"];

		}

		switch (rarity_no) {
		case 1:
			GameObject.Find("UI Root (2D)").transform.Find("Board_right/MarkerRarity/No").GetComponent<UITexture>().mainTexture = rarity1;

			break;

		case 2:
			GameObject.Find("UI Root (2D)").transform.Find("Board_right/MarkerRarity/No").GetComponent<UITexture>().mainTexture = rarity2;

			break;

		case 3:
			GameObject.Find("UI Root (2D)").transform.Find("Board_right/MarkerRarity/No").GetComponent<UITexture>().mainTexture = rarity3;

			break;

		case 4:
			GameObject.Find("UI Root (2D)").transform.Find("Board_right/MarkerRarity/No").GetComponent<UITexture>().mainTexture = rarity4;

			break;

		case 5:
			GameObject.Find("UI Root (2D)").transform.Find("Board_right/MarkerRarity/No").GetComponent<UITexture>().mainTexture = rarity5;

			break;

		case 6:
			GameObject.Find("UI Root (2D)").transform.Find("Board_right/MarkerRarity/No").GetComponent<UITexture>().mainTexture = rarity6;

			break;

		}

		//画像
		transform.Find("Treasure").gameObject.SetActive(true);
		// Reset first because the focus_coord branch below shifts this object; without the reset,
		// one entry's offset would carry over to the next.
		transform.Find("Treasure/Graphic").gameObject.transform.localPosition = new Vector3(0, 0, 0);

		// Exactly one of the three graphic holders is active: the thumbnail for materials, the
		// assembled parts when "body" is present, and otherwise a single texture.
		if (lotParams["class_code"] == "material") {
			//素材形
			transform.Find("Treasure/Graphic/Unit").gameObject.SetActive(false);
			transform.Find("Treasure/Graphic/ZenmaroidOverall").gameObject.SetActive(false);
			transform.Find("Treasure/Graphic/UnitThumbnail").gameObject.SetActive(true);
			GameObject thumbnailObj = transform.Find("Treasure/Graphic/UnitThumbnail").gameObject;
			UnitThumbnail thumbnail = thumbnailObj.GetComponent<UnitThumbnail>();
			thumbnail.Data = lotParams;

		} else if (lotParams["body"]) {
			//ガブリンガル
			transform.Find("Treasure/Graphic/Unit").gameObject.SetActive(false);
			transform.Find("Treasure/Graphic/ZenmaroidOverall").gameObject.SetActive(true);
			transform.Find("Treasure/Graphic/UnitThumbnail").gameObject.SetActive(false);
			GameObject overall = transform.Find("Treasure/Graphic/ZenmaroidOverall").gameObject;
			ZenmaroidOverall zenmaroidOverall = overall.GetComponent<ZenmaroidOverall>();
			zenmaroidOverall.replaceAll(lotParams);

		} else {
			//⬆ガブリンガル
			transform.Find("Treasure/Graphic/Unit").gameObject.SetActive(true);
			transform.Find("Treasure/Graphic/ZenmaroidOverall").gameObject.SetActive(false);
			transform.Find("Treasure/Graphic/UnitThumbnail").gameObject.SetActive(false);
			// Uses the same graph_overall path that GotoLotteryScene collected for this treasure.
			LateResource graph = new LateResource(lotParams["graph_overall"]);
			TreasureGraph = graph.GetGraphic();
			GameObject.Find("UI Root (2D)").transform.Find("Treasure/Graphic/Unit").GetComponent<UITexture>().mainTexture = TreasureGraph;
			// The focus point is negated so it lands at the holder's origin: focus_coord (40, -20)
			// moves Graphic to (-40, 20).
			if (lotParams["focus_coord"]) {
				float x = lotParams["focus_coord"][0];
				float y = lotParams["focus_coord"][1];
				transform.Find("Treasure/Graphic").gameObject.transform.localPosition = new Vector3(x * -1, y * -1, 0);
			}
		}

		//NEW マーク
		if (lotParams["is_new"]) {
			// The marker is switched both on and off so it does not stay visible from the previous
			// entry.
			transform.Find("Board_right/MarkerNew").gameObject.SetActive(true);

		} else {
			transform.Find("Board_right/MarkerNew").gameObject.SetActive(false);

		}
	}

	/// <summary>
	/// Example with two treasures, the first having a retry: the calls return 2 (break glass), then
	/// 1 (move to the second treasure), then 0 (GameMain loaded).
	/// </summary>
	public int OnProgress() {

		// A retry happens at most once per treasure, because retryPhase is checked before it is
		// set.
		if (!retryPhase && lotParams["retry"]) {
			retryPhase = true;

			//トレジャーを隠す
			transform.Find("Treasure").gameObject.SetActive(false);

			//ガラスを割る
			LateResource graph = new LateResource(lotParams["graph_break"]);
			transform.Find("BreakMediocrity").GetComponent<UITexture>().mainTexture = graph.GetGraphic();

			//リトライ券演出へ
			return 2;

		} else {
			lot_count++;
			retryPhase = false;

			// True once lot_count has passed the last treasure; GameMain then receives the "state"
			// value.
			if (sceneParams["treasures"].Count <= lot_count) {
				MyApplication.LoadLevel("GameMain", new object[] {
					sceneParams["state"].Value
				});

				return 0;

			} else {
				return 1;

			}

		}

	}

	/// <summary>
	/// Start calls this only when no scene parameters were supplied.
	/// </summary>
	Dictionary<string, object> GetDevData() {
		return null;
	}

	/// <summary>
	/// Loads the sound effects one at a time, each waiting for the one before, then loads the title
	/// voice.
	/// </summary>
	IEnumerator LoadSounds() {
		Debug.Log("0605田中追加のところにきたん！！");

		// SE Load --------
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s01_btn));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s02_goToQuest));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s03_coin));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s32_stamp));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s05_gachaShutter));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s06_gachaWhiteOut));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s33_getPrice));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s34_congrats));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s35_gachaReady));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s36_gachaResult));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s37_glassBreakStart));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s38_glassBreakEnd));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s39_gaugeUp));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s40_cardLevelUp));
		 
		// Voice Load --------
		yield return StartCoroutine(ManagerVoice.Load(DataVoice.content.v01_titleCall));
	}

}
