/*
 * Builds a collapsible help list from help data loaded by AppHelps: each top-level entry becomes a
 * heading row and each of its "items" an indented child row whose hidden Content label holds the
 * body text. Start fills the parallel state arrays and the row objects in one shared flat order,
 * then form_point_set lays out the rows. HelpButtonH toggles a heading, re-runs the layout and
 * scrolls to that heading. HelpButtonS copies a child's content into the HelpWindow, and two
 * marker strings start a tutorial instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralHelp : GeneralRoom {
	/// <summary>
	/// Parallel arrays indexed by the flat row number (heading, its items, next heading…); headings
	/// and items together must stay within 100 entries.
	/// </summary>
	GameObject[] helpforms = new GameObject[100];
	FuzzyValue list;
	float[] helpforms_y = new float[100];
	int[] helpforms_type = new int[100];
	bool[] helpforms_flag = new bool[100];
	/// <summary>
	/// 0 = heading collapsed, 1 = expanded; only read for headings.
	/// </summary>
	int[] helpforms_open = new int[100];
	/// <summary>
	/// Set only for items; headings keep the default 0.
	/// </summary>
	int[] helpforms_parent_no = new int[100];

	public int helpform_max;
	public int helpform_allmax;
	public int subform_ct;
	public Texture2D Hup;
	public Texture2D Hdown;

	public IEnumerator Start() {
		var helps = new AppHelps();
		// The lists below are built only after the help data has finished loading.
		yield return StartCoroutine(helps);

		// HelpJSONを読み込み保存
		list = helps.Data;

		subform_ct = 0;

		GameObject SubTemplate = transform.Find("HelpWindow/ScrollView/Content/plate").gameObject;
		SubTemplate.SetActive(false);

		//ヘルプをボックスビルド。管理番号を振り分ける。
		int forms_ct = 0;
		int  oyaform = 0;

		helpform_allmax = 0;

		// First pass fills only state; e.g. heading A with 2 items then heading B with none gives
		// rows 0 (A), 1 and 2 (parent 0), 3 (B), helpform_allmax = 4.
		for(int i = 0;i < list.Count;i++){
			helpforms_type[forms_ct] = 0;	// 大タイプ
			helpforms_open[forms_ct] = 0;	//中身見せるかどうか
			helpforms_flag[forms_ct] = true;	//中身見せるかどうか
			oyaform = forms_ct;
			helpform_allmax++;
			forms_ct++;

			//もし子供があるなら
			if((list[i]["items"].Count) > 0){
				for(int j = 0;j < list[i]["items"].Count;j++){
					helpforms_type[forms_ct] = 1;	// 中タイプ
					helpforms_open[forms_ct] = 0;	//中身見せるかどうか
					helpforms_flag[forms_ct] = false;	//中身見せるかどうか
					helpforms_parent_no[forms_ct] = oyaform;
					helpform_allmax++;
					forms_ct++;

				}
			}
		}

		// +++ 大タイトルのリストを作成 +++ //
		helpform_max = list.Count;
		int formcount = 0;

		// Second pass must visit entries in the same order as the first, so each object in
		// helpforms lines up with its state slots.
		for (int i = 0; i < helpform_max; i++) {
			//ヘルプフォームをビルド
			helpforms[formcount] = (GameObject)Instantiate (transform.Find ("ScrollView/HelpformH").gameObject);
			helpforms[formcount].transform.name = "helpform" + formcount;
			helpforms[formcount].SetParentEx (transform.Find ("ScrollView").gameObject, false);
			helpforms[formcount].SetActive (true);
			// Provisional position; form_point_set repositions every row.
			helpforms[formcount].transform.localPosition = new Vector3 (0f, -100f * formcount, 0);
			GameObject label = helpforms[formcount].transform.Find ("Label").gameObject;
			UILabel labelScript = label.GetComponent<UILabel> ();
			labelScript.text = (string)list [i] ["name"];
			formcount++;


			//もし子供があるなら
			if ((list [i] ["items"].Count) > 0) {
				for (int j = 0; j < list [i] ["items"].Count; j++) {
					//ヘルプフォームを子供として追加
					helpforms[formcount] = (GameObject)Instantiate (transform.Find ("ScrollView/HelpformS").gameObject);
					helpforms[formcount].transform.name = "helpform" + formcount;
					helpforms[formcount].SetParentEx (transform.Find ("ScrollView").gameObject, false);
					helpforms[formcount].SetActive (true);
					helpforms[formcount].transform.localPosition = new Vector3 (20f, -100f * formcount, 0);

					//文字の座標
					GameObject sublabel = helpforms[formcount].transform.Find ("Label").gameObject;
					UILabel sublabelScript = sublabel.GetComponent<UILabel> ();
					sublabelScript.text = (string)list [i] ["items"] [j] ["name"];
					GameObject subcontent = helpforms[formcount].transform.Find ("Content").gameObject;
					UILabel subcontentScript = subcontent.GetComponent<UILabel> ();
					subcontentScript.text = (string)list [i] ["items"] [j] ["content"];
					formcount++;
					subform_ct++;

				}
			}
		}

		// Items start with flag false, so this first layout shows only the headings.
		form_point_set();

		transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
	}

	//表示するヘルプを整理して、座標を適正な位置にセット
	public void form_point_set(){
		// c counts visible rows, so hidden rows leave no gap: in the example above, with A
		// expanded B lands at -300, and with A collapsed at -100.
		int c = 0;
		//ヘルプファーストビルド！
		for(int i = 0;i < helpform_allmax;i++){
			//矢印の向きをセットする
			if(helpforms_type[i] == 0){
				if(helpforms_open[i] == 0){
					helpforms[i].transform.Find("Arrow").GetComponent<UILabel>().text = "▼";
				}else{
					helpforms[i].transform.Find("Arrow").GetComponent<UILabel>().text = "▲";
				}
			}

			if(helpforms_flag[i]){
				// Remembered so HelpButtonH can scroll to this row.
				helpforms_y[i] = -100 * c;
				if(helpforms_type[i] == 0){
					helpforms[i].transform.localPosition = new Vector3(0f, -100 * c, 0);
				}else{
					helpforms[i].transform.localPosition = new Vector3(20f, -100 * c, 0);
				}
				helpforms[i].SetActive(true);
				c++;
			}else{
				helpforms[i].SetActive(false);
			}
		}
	}

	//ヘルプボタンを押す
	public void HelpButtonH(){
		// Row objects are named "helpform" + index, an 8-character prefix, so Substring(8) on
		// "helpform3" yields heading index 3, which the unnumbered toggle flips between 0 and 1.
		ManagerSFX.Play(DataSFX.content.s01_btn);

		//管理ナンバーを出す
		int atai = int.Parse(UIButton.current.transform.name.Substring(8));

		//子供たちを全て閉じるフラグを、そして父親を開くフラグを建てる
		helpforms_open[atai] = 1 - helpforms_open[atai];
		//子供のフラグ
		for(int i = 0;i < helpform_allmax;i++){
			// Shows or hides every item whose parent is the clicked heading, following its new
			// open state.
			if(( helpforms_type[i] == 1 ) && ( helpforms_parent_no[i] == atai )){
				if( helpforms_open[atai] == 0 ){
					helpforms_flag[i] = false;
				}
				if( helpforms_open[atai] == 1 ){
					helpforms_flag[i] = true;
				}
			}
		}

		//上下のヘルプを消す
		form_point_set();

		//中身を消す
		GameObject MessageObj = transform.Find("HelpWindow/ScrollView/Content").gameObject;
		UILabel MessageScript = MessageObj.GetComponent<UILabel>();
		// Collapsing or expanding clears any shown body back to the prompt and hides the plate.
		MessageScript.text = "項目を選んでください。";

		GameObject SubTemplate = transform.Find("HelpWindow/ScrollView/Content/plate").gameObject;
		SubTemplate.SetActive(false);

		// Deferred via DelayedCaller; for a heading at y = -300 the panel moves to 500 and
		// clipOffset to -500, keeping the two offsets opposite.
		DelayedCaller.CallDelayed(this, () => {
			//少しズラす
			GameObject scrollview = transform.Find("ScrollView").gameObject;
			float aa = ((helpforms_y[atai]-200)) * -1;
			float bb = (helpforms_y[atai]-200);
			scrollview.transform.localPosition = new Vector3(180f, aa, 0);
			UIPanel panel = scrollview.GetComponent<UIPanel>();
			panel.clipOffset = new Vector2(0, bb);
			transform.Find("ScrollView").GetComponent<UIScrollView>().UpdateScrollbars();
		}, 1);
	}

	public void HelpButtonS(){
		ManagerSFX.Play(DataSFX.content.s01_btn);


		// The clicked button's name locates its row under ScrollView, whose Content label holds
		// the item's body text.
		GameObject widgetObj = transform.Find(  "ScrollView/"+UIButton.current.transform.name ).transform.Find("Content").gameObject;
		UILabel widgetScript = widgetObj.GetComponent<UILabel>();

		string mes = widgetScript.text;

		Debug.Log(mes);

		GameObject MessageObj = transform.Find("HelpWindow/ScrollView/Content").gameObject;
		UILabel MessageScript = MessageObj.GetComponent<UILabel>();
		MessageScript.text=mes;

		GameObject SubTemplate = transform.Find("HelpWindow/ScrollView/Content/plate").gameObject;
		SubTemplate.SetActive(true);

		DelayedCaller.CallDelayed(this, () => {
			transform.Find("HelpWindow/ScrollView").GetComponent<UIScrollView>().ResetPosition();
		}, 1);

        // A body exactly "!TUTORIAL1" or "!TUTORIAL2" is a marker: the text is blanked and, on
        // confirmation, GotoQuest runs with -1 or -2 after QuestReturn is set to Room.Help.
        if (mes == "!TUTORIAL1") {
            MessageScript.text = string.Empty;
            GeneralTop.Veil.OkCancelMessage("チュートリアルを再生します。よろしいですか？", () => {
                MyApplication.QuestReturn = Room.Help;
                MyApplication.GotoQuest(-1);
            }, "normal", "はい");
        }
        if (mes == "!TUTORIAL2") {
            MessageScript.text = string.Empty;
            GeneralTop.Veil.OkCancelMessage("チュートリアルを再生します。よろしいですか？", () => {
                MyApplication.QuestReturn = Room.Help;
                MyApplication.GotoQuest(-2);
            }, "normal", "はい");
        }


	}

}
