/*
 * Scrollable quest list drawn from the public Entries list. A caller fills Entries, then calls
 * RefreshList with a row template type. "Group" rows show expiry and event styling; any other type
 * shows a stamina cost. Each row is named "Entry" plus its index, and the click handlers parse
 * that index back to hand the matching Entries item to OnEntryClick or OnDetailClick. Entries must
 * therefore keep the same order between a refresh and a click.
 */
using UnityEngine;

public class QuestList : UnityEngine.MonoBehaviour
{
	public System.Action<QuestList.Entry> OnEntryClick;
	public System.Action<QuestList.Entry> OnDetailClick;
	public UnityEngine.Sprite EventButtonImage;
	public UnityEngine.Sprite EventExpireImage;

    public readonly System.Collections.Generic.List<QuestList.Entry> Entries = new System.Collections.Generic.List<QuestList.Entry>();

    public void RefreshList(string type)
    {
        // Rows from the previous refresh are removed before the new ones are built.
        this.transform.Find("ScrollView/Contents").DestroyAllChildren();
        int i = 0;
        foreach (QuestList.Entry entry in Entries)
        {
            // The template is the child named type + "Entry", e.g. "GroupEntry" for type "Group".
            UnityEngine.Transform newEntry = (GameObject.Instantiate(this.transform.Find(type + "Entry").gameObject) as UnityEngine.GameObject).transform;
            newEntry.name = "Entry" + (i++).ToString();
            newEntry.SetParentEx(this.transform.Find("ScrollView/Contents"), false);
            newEntry.gameObject.SetActive(true);
            newEntry.Find("Name").GetComponent<UILabel>().text = entry.Name;
            newEntry.Find("NewMarker").gameObject.SetActive(entry.IsNew);
            if (type == "Group")
            {
                // Expire equal to DateTime.MinValue means no expiry, so the countdown is hidden.
                newEntry.Find("Expire").gameObject.SetActive(entry.Expire != System.DateTime.MinValue);
                newEntry.Find("Expire/Value").GetComponent<TimeSpanDisplayer>().Set(null, entry.Expire);
                newEntry.Find("EventMarker").gameObject.SetActive(entry.EventLook);
                // Event-styled groups swap in the event button image and yellow text. They hide
                // the new marker and the normal countdown, and show only a date.
                if (entry.EventLook)
                {
                    newEntry.GetComponent<UI2DSprite>().sprite2D = EventButtonImage;
                    newEntry.Find("Name").GetComponent<UILabel>().color = UnityEngine.Color.yellow;
                    newEntry.Find("NewMarker").gameObject.SetActive(false);
                    newEntry.Find("Expire").gameObject.SetActive(false);
                    newEntry.Find("ExpireEvent").gameObject.SetActive(entry.Expire != System.DateTime.MinValue);
                    if (entry.Expire != System.DateTime.MinValue)
                    {
                        // One second is subtracted so an expiry at midnight shows the previous
                        // day, e.g. 4/1 00:00 displays as "3/31".
                        newEntry.Find("ExpireEvent/Value").GetComponent<UILabel>().text = entry.Expire.AddSeconds(-1).ToString("M/d");
                    }
                }
            }
            else
            {
                newEntry.Find("Stamina/Value").GetComponent<UILabel>().text = entry.Stamina.ToString();
                // Green when the quest's stamina cost is within the player's current stamina, red
                // when it exceeds it.
                UnityEngine.Color staminaColor = entry.Stamina <= (int)GeneralTop.Instance.Status["stamina"]
                    ? new UnityEngine.Color(0.4f, 0.62f, 0)
                    : new UnityEngine.Color(1, 0.2f, 0.2f);
                newEntry.Find("Stamina/Caption").GetComponent<UILabel>().color = staminaColor;
                newEntry.Find("Stamina/Value").GetComponent<UILabel>().color = staminaColor;
            }
        }
        // The grid is repositioned now, and the scroll reset is run later through CallDelayed.
        this.transform.Find("ScrollView/Contents").GetComponent<UIGrid>().Reposition();
        this.CallDelayed(() =>
        {
            this.transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
        }, 1);
    }
    #region callbacks
    public void EntryClick()
    {
        // With no handler attached, the click is ignored and no sound plays.
        if (OnEntryClick == null)
        {
            return;
        }
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // Substring(5) strips "Entry", so a button named "Entry12" maps to Entries[12].
        int index = int.Parse(UIButton.current.transform.name.Substring(5));
        this.OnEntryClick(this.Entries[index]);
    }

    public void DetailClick()
    {
        if (OnDetailClick == null)
        {
            return;
        }
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // The detail button is a child of the row, so the index comes from its parent's name.
        int index = int.Parse(UIButton.current.transform.parent.name.Substring(5));
        this.OnDetailClick(this.Entries[index]);
    }
    #endregion
    #region Nested
    /// <summary>
    /// Data for one row. Expire of DateTime.MinValue means the row has no expiry.
    /// </summary>
    public class Entry
    {
        public string Code;
        public string Name;
        public bool EventLook;
        public int Stamina;
        public bool IsNew;
        public System.DateTime Expire;
        public FuzzyValue Bag;
    }
    #endregion
}
