/*
 * Runs the quest selection room in two modes: a group list for the story or special tab, and a
 * quest list for one group. The mode is tracked in currentMode and mirrored into the StateParams
 * keys tab and group, so re-entering the room restores the same view. Start waits for sounds and
 * player data and picks a view from StateParams. It then shows the post-quest results carried in
 * quest_result one popup at a time, before checking garage capacity. While groups are shown,
 * Update watches the earliest group expiry and reloads the groups once it passes. The "Quest"
 * tutorial step replaces the server data with a fixed tutorial entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class GeneralQuest : GeneralRoom {

    /// <summary>
    /// Holds "", "groups" or "quests". OnBack and Update branch on this value.
    /// </summary>
    private string currentMode = string.Empty;
    private PlayerStatus status;
    private TabPanel tabs;
    /// <summary>
    /// Holds the earliest expire time among the listed groups. MaxValue means there is nothing to
    /// watch.
    /// </summary>
    private DateTime nextRefresh = DateTime.MaxValue;

    public GameObject TabPrefab;
    public GameObject DetailPrefab;
    
    /// <summary>
    /// Awake builds the tab panel and the hidden detail layout before Start runs, so Start can
    /// already set tabs.SelectedIndex. Tab 0 is story and tab 1 is special.
    /// </summary>
    void Awake()
    {   
        // タブを追加
        Transform tab = (Instantiate(TabPrefab) as GameObject).transform;
        tab.name = "Lower";
        tab.SetParentEx(transform, false);
        tab.GetComponent<UIWidget>().topAnchor.Set(0F, 75F);
        tab.GetComponent<UIWidget>().SetAnchor(transform);
        tabs = tab.GetComponent<TabPanel>();
        tabs.SetLabel(0, "ストーリー");
        tabs.SetLabel(1, "スペシャル");
        // Any tab choice reloads the group list for the newly selected tab.
        tabs.OnChoice += SwitchTab;

        // 詳細レイアウトをセットアップ
        GameObject detail = (GameObject)Instantiate(DetailPrefab);
        detail.transform.name = "QuestDetail";
        detail.transform.SetParentEx(transform.Find("Left"), false);
        detail.GetComponent<UIWidget>().SetAnchor(detail.transform.parent.gameObject, 5,5,-5,-5);
        // The detail layout stays inactive until ActivateOne selects it by the name "QuestDetail".
        detail.SetActive(false);
    }

    public IEnumerator Start()
    {
        yield return StartCoroutine (ManagerSFX.Load (DataSFX.content.j03_congrats));
        yield return StartCoroutine (ManagerVoice.Load (DataVoice.content.v02_lankUp));
        yield return StartCoroutine (ManagerVoice.Load (DataVoice.content.v11_moneyReaction));

        // Both requests start here, and WaitForDownloads waits for them together. solids is used
        // only for the garage count at the end.
        PlayerSolids solids = new PlayerSolids(true);
        status = new PlayerStatus(true);
        yield return StartCoroutine(ServerData.WaitForDownloads());

        // During the Quest tutorial, control stays sealed at this point. ShowGroups reopens it
        // after placing the tutorial cursor.
        if ((string)status["tutorial_step"] != "Quest")
        {
            OpenControl();
        }

        tabs.SelectedIndex = StateParams["tab"];

        // A stored group code reopens that group's quests, otherwise the group list is shown. This
        // coroutine is not awaited, so the popups below can appear while the list is still
        // loading.
        if (StateParams["group"])
        {
            StartCoroutine(ShowQuests(StateParams["group"]));
        }
        else
        {
            StartCoroutine(ShowGroups());
        }

        // Each result popup below is awaited until it closes, so they appear one after another in
        // this order.
        if (StateParams["quest_result"]["player_growth"])
        {
            yield return StartCoroutine (levup_popup ());
        }


        if (StateParams["quest_result"]["rewards"]["excellence"])
        {
            ManagerSFX.Play(DataSFX.content.j03_congrats);
            GeneralTop.Veil.PopupMessage("総合評価「優」の報酬を獲得しました！\nプレゼントボックスを確認してください。");
            yield return StartCoroutine(GeneralTop.Veil.WaitForClose());
        }

        if (StateParams["quest_result"]["rewards"]["event_prizes"])
        {
            ManagerSFX.Play(DataSFX.content.j03_congrats);
            GeneralTop.Veil.PopupMessage("イベント賞品を獲得しました！\nプレゼントボックスを確認してください。");
            yield return StartCoroutine(GeneralTop.Veil.WaitForClose());
        }

        // The Skill tutorial step starts its drama and ends Start here, which skips the supporter
        // offer and the garage check.
        if ((string)status["tutorial_step"] == "Skill")
        {
            GeneralTop.Instance.BeginDramaInternal("MenuSkill", SkillDramaEnd);
            yield break;
        }

        if (StateParams["quest_result"]["supporter"])
        {
            yield return StartCoroutine(IntroduceSupporter());
            // If the room object was destroyed in the meantime, for instance by the room change in
            // IntroduceSupporter's OK callback, Start stops here.
            if (gameObject == null) yield break;
        }

        // The warning appears only when there are more parts than garage space. With 100 space,
        // 101 parts warns and 100 parts does not. Closing the warning runs ExecuteBack.
        if(status["garage_space"] < solids.Data.Count)
        {
            GeneralTop.Veil.PopupMessage ("パーツ所持数が最大を超えているため\nクエストに出発できません。\n\n強化や解体で所持数を減らしてください。",
                                          "warning", delegate(GameObject popup) {
                GeneralTop.Backer.ExecuteBack();
            });
        }

    }

    /// <summary>
    /// Only the relationships "approached" and "none" produce a question; any other value returns
    /// at once. OK opens the supporter's profile with info given as the user_id scalar, so
    /// GeneralProfile fetches the full record.
    /// </summary>
    private IEnumerator IntroduceSupporter()
    {
        FuzzyValue supporter = StateParams["quest_result"]["supporter"];

        string message = null;
        switch ((string)supporter["relationship"])
        {
        case "approached":
            message = "サポーターになってくれた[00AA00]{0}[-]さんからは\nフレンド申請を受けています。承認しますか？";
            break;
        case "none":
            message = "サポーターになってくれた[00AA00]{0}[-]さんに\nフレンド申請しますか？";
            break;
        }

        if (message == null) yield break;

        GeneralTop.Veil.OkCancelMessage(string.Format(message, supporter["nickname"]),
            () => {
                GeneralTop.Instance.ChangeRoom(Room.Profile, "info", supporter["user_id"]); 
            });
        yield return StartCoroutine(GeneralTop.Veil.WaitForClose());
    }

    void SwitchTab(int index)
    {
        StartCoroutine(ShowGroups());
    }

    #region グループ
	private IEnumerator ShowGroups()
    {
        currentMode = "groups";
        // Any tab index other than 0 is treated as "special".
        string type = tabs.SelectedIndex == 0? "story" : "special";

        // 状態変更
        StateParams.SetKey("tab", tabs.SelectedIndex);
        StateParams.SetKey("group", null);

        // 通信処理
        QuestGroups api = new QuestGroups(true);
        yield return StartCoroutine(api);
        FuzzyValue groups = api[type];

        if (status["tutorial_step"] == "Quest")
        {
            // During the tutorial, the server's groups are replaced by a single group under key
            // "1".
            groups = new FuzzyValue(Json.Deserialize(@"{
                ""1"": {
                    ""name"": ""チュートリアル""
                }
            }"));
        }
 
        // ビジュアル描画
        Transform visual = ActivateOne(transform.Find("Left"), "QuestVisual");
        visual.GetComponent<QuestVisual>().ChangeVisual(api.Data, type, "group");

        // リスト描画
        QuestList list = ActivateOne(transform.Find("Right"), "QuestList").GetComponent<QuestList>();
        list.Entries.Clear();
        foreach (var kv in groups)
        {
            QuestList.Entry entry = new QuestList.Entry();
            // Codes take the form "type:key". For example "special:event" is routed by
            // GroupChoiced to the event room, and other codes are passed whole to ShowQuests.
            entry.Code = string.Format("{0}:{1}", type, kv.Key);
            entry.Name = kv.Value["name"];
            if (kv.Value["expire"])
            {
                entry.Expire = DateTime.Parse(kv.Value["expire"]);
            }
            entry.EventLook = kv.Key == "event";
            list.Entries.Add(entry);
        }
        // Outside the tutorial, the first story entry is marked as new.
        if (type == "story" && status["tutorial_step"] != "Quest")
        {
            list.Entries[0].IsNew = true;
        }
        list.OnEntryClick = GroupChoiced;
        list.RefreshList("Group");

        // 更新やリセットのパラメータを算出
        nextRefresh = DateTime.MaxValue;
        // The earliest expiry wins. If two groups expire at 10:00 and 12:00, nextRefresh becomes
        // 10:00 and Update reloads once that time is reached.
        foreach (var kv in groups)
        {
            if (kv.Value["expire"])
            {
                DateTime expire = DateTime.Parse(kv.Value["expire"]);
                if (expire < nextRefresh) nextRefresh = expire;
            }
        }

        if (status["tutorial_step"] == "Quest")
        {
            // Placing the cursor on Entry0 and reopening control are deferred through
            // DelayedCaller.
            DelayedCaller.CallDelayed(gameObject, () => {
                GeneralTop.Tutorial.ShowCursor(
                    transform.Find("Right/QuestList/ScrollView/Contents/Entry0").gameObject,
                    0F, 0F, 19.5F, 2.3F);
                OpenControl();
            }, 1);
        }
    }

    /// <summary>
    /// In the tutorial, a fixed quest with id 0 goes straight to QuestReady without a history push.
    /// The event group pushes history and opens QuestEvent. Every other code loads its quests.
    /// </summary>
    public void GroupChoiced(QuestList.Entry choiced)
    {
        if (status["tutorial_step"] == "Quest")
        {
            FuzzyValue query = new FuzzyValue(Json.Deserialize(@"{
                ""quest_id"": 0,
                ""quest_name"": ""チュートリアル"",
                ""flavor_text"": ""チュートリアル用のクエストです。"",
                ""consume_stamina"": 0,
                ""is_new"": false,
                ""assessments"": {
                    ""total"": """"
                }
            }"));
            GeneralTop.Instance.ChangeRoom(Room.QuestReady, "quest", query);
            return;
        }

        if (choiced.Code == "special:event")
        {
            GeneralTop.Backer.PushBackHistory();
            GeneralTop.Instance.ChangeRoom(Room.QuestEvent);
            return;
        }

        StartCoroutine(ShowQuests(choiced.Code));
    }

    #endregion

    #region クエスト
    private IEnumerator ShowQuests(string groupCode)
    {
        currentMode = "quests";
        string type = tabs.SelectedIndex == 0? "story" : "special";

        // 状態変更
        StateParams.SetKey("tab", tabs.SelectedIndex);
        StateParams.SetKey("group", groupCode);

        // 通信処理
        QuestGroups api = new QuestGroups(true);
        // The group data is needed again for the visual, and the challenges are needed for this
        // group. One WaitForDownloads covers both.
        QuestChallenges quests = new QuestChallenges(groupCode);
        yield return StartCoroutine(ServerData.WaitForDownloads());

        // ビジュアル描画
        Transform visual = ActivateOne(transform.Find("Left"), "QuestVisual");
        visual.GetComponent<QuestVisual>().ChangeVisual(api.Data, type, "quest");

        // リスト描画
        QuestList list = ActivateOne(transform.Find("Right"), "QuestList").GetComponent<QuestList>();
        list.Entries.Clear();
        foreach (var kv in quests.Data)
        {
            QuestList.Entry entry = new QuestList.Entry();
            entry.Code = kv.Key;
            entry.Name = kv.Value["quest_name"];
            entry.Stamina = kv.Value["consume_stamina"];
            entry.IsNew = kv.Value["is_new"];
            // Bag keeps the full quest record for the supporter room and the detail view.
            entry.Bag = kv.Value;
            list.Entries.Add(entry);
        }
        list.OnEntryClick = OnQuestChoice;
        list.OnDetailClick = OnQuestDetail;
        list.RefreshList("Quest");
    }

    public void OnQuestChoice(QuestList.Entry choiced)
    {
        // For example, 5 stamina against a quest costing 8 offers a recovery. Otherwise history is
        // pushed and the quest record moves on to supporter selection.
        if (status["stamina"] < choiced.Stamina)
        {
            GeneralTop.Veil.OkCancelMessage("スタミナが不足しています。\nキューブ×1を使用してスタミナを全回復します", () => {
                cube_use();
            });
        }
        else
        {
            GeneralTop.Backer.PushBackHistory();
            GeneralTop.Instance.ChangeRoom(Room.QuestSupporter, "quest", choiced.Bag.Value);
        }
    }

    private void cube_use()
    {
        // With at least one coin, one is spent on "recovery". With none, the shop offer clears
        // history before leaving.
        if ( status["coin"] > 0 )
        {
            StartCoroutine (UseCoin("recovery"));
            ManagerVoice.Play (DataVoice.content.v11_moneyReaction);
        }
        else
        {
            GeneralTop.Veil.OkCancelMessage("キューブが不足しています。\nショップで購入することができます。\nショップに行きますか？", () => {
                GeneralTop.Backer.ClearHistory();
                GeneralTop.Instance.ChangeRoom(Room.Shop); 
            });
        }
    }

    /// <summary>
    /// Control is sealed and the loading indicator's counter is raised, and both are undone after
    /// the status reload completes, so each increment is matched by one decrement.
    /// </summary>
    private IEnumerator UseCoin(string type)
    {
        SealControl ();
        ++GeneralTop.Instance.LoadingIndicator.ActiveCount;

        Dictionary<string, object> pars = new Dictionary<string, object>
        {
            { "use", type }
        };
        ApiConnector.getInstance ().Post ("CoinUse", pars);
        GeneralTop.Instance.RefreshStatus();
        status = new PlayerStatus(true);
        yield return StartCoroutine (ServerData.WaitForDownloads ());

        --GeneralTop.Instance.LoadingIndicator.ActiveCount;
        
        OpenControl();

    }
    
    public void OnQuestDetail(QuestList.Entry choiced)
    {
        // レイアウトを表示
        Transform detail = ActivateOne(transform.Find("Left"), "QuestDetail");
        detail.GetComponent<QuestDetail>().ShowQuest(choiced.Bag);
    }
    #endregion

    /// <summary>
    /// In quests mode it goes back to the group list and returns false. In any other mode it
    /// returns true and leaves back handling to the caller.
    /// </summary>
    public override bool OnBack()
    {
        switch(currentMode)
        {
            case "quests":
                StartCoroutine(ShowGroups());
                break;

            default:
                return true;
        }

        return false;
    }

    void Update()
    {
        // 監視するのは「グループ」のモードでしてだけです。
        if (currentMode != "groups") return;
        if (nextRefresh > DateTime.Now) return;

        // 一時停止
        nextRefresh = DateTime.MaxValue;

        // キャッシュを破棄して再描画。
        QuestGroups api = new QuestGroups(false);
        api.RemoveCache();
        StartCoroutine(ShowGroups());
    }

    /// <summary>
    /// Activates the children named name and deactivates all others. It returns the last match, or
    /// null if there is none.
    /// </summary>
    private Transform ActivateOne(Transform parent, string name)
    {
        Transform result = null;
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            child.gameObject.SetActive(child.name == name);
            if (child.name == name) result = child;
        }

        return result;
    }

    /// <summary>
    /// Clears the cached status, sets the quest return room to Home and starts quest -2.
    /// </summary>
    private void SkillDramaEnd()
    {
        status.RemoveCache();
        MyApplication.QuestReturn = Room.Home;
        MyApplication.GotoQuest(-2);
    }

	/// <summary>
	/// The message includes a line only for each growth value above zero. Each value is read as an
	/// int for the test and as a string for the text. For example, after_level 12 and stamina_max 0
	/// give only the rank line.
	/// </summary>
	public IEnumerator levup_popup()
	{
		string levup_mes = "ランクアップ！！\n\n";

		if ((int)StateParams ["quest_result"] ["player_growth"] ["after_level"] > 0) {
			levup_mes += "ランクが" + (string)StateParams ["quest_result"] ["player_growth"] ["after_level"] + "になりました。\n";
		}
		if ((int)StateParams ["quest_result"] ["player_growth"] ["stamina_max"] > 0) {
			levup_mes += "スタミナ＋" + (string)StateParams ["quest_result"] ["player_growth"] ["stamina_max"] + "\n";
		}
		if ((int)StateParams ["quest_result"] ["player_growth"] ["sustainability"] > 0) {
			levup_mes += "チームコスト＋" + (string)StateParams ["quest_result"] ["player_growth"] ["sustainability"] + "\n";
		}
		if ((int)StateParams ["quest_result"] ["player_growth"] ["generosity"] > 0) {
			levup_mes += "フレンド枠＋" + (string)StateParams ["quest_result"] ["player_growth"] ["generosity"] + "\n";
		}
		ManagerSFX.Play(DataSFX.content.j03_congrats);
		ManagerVoice.Play (DataVoice.content.v02_lankUp);
		GeneralTop.Veil.PopupMessage(levup_mes);
		yield return StartCoroutine(GeneralTop.Veil.WaitForClose());
	}
}
