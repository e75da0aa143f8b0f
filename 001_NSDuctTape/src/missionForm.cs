/*
 * Fills one mission row from its data and handles the row's two buttons. SetForm writes the title
 * and a popup with the requirement and reward, choosing text, suffix and texture by reward class.
 * It also switches the row between the unachieved look and a claim button. The details button
 * shows that popup, adding a unit thumbnail for unit rewards. The claim button posts MissionHonor;
 * once the post answers, it refreshes the header and asks the owning missionList to rebuild the
 * mission lists.
 */
using System.Collections.Generic;

public class missionForm : UnityEngine.MonoBehaviour {
  private string missionID;
  private int mission_type;

  public UnityEngine.Texture2D GoldTexture;
  public UnityEngine.Texture2D CoinTexture;

  public UnityEngine.Texture2D Lottery1Texture;
  public UnityEngine.Texture2D Lottery2Texture;
  public UnityEngine.Texture2D Lottery3Texture;
  public UnityEngine.Texture2D Lottery4Texture;

  public UnityEngine.Texture2D UnitTexture;

  public UnityEngine.GameObject ThumbnailPrefab;

  public missionList controller;
  public FuzzyValue passdata; //contoroller から取得



	/**
	 * ミッションフォーム画面の構成
	 *	mission_type 0がデイリーミッション 1がノーマルミッション
	 *
	 */
  public void SetForm(FuzzyValue data, int fID, int mtype) {
	// Kept so detailsOnClick can read the reward later; missionID is the id TakeReward posts.
	passdata = data;
	mission_type = mtype;
	missionID = (string)data["mission_id"];

	transform.Find("detailsBt1").gameObject.SetActive(false);
	transform.Find("detailsBt2").gameObject.SetActive(false);

	// Type 0 is daily and colours the title with the NGUI colour tag [16902d]; any other type uses
	// [bd0180]. Each type shows its own details button.
	if(mission_type == 0){
	  transform.Find("titleLabel").GetComponent<UILabel>().text = "[16902d]" + (string)data["mission_name"]+"[-]";
	  transform.Find("detailsBt1").gameObject.SetActive(true);
	  transform.Find("popupMission/titleLabel").GetComponent<UILabel>().text="[000000]" + (string)data["mission_name"]+"[-]";
	  transform.Find("popupMission/attainRequirementLabel").GetComponent<UILabel>().text = "" + (string)data["mission_specify"]+"";
	}else{
	  transform.Find("titleLabel").GetComponent<UILabel>().text = "[bd0180]" + (string)data["mission_name"]+"[-]";
	  transform.Find("detailsBt2").gameObject.SetActive(true);
	  transform.Find("popupMission/titleLabel").GetComponent<UILabel>().text="[000000]" + (string)data["mission_name"]+"[-]";
	  transform.Find("popupMission/attainRequirementLabel").GetComponent<UILabel>().text = "" + (string)data["mission_specify"]+"";
	}

	UnityEngine.GameObject rewardTitle = transform.Find("popupMission/rewardName").gameObject;
	UILabel rewardTitleLabel = rewardTitle.GetComponent<UILabel>();
	// Default text with the reward name only; it stays when none of the class checks below match.
	rewardTitleLabel.text = "[000000]" +"" + (string)data["reward"]["name"]+"[-]";

	// Each class adds its own suffix. Coin adds the count and 個; gold, lottery2 and lottery3 add
	// the count and 枚; lottery1 and lottery4 add the bare count. Unit adds ★ and the rarity, and
	// garage adds + and the count and hides the texture.
	if((string)data["reward"]["class"] == "coin"){
	  rewardTitleLabel.text = "[000000]" +"" + (string)data["reward"]["name"] + (string)data["reward"]["num"] + "個"+"[-]";
	  transform.Find("popupMission/rewardTexture").GetComponent<UITexture>().mainTexture = CoinTexture;
	}
	if((string)data["reward"]["class"] == "gold"){
	  rewardTitleLabel.text = "[000000]" +"" + (string)data["reward"]["name"] + (string)data["reward"]["num"] + "枚"+"[-]";
	  transform.Find("popupMission/rewardTexture").GetComponent<UITexture>().mainTexture = GoldTexture;
	}
	if((string)data["reward"]["class"] == "lottery1"){
	  rewardTitleLabel.text = "[000000]" +"" + (string)data["reward"]["name"] + (string)data["reward"]["num"] +"[-]";
	  transform.Find("popupMission/rewardTexture").GetComponent<UITexture>().mainTexture = Lottery1Texture;
	}
	if((string)data["reward"]["class"] == "lottery2"){
	  rewardTitleLabel.text = "[000000]" +"" + (string)data["reward"]["name"] + (string)data["reward"]["num"] + "枚"+"[-]";
	  transform.Find("popupMission/rewardTexture").GetComponent<UITexture>().mainTexture = Lottery2Texture;
	}
	if((string)data["reward"]["class"] == "lottery3"){
	  rewardTitleLabel.text = "[000000]" +"" + (string)data["reward"]["name"] + (string)data["reward"]["num"] + "枚"+"[-]";
	  transform.Find("popupMission/rewardTexture").GetComponent<UITexture>().mainTexture = Lottery3Texture;
	}
	if((string)data["reward"]["class"] == "lottery4"){
	  rewardTitleLabel.text = "[000000]" +"" + (string)data["reward"]["name"] + (string)data["reward"]["num"] +"[-]";
	  transform.Find("popupMission/rewardTexture").GetComponent<UITexture>().mainTexture = Lottery4Texture;
	}
	if((string)data["reward"]["class"] == "unit"){
	  rewardTitleLabel.text = "[000000]" +"" + (string)data["reward"]["name"] + "★" + (string)data["reward"]["unit"]["rarity_no"] + "[-]";
	}
	if((string)data["reward"]["class"] == "garage"){
	  rewardTitleLabel.text = "[000000]" +"" + (string)data["reward"]["name"] + "+"+ (string)data["reward"]["num"] + "[-]";
	  transform.Find("popupMission/rewardTexture").gameObject.SetActive(false);
	}

	//state?
	if((int) data["state"] == 1){ //000達成
	  transform.Find("unachieved").gameObject.SetActive(false);
	  transform.Find("getBt").gameObject.SetActive(true);
	  transform.Find("caveat").gameObject.SetActive(true);
	  // Walks up from the form through ScrollView and the list window to the mission room, where
	  // the Tabs object holds the marks.
	  UnityEngine.GameObject t = transform.parent.parent.parent.Find("Tabs").gameObject;
	  if(mission_type == 0){
		t.transform.Find("Tab0/ExMarkDaily").gameObject.SetActive(true);
	  }else{
		t.transform.Find("Tab1/ExMarkNormal").gameObject.SetActive(true);
	  }

	}else{
	  transform.Find("unachieved").gameObject.SetActive(true);
	  transform.Find("getBt").gameObject.SetActive(false);
	  transform.Find("caveat").gameObject.SetActive(false);
	}
  }

