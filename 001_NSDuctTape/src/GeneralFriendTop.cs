/*
 * Runs the friend menu hub. Start downloads the received requests, the player status and the
 * message list. It turns on a caveat marker for pending requests and one for messages unread since
 * status "message_last_check", and shows the user id. The five menu handlers each play a sound,
 * push a back entry and change room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralFriendTop : GeneralRoom
{
    private IEnumerator Start()
    {
        FriendRequests requests = new FriendRequests("receipt", true);
        PlayerStatus status = new PlayerStatus(true);
        MessageList messages = new MessageList(0, true);
        yield return StartCoroutine(ServerData.WaitForDownloads());

        if (requests.Data.Count > 0)
        {
            GameObject confirm_chk = transform.Find("confirmation/caveat").gameObject;
            confirm_chk.SetActive(true);
        }

        if(messages.GetUnreadCount((string)status["message_last_check"]) > 0)
        {
            GameObject confirm_chk = transform.Find("message/caveat").gameObject;
            confirm_chk.SetActive(true);
        }

        int idnum = (int)status["user_id"];
        // "#,0" groups thousands with the current culture's separator, and the Replace turns
        // commas into dots. For example, 1234567 becomes "1,234,567" and then "1.234.567".
        string idstr = string.Format("{0:#,0}", idnum);
        var idstr2 = idstr.Replace(",", ".");

        transform.Find("ID_Field/number").GetComponent<UILabel>().text = idstr2;
    }
    /// <summary>
    /// Menus 0 to 2 open FriendList in friend, receipt and approach mode, menu 3 opens UserFind and
    /// menu 4 opens MessageList.
    /// </summary>
    public void onClick_menu0()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        GeneralTop.Backer.PushBackHistory(null);
        GeneralTop.Instance.ChangeRoom(Room.FriendList, new object[] { "mode","friend" });
    }
    public void onClick_menu1()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        GeneralTop.Backer.PushBackHistory(null);
        GeneralTop.Instance.ChangeRoom(Room.FriendList, new object[] { "mode", "receipt" });
    }
    public void onClick_menu2()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        GeneralTop.Backer.PushBackHistory(null);
        GeneralTop.Instance.ChangeRoom(Room.FriendList, new object[] { "mode", "approach" });
    }
    public void onClick_menu3()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        GeneralTop.Backer.PushBackHistory(null);
        GeneralTop.Instance.ChangeRoom(Room.UserFind);
    }
    public void onClick_menu4()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        GeneralTop.Backer.PushBackHistory(null);
        GeneralTop.Instance.ChangeRoom(Room.MessageList);
    }
}
