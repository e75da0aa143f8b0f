/*
 * Picks up to five material parts for the enhance and discard rooms. Start downloads the solids
 * and decks, builds a SolidList and hooks its refresh, display and click events. Chosen parts get
 * mark objects placed over their cells, and those marks are re-placed whenever the list refreshes.
 * Parts that are the base, assigned to a deck or safety-locked are veiled and refused with a
 * reason. DecideClicked pops the calling room from the back history and returns there with the
 * choices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralUnitChoice : GeneralRoom
{
    public GameObject ListPrefab;

    /// <summary>
    /// The same List object held in stateParams["choices"], so adding or clearing here changes the
    /// state too.
    /// </summary>
    private List<int> choices;
    /// <summary>
    /// marks[i] marks the cell of choices[i].
    /// </summary>
    private List<UnityEngine.Transform> marks;

    private PlayerDecks decks;

    private IEnumerator Start()
    {
        if (StateParams["choices"].IsNull())
            stateParams["choices"] = new List<int>();
        else
            stateParams["choices"] = new List<int>((List<int>)stateParams["choices"]);
        choices = (List<int>)stateParams["choices"];
        PlayerSolids solids = new PlayerSolids(true);
        decks = new PlayerDecks(true);
        yield return StartCoroutine(ServerData.WaitForDownloads());

        BuildChilds(solids.Data);
        RefreshCancel();

        switch ((string)StateParams["mode"])
        {
            case "enhance":
                GeneralTop.Instance.RoomCaption = "パーツ強化";
                GeneralTop.Instance.NavigationText = "パーツアイコンをロングタップ（長押し）すると詳細情報が表示されます。" +
                                                     "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000" +
                                                     "並び替えボタンをタップすると並び順が変わります。";
                break;
            case "discard":
                GeneralTop.Instance.RoomCaption = "パーツ解体";
                GeneralTop.Instance.NavigationText = "パーツアイコンをロングタップ（長押し）すると詳細情報が表示されます。" +
                                                     "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000" +
                                                     "並び替えボタンをタップすると並び順が変わります。";
                break;
        }
    }
    private void BuildChilds(FuzzyValue solids)
    {
        UnityEngine.Transform listw = (UnityEngine.Object.Instantiate(ListPrefab) as UnityEngine.GameObject).transform;
        listw.SetParentEx(transform, false);
        listw.GetComponent<UIRect>().SetAnchor(gameObject, 0, 50, 0, -5);
        listw.GetComponent<SolidList>().OnListRefresh += ListRefreshed;
        listw.GetComponent<SolidList>().OnSolidDisplay += SolidDisplayed;
        listw.GetComponent<SolidList>().OnSolidClick += SolidClicked;
        marks = new List<UnityEngine.Transform>();
        // Five marks match the five-choice cap in SolidClicked. They are moved into the scroll
        // content so they scroll with the cells, and Initialize runs only after the handlers and
        // marks exist.
        for (int i = 0; i < 5; i++)
        {
            marks.Add(transform.Find("Marks/Choice" + i));
            marks[i].SetParentEx(listw.Find("ScrollView/ContentFrame"), false);
        }
        listw.GetComponent<SolidList>().Initialize(solids);
    }
    /// <summary>
    /// After a re-sort or other refresh, every mark is hidden and then re-placed from its choice's
    /// current index.
    /// </summary>
    private void ListRefreshed(SolidList list)
    {
        ClearMark();
        for (int i = 0; i < choices.Count; i++)
            ShowChoiceMark(i, list);
    }
    private void SolidDisplayed(UnitThumbnail cell, SolidList list)
    {
        // A cell is veiled whenever GetSelectable returns a reason.
        cell.Veiled = GetSelectable(cell.Data) != null;
    }
    private void SolidClicked(UnitThumbnail cell, SolidList list)
    {
        // Past five choices or on a duplicate, the click is ignored silently; only the veiled
        // reasons produce a warning popup.
        if (choices.Count >= 5)
            return;
        if (choices.Contains(cell.Data["solid_id"]))
            return;
        string reason = GetSelectable(cell.Data);
        if(reason != null)
        {
            GeneralTop.Veil.PopupMessage(reason, "warning");
            return;
        }
        ManagerSFX.Play(DataSFX.content.s01_btn);
        choices.Add(cell.Data["solid_id"]);
        // The new choice's index is Count - 1, so it takes the next unused mark.
        ShowChoiceMark(choices.Count - 1, list);
        RefreshCancel();
    }
    private string GetSelectable(FuzzyValue solid)
    {
        // The checks run in order (base part, deck use, safety lock), and the first match supplies
        // the message.
        if ((int)solid["solid_id"] == (int)StateParams["except"])
            return "ベースとなるパーツです。";
        if (decks.IsAssigned(solid["solid_id"]))
            return "ゼンマロイドパーツとして使用しています。";
        if (solid["safety_lock"])
            return "お気に入り登録されています。";
        return null;
    }
    public void DecideClicked()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // This pops the entry pushed by the calling room, whose parameters are reused with
        // "choices" replaced.
        Dictionary<string, object> pars = GeneralTop.Backer.PopBackHistory();
        pars["choices"] = choices;
        GeneralTop.Instance.ChangeRoom(pars);
    }
    public void CancelClicked()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // With nothing chosen this acts as Back; otherwise it clears every choice and stays on the
        // screen.
        if (choices.Count == 0)
        {
            GeneralTop.Backer.ExecuteBack();
            return;
        }
        // Clear All empties the list that state holds too.
        choices.Clear();
        ClearMark();
        RefreshCancel();
    }
    private void ShowChoiceMark(int choiceIndex, SolidList list)
    {
        // If the chosen solid is not in the list's entries, its mark stays hidden; if it is, the
        // mark moves to that cell's index position.
        for (int i = 0; i < list.Entries.Count; i++)
        {
            if ((int)list.Entries[i]["solid_id"] == choices[choiceIndex])
            {
                marks[choiceIndex].gameObject.SetActive(true);
                marks[choiceIndex].localPosition = SolidList.GetCellPosition(i);
            }
        }
    }
    private void RefreshCancel()
    {
        // The label reads cancel when nothing is chosen and "clear all" otherwise, matching what
        // CancelClicked will do.
        string label = choices.Count == 0 ? "キャンセル" : "全解除";
        transform.Find("Command/Cancel/Label").GetComponent<UILabel>().text = label;
    }
    private void ClearMark()
    {
        for (int i = 0; i < marks.Count; i++)
            marks[i].gameObject.SetActive(false);
    }
}
