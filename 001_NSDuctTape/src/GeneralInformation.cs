/*
 * Runs the information room with two tabs. Start clones the tab prefab, labels it, anchors it,
 * subscribes OnTabClick, looks up the announcement and play-history panels, then selects tab 0.
 * OnTabClick shows one panel, hides the other and sets the room caption; tab 0 means announcements
 * and any other value means history. osirase_koumoku_OnClick opens the AnnounceBody popup.
 */
using UnityEngine;
/// <summary>
/// おしらせタブ
/// </summary>	
public class GeneralInformation : GeneralRoom {

    const int osirase_max = 15;

    private Transform osiraseTransform;
    private Transform playTransform;

    public GameObject osirasekoumoku;
    public GameObject TabsPrefab;

    public void Start() {

        GameObject compos = Instantiate(TabsPrefab) as GameObject;
        compos.name = "Tabs";
        compos.SetParentEx(gameObject, false);

        compos.GetComponent<TabPanel>().SetLabel(0, "お知らせ");
        compos.GetComponent<TabPanel>().SetLabel(1, "プレイ履歴");

        compos.GetComponent<TabPanel>().OnChoice += OnTabClick;
        // The tab bar's top is anchored 75 units above this room's top.
        compos.GetComponent<UIWidget>().topAnchor.Set(0f, 75f);
        compos.GetComponent<UIWidget>().SetAnchor(transform);

        // The panels are looked up before ChangeIndex(0) so the tab handler has them.
        osiraseTransform = transform.Find("panelInfoOsirase");
        playTransform = transform.Find("panelInfoPlay");
        compos.GetComponent<TabPanel>().ChangeIndex(0);
    }



    public void OnTabClick(int tab) {
        if(tab == 0) {
            Debug.Log("お知らせ画面プリーズ、ほへ！！");
            osiraseTransform.gameObject.SetActive(true);
            playTransform.gameObject.SetActive(false);

            GeneralTop.Instance.RoomCaption = "お知らせ";
            GeneralTop.Instance.NavigationText = "「お知らせ」ボタンと「プレイ履歴」ボタンをタップすると一覧が切り替わります。";
        }
        else {
            Debug.Log("プレイ履歴画面プリーズ、ほへ！！");
            osiraseTransform.gameObject.SetActive(false);
            playTransform.gameObject.SetActive(true);

            GeneralTop.Instance.RoomCaption = "プレイ履歴";
            GeneralTop.Instance.NavigationText = "「お知らせ」ボタンと「プレイ履歴」ボタンをタップすると一覧が切り替わります。";
        }
    }

    /// <summary>
    /// お知らせ本文を表示する
    /// </summary>
    public void osirase_koumoku_OnClick() {
        GeneralTop.Veil.PopupWindow(transform.Find("AnnounceBody").gameObject);
    }
}
