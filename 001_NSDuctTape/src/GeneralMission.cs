/*
 * Builds the mission room: a two-tab panel that switches between a daily and a normal mission
 * list. Each list is a window instantiated from the same prefab and filled by missionList. Start
 * begins the asynchronous read, then sets up the tabs and the exclamation marks that forms for
 * achieved missions switch on. A claim in any form leads back to newList, which saves the scroll
 * positions, hides the marks, destroys both windows and reads again; the rebuilt windows restore
 * the saved positions. listMode remembers the selected tab, so a reload shows the same list.
 */
using System.Collections;
using System.Collections.Generic;

public class GeneralMission : GeneralRoom
{
  public UnityEngine.GameObject missionwindowPrefab;
  public UnityEngine.GameObject TabsPrefab;

  private UnityEngine.GameObject DailyMissionWindow;
  private UnityEngine.GameObject NormalMissionWindow;
		private int listMode;
  /// <summary>
  /// Both flags are 0 until their window has been built once. After that, 1 marks a rebuild, which
  /// restores the saved position instead of resetting the scroll.
  /// </summary>
  private int dailyReload;
  private int normalReload;
  private UnityEngine.Vector3 dailyPos;
  private UnityEngine.Vector3 normalPos;
  private UnityEngine.GameObject ExMarkD;
  private UnityEngine.GameObject ExMarkN;

  private void Start(){

	dailyReload = 0;
			normalReload = 0;

			missionListRead();

	listMode = 0;

	UnityEngine.GameObject g = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(TabsPrefab);
	g.name = "Tabs";
	g.SetParentEx(gameObject);
	g.GetComponent<TabPanel>().SetLabel(0, "デイリー");
	g.GetComponent<TabPanel>().SetLabel(1, "ノーマル");
	g.GetComponent<TabPanel>().OnChoice += OnTabClick;
	g.GetComponent<UIWidget>().topAnchor.Set(0,75);
	g.GetComponent<UIWidget>().SetAnchor(transform);
	g.GetComponent<TabPanel>().SelectedIndex = 0;

	// The marks are moved under their tab buttons and drawn one depth above the tab label.
	// missionForm later finds them at Tabs/Tab0/ExMarkDaily and Tabs/Tab1/ExMarkNormal.
	ExMarkD = transform.Find("ExMarkDaily").gameObject;
	ExMarkD.SetParentEx(transform.Find("Tabs/Tab0").gameObject);
	ExMarkD.GetComponent<UIWidget>().depth = transform.Find("Tabs/Tab0/Label").GetComponent<UIWidget>().depth + 1;
	ExMarkD.SetActive(false);
	ExMarkD.transform.localPosition = new UnityEngine.Vector3(-105,35,0);


	ExMarkN = transform.Find("ExMarkNormal").gameObject;
	ExMarkN.SetParentEx(transform.Find("Tabs/Tab1").gameObject);
	ExMarkN.GetComponent<UIWidget>().depth = transform.Find("Tabs/Tab1/Label").GetComponent<UIWidget>().depth + 1;
	ExMarkN.SetActive(false);
	ExMarkN.transform.localPosition = new UnityEngine.Vector3(-105,35,0);
  }


  private void TakeReward(int missionId){
	var post = new Dictionary<string, object>();
	post.Add("mission", missionId);

	ApiConnector.getInstance().Post("MissionHonor", post, (ApiConnector.Response response) => {
		});
  }


  public void DailyMissionListInstantiate(FuzzyValue missiondata){
	//missionwindow生成 →missionList呼び出し
	DailyMissionWindow = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(missionwindowPrefab);
	DailyMissionWindow.GetComponent<UIRect>().SetAnchor(this.gameObject, 27, -100, -27,200);//anchor上下左右の設定
	   //ここまでで全てstartアンカーの設定
	DailyMissionWindow.SetParentEx(this.gameObject); // newtagのモデルを親tagの下に貼り付ける。position0になる
	int mission_type = 0; //デイリー＝0　ノーマル＝1
	DailyMissionWindow.GetComponent<missionList>().SetWindow(missiondata, mission_type);

	// The first build resets the scroll view to its start. Later builds wait through
	// DelayedCaller, then put back the position newList saved.
	if(dailyReload == 0){
		DailyMissionWindow.transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
		dailyReload = 1;
	}else{
		DelayedCaller.CallDelayed(this, () => {
			DailyMissionWindow.transform.Find("ScrollView").gameObject.transform.localPosition = dailyPos;
			// The clip offset mirrors the position on y: a saved position of (0, 250, 0) gives a
			// clip offset of (0, -250).
			DailyMissionWindow.transform.Find("ScrollView").GetComponent<UIPanel>().clipOffset = new UnityEngine.Vector2(dailyPos.x,dailyPos.y *-1);
			DailyMissionWindow.transform.Find("ScrollView").GetComponent<UIScrollView>().UpdateScrollbars();
		},1);
	}

	// The window starts hidden, and _missionListRead or OnTabClick shows the list the current tab
	// selects. It is renamed so newList can find it by path.
	DailyMissionWindow.SetActive(false);
	DailyMissionWindow.transform.name="DailyList";
			DailyMissionWindow.GetComponent<missionList>().controller = this;

  }

