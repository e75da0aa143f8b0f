/*
 * Shows one user's profile screen. Start turns the "info" state parameter into a full profile
 * record, fetching it from the server when only a user id is available. It then fills the suit
 * preview and the label plates from that record and enables the button set that matches the
 * record's "relationship" value. The button handlers call FriendEdit, which posts the edit to the
 * server. On an "ok" result it hides every button set through bt_clear, enables the set for the
 * new relationship and writes that relationship back into profile. All handlers read the profile
 * field that Start fills, so they rely on Start having finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralProfile : GeneralRoom {

    /// <summary>
    /// Holds the record that every handler reads. It is null until Start assigns it, and its
    /// "relationship" key is rewritten by FriendEdit after each successful edit.
    /// </summary>
    private FuzzyValue profile; 
    public GameObject SkillPrefab;
    public GameObject SuitPrefab;
    private GameObject SuitWindow;

	IEnumerator Start()
	{
        // A collection that has no relationship value is reduced to its user_id, so that the
        // scalar branch below fetches the complete record, which does include relationship.
        // Example: info {user_id: 42} becomes 42 and triggers UserProfile(42).
        if (StateParams["info"].IsCollection())
        {
            if (StateParams["info"]["relationship"].IsNull())
            {
                StateParams.SetKey("info", StateParams["info"]["user_id"]);
            }
        }

        if (StateParams["info"].IsScalar())
        {
            // The fetch is yielded as a coroutine, and profile is read only after it completes, so
            // every label below sees the fetched data.
            UserProfile fetch = new UserProfile((int)StateParams["info"],true);
            yield return StartCoroutine(fetch);
            profile = fetch.Data;
        }
        else
        {
            // Otherwise info already carries a relationship and is used as the profile as it
            // stands.
            profile = StateParams["info"];
        }

        // The suit preview is placed under the "flagship" child at x -212 with unit scale, filled
        // from the flagship data, and given panel depth 20.
        SuitWindow = (GameObject)Instantiate(SuitPrefab);
        SuitWindow.transform.name = "suitwindow";
        SuitWindow.SetParentEx(transform.Find("flagship").gameObject, false);
        SuitWindow.transform.localPosition = new Vector3(-212, 0, 0);
        SuitWindow.transform.localScale = new Vector3(1, 1, 1);
        SuitWindow.GetComponent<ZenmaroidOverall>().replaceAll(profile["flagship"]);
        SuitWindow.GetComponent<UIPanel>().depth = 20;

        GameObject NicknamePlate = transform.Find("plate/nickname/Label").gameObject;
        UILabel NicknameLabel = NicknamePlate.GetComponent<UILabel>();
        NicknameLabel.text = profile["nickname"];     
        
        GameObject RankPlate = transform.Find("plate/rank/Label").gameObject;
        UILabel RankLabel = RankPlate.GetComponent<UILabel>();
        RankLabel.text = profile["level_no"];

        GameObject ProfCommentPlate = transform.Find("plate/profcomment/Label").gameObject;
        UILabel ProfCommentLabel = ProfCommentPlate.GetComponent<UILabel>();
        ProfCommentLabel.text = profile["prof_comment"];

        GameObject UnitNamePlate = transform.Find("plate/flagship/unitname").gameObject;
        UILabel UnitNameLabel = UnitNamePlate.GetComponent<UILabel>();
        UnitNameLabel.text = profile["flagship"]["body"]["unit_name"];

        GameObject AtkPlate = transform.Find("plate/attack/Label").gameObject;
        UILabel AtkLabel = AtkPlate.GetComponent<UILabel>();
        // The slot name is taken from the record itself. If finish_weapon held "w1", this reads
        // flagship.w1.attack.
        AtkLabel.text = profile["flagship"][profile["finish_weapon"]]["attack"];

        GameObject DurabilityPlate = transform.Find("plate/durability/Label").gameObject;
        UILabel DurabilityLabel = DurabilityPlate.GetComponent<UILabel>();
        DurabilityLabel.text = profile["flagship"]["body"]["durability"];

        GameObject ResiliencePlate = transform.Find("plate/resilience/Label").gameObject;
        UILabel ResilienceLabel = ResiliencePlate.GetComponent<UILabel>();
        ResilienceLabel.text = profile["flagship"]["body"]["resilience"];

        GameObject FeaturesPlate = transform.Find("plate/features/Label").gameObject;
        UILabel FeaturesLabel = FeaturesPlate.GetComponent<UILabel>();
        // Features is a list joined with single spaces, so ["a","b"] is shown as "a b".
        FeaturesLabel.text = string.Join(" ", profile["flagship"]["body"]["features"].ToArray<string>());

        GameObject SkillPlate = transform.Find("plate/skill/Label").gameObject;
        UILabel SkillLabel = SkillPlate.GetComponent<UILabel>();
        SkillLabel.text = profile["flagship"]["body"]["skill"]["skill_name"];

        // These five checks are independent, and relationship holds a single value, so at most one
        // button set is enabled. A value outside the five leaves every set hidden, but the caption
        // and navigation text are still set per case on the shared GeneralTop instance.
        if (profile["relationship"] == "friend")
        {
            Debug.Log("type1 フレンドである");
            GeneralTop.Instance.RoomCaption = "プロフィール";
            GeneralTop.Instance.NavigationText = "フレンドの解除は相手に通知されません。";
            GameObject type1bt = transform.Find ("plate/button_sys/type1").gameObject;
            type1bt.SetActive(true);
        }

        if (profile["relationship"] == "favorite")
        {
            Debug.Log("type2 申請している");
            GeneralTop.Instance.RoomCaption = "プロフィール";
            GeneralTop.Instance.NavigationText = "このユーザーからのフレンド承認を待っています。挨拶コメントを送ってみませんか？　　　　　　　　　　　　　　　　　　　　";
            GameObject type2bt = transform.Find ("plate/button_sys/type2").gameObject;
            type2bt.SetActive(true);
        }

        if (profile["relationship"] == "approached")
        {
            Debug.Log("type3 申請されている");
            GeneralTop.Instance.RoomCaption = "プロフィール";
            // In the "approached" and "none" cases the navigation line is set to empty text.
            GeneralTop.Instance.NavigationText = string.Empty;
            GameObject type3bt = transform.Find ("plate/button_sys/type3").gameObject;
            type3bt.SetActive(true);
        }

        if (profile["relationship"] == "none")
        {
            Debug.Log("type4 何もない");
            GeneralTop.Instance.RoomCaption = "プロフィール";
            GeneralTop.Instance.NavigationText = string.Empty;
            GameObject type4bt = transform.Find ("plate/button_sys/type4").gameObject;
            type4bt.SetActive(true);
        }

        if (profile["relationship"] == "own")
        {
            Debug.Log("type5 自分自身");
            GeneralTop.Instance.RoomCaption = "プロフィール";
            GeneralTop.Instance.NavigationText = "プロフィールとユーザー名を変更できます。";
            GameObject type5bt = transform.Find ("plate/button_sys/type5").gameObject;
            type5bt.SetActive(true);
        }

	}

    /// <summary>
    /// The edit string is one of request, cancel, accept, reject or remove, as passed by the
    /// GP_OnClickType handlers. Controls stay sealed from before the post until the response
    /// arrives, and the callback reopens them first, whatever the result.
    /// </summary>
    private void FriendEdit(string edit)
    {
        Dictionary<string, object> pars = new Dictionary<string, object>
        {
            { "peer", (int)profile["user_id"]},
            { "edit", edit }
        };

        SealControl();
        ApiConnector.getInstance().Post("FriendEdit", pars,
            (ApiConnector.Response response) =>
            {
                FuzzyValue data = new FuzzyValue(response.data);
                OpenControl();

                // Each success branch hides all sets and then shows the set for the new state. The
                // mapping is request→favorite (type2), accept→friend (type1), and cancel, reject
                // or remove→none (type4). The profile is updated as well, so later edits start
                // from the new relationship.
                if (data["result"] == "ok")
                {
                    if (edit == "request")
                    {
                        GeneralTop.Veil.PopupMessage("申請しました。", "normal", null);
                        bt_clear();
                        GameObject type2bt = transform.Find ("plate/button_sys/type2").gameObject;
                        type2bt.SetActive(true);
                        profile.SetKey("relationship","favorite");
                    }
                    else if (edit == "cancel")
                    {
                        GeneralTop.Veil.PopupMessage("申請を取り下げました。", "normal", null);
                        bt_clear();
                        GameObject type4bt = transform.Find ("plate/button_sys/type4").gameObject;
                        type4bt.SetActive(true);
                        profile.SetKey("relationship","none");
                    }
                    else if (edit == "accept")
                    {
                        GeneralTop.Veil.PopupMessage("申請を承認しました。", "normal", null);
                        bt_clear();
                        GameObject type1bt = transform.Find ("plate/button_sys/type1").gameObject;
                        type1bt.SetActive(true);
                        profile.SetKey("relationship","friend");
                    }
                    else if (edit == "reject")
                    {
                        GeneralTop.Veil.PopupMessage("申請を拒否しました。", "normal", null);
                        bt_clear();
                        GameObject type4bt = transform.Find ("plate/button_sys/type4").gameObject;
                        type4bt.SetActive(true);
                        profile.SetKey("relationship","none");
                    }
                    else if (edit == "remove")
                    {
                        GeneralTop.Veil.PopupMessage("フレンドを解消しました。", "normal", null);
                        bt_clear();
                        GameObject type4bt = transform.Find ("plate/button_sys/type4").gameObject;
                        type4bt.SetActive(true);
                        profile.SetKey("relationship","none");
                    }
                }
                
                // The remaining result codes only show a message or a window. None of them changes
                // the buttons or the stored relationship.
                if (data["result"] == "noaccept")
                {
                    GeneralTop.Veil.PopupMessage("申請拒否されています。", "normal", null);
                }

                if (data["result"] == "fullgauge")
                {
                    // Opens the no_space child as a popup window. no_space_bt1 and no_space_bt2
                    // close it.
                    GeneralTop.Veil.PopupWindow(transform.Find("no_space").gameObject, true);
                }

                if (data["result"] == "nospace")
                {
                    GeneralTop.Veil.PopupMessage("相手に空きスペースがありません。", "normal", null);
                }

                if (data["result"] == "fixed")
                {
                    GeneralTop.Veil.PopupMessage("キャンセル時に先に許可／拒否されました。", "normal", null);
                }

                if (data["result"] == "canceled")
                {
                    GeneralTop.Veil.PopupMessage("(許可／拒否時に先にキャンセルされました。", "normal", null);
                }

                if (data["result"] == "ok-friend")
                {
                    GeneralTop.Veil.PopupMessage("申請時に成功しました。自動承認で承諾まで行いました。", "normal", null);
                }

                Debug.Log(data["result"]);
            }
        );
    }

    /// <summary>
    /// Hides all five button sets. Callers then enable the one set that fits the new state.
    /// </summary>
    void bt_clear()
    {
        GameObject type1bt = transform.Find ("plate/button_sys/type1").gameObject;
        type1bt.SetActive(false);

        GameObject type2bt = transform.Find ("plate/button_sys/type2").gameObject;
        type2bt.SetActive(false);

        GameObject type3bt = transform.Find ("plate/button_sys/type3").gameObject;
        type3bt.SetActive(false);
        
        GameObject type4bt = transform.Find ("plate/button_sys/type4").gameObject;
        type4bt.SetActive(false);

        GameObject type5bt = transform.Find ("plate/button_sys/type5").gameObject;
        type5bt.SetActive(false);
    }
    #region コマンド
    /// <summary>
    /// Pushes this room onto the back history, then opens message sending addressed with "to" set
    /// to this profile's user_id.
    /// </summary>
    public void GP_OnClickSend()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        GeneralTop.Backer.PushBackHistory();
        GeneralTop.Instance.ChangeRoom(Room.MessageSend, "to", profile["user_id"]);

    }

    /// <summary>
    /// Handlers named TypeNM belong to button set N. Each one plays the click sound and passes a
    /// single edit to FriendEdit.
    /// </summary>
    public void GP_OnClickType12()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        FriendEdit("remove");
    }

    public void GP_OnClickType22()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        FriendEdit("cancel");
    }

    public void GP_OnClickType32()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        FriendEdit("accept");
    }

    public void GP_OnClickType33()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        FriendEdit("reject");
    }

    public void GP_OnClickType42()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        FriendEdit("request");
    }

    /// <summary>
    /// For the user's own profile, the back entry stores Room.Profile with info set to the user_id
    /// as a scalar. Returning from ProfEdit therefore takes Start's fetch path and shows freshly
    /// loaded data.
    /// </summary>
    public void GP_OnClickType51()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        GeneralTop.Backer.PushBackHistory(Room.Profile, "info",profile["user_id"]);
        GeneralTop.Instance.ChangeRoom(Room.ProfEdit);
    }

    public void OnClickSkill()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        GameObject view = GeneralTop.Veil.PopupWindow(SkillPrefab, true);
        // The skill popup receives only the flagship body's skill record.
        view.GetComponent<SkillDisplayer>().Show(profile["flagship"]["body"]["skill"]);
    }

    public void no_space_window_open()
    {
        // Activates the window directly, without going through the Veil popup.
        GameObject no_space_window = transform.Find("no_space").gameObject;
        no_space_window.SetActive(true);
    }

    public void no_space_bt1()
    {
        // The history is pushed before moving to the shop, so that back from the shop can return
        // here.
        GeneralTop.Backer.PushBackHistory();
        GeneralTop.Veil.ClosePopup();
        GeneralTop.Instance.ChangeRoom(Room.Shop);    
    }

    public void no_space_bt2()
    {
        GeneralTop.Veil.ClosePopup();
    }

    #endregion
}
