/*
 * Shop room: buys cube packs through the store and spends cubes on garage, friend-slot and stamina
 * extensions. Start disables the three spend buttons, then loads the coin balance, availability
 * flags and sale list from the server. It copies the list into ShopMasterTable, waits for the
 * purchase system to initialise, and lays out one cloned tile per product. Purchases and spends
 * refresh through CheckServer, which reloads coins and flags and re-enables buttons via BtCheck.
 * Update polls static flags that other code can set: stores_chksvr_flag requests a refresh, and
 * Dialog_flag keeps the store dialog visible.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using NoahUnity;
using TeamUtility.Serialization.FastJson;


public class GeneralShop : GeneralRoom
{
	private int coin_now;				//現在の保有コインを格納する。
	private bool now_garage;			//ガレージ枠を拡張できるよ
	private bool now_generosity;		//フレンド枠を拡張できるよ
	private bool now_recovery;			//現在のスタミナ値でスタミナ回復商品が購入できるかどうか
	/// <summary>
	/// These per-tile arrays are sized by itemchapterbase_max (6). Index i matches both the tile
	/// named "item" + i and row i of sale_list.
	/// </summary>
	private GameObject[] clones = new GameObject[itemchapterbase_max];
	private int[] itemValue = new int[itemchapterbase_max];
	private int[] itemPerset = new int[itemchapterbase_max];
	private int[] itemPrice = new int[itemchapterbase_max];
	private FuzzyValue list;
	public GameObject TermsDisplayer;
	
	const int itemchapterbase_max = 6;
	private int item_max;
	/// <summary>
	/// Other code sets this to ask for a refresh. Update starts CheckServer on the next frame and
	/// clears the flag, so several sets within one frame give a single refresh.
	/// </summary>
	public static bool stores_chksvr_flag = false;
	/// <summary>
	/// A frame countdown that Update lowers by one each frame while it is positive.
	/// </summary>
	private int store_wait;
	
	
	/// <summary>
	/// Counts frames while Dialog_flag is set. After every 31 frames it resets, and Dialog_sw flips
	/// between 0 and 1.
	/// </summary>
	public static int Dialog_ct;
	int Dialog_sw;
	public static bool Dialog_flag;
	public static bool errdata_flag;
	
	public IEnumerator Start()
	{
		// The spend buttons stay disabled until the server flags are known; BtCheck below enables
		// them.
		BtClear();
		
		store_wait = 0;

		var ready = new CoinReady(true);
		var status = new PlayerStatus(true);
		yield return StartCoroutine( ServerData.WaitForDownloads() );
		yield return StartCoroutine( ManagerVoice.Load( DataVoice.content.v11_moneyReaction ) );
		
		coin_now = (int)status[ "coin" ];
		
		GameObject coinObject = GameObject.Find( "FourParams/Coin" ).gameObject;
		SymbolizedParam coinParam = coinObject.GetComponent<SymbolizedParam>();
		coinParam.Value = coin_now.ToString();
		now_garage = (bool)ready[ "use_garage" ];
		now_generosity = (bool)ready[ "use_generosity" ];
		now_recovery = (bool)ready[ "use_recovery" ];
		BtCheck();
		
		item_max = ready["sale_list"].Count;								//アイテムのリスト数
		
		//ここから商品内容を決めるソースです。
		ShopMasterTable.SetMasterID();
		// ShopMasterTable is filled before CheckShopMaster runs, so the check sees every product
		// in this sale list.
		for(int i = 0;i < item_max;i++)
		{
			ShopMasterTable.SetProductID(i, (string)ready.Data["sale_list"][i]["product_id"]);
			ShopMasterTable.SetItemNum(i, (int)ready.Data["sale_list"][i]["num"]);
			ShopMasterTable.SetPrice(i, (int)ready.Data["sale_list"][i]["price"]);
		}
		//ここまで
		
		ShopMasterTable.initialized = ShopMasterTable.CheckShopMaster();	//商品をサーバーから取れているかチェック
		
		// Tile building waits until the purchase singleton has finished initialising.
		yield return GirlsMechPurchase.Instance.WaitInit();					//商品をストアから取れているかチェック
		
		#region 商品設定
		
		float set_x = -230;		//名前の変更無し
		float set_y = 45;
		int set_ct = 0;
		
		// Tiles are placed three per row. x starts at -230 and grows by 180; after the third tile,
		// x returns to -230 and y drops by 145. So tiles 0 to 2 sit at x -230, -50 and 130 with y
		// 45, and tile 3 sits at (-230, -100).
		for(int i = 0;i < item_max;i++)
		{
			
			Debug.Log(ready.Data["sale_list"][i]["num"]);
			
			
			itemPerset[i] = (int)ready[ "sale_list" ][i]["num"];
			itemPrice[i] = (int)ready[ "sale_list" ][i]["price"];
			
			//クローンを作る
			clones[i] = (GameObject)Instantiate(transform.Find( "Topbase/TopRight/itemchapterbase" ).gameObject);
			// The name "item" + i is how OnClickCoin later maps a clicked tile back to its product
			// row.
			clones[i].transform.name = "item" + i;
			//これは親にそのオブジェクトを登録すると言ってみよう。
			clones[i].SetParentEx(transform.Find( "Topbase/TopRight" ).gameObject, false);
			//Activeの状態
			clones[i].SetActive(true);
			//クローンを貼った場合のx,y座標
			clones[i].transform.localPosition = new Vector3(set_x ,set_y ,0);
			
			//X座標を増やす（名前変更）
			set_x = set_x + 180f;
			set_ct ++;
			if(set_ct > 2)
			{
				set_x = -230;
				set_y = set_y - 145;
				set_ct = 0;
			}
			
			//個数(数量)
			GameObject t1 = clones[i].transform.Find( "perset/Label" ).gameObject;
			UILabel s1 = t1.GetComponent<UILabel>();
			s1.text = "[000000]" + itemPerset[i] + "個[-]";
			//金額
			GameObject t2 = clones[i].transform.Find( "price/Label" ).gameObject;
			UILabel s2 = t2.GetComponent<UILabel>();
			// Groups the yen price with separators, so 1200 shows as 1,200.
			s2.text = "[000000]￥" + string.Format("{0:#,0}",itemPrice[i]) + "[-]";
			
			
			//個数お得表示
			if( i > 0)
			{
				// The bonus count compares against the first product's unit price using integer
				// division. With product 0 at 120 for 1 and this one at 600 for 6, (120 × 6 − 600)
				// / 120 = 1 extra. Product 0 is the baseline, so its badge is hidden.
				itemValue[i] = ( itemPrice[0] * itemPerset[i] - itemPrice[i] ) / itemPrice[0];
				
				//個数お得表示
				GameObject t3 = clones[i].transform.Find( "value/Label" ).gameObject;
				UILabel s3 = t3.GetComponent<UILabel>();
				s3.text = "[FEEE01]" + itemValue[i] + "[-][FFFFFF]個\nお得![-]";
				
				GameObject t4 = clones[i].transform.Find( "value" ).gameObject;
				t4.SetActive( true );
			}
			else
			{
				GameObject t4 = clones[i].transform.Find( "value" ).gameObject;
				t4.SetActive( false );
			}
		}
		
		#endregion 商品設定終了
		
		// The offer button appears only when offers are enabled, and its "new" badge only when a
		// new offer is waiting.
		if ( NoahUnity.Noah.Instance.GetOfferFlag() )
		{
			transform.Find( "Topbase/offerBt" ).gameObject.SetActive( true );
			if ( NoahUnity.Noah.Instance.HasNewOffer() )
				transform.Find( "Topbase/offerBt/new" ).gameObject.SetActive( true );
		}
		
		string filePath = MyApplication.persistentDataPath + "/receipt.dat";
		// A saved receipt file sets StoresHandler.power_on_flag.
		if(File.Exists(filePath) == true)
			StoresHandler.power_on_flag = true;
	}
	
	
	private void Update()
	{
		if(store_wait > 0)
			store_wait --;
		
		if( stores_chksvr_flag == true)
		{
			StartCoroutine(CheckServer());
			stores_chksvr_flag = false;
		}
		
		
		if(Dialog_flag == true)
		{
			Dialog_ct ++;
			
			GameObject stonOb = transform.Find( "Topbase/storesBox" ).gameObject;
			stonOb.SetActive( true );
			if(Dialog_ct > 30)
			{
				Dialog_ct = 0;
				Dialog_sw = 1 - Dialog_sw;
			}
		}
		else
		{
			GameObject stonOb = transform.Find( "Topbase/storesBox" ).gameObject;
			stonOb.SetActive( false );
		}
	}
	
	private void storesDialog_on()
	{
		GameObject stonOb = transform.Find( "Topbase/storesBox" ).gameObject;
		stonOb.SetActive( true );
	}
	
	private void storesDialog_off()
	{
		GameObject stonOb = transform.Find( "Topbase/storesBox" ).gameObject;
		stonOb.SetActive( false );
	}
	
	
	private void UseCoin( string type)
	{
			var condition = new Dictionary<string, object>()
			{
				{"use", type}
			};
			// Posted without a callback; the callers start CheckServer right after to reload coins
			// and flags.
			ApiConnector.getInstance().Post( "CoinUse", condition );
	}

	//サーバーから情報を貰ってくる
	private IEnumerator CheckServer()
	{
		// SealControl here is paired with OpenControl at the end, and the loading counter is
		// raised and lowered the same way, so both stay balanced once the downloads finish.
		GeneralTop.Instance.RefreshStatus();
		
		SealControl();
		GeneralTop.Instance.LoadingIndicator.ActiveCount += 1;
		
		var ready = new CoinReady(true);
		var status = new PlayerStatus(true);
		yield return StartCoroutine( ServerData.WaitForDownloads() );
		
		coin_now = (int)status[ "coin" ];
		
		now_garage = (bool)ready[ "use_garage" ];
		now_generosity = (bool)ready[ "use_generosity" ];
		now_recovery = (bool)ready[ "use_recovery" ];
		BtCheck();
		
		GeneralTop.Instance.LoadingIndicator.ActiveCount -= 1;
		
		OpenControl();
	}
	
	private void BtClear()
	{
		UIButton btn_syouhi1 = transform.Find( "Syouhibase/koumoku1/syouhiBt1" ).GetComponent<UIButton>();
		btn_syouhi1.isEnabled = false;
		
		UIButton btn_syouhi2 = transform.Find( "Syouhibase/koumoku2/syouhiBt2" ).GetComponent<UIButton>();
		btn_syouhi2.isEnabled = false;
		
		UIButton btn_syouhi3 = transform.Find( "Syouhibase/koumoku3/syouhiBt3" ).GetComponent<UIButton>();
		btn_syouhi3.isEnabled = false;
	}
	
	/// <summary>
	/// Each button is enabled exactly when its server flag is true.
	/// </summary>
	private void BtCheck()
	{
		
		UIButton btn_syouhi1 = transform.Find( "Syouhibase/koumoku1/syouhiBt1" ).GetComponent<UIButton>();
		if( now_garage == true)
			btn_syouhi1.isEnabled = true;
		else
			btn_syouhi1.isEnabled = false;
		
		UIButton btn_syouhi2 = transform.Find( "Syouhibase/koumoku2/syouhiBt2" ).GetComponent<UIButton>();
		if( now_generosity == true)
			btn_syouhi2.isEnabled = true;
		else
			btn_syouhi2.isEnabled = false;
		
		UIButton btn_syouhi3 = transform.Find( "Syouhibase/koumoku3/syouhiBt3" ).GetComponent<UIButton>();
		if( now_recovery == true)
			btn_syouhi3.isEnabled = true;
		else
			btn_syouhi3.isEnabled = false;
	}
	
	public void OnClickCoin( GameObject obj)
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		
		// Matches the clicked tile's name against "item0" up to "item{item_max-1}" to find its
		// ShopMasterTable row.
		for( int i = 0; i < item_max; i++)
		{
			if( obj.name == (string)string.Format("item{0}", i))
			{
				string check_id = ShopMasterTable.GetShopMaster(i).product_id;
				Debug.Log("選択された商品 : " + check_id);
				
				// Raises the loading counter and calls SealControl. PurchaseCallback undoes both
				// whatever the outcome.
				GeneralTop.Instance.LoadingIndicator.ActiveCount += 1;
				
				SealControl();
				StartCoroutine(CoinPurchase(check_id));
			}
		}
	}
	
	IEnumerator CoinPurchase(string productID)
	{
		yield return GirlsMechPurchase.Instance.Purchase(productID, PurchaseCallback );
	}
	
	void PurchaseCallback( bool succese, string productID )
	{
		// Runs on both success and failure, closing the state opened in OnClickCoin before
		// deciding whether to refresh.
		GeneralTop.Instance.LoadingIndicator.ActiveCount -= 1;
		OpenControl();
		
		if( !succese )
			return;

		// 画面更新
		if ( productID != null)
		{
			StartCoroutine(CheckServer());
			ManagerVoice.Play( DataVoice.content.v11_moneyReaction );
		}
	}
	
	//消耗品
	public void OnClickGarage()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );

		// Only checks here for a nonzero balance. The confirmation's callback then calls UseCoin,
		// refreshes through CheckServer and reports completion.
		if( coin_now > 0)
		{
			GeneralTop.Veil.OkCancelMessage( "キューブx1を使用してガレージx5の拡張を行います。\nよろしいですか？", delegate{
				UseCoin("garage");
				StartCoroutine(CheckServer());
				ManagerVoice.Play( DataVoice.content.v11_moneyReaction );
				GeneralTop.Veil.PopupMessage( "拡張を行いました！" );
			}, "normal", "はい");
		}
		else
		{
			//「キューブが不足しています」というポップアップを表示
			GeneralTop.Veil.PopupMessage("キューブが不足しています", "warning");
		}
	}
	
	public void OnClickGenerosity()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );

		if( coin_now > 0)
		{
			GeneralTop.Veil.OkCancelMessage( "キューブx1を消費してフレンド枠x5の拡張を行います。\nよろしいですか？", delegate{
				UseCoin("generosity");
				StartCoroutine(CheckServer());
				ManagerVoice.Play( DataVoice.content.v11_moneyReaction );
				GeneralTop.Veil.PopupMessage( "拡張を行いました！" );
			}, "normal", "はい");
		}
		else
		{
			//「キューブが不足しています」というポップアップを表示
			GeneralTop.Veil.PopupMessage("キューブが不足しています", "warning");
		}
	}
	
	public void OnClickRecovery()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		
		if( coin_now > 0)
		{
			// Same flow as the two extensions above, except that no completion popup follows.
			GeneralTop.Veil.OkCancelMessage( "スタミナ回復を行いますか?", delegate{
				UseCoin("recovery");
				StartCoroutine(CheckServer());
				ManagerVoice.Play( DataVoice.content.v11_moneyReaction );
			}, "normal", "はい");
		}
		else
		{
			//「キューブが不足しています」というポップアップを表示
			GeneralTop.Veil.PopupMessage("キューブが不足しています", "warning");
		}
	}



	public void agreement_OnClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// Opens the terms window on its "Sales" section.
		var window = GeneralTop.Veil.PopupWindow( TermsDisplayer );
		window.GetComponent<TermsDisplayer>().Show( "Sales" );
		
	}

	public void offer_OnClick()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		NoahUnity.Noah.Instance.Offer( ADHandler.guid_dat, NoahUnity.Noah.Orientation.VERTICAL );
	}
}
