/*
 * Purchase screen for the single lottery chosen by StateParams["lottery_index"]. Start builds a
 * PlayerStatus and runs screenUpdate, whose coroutine waits for server downloads, loads the
 * lottery record and sets its images. It builds the set-contents table once and then shows either
 * the set forms (index 0 or 99, paid in coin) or the normal forms (index 1 to 4, paid in that
 * lottery's points). The click handlers check garageFull and, for set forms, the balance, and then
 * call DrawLottery. DrawLottery posts "LotteryDraw" and passes the result, together with a return
 * state, to LotteryScene. buyNum, which the normal stock-up button uses, is written only by
 * NomalFormUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralLotteryReady : GeneralRoom {

	public Texture2D GoldTexture;
	public Texture2D CoinTexture;
	public Texture2D Lottery1Texture;
	public Texture2D Lottery2Texture;
	public Texture2D Lottery3Texture;
	public Texture2D Lottery4Texture;

	public GameObject formNormalOneBuy;
	public GameObject formNormalStockUp;
	public GameObject formSetOneBuy;
	public GameObject formSetStockUp;

	/// <summary>
	/// Copy of lottery_index: 0 and 99 are set lotteries, and 1 to 4 are normal lotteries.
	/// </summary>
	private int lotteryMode;
	/// <summary>
	/// Balance that is displayed and compared with prices: coin for set lotteries, the per-lottery
	/// points entry for normal ones.
	/// </summary>
	private int lotteryPts;
	/// <summary>
	/// Number of draws for the normal stock-up button, between 2 and 10 whenever NomalFormUpdate
	/// assigns it.
	/// </summary>
	private int buyNum;
	private int spinPrice;
	private FuzzyValue lottery;
	private bool garageFull = false;

	public GameObject oneBuyForm;
	private UILabel oneBuyLabelNum;
	private UILabel oneBuyLabelCost;
	
	public GameObject stockUpForm;
	private UILabel stockUpLabelNum;
	private UILabel stockUpLabelCost;
	
	private UILabel myGoldLabel;

	private UIButton oneBuyBt;
	private UIButton stockUpBt;

	/// <summary>
	/// Guards the details table so its rows are cloned only once, even if screenUpdate runs again.
	/// </summary>
	private bool SetLotFlag = false;

	/// <summary>
	/// This field is read only for the tutorial check in Start; _screenUpdate uses a local
	/// PlayerStatus of the same name.
	/// </summary>
	private PlayerStatus status;

	public void Start() {

		status = new PlayerStatus(true);
		
		SetLotFlag = false;

		screenUpdate();
	
		// チュートリアル
		if((string)status["tutorial_step"] == "Lottery"){
			// During the lottery tutorial, points the cursor at the normal one-draw form and sets
			// the flag that makes DrawLottery return to Home.
			GeneralTop.Tutorial.ShowCursor(transform.Find("formRight/NormalOneBuy").gameObject, 0f, 8f, 4.5f, 3.6f);
			GeneralHome.LotteryTutorial = true;
		}
	}

	private void TutorialLotteryEnd(){
		GeneralTop.Instance.ChangeRoom(Room.Home);
	}

	/// <summary>
	/// Sends the lottery_id and the draw count. The response callback builds the arguments for the
	/// lottery scene from shutter_grade and treasures. SealControl is called as soon as the request
	/// is issued, before the callback runs.
	/// </summary>
	private void DrawLottery(int num) {

		var param = new Dictionary<string, object> {
			{"lottery", (int)lottery["lottery_id"]},
			{"num", num}
		};
		
		ApiConnector.getInstance().Post("LotteryDraw", param, response => {
			
			FuzzyValue lotteryResult = new FuzzyValue(response.data);
			var args = new Dictionary<string, object> {
				{"lottery_index", (int)StateParams["lottery_index"]},
				{"shutter_grade", lotteryResult["shutter_grade"].Value},
				{"treasures", lotteryResult["treasures"].Value}
			};
			// In the tutorial the lottery scene returns to Home; otherwise this room's stateParams
			// are forwarded so that the scene can come back here.
			if (GeneralHome.LotteryTutorial)
				args["state"] = new Dictionary<string, object> {{"room", Room.Home}};
			else
				args["state"] = stateParams; // 戻り値の為だけの転送処理
			LotteryScene.GotoLotteryScene(args);

		});
		SealControl();
	}

	public void screenUpdate(){
		
		StartCoroutine(_screenUpdate());
		
	}

	IEnumerator _screenUpdate(){

		AppLotteries lotteries = new AppLotteries();
		PlayerStatus status = new PlayerStatus(true);
		PlayerSolids solids = new PlayerSolids(true);
		
		// lotteries and status are read only after the downloads finish, so their data is
		// available.
		yield return StartCoroutine(ServerData.WaitForDownloads());

		// lottery_index is used directly as a key, so 99 selects the event lottery and not the
		// hundredth entry.
		lottery = lotteries[ (int)StateParams["lottery_index"] ];
		// 指定されたlotteryがなければ該当リストページに戻る
		if (!lottery) {
			GeneralTop.Instance.ChangeRoom(Room.LotteryTop);
			yield break;
		}

		lotteryMode = (int)StateParams["lottery_index"];

		// 各所画像パス代入
		transform.Find("formRight/title").GetComponent<LateTexture>().Path = (string)lottery["graph_console"];	
		transform.Find("formLeft").GetComponent<LateTexture>().Path = (string)lottery["graph_visual"];

		
		// Only the first pass clones the header and the rows.
		if(!SetLotFlag){
			transform.Find("PopUpSetLotDetails/Contents").GetComponent<LateTexture>().Path = (string)lottery["graph_detail"];
		
			GameObject bordefC1 = transform.Find("PopUpSetLotDetails/Table/border1title").gameObject;
			GameObject bordefC2 = transform.Find("PopUpSetLotDetails/Table/border2title").gameObject;
			GameObject bordefClones = transform.Find("PopUpSetLotDetails/Table/border1").gameObject;
			GameObject bordefClones2 = transform.Find("PopUpSetLotDetails/Table/border2").gameObject;

			// 各行の高さ
			int lineheight = 38;
			
			// 上部へのオフセット
			int offset = (int)((lineheight) * (lottery["face_prizes"].Count / 2f));
			
			// 属性枠
			GameObject iname = (GameObject)Instantiate(bordefC1);
			// offset = 38 × count / 2, truncated, so 5 prizes give 95; the header sits at y 95 and
			// the table is roughly centred on 0.
			iname.transform.localPosition = new Vector3(-75, (float)offset, 0f);
			iname.SetParentEx(transform.Find("PopUpSetLotDetails/Table").gameObject);
			iname.transform.Find("Label").GetComponent<UILabel>().text = ("セット名");
			iname.SetActive(true);
			
			GameObject iper = (GameObject)Instantiate(bordefC2);
			iper.transform.localPosition = new Vector3(198, (float)offset, 0f);
			iper.SetParentEx(transform.Find("PopUpSetLotDetails/Table").gameObject);
			iper.transform.Find("Label").GetComponent<UILabel>().text = ("内訳");
			iper.SetActive(true);

			// 棒グラフクローン
			GameObject[] clones = new GameObject[lottery["face_prizes"].Count];
			GameObject[] clones2 = new GameObject[lottery["face_prizes"].Count];
			for(int i = 0; i < lottery["face_prizes"].Count; i++){
				// Turns the value into a percentage with one decimal, truncated rather than
				// rounded: 0.12345 → 123.45 → 123 → 12.3, shown as "12.3％".
				double atai = (double)lottery["face_prizes"][i]["hit_percentage"];
				atai *= 1000;
				atai = Math.Floor(atai);
				atai /= 10;

				clones[i] = (GameObject)Instantiate(bordefClones);
				// Row i sits one line height below the previous one; with 5 prizes the rows land
				// at 57, 19, -19, -57 and -95.
				clones[i].transform.localPosition = new Vector3(-75, (int)(offset - (lineheight * (i+1))), 0f);
				clones[i].transform.name = ("form" + i);
				clones[i].SetParentEx(transform.Find("PopUpSetLotDetails/Table").gameObject);
				clones[i].transform.Find("Label").GetComponent<UILabel>().text = (
					(string)lottery["face_prizes"][i]["prize_name"] + "　☆" + (string)lottery["face_prizes"][i]["rarity_lower"] + "～" + (string)lottery["face_prizes"][i]["rarity_upper"]
				);
				clones[i].SetActive(true);

				clones2[i] = (GameObject)Instantiate(bordefClones2);
				clones2[i].transform.localPosition = new Vector3(198, (int)(offset - (lineheight * (i+1))), 0f);
				clones2[i].transform.name = ("form" + i);
				clones2[i].SetParentEx(transform.Find("PopUpSetLotDetails/Table").gameObject);
				clones2[i].transform.Find("Label").GetComponent<UILabel>().text = (
					""+atai+"％"
				);
				clones2[i].SetActive(true);
			}
			SetLotFlag = true;
		}
		transform.Find("formLeft/lotteryExplain").GetComponent<UILabel>().text = (string)lottery["lottery_explain"];
		// spin_price arrives as a string; it is the price of one draw in every mode.
		spinPrice = int.Parse( (string)lottery["spin_price"] );

		
		// Set lotteries also reveal the details button. Normal ones hide both the Open and Close
		// overlays so that NomalFormUpdate can switch exactly one of them on.
		if( (int)StateParams["lottery_index"] == 0 || (int)StateParams["lottery_index"] == 99) {
			oneBuyForm = transform.Find("formRight/SetOneBuy").gameObject;
			oneBuyForm.SetActive(true);

			stockUpForm = transform.Find("formRight/SetStockUp").gameObject;
			stockUpForm.SetActive(true);

			transform.Find("formRight/setLotDetailsBt").gameObject.SetActive(true);
			
		} else {

			oneBuyForm = transform.Find("formRight/NormalOneBuy").gameObject;
			oneBuyForm.SetActive(true);
			oneBuyForm.transform.Find("Open").gameObject.SetActive(false);
			oneBuyForm.transform.Find("Close").gameObject.SetActive(false);

			stockUpForm = transform.Find("formRight/NormalStockUp").gameObject;
			stockUpForm.SetActive(true);
			stockUpForm.transform.Find("Open").gameObject.SetActive(false);
			stockUpForm.transform.Find("Close").gameObject.SetActive(false);
		}

		oneBuyLabelNum  = oneBuyForm.transform.Find("number").GetComponent<UILabel>();
		oneBuyLabelCost = oneBuyForm.transform.Find("price/priceLabel").GetComponent<UILabel>();

		stockUpLabelNum  = stockUpForm.transform.Find("number").GetComponent<UILabel>();
		stockUpLabelCost = stockUpForm.transform.Find("price/priceLabel").GetComponent<UILabel>();


		myGoldLabel = transform.Find("formRight/myGold/myGoldLabel").GetComponent<UILabel>();

		lotteryPts = 0;
		// Any mode above 0, including 99, reads the per-lottery points keyed by lottery_id; for 99
		// the value is then replaced by coin.
		if (lotteryMode > 0) {
			lotteryPts = (int)status["lottery_pts"][(int)lottery["lottery_id"]];
		}

		if (lotteryMode == 0 || lotteryMode == 99) {
			lotteryPts = int.Parse((string)status["coin"]);
		}


		garageFull = false;

		// Cases 0 and 99 are identical: fixed 1 and 10 draws, costs suffixed with "個", and coin
		// marks on the set forms. Cases 1 to 4 differ only in the mark texture. Any other index
		// leaves the labels as the prefab set them.
		switch(lotteryMode) {
			case 0:
				// セット
				oneBuyLabelNum.text  = "1回";
				oneBuyLabelCost.text = "" + spinPrice + "個";

				stockUpLabelNum.text  = "10連";
				stockUpLabelCost.text = "" + (spinPrice*10) + "個";
			
				myGoldLabel.text = ""+lotteryPts;

				transform.Find("formRight/myGold/mark").GetComponent<UITexture>().mainTexture = CoinTexture;
				transform.Find("formRight/SetOneBuy/price/mark").GetComponent<UITexture>().mainTexture = CoinTexture;
				transform.Find("formRight/SetStockUp/price/mark").GetComponent<UITexture>().mainTexture = CoinTexture;

				break;
			case 1:
				// ミックスレトロ
				NomalFormUpdate();

				transform.Find("formRight/myGold/mark").GetComponent<UITexture>().mainTexture = Lottery1Texture;
				transform.Find("formRight/NormalOneBuy/price/mark").GetComponent<UITexture>().mainTexture = Lottery1Texture;
				transform.Find("formRight/NormalStockUp/price/mark").GetComponent<UITexture>().mainTexture = Lottery1Texture;

				break;
			case 2:
				// キズ
				NomalFormUpdate();

				transform.Find("formRight/myGold/mark").GetComponent<UITexture>().mainTexture = Lottery2Texture;
				transform.Find("formRight/NormalOneBuy/price/mark").GetComponent<UITexture>().mainTexture = Lottery2Texture;
				transform.Find("formRight/NormalStockUp/price/mark").GetComponent<UITexture>().mainTexture = Lottery2Texture;

				break;
			case 3:
				// 粉立つ
				NomalFormUpdate();

				transform.Find("formRight/myGold/mark").GetComponent<UITexture>().mainTexture = Lottery3Texture;
				transform.Find("formRight/NormalOneBuy/price/mark").GetComponent<UITexture>().mainTexture = Lottery3Texture;
				transform.Find("formRight/NormalStockUp/price/mark").GetComponent<UITexture>().mainTexture = Lottery3Texture;

				break;
			case 4:
				// サモンキューブ
				NomalFormUpdate();

				transform.Find("formRight/myGold/mark").GetComponent<UITexture>().mainTexture = Lottery4Texture;
				transform.Find("formRight/NormalOneBuy/price/mark").GetComponent<UITexture>().mainTexture = Lottery4Texture;
				transform.Find("formRight/NormalStockUp/price/mark").GetComponent<UITexture>().mainTexture = Lottery4Texture;

				break;
			case 99:
				// イベント専用機
				oneBuyLabelNum.text  = "1回";
				oneBuyLabelCost.text = "" + spinPrice + "個";
				
				stockUpLabelNum.text  = "10連";
				stockUpLabelCost.text = "" + (spinPrice*10) + "個";
				
				myGoldLabel.text = ""+lotteryPts;

				transform.Find("formRight/myGold/mark").GetComponent<UITexture>().mainTexture = CoinTexture;
				transform.Find("formRight/SetOneBuy/price/mark").GetComponent<UITexture>().mainTexture = CoinTexture;
				transform.Find("formRight/SetStockUp/price/mark").GetComponent<UITexture>().mainTexture = CoinTexture;
				
				break;
		}

	}
	
	
	/// <summary>
	/// Sets the normal forms from the balance. Example with spinPrice 100: 50 points closes both
	/// forms and shows "2回"/200. 150 points opens one-buy and closes stock-up. 450 points gives
	/// buyNum 4, shown as "4回"/400. 1500 points gives buyNum 10. Below twice the price, buyNum
	/// keeps whatever value it had before.
	/// </summary>
	void NomalFormUpdate() {
		oneBuyLabelNum.text  = "1回";
		oneBuyLabelCost.text = "" + spinPrice;
		
		myGoldLabel.text = ""+lotteryPts;
		
		if (lotteryPts >= spinPrice) {
			
			oneBuyForm.transform.Find("Open").gameObject.SetActive(true);
			
			if (lotteryPts >= spinPrice * 2) {
				
				stockUpForm.transform.Find("Open").gameObject.SetActive(true);
				if(lotteryPts >= spinPrice * 10){
					buyNum = 10;
					stockUpLabelNum.text  = "10回";
					stockUpLabelCost.text = "" + (spinPrice * 10);
				}
				else{
					// Integer division rounds down, so 450/100 gives 4 draws.
					buyNum = lotteryPts / spinPrice;
					stockUpLabelNum.text  = "" + buyNum + "回";
					stockUpLabelCost.text = "" + (spinPrice * buyNum);
				}
				
			} else {
				stockUpLabelNum.text  = "2回";
				stockUpLabelCost.text = "" + (spinPrice * 2);
				stockUpForm.transform.Find("Close").gameObject.SetActive(true);
			}
			
		} else {
			
			oneBuyForm.transform.Find("Close").gameObject.SetActive(true);
			
			stockUpLabelNum.text  = "2回";
			stockUpLabelCost.text = "" + (spinPrice * 2);
			stockUpForm.transform.Find("Close").gameObject.SetActive(true);
			
		}
		
		// Asks the top bar to refresh once the labels are set.
		GeneralTop.Instance.RefreshStatus();
		
	}
	
	public void OnClickPopup(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// The Contents texture path is copied from the in-scene popup to the object that
		// PopupWindow returns.
		GameObject lotlotpop = GeneralTop.Veil.PopupWindow(transform.Find("PopUpSetLotDetails").gameObject);
		lotlotpop.transform.Find("Contents").GetComponent<LateTexture>().Path = transform.Find("PopUpSetLotDetails/Contents").GetComponent<LateTexture>().Path;
	}
	
	public void ClickSetOneBuy(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (garageFull) {
			GeneralTop.Veil.PopupMessage("パーツ所持数が最大のため、ガチャを回すことができません。", "warning");
		} else if (lotteryPts >= spinPrice) {
			DrawLottery(1);
		} else {
			GeneralTop.Veil.OkCancelMessage("キューブが不足しています。ショップに行きますか？", () => {
				GeneralTop.Backer.PushBackHistory();
				GeneralTop.Instance.ChangeRoom(Room.Shop);
			}, "normal", "はい");
		}
	}
	
	public void ClickSetStockUp(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (garageFull) {
			GeneralTop.Veil.PopupMessage("パーツ所持数が最大のため、ガチャを回すことができません。", "warning");
		} else if (lotteryPts >= (spinPrice*10)) {
			DrawLottery(10);
		} else {
			GeneralTop.Veil.OkCancelMessage("キューブが不足しています。ショップに行きますか？", () => {
				GeneralTop.Backer.PushBackHistory();
				GeneralTop.Instance.ChangeRoom(Room.Shop);
			}, "normal", "はい");
		}
	}
	
	public void ClickNormalOneBuy(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (garageFull) {
			GeneralTop.Veil.PopupMessage("パーツ所持数が最大のため、ガチャを回すことができません。", "warning");
		} else {
			// Normal forms check only garageFull here; the balance is reflected only by the
			// Open/Close overlays that NomalFormUpdate sets.
			DrawLottery(1);
		}
	}
	
	public void ClickNormalStockUp(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (garageFull) {
			GeneralTop.Veil.PopupMessage("パーツ所持数が最大のため、ガチャを回すことができません。", "warning");
		} else {
			DrawLottery(buyNum);
		}
	}






}