  public void NormalMissionListInstantiate(FuzzyValue missiondata){
	//missionwindow生成 →missionList呼び出し
	NormalMissionWindow = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(missionwindowPrefab);
	NormalMissionWindow.GetComponent<UIRect>().SetAnchor(this.gameObject, 27, -100, -27,200);//anchor上下左右の設定
	   //ここまでで全てstartアンカーの設定
	NormalMissionWindow.SetParentEx(this.gameObject); // newtagのモデルを親tagの下に貼り付ける。position0になる
	int mission_type = 1; //デイリー＝0　ノーマル＝1
	NormalMissionWindow.GetComponent<missionList>().SetWindow(missiondata, mission_type);


	if(normalReload == 0){
		NormalMissionWindow.transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
		normalReload = 1;
	}else{
		DelayedCaller.CallDelayed(this, () => {
			NormalMissionWindow.transform.Find("ScrollView").gameObject.transform.localPosition = normalPos;
			NormalMissionWindow.transform.Find("ScrollView").GetComponent<UIPanel>().clipOffset = new UnityEngine.Vector2(normalPos.x,normalPos.y *-1);
			NormalMissionWindow.transform.Find("ScrollView").GetComponent<UIScrollView>().UpdateScrollbars();
		},1);
	}

	NormalMissionWindow.SetActive(false);
	NormalMissionWindow.transform.name="NormalList";
			NormalMissionWindow.GetComponent<missionList>().controller = this;


  }

  public void newList(){
			UnityEngine.Debug.Log("GeneealMissionのリスト再更新に来ました");
			if(dailyReload == 1){
	  // The position is saved before the windows are destroyed, so the rebuilt window can return
	  // to it.
	  dailyPos = transform.Find("DailyList/ScrollView").gameObject.transform.localPosition;
	}
			if(normalReload == 1){
	  normalPos = transform.Find("NormalList/ScrollView").gameObject.transform.localPosition;
	}

	ExMarkD.SetActive(false);
	ExMarkN.SetActive(false);

			// missionListRead then builds new windows named DailyList and NormalList from a fresh
			// read.
			UnityEngine.Object.Destroy(transform.Find("DailyList").gameObject);
			UnityEngine.Object.Destroy(transform.Find("NormalList").gameObject);
			missionListRead();
  }

  private void missionListRead()
  {
		// データの読み込み
		StartCoroutine(_missionListRead());
	}

  private IEnumerator _missionListRead()
  {
	// データの読み込み
	var mission = new PlayerMissions(true);

	yield return StartCoroutine(mission);

	// ここから先はデータ取得が完了して初めて呼び出される

	DailyMissionListInstantiate(mission["daily"]);
	NormalMissionListInstantiate(mission["normal"]);

	// listMode is kept across reloads, so a claim made in the normal tab rebuilds with the normal
	// list still shown.
	if(listMode == 0){
	  DailyMissionWindow.SetActive(true);
	  NormalMissionWindow.SetActive(false);
	}else{
	  DailyMissionWindow.SetActive(false);
	  NormalMissionWindow.SetActive(true);
	}
  }

  public void OnTabClick(int tab){
	if(tab == 0){
	  DailyMissionWindow.SetActive(true);
	  NormalMissionWindow.SetActive(false);
	  listMode = 0;
	}else{
	  DailyMissionWindow.SetActive(false);
	  NormalMissionWindow.SetActive(true);
	  listMode = 1;
	}
  }
}
