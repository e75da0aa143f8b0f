/*
 * Shows the announcement list and marks which entries are new. Start waits for the player status
 * and announcements to download, clones a template row for each announcement, and shows a row's
 * "cav" marker when it was published after the last check; it then posts every listed id as
 * checked. Clicking a row reads its index back from the row's name, fills the shared AnnounceBody
 * popup from list, and starts a 20-frame countdown in Update that hides that row's marker.
 * cav_erase_no and cav_erase_count carry that pending hide between cav_erase and Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// お知らせの1行
/// </summary>
public class AnnounceList : MonoBehaviour {
    public GameObject announcekoumoku; //1行
    public GameObject announceWindow;  //ポップアップ
    private int announceskoumoku_max = 1;
    private FuzzyValue list;
    public GameObject ScrollView;

    /// <summary>
    /// cav_erase_no holds the row waiting to have its marker hidden; any negative value, such as
    /// -1000, means none is pending.
    /// </summary>
    private int cav_erase_count, cav_erase_no = -1000; // cav消去用

    /// <summary>
    /// お知らせ一覧を構築する
    /// </summary>
    public IEnumerator Start() {
        cav_erase_no = -1000; // cav消去用
        var status = new PlayerStatus(true);
        var announces = new AppAnnounces(true);
        yield return StartCoroutine(ServerData.WaitForDownloads());

        // DateTime.Parse throws FormatException if the stored last-check string cannot be parsed,
        // and then no rows are built.
        DateTime lastCheck = DateTime.Parse(status["announce_last_check"]);

        list = announces.Data;
        announceskoumoku_max = list.Count;

        // With an empty list no rows are built and the checked post is skipped.
        GameObject[] clones = new GameObject[announceskoumoku_max];
        List<string> watches = new List<string>();

        for(int i = 0; i < list.Count; i++) {
            Debug.Log(transform.name);
            // The row template is found under the grid by path, not taken from the announcekoumoku
            // field.
            clones[i] = Instantiate(transform.Find("ScrollView/Grid/announcekoumokuform").gameObject) as GameObject;
            // The "announce" + i name is parsed back into an index by announceskoumoku_OnClick and
            // used by cav_erase and Update to find the row, so these must stay in step.
            clones[i].name = "announce" + i;
            clones[i].SetParentEx(transform.Find("ScrollView/Grid").gameObject, false);
			clones[i].SetActive(true);
			// Rows stack 80 units apart: row 3 sits at y = -240.
			clones[i].transform.localPosition = new Vector3(0, -80 * i, 0);

            string hizuke = list[i]["notify_at"];
            DateTime hizuke_dt = DateTime.Parse(hizuke);

            //id 0日付発表//
            GameObject o1 = clones[i].transform.Find("LabelDate").gameObject;
            var s1 = o1.GetComponent<UILabel>();
            // The [000000]...[-] wrapper is NGUI color markup that draws the text in black.
            s1.text = "[000000]" + hizuke_dt.ToString("M/d HH:mm") + "[-]";

            //id 1 お知らせ件名//
            GameObject o2 = clones[i].transform.Find("LabelTitle").gameObject;
            var s2 = o2.GetComponent<UILabel>();
            s2.text = "[000000]" + list[i]["title"] + "[-]";

            //cav//
            GameObject o17 = clones[i].transform.Find("cav").gameObject;
            // The marker shows only when notify_at is strictly later than the last check; an equal
            // time counts as read.
            o17.SetActive(lastCheck < hizuke_dt);
            // Every listed id is collected, read or not.
            watches.Add(list[i]["announce_id"]);
        }

        // Resetting after all rows are added lets the scroll view measure the finished content.
        transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();

        // 未読フラグを確認済みに
        if(watches.Count > 0) {
            // Ids are sent as one comma-separated string, e.g. "3,7,9".
            var pars = new Dictionary<string, object>(){ {"ids", string.Join(",", watches.ToArray()) } };
            ApiConnector.getInstance().Post("AnnounceCheck", pars);
        }
    }


    /// <summary>
    /// クリックしたときの処理
    /// </summary>
    public void announceskoumoku_OnClick() {
        ManagerSFX.Play(DataSFX.content.s01_btn);

        string name = UIButton.current.name;
        // "announce12" gives 12, the index into list; a name without that pattern makes int.Parse
        // throw.
        int atai = int.Parse(name.Replace("announce", string.Empty));

        var body = transform.Find("ScrollView/Grid/AnnounceBody");

        //id 0 お知らせの件名//
        UILabel s1 = body.Find("LabelTitle").GetComponent<UILabel>();
        s1.text = "[000000]" + list[atai]["title"] + "[-]";

        //お知らせ内容//
        UILabel s17 = body.Find("Scroll View/LabelAnnounce").GetComponent<UILabel>();
        s17.text = "[000000]" + list[atai]["body"] + "[-]";

        GeneralTop.Veil.PopupWindow(body.gameObject);

        // cav消去開始です
        cav_erase(atai);
    }

    /// <summary>
    /// //cav消去です
    /// </summary>
    /// <param name="atai">Atai.</param>
    void cav_erase(int atai) {
        // 現在リストの古いやつの消しており＼(^o^)／
        if(cav_erase_no > -1) {
            // A second click before the countdown ends hides the earlier row's marker at once, so
            // only one hide is pending.
            transform.Find("ScrollView/Grid/announce" + cav_erase_no + "/cav").gameObject.SetActive(false);
        }
        // 新しいやつを更新しております(^q^)
        cav_erase_count = 20;
        cav_erase_no = atai;
    }

    /// <summary>
    /// 一定フレーム後にcavを消す
    /// </summary>
    private void Update() {
        // Counting starts at 20, so the marker goes away on the 20th frame after the click.
        if(cav_erase_no > -1 && cav_erase_count > 0) {
            cav_erase_count--;
            if(cav_erase_count <= 0) {
                transform.Find("ScrollView/Grid/announce" + cav_erase_no + "/cav").gameObject.SetActive(false);
                // Resetting to the sentinel stops further counting until the next click.
                cav_erase_no = -1000;
            }
        }
    }
}
