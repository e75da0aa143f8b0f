/*
 * Lists friends, received requests ("receipt") or sent requests ("approach"), as chosen by
 * StateParams["mode"]. Start sets the caption and the empty-list message per mode, then downloads
 * the status, the friends and both request lists. A header shows all three counts against the
 * status "generosity" value. If the chosen list has users, a UserList window is instantiated and
 * anchored inside this room; otherwise the "nodata" label shows the mode's message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralFriendList : GeneralRoom
{
    public GameObject FriendListPrefab;
    public GameObject FriendListWindow;
    private UILabel nodata_label;

    private string nodata_mes;

    private IEnumerator Start()
    {
        if ((string)StateParams["mode"] == "friend")
        {
            GeneralTop.Instance.RoomCaption = "フレンド一覧";
            GeneralTop.Instance.NavigationText = "並び替えボタンをタップすると並び順が変わります。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000";
            nodata_mes = "承認されたフレンドがいません。";
        }
        if ((string)StateParams["mode"] == "receipt")
        {
            GeneralTop.Instance.RoomCaption = "承認待ち一覧";
            GeneralTop.Instance.NavigationText = "並び替えボタンをタップすると並び順が変わります。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000"
                                                 +"一括拒否ボタンをタップすると、まとめて申請を拒否できます。";
            nodata_mes = "承認待ちのフレンドがいません。";
        }
        if ((string)StateParams["mode"] == "approach")
        {
            GeneralTop.Instance.RoomCaption = "申請中一覧";
            GeneralTop.Instance.NavigationText = "並び替えボタンをタップすると並び順が変わります。";
            nodata_mes = "申請中のフレンドがいません。";
        }
        // This default is applied after the caption branches, so with no mode the list shown is
        // friends while the caption and nodata_mes are left unset.
        if (StateParams["mode"].IsNull())
            stateParams["mode"] = "friend";

        PlayerStatus status = new PlayerStatus(true);
        FriendUsers friends = new FriendUsers(true);
        FriendRequests receipts = new FriendRequests("receipt", true);
        FriendRequests approaches = new FriendRequests("approach", true);
        yield return StartCoroutine(ServerData.WaitForDownloads());

        int generosity = (int)status["generosity"];
        // NGUI colour tags put the numbers in orange and the text in black. For example, 12
        // friends, 2 receipts, 1 approach and generosity 30 show 12, then 2 and 1 in parentheses,
        // then "/ 30".
        transform.Find("f_params/Label").GetComponent<UILabel>().text =
            "[ff5000]" + friends.Data.Count + "[-]" +
            "[000000](申請[-]" + "[ff5000]" + receipts.Data.Count + "[-]" +
            "[000000] 承認待ち" + "[-]" + "[ff5000]" + approaches.Data.Count + "[-]" +
            "[000000]) /" + "[-]" + " " + "[ff5000]" + generosity.ToString() + "[-]";


        // An unrecognised mode leaves this as a new empty FuzzyValue.
        FuzzyValue users = new FuzzyValue();
        switch ((string)StateParams["mode"])
        {
            case "friend":
                users = friends.Data;
                break;
            case "receipt":
                users = receipts.Data;
                break;
            case "approach":
                users = approaches.Data;
                break;
        }
        if (users.Count > 0)
        {
            FriendListWindow = (GameObject)Instantiate(FriendListPrefab);
            FriendListWindow.transform.name = "friendlistwindow";
            FriendListWindow.SetParentEx(gameObject, false);
            FriendListWindow.GetComponent<UIRect>().SetAnchor(gameObject, 10, 40, -10, -10);
            // The friend list gets FriendSortList, and both request lists get WideSortList.
            var sortList = (string)StateParams["mode"] == "friend" ? UserList.FriendSortList : UserList.WideSortList;
            FriendListWindow.GetComponent<UserList>().Initialize(users, sortList);
        }else
        {
            nodata_label = transform.Find("nodata/Label").GetComponent<UILabel>();
            nodata_label.text = nodata_mes;
            var no_data = transform.Find("nodata").gameObject;
            no_data.SetActive(true);
        }
    }
}
