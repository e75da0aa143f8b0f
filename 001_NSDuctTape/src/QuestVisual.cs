/*
 * Quest header visual. ChangeVisual sets the background image for the given type and switches
 * between the prompt label and the event point panel. It also prepares the event detail image and
 * keeps its path for CheckClicked. The prompt text is chosen by depth and type. RankingClicked
 * opens the event ranking with back history pushed.
 */
using UnityEngine;

public class QuestVisual : UnityEngine.MonoBehaviour
{

    private string eventDetailPath;
    public void ChangeVisual(FuzzyValue data, string type, string depth)
    {
        this.transform.Find("Visual").GetComponent<LateTexture>().Path = (string)data["visual"][type];
        // Non-event data always shows the label. For event data, the "special" type swaps the
        // label for the EventData panel showing the event points.
        if (!(bool)data["event"])
        {
            this.transform.Find("Label").gameObject.SetActive(true);
        }
        else
        {
            this.transform.Find("Label").gameObject.SetActive(type != "special");
            this.transform.Find("EventData").gameObject.SetActive(type == "special");
            this.transform.Find("EventData/Point/Value/Label").GetComponent<UILabel>().text = (string)data["event"]["point"];
        }
        // The detail image is prepared here, and the same path is kept so CheckClicked can assign
        // it to the popup's LateTexture.
        LateResource.Ready((string)data["event"]["detail"]);
        eventDetailPath = (string)data["event"]["detail"];
        // At group depth, "story" gets the episode prompt and other types get the limited-time
        // prompt; deeper levels get the generic quest prompt.
        if (depth == "group")
        {
            this.SetText(type == "story" ? "エピソードを選択してください" : "期間限定のクエストに挑戦！");
        }
        else
        {
            this.SetText("クエストを選択してください");
        }
    }

    #region Event Handlers
    public void SetText(string text)
    {
        this.transform.Find("Label").GetComponent<UILabel>().text = text;
    }

    public void CheckClicked()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // The hidden "EventDetail" child is the popup template, and its texture path is set after
        // it opens.
        UnityEngine.GameObject obj = GeneralTop.Veil.PopupWindow(this.transform.Find("EventDetail").gameObject, true, null);
        obj.GetComponent<LateTexture>().Path = eventDetailPath;
    }
    public void RankingClicked()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // History is pushed first so back from the ranking returns to this screen.
        GeneralTop.Backer.PushBackHistory();
        GeneralTop.Instance.ChangeRoom(Room.Ranking, "genre", "event");
    }
    #endregion
}