  public void detailsOnClick(){
	//遊びSE
	ManagerSFX.Play(DataSFX.content.s01_btn);

	UnityEngine.GameObject popup = GeneralTop.Veil.PopupWindow(transform.Find("popupMission").gameObject);
	// Only unit rewards get a thumbnail, built from the reward's unit data and parented to the
	// popup that PopupWindow returns.
	if((string)passdata["reward"]["class"] == "unit"){
	  var model = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(ThumbnailPrefab);
	  model.transform.localPosition = new UnityEngine.Vector3(-70,-90,0);
	  model.transform.localScale = new UnityEngine.Vector3(0.21F,0.21F,1F);
	  model.GetComponent<UnitThumbnail>().Data = passdata["reward"]["unit"];
	  model.SetParentEx(popup.gameObject);
	}

  }

  public void getOnClick(){
	//遊びSE
	ManagerSFX.Play(DataSFX.content.s33_getPrice);

	  // The list refreshes once the claim post is done, so it shows this mission as claimed.
	  TakeReward(missionID);

  }

  private void TakeReward(string missionId){
	var post = new Dictionary<string, object>();
	post.Add("mission", missionId);

	ApiConnector.getInstance().Post("MissionHonor", post, (ApiConnector.Response response) => {
	//ヘッダーの再読み
	GeneralTop.Instance.RefreshStatus();
	// refreshList reaches GeneralMission.newList, which destroys the window holding this form and
	// builds new ones from a fresh read.
	controller.refreshList();
	});
  }
}
