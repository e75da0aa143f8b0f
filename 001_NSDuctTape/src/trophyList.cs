/// <summary>
/// Lays out trophy rows. With no data only the Empty marker is shown. Otherwise each entry gets a
/// trophyForm instance under ScrollView at x 0 and y -100 times its index, named form plus the
/// index and filled from that entry.
/// </summary>
public class trophyList : UnityEngine.MonoBehaviour {
  public UnityEngine.GameObject trophyformPrefab;

  private int form_max;

  public void SetWindow(FuzzyValue data) {
		transform.Find("ScrollView/Empty").gameObject.SetActive(data.Count == 0);

		if (data.Count == 0) {
			return;
		}

		form_max = 0;

		// 表示開始位置調整
		UnityEngine.GameObject[] trophyform = new UnityEngine.GameObject[data.Count];
		for (int fID = 0; fID < data.Count; fID++) {
			// 最低限文字を表示させたらここはなんでも良い
			int PosY = (-100) * fID;
			trophyform[fID] = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(trophyformPrefab);
			trophyform[fID].transform.localPosition = new UnityEngine.Vector3(0,PosY,0);
			trophyform[fID].transform.name = "form" + fID;

			trophyform[fID].SetParentEx(transform.Find("ScrollView").gameObject);

			trophyform[fID].SetActive(true);

				//送られてきたjsonを表示する
			trophyform[fID].GetComponent<trophyForm>().SetForm(data[fID]);
			form_max++;
		}
  }
}
