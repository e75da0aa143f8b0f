/// <summary>
/// Lays out one mission window. With no data it shows the Empty marker and stops. Otherwise it
/// instantiates one missionForm per entry under ScrollView, 100 units apart; for example, the third
/// entry (fID 2) sits at (-15, -200) and is named form2. Each form gets this list as its
/// controller, and refreshList forwards to the owning GeneralMission's newList.
/// </summary>
public class missionList : UnityEngine.MonoBehaviour {
  public UnityEngine.GameObject missionformPrefab;
  public GeneralMission controller;

  //Form container用
  private int form_max;

  public void SetWindow(FuzzyValue data, int mission_type) {
		transform.Find("ScrollView/Empty").gameObject.SetActive(data.Count == 0);

		if (data.Count == 0) {
			return;
		}

		form_max = 0;

		// 表示開始位置調整
		UnityEngine.GameObject[] missionform = new UnityEngine.GameObject[data.Count];
		for (int fID = 0; fID < data.Count; fID++) {
			// 最低限文字を表示させたらここはなんでも良い
			int PosY = (-100) * fID;
			missionform[fID] = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(missionformPrefab);
			missionform[fID].transform.localPosition = new UnityEngine.Vector3(-15,PosY,0);
			missionform[fID].transform.name = "form" + fID;

			missionform[fID].SetParentEx(transform.Find("ScrollView").gameObject);

			missionform[fID].SetActive(true);

			missionform[fID].GetComponent<missionForm>().SetForm(data[fID],fID,mission_type);

			//後処理の為にcontroller(MissionList)のinstanceを渡していく
			missionform[fID].GetComponent<missionForm>().controller = this;
			form_max++;
		}
  }

  public void refreshList(){
			controller.newList();
  }

}
