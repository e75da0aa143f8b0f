/*
 * Lists the player's play history. Start runs the PlayerHistories download as a coroutine, then
 * clones the template row under ScrollView2/Grid once per entry, 80 units apart. Each row shows
 * the create_at time formatted as month/day and hour:minute, plus the explain text. The scroll
 * view is reset after all rows are added. An empty history builds no rows.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// プレイ履歴一行
/// </summary>
public class HistoryList : MonoBehaviour {
    public GameObject Historykoumoku; //1行
    private int historykoumoku_max = 1;
    private FuzzyValue list;

    /// <summary>
    /// 歴史
    /// </summary>
    public IEnumerator Start() {
        Debug.Log("戦いの歴史ほへ！！");

        var histories = new PlayerHistories();
        // StartCoroutine accepts histories itself, so its data is ready only after this yield.
        yield return StartCoroutine(histories);

        list = histories.Data;
        historykoumoku_max = list.Count;

        GameObject[] clones = new GameObject[historykoumoku_max];

        for(int i = 0; i < list.Count; i++) {
            Debug.Log(transform.name);
            clones[i] = Instantiate(transform.Find("ScrollView2/Grid/historykoumokuform").gameObject) as GameObject;
            clones[i].name = "history" + i;
            clones[i].SetParentEx(transform.Find("ScrollView2/Grid").gameObject, false);
            clones[i].SetActive(true);
            clones[i].transform.localPosition = new Vector3(0, -80 * i, 0);

            string hizuke = list[i]["create_at"];
            DateTime hizuke_dt = DateTime.Parse(hizuke);

            //id 0日付発表//
            GameObject o1 = clones[i].transform.Find("LabelDate").gameObject;
            var s1 = o1.GetComponent<UILabel>();
            s1.text = "[000000]" + hizuke_dt.ToString("M/d HH:mm") + "[-]";

            //id 1 本文//
            GameObject o2 = clones[i].transform.Find("LabelTitle").gameObject;
            var s2 = o2.GetComponent<UILabel>();
            s2.text = "[000000]" + list[i]["explain"] + "[-]";

            Debug.Log("num" + i);
        }

        transform.Find("ScrollView2").GetComponent<UIScrollView>().ResetPosition();
    }
}
