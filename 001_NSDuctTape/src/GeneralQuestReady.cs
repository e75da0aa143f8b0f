/*
 * Quest departure screen: it shows the quest detail and a deck selector, fills in the chosen
 * supporter, and checks the deck before starting. The previous room supplies StateParams ("quest",
 * "supporter", optionally "deck"), and deck changes are written back to stateParams. Submit checks
 * the deck in a fixed order and ends in GoOff. GoOff either takes the tutorial path without a
 * server call or posts QuestStart and enters the quest with the returned march value.
 */
using UnityEngine;

public class GeneralQuestReady : GeneralRoom
{
	public UnityEngine.GameObject QuestPrefab;
	public UnityEngine.GameObject DeckPrefab;

    private PlayerStatus status;
    private DeckDisplayer decks;
    

    #region events
    /// <summary>
    /// BuildChilds runs before the download wait so that decks exists when DeckNo is assigned
    /// afterwards. With no saved "deck" parameter, the player's active_deck is used.
    /// </summary>
    public System.Collections.IEnumerator Start()
    {
        this.BuildChilds();
        this.status = new PlayerStatus(true);
        yield return StartCoroutine(ServerData.WaitForDownloads());
        this.decks.DeckNo = StateParams["deck"].IsNull() ? (int)this.status["active_deck"] : (int)StateParams["deck"];
        this.transform.Find("Left/Supporter").GetComponent<QuestSupporter>().Show(StateParams["supporter"]);
        // During the "Quest" tutorial step, a cursor points at the submit button.
        if ((string)this.status["tutorial_step"] == "Quest")
        {
            GeneralTop.Tutorial.ShowCursor(this.transform.Find("Right/Buttons/Submit").gameObject, 0, 0, 6, 1.7f);
        }
    }

    private void BuildChilds()
    {
        UnityEngine.Transform questObj = (GameObject.Instantiate(this.QuestPrefab) as UnityEngine.GameObject).transform;
        questObj.SetParentEx(this.transform.Find("Left/DetailContainer"), false);
        // Fills the DetailContainer with a 5 px inset on every side.
        questObj.GetComponent<UIWidget>().SetAnchor(questObj.parent.gameObject, 5, 5, -5, -5);
        questObj.GetComponent<QuestDetail>().ShowQuest(StateParams["quest"]);

        this.decks = (GameObject.Instantiate(this.DeckPrefab) as UnityEngine.GameObject).GetComponent<DeckDisplayer>();
        this.decks.gameObject.SetParentEx(this.transform.Find("Right").gameObject, false);
        this.decks.transform.localPosition = new UnityEngine.Vector3(0, 30, 0);
        this.decks.OnDeckChange += DeckChanged;
    }

    /// <summary>
    /// Records the selected deck number under "deck", the key Start reads to restore the selection.
    /// </summary>
    private void DeckChanged(DeckDisplayer displayer)
    {
        this.stateParams["deck"] = displayer.DeckNo;
    }
    public void OnSubmitClick()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // The checks run from hardest to softest. Exceeding team cost and an incomplete leader
        // (index 0) both block the departure. An incomplete unit anywhere (-1) only asks for
        // confirmation and calls GoOff if the player agrees.
        if (!this.decks.IsSustainable())
        {
            GeneralTop.Veil.PopupMessage("チームコストが超過しています。\n他のデッキを選択するか、コストを調整してください。", "warning");
            return;
        }
        if (!this.decks.IsOperable(0))
        {
            GeneralTop.Veil.PopupMessage("リーダー機が完成しているデッキを選択してください。", "warning");
            return;
        }
        if (!this.decks.IsOperable(-1))
        {
            GeneralTop.Veil.OkCancelMessage("パーツが欠けているゼンマロイドがあります。\n\n未完成ゼンマロイドを外して出撃しますか？", this.GoOff, "normal", "はい");
            return;
        }
        this.GoOff();
    }
    private void GoOff()
    {
        // Input is sealed before either path so a second tap cannot start the quest twice.
        this.SealControl();
        if ((string)this.status["tutorial_step"] == "Quest")
        {
            // The tutorial quest drops the cached status and enters quest -1 directly, with no
            // QuestStart request.
            this.status.RemoveCache();
            MyApplication.GotoQuest(-1);
            return;
        }
        System.Collections.Generic.Dictionary<string, int> args = new System.Collections.Generic.Dictionary<string, int>();
        args["quest"] = (int)StateParams["quest"]["quest_id"];
        args["supporter"] = (int)StateParams["supporter"]["user_id"];
        args["deck"] = this.decks.DeckNo;
        // On success the back history is cleared, the quest is set to return to Room.Quest, and
        // the server's "march" value picks the quest run to enter.
        ApiConnector.getInstance().Post("QuestStart", args, (ApiConnector.Callback)((ApiConnector.Response response) =>
        {
            FuzzyValue data = new FuzzyValue(response.data);
            GeneralTop.Backer.ClearHistory();
            MyApplication.QuestReturn = Room.Quest;
            MyApplication.GotoQuest((int)data["march"]);
        }));
    }
    public void OnCancelClick()
    {
        GeneralTop.Backer.OnBackButtonClick();
    }
    #endregion
}
