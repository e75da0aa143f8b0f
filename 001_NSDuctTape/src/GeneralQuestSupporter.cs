/*
 * Supporter selection screen with two tabs, one for friends and one for other players, above a
 * shared user list. Start restores the tab index saved in StateParams. SwitchTab, the tab panel's
 * OnChoice handler, saves the index and starts a coroutine that downloads the matching users and
 * refills the list. Choosing a user first checks the supporter cooldown, then opens QuestReady
 * with the quest and the chosen supporter.
 */
using UnityEngine;

public class GeneralQuestSupporter : GeneralRoom
{
	public UnityEngine.GameObject TabPrefab;
	public UnityEngine.GameObject ListPrefab;
    #region events
    public void Start()
    {
        this.BuildChilds();
        // BuildChilds must come first because "Tabs" and "List" are looked up by name.
        this.transform.Find("Tabs").GetComponent<TabPanel>().ChangeIndex((int)this.StateParams["tab"]);
    }

    private void BuildChilds()
    {
        // The list is named "List" so the loading coroutines can find it. Its bottom sits 75 px
        // above this room's bottom, which is exactly the top edge given to the tabs, so the tabs
        // fill the lowest 75 px strip.
        UnityEngine.GameObject list = (UnityEngine.GameObject)Instantiate(this.ListPrefab);
        list.transform.name = "List";
        list.SetParentEx(this.gameObject, false);
        list.GetComponent<UserList>().SummaryStyle = "attack";
        list.GetComponent<UserList>().CustomButton = "選択";
        // The custom button on each row selects that user as supporter, and OnUserDisplay lets
        // each row be tinted as it appears.
        list.GetComponent<UserList>().OnCustomClick += SupporterChoiced;
        list.GetComponent<UserList>().OnUserDisplay += UserDisplayed;
        list.GetComponent<UIWidget>().leftAnchor.Set(0, 5);
        list.GetComponent<UIWidget>().rightAnchor.Set(1, -5);
        list.GetComponent<UIWidget>().bottomAnchor.Set(0, 75);
        list.GetComponent<UIWidget>().SetAnchor(this.transform);

        UnityEngine.GameObject tab = (UnityEngine.GameObject)Instantiate(this.TabPrefab);
        tab.transform.name = "Tabs";
        tab.SetParentEx(this.gameObject, false);
        tab.GetComponent<TabPanel>().SetLabel(0, "フレンドから");
        tab.GetComponent<TabPanel>().SetLabel(1, "フレンド以外から");
        tab.GetComponent<TabPanel>().OnChoice += SwitchTab;
        tab.GetComponent<UIWidget>().topAnchor.Set(0, 75);
        tab.GetComponent<UIWidget>().SetAnchor(this.transform);
    }
    private void SwitchTab(int index)
    {
        // The index is stored so that returning to this room reopens the same tab.
        this.stateParams["tab"] = index;
        if (index == 0)
        {
            this.StartCoroutine(this.ActivateFriends());
        } else {
            this.StartCoroutine(this.ActivateAlones());
        }
    }
    private System.Collections.IEnumerator ActivateFriends()
    {
        FriendUsers users = new FriendUsers(true);
        // The users object is yielded as a coroutine, so Data is read only after the download
        // finishes. The "NoFriends" message is shown only when zero users come back.
        yield return StartCoroutine(users);
        UserList list = this.transform.Find("List").GetComponent<UserList>();
        list.Initialize(users.Data, UserList.FriendSortList);
        UnityEngine.Transform zeroFriend = this.transform.Find("NoFriends");
        zeroFriend.GetComponent<UILabel>().text = "フレンドがいません。\n「フレンド以外から」を押してください。";
        zeroFriend.gameObject.SetActive(users.Data.Count == 0);
    }
    private System.Collections.IEnumerator ActivateAlones()
    {
        SupportUsers users = new SupportUsers(true);
        yield return StartCoroutine(users);
        UserList list = this.transform.Find("List").GetComponent<UserList>();
        // Non-friend candidates use the wide sort list and a different empty-result message from
        // the friends tab.
        list.Initialize(users.Data, UserList.WideSortList);
        UnityEngine.Transform zeroFriend = this.transform.Find("NoFriends");
        zeroFriend.GetComponent<UILabel>().text = "サポータ候補を見つけられません。\nやり直してみてください。";
        zeroFriend.gameObject.SetActive(users.Data.Count == 0);
    }
    private void SupporterChoiced(FuzzyValue choiced)
    {
        // A user whose standby_since time is still in the future is refused. For example,
        // standby_since 15:00 with the local time at 14:00 shows the warning and leaves the screen
        // as it is.
        if ((bool)choiced["standby_since"] && System.DateTime.Now < System.DateTime.Parse((string)choiced["standby_since"]))
        {
            GeneralTop.Veil.PopupMessage("前回サポートから3時間経過しないと\nサポーターにはできません。", "warning");
            return;
        }
        // The back history is pushed first so that back from QuestReady returns here. The quest
        // and the chosen user's raw values become QuestReady's StateParams.
        GeneralTop.Backer.PushBackHistory();
        GeneralTop.Instance.ChangeRoom(Room.QuestReady, "quest", this.StateParams["quest"].Value, "supporter", choiced.Value);
    }

    private void UserDisplayed(UserEntry displayed)
    {
        FuzzyValue data = displayed.Data;
        // Uses the same cooldown test as SupporterChoiced, so a greyed button matches a refused
        // choice.
        displayed.transform.Find("Custom").GetComponent<UIButton>().defaultColor = (bool)data["standby_since"] && System.DateTime.Now < System.DateTime.Parse((string)data["standby_since"])
            ? UnityEngine.Color.gray
            : UnityEngine.Color.white;
    }
    #endregion
}
