/*
 * Shows a paged 4-by-8 thumbnail grid of album entries. The grid holds either parts from one of
 * six categories or suits, and the room's state parameters restore the category, page and tab.
 * Start seeds or reads those parameters, builds the two-tab panel, then calls album_update.
 * album_update starts a coroutine that requests an AlbumPage, waits for ServerData downloads,
 * stores the result in list, redraws the page label and fills the cells. The cells are created
 * once and reused, guarded by form_flag. Page buttons, tab clicks and the category button change
 * page_no, zmode or album_mode and rerun album_update, and clicking a filled cell opens a detail
 * room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GeneralAlbum : GeneralRoom{
	
	//アルバムの表示するパネルの位置
	public const float AlbumOffsetX = 30f;
	public const float AlbumOffsetY = 0f;
	/// <summary>
	/// Grid capacity: 4 rows of 8 cells, matching the nested loops that build albumcell.
	/// </summary>
	private const int albumcell_max = 32;
	
	public GameObject TabsPrefab;
	public GameObject AlbumPrefab;
	public int page_no;
	public int page_max;
	/// <summary>
	/// The last downloaded page; its "entries" fill the cells and its "pageNum" sets page_max.
	/// </summary>
	FuzzyValue list;
	bool form_flag = false; //アルバムセルを作っているか？
	/// <summary>
	/// OnClickCategory steps through this order and wraps after index 5, and zCategoryName and
	/// zCategoryLabel are indexed by the same value, so all three must stay in the same order.
	/// </summary>
	enum zcategory { body , arm1 , arm2 , arm3 , material , blueprint };
	zcategory zmode;
	string[] zCategoryName = {"ボディ", "メイン", "サブ", "アシスト", "マテリアル", "設計図"};
	string[] zCategoryLabel = {"body", "arm1", "arm2", "arm3", "material", "blueprint"};
	
	/// <summary>
	/// false is the parts tab (index 0) and true is the suit tab (index 1).
	/// </summary>
	bool album_mode = false;
	public GameObject[] albumcell = new GameObject[albumcell_max];

	
	public void Start(){

		// A parameter count of 1 is treated as a first visit, so type, page and mode are seeded
		// for later restores; otherwise a saved type that matches no label leaves zmode at its
		// default, body.
		if(StateParams.Count == 1) {
			form_flag = false;
			zmode = zcategory.body;
			stateParams["type"] = zCategoryLabel[(int)zmode];
			stateParams["page"] = page_no;
			stateParams["mode"] = false;
		} else {
			if((string)StateParams["type"] == "body") { zmode = zcategory.body; }
			if((string)StateParams["type"] == "arm1") { zmode = zcategory.arm1; }
			if((string)StateParams["type"] == "arm2") { zmode = zcategory.arm2; }
			if((string)StateParams["type"] == "arm3") { zmode = zcategory.arm3; }
			if((string)StateParams["type"] == "material") { zmode = zcategory.material; }
			if((string)StateParams["type"] == "blueprint") { zmode = zcategory.blueprint; }
			page_no = StateParams["page"];
		}
		
		var tabs = (GameObject)Instantiate(TabsPrefab);
		tabs.transform.name = "Tabs";
		tabs.SetParentEx(gameObject, false);
		tabs.GetComponent<TabPanel>().SetLabel(0, "パーツ");
		tabs.GetComponent<TabPanel>().SetLabel(1, "ゼンマロイド");
		tabs.GetComponent<TabPanel>().OnChoice += OnTabClick;
		tabs.GetComponent<UIWidget>().topAnchor.Set(0, 75);
		tabs.GetComponent<UIWidget>().SetAnchor(transform);
		
		// The saved mode decides which tab starts selected.
		if(StateParams["mode"]){
			album_mode = true;
			tabs.GetComponent<TabPanel>().SelectedIndex = 1;
		} else {
			album_mode = false;
			tabs.GetComponent<TabPanel>().SelectedIndex = 0;
		}
		
		category_name_set();
		album_update();
		screen_name();
	}
	
	public void album_update(){
		// Parts mode requests the current category label, while suit mode always requests "suit"
		// and ignores zmode.
		if (!album_mode) { AlbumInstantiate(zCategoryLabel[(int)zmode],page_no); }
		else { AlbumInstantiate("suit",page_no); }
		
	}
	
	public void AlbumInstantiate(string set_category , int set_no){
		StartCoroutine (_AlbumInstantiate (set_category,set_no));
	}
	
	/// <summary>
	/// album.Data is read only after ServerData.WaitForDownloads finishes, and list must be set
	/// before page_draw reads "pageNum".
	/// </summary>
	public IEnumerator _AlbumInstantiate(string set_category , int set_no){
		Debug.Log("1. " + set_category);
		AlbumPage album = new AlbumPage(set_category , set_no);
		yield return StartCoroutine (ServerData.WaitForDownloads());
		this.list = album.Data;
		page_draw();
		if (!form_flag) {
			for(int y=0;y<4;y++) {
				for(int x=0;x<8;x++) {
					// Example: x=3, y=2 gives albumNo 19 at localPosition (3*90+30, 300-2*90) =
					// (300, 120).
					int albumNo = x + y * 8;
					albumcell[albumNo] = ((GameObject)Instantiate(AlbumPrefab));
					albumcell[albumNo].transform.name = "albumcell" + albumNo;
					albumcell[albumNo].SetParentEx(transform.Find("AlbumPanel").gameObject , false);
					albumcell[albumNo].transform.localPosition = new Vector3(x * 90f + AlbumOffsetX, 300f - y * 90f, 0);
					albumcell[albumNo].transform.localScale = new Vector3(0.32f , 0.32f , 1f);
					albumcell[albumNo].GetComponent<UnitThumbnail>().Clickable = true;
					albumcell[albumNo].GetComponent<UnitThumbnail>().OnClick += EntryClick;
				}
			}
			form_flag = true;
		}
		
		
		// Cells past the page's entry count are hidden rather than destroyed, so the pool of 32
		// stays intact.
		for(int i=0;i<albumcell_max;i++) {
			if(i < list["entries"].Count) {
				albumcell[i].SetActive(true);
			} else {
				albumcell[i].SetActive(false);
			}
		}
		for(int i=0;i<albumcell_max;i++) {
			albumcell[i].GetComponent<UnitThumbnail>().Data = list["entries"][i];
		}

	}
	
	
	/// <summary>
	/// Null cells are ignored; parts open UnitDetail under "info", and suits open AlbumSuit under
	/// "suit", which GeneralAlbumSuit.Start reads back.
	/// </summary>
	public void EntryClick(UnitThumbnail entry) {
		if (entry.Data.IsNull()) {
			return;
		}
		if(!album_mode){
			GeneralTop.Backer.PushBackHistory(null);
			GeneralTop.Instance.ChangeRoom(Room.UnitDetail , "info" , entry.Data.Value );
			ManagerSFX.Play(DataSFX.content.s01_btn);
		} else {
			GeneralTop.Backer.PushBackHistory(null);
			GeneralTop.Instance.ChangeRoom(Room.AlbumSuit , "suit" , entry.Data.Value );
			ManagerSFX.Play(DataSFX.content.s01_btn);
		}
	}
	
	/// <summary>
	/// Either tab resets to the first page and stores the mode so Start can restore it.
	/// </summary>
	public void OnTabClick(int tab) {
		if (tab == 0) {
			album_mode = false;
			stateParams["mode"] = false;
			page_no=0;
			album_update();
			page_draw();
			screen_name();
		} else {
			album_mode = true;
			stateParams["mode"] = true;
			page_no=0;
			album_update();
			page_draw();
			screen_name();
		}
	}

	/// <summary>
	/// The suit tab hides the category selector and clears the navigation text.
	/// </summary>
	public void screen_name() {
		if(!album_mode) {
			GeneralTop.Instance.RoomCaption = "図鑑";
			GeneralTop.Instance.NavigationText = "種別ボタンをタップすると並び順が変わります。"
				+ "　　　　　　　　　　　　　　　　　　　　"
				+ "「パーツ」ボタンと「ゼンマロイド」ボタンをタップすると一覧が切り替わります。"
				+ "　　　　　　　　　　　　　　　　　　　　";
			Transform parts_category = transform.Find("AlbumCategory");
			parts_category.gameObject.SetActive(true);
		} else {
			GeneralTop.Instance.RoomCaption = "図鑑";
			GeneralTop.Instance.NavigationText = "";
			Transform parts_category = transform.Find("AlbumCategory");
			parts_category.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each page button plays its sound before the guard, so it sounds even when the page does not
	/// change.
	/// </summary>
	public void OnClickBtFront(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (page_no == 0) { return; }
		page_no = 0;
		album_update();
		page_draw();
	}
	
	public void OnClickBtLeft(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (page_no == 0) { return; }
		page_no--;
		if (page_no < 0) {page_no = 0;}
		album_update();
		page_draw();
	}
	
	public void OnClickBtRight(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// Example with page_max 5: from page 3 one press goes to 4, and the next press returns at
		// the guard.
		if (page_no == page_max-1) { return; }
		page_no++;
		if (page_no > page_max-1) {page_no = page_max-1;}
		album_update();
		page_draw();
	}
	
	public void OnClickBtEnd(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (page_no == page_max-1) { return; }
		page_no = page_max-1;
		album_update();
		page_draw();
	}
	
	/// <summary>
	/// The label is 1-based: page_no 0 with pageNum 3 shows "1/3", and the page is saved for Start
	/// to restore.
	/// </summary>
	public void page_draw(){
		page_max = (int)list["pageNum"];
		UILabel page = GameObject.Find("AlbumPage/Label").GetComponent<UILabel>();
		page.text = (page_no+1)+ "/" + page_max;
		stateParams["page"] = page_no;
	}
	
	/// <summary>
	/// Changing category always returns to the first page.
	/// </summary>
	public void OnClickCategory(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		page_no=0;
		
		zmode++;
		// Example: from blueprint (5) the increment gives 6, which wraps back to body.
		if((int)zmode>5){
			zmode=zcategory.body;
		}
		Debug.Log("カテゴリー番号は　" + zmode);
		stateParams["type"] = zCategoryLabel[(int)zmode];
		album_update();
		
		category_name_set();
		
	}
	
	/// <summary>
	/// The label is found by a scene-wide path, not under this room's transform.
	/// </summary>
	public void category_name_set(){
		UILabel radio = GameObject.Find("AlbumCategory/sel_bt/Label").GetComponent<UILabel>();
		radio.text = zCategoryName[(int)zmode];
	}
	
}
