/*
 * Supporter panel on the departure screen. Start adds a thumbnail named "Thumbnail". Show fills
 * that thumbnail, the nickname and the skill name from the supporter's flagship body, and keeps
 * the skill for OnSkillClick. Show finds "Thumbnail" by name, so it needs Start to have run first.
 */
using UnityEngine;

public class QuestSupporter : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject ThumbnailPrefab;
	public UnityEngine.GameObject SkillPrefab;
    #region events
    public void Start()
    {
        // The thumbnail fills a strip 60 px wide (left edge 5, right edge 65 from the left side),
        // inset 5 px top and bottom.
        UnityEngine.Transform thumbnailObj = (GameObject.Instantiate(this.ThumbnailPrefab) as UnityEngine.GameObject).transform;
        thumbnailObj.name = "Thumbnail";
        thumbnailObj.SetParentEx(this.transform, false);
        thumbnailObj.GetComponent<UIWidget>().leftAnchor.Set(0, 5);
        thumbnailObj.GetComponent<UIWidget>().bottomAnchor.Set(0, 5);
        thumbnailObj.GetComponent<UIWidget>().rightAnchor.Set(0, 65);
        thumbnailObj.GetComponent<UIWidget>().topAnchor.Set(1, -5);
        thumbnailObj.GetComponent<UIWidget>().SetAnchor(this.transform);
    }
    /// <summary>
    /// Set by Show and read by OnSkillClick; null until Show has run.
    /// </summary>
    private FuzzyValue skill;
    public void Show(FuzzyValue supporter)
    {
        this.skill = supporter["flagship"]["body"]["skill"];
        this.transform.Find("Thumbnail").GetComponent<UnitThumbnail>().Data = supporter["flagship"]["body"];
        this.transform.Find("Name").GetComponent<UILabel>().text = (string)supporter["nickname"];
        this.transform.Find("Skill/Label").GetComponent<UILabel>().text = (string)this.skill["skill_name"];
    }

    public void OnSkillClick()
    {
        // Opens the skill popup and passes it the skill saved by the last Show call.
        UnityEngine.GameObject page = GeneralTop.Veil.PopupWindow(SkillPrefab, true, null);
        page.GetComponent<SkillDisplayer>().Show(skill);
    }
    #endregion
}
