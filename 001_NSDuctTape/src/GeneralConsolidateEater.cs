/*
 * Fills the base-part panel with thumbnail, class symbol, name, level, retention cost, experience
 * meter, a class-specific status line and the skill name. Awake instantiates the symbol, thumbnail
 * and meter prefabs under the child paths that Show later looks up by name, so Awake must run
 * before Show. When a "before" snapshot is given, values that differ from it turn red. SkillClick
 * opens a popup for the stored part's skill.
 */
using UnityEngine;

public class GeneralConsolidateEater : MonoBehaviour
{
    public GameObject PartPrefab;
    public GameObject MeterPrefab;
    public GameObject ThumbnailPrefab;
    public GameObject SkillPrefab;

    /// <summary>
    /// Stored by Show so SkillClick can read the skill later.
    /// </summary>
    private FuzzyValue solid;

    public void Show(FuzzyValue solid, FuzzyValue before)
    {
        this.solid = solid;
        // A falsy "before" gives black. For example, a before level_no of 3 and a current one of 5
        // give red. Only level_no is compared, not level_limit.
        Color level_clr = before &&
            (int)solid["level"]["level_no"] != (int)before["level"]["level_no"] ?
            Color.red : Color.black;
        // Only prepare_count is compared, but the colour is applied to the whole status label,
        // whatever class line it shows.
        Color skill_chg_mk_clr = before &&
            (int)solid["skill"]["prepare_count"] != (int)before["skill"]["prepare_count"] ?
            Color.red : Color.black;

        transform.Find("Visual/Thumbnail").GetComponent<UnitThumbnail>().Data = solid;
        transform.Find("Detail/Type").GetComponent<PartSymbol>().Show((string)solid["class_code"]);
        transform.Find("Detail/Spec/Hat/Name").GetComponent<UILabel>().text = (string)solid["unit_name"];
        transform.Find("Detail/Spec/Hat/Level/Value").GetComponent<UILabel>().text =
                string.Format("{0}/{1}", solid["level"]["level_no"], solid["level"]["level_limit"]);
        transform.Find("Detail/Spec/Hat/Level/Value").GetComponent<UILabel>().color = level_clr;
        transform.Find("Detail/Spec/Hat/Cost/Value").GetComponent<UILabel>().text = (string)solid["retention_cost"];
        // The cost row is hidden when retention_cost is falsy.
        transform.Find("Detail/Spec/Hat/Cost").gameObject.SetActive(!!solid["retention_cost"]);
        transform.Find("Detail/Spec/Meter").GetComponent<BarMeter>().Type = "exp";
        transform.Find("Detail/Spec/Meter").GetComponent<BarMeter>().Display = "max";
        transform.Find("Detail/Spec/Meter").GetComponent<BarMeter>().Caption = "next";
        transform.Find("Detail/Spec/Meter").GetComponent<BarMeter>().Set(
            (int)solid["level"]["relative_next"], (int)solid["level"]["relative_exp"]);

        string status;
        // Body parts show durability and resilience, and arm1 to arm3 show attack and skill
        // prepare count, with full-width spaces between. Any other class leaves the line empty.
        switch ((string)solid["class_code"])
        {
            case "body":
                status = string.Format("耐久:{0}\u3000\u3000\u3000回復:{1}", solid["durability"], solid["resilience"]); break;
            case "arm1":
            case "arm2":
            case "arm3":
                status = string.Format("攻撃:{0}\u3000\u3000\u3000スキル充填:{1}", solid["attack"], solid["skill"]["prepare_count"]); break;
            default:
                status = string.Empty; break;
        }
        transform.Find("Detail/Spec/Status/Label").GetComponent<UILabel>().text = status;
        transform.Find("Detail/Spec/Status/Label").GetComponent<UILabel>().color = skill_chg_mk_clr;
        transform.Find("Detail/Spec/Skill/Label").GetComponent<UILabel>().text = (string)solid["skill"]["skill_name"];
    }
    private void Awake()
    {
        Transform part = (Instantiate(PartPrefab) as GameObject).transform;
        // These names must match the paths used in Show: "Detail/Type", "Visual/Thumbnail" and
        // "Detail/Spec/Meter".
        part.name = "Type";
        part.SetParentEx(transform.Find("Detail"), false);
        part.GetComponent<UIRect>().AnchorCornered(part.parent, UIAnchor.Side.TopLeft, 10, int.MaxValue);

        Transform thumbnail = (Instantiate(ThumbnailPrefab) as GameObject).transform;
        thumbnail.name = "Thumbnail";
        thumbnail.SetParentEx(transform.Find("Visual"), false);
        thumbnail.localPosition = Vector3.zero;
        thumbnail.GetComponent<UIWidget>().width = 100;
        thumbnail.GetComponent<UIWidget>().height = 100;

        Transform meter = (Instantiate(MeterPrefab) as GameObject).transform;
        meter.name = "Meter";
        meter.SetParentEx(transform.Find("Detail/Spec"), false);
        // The meter spans the parent's width with a 10-unit inset on each side. Vertically it sits
        // in the 25-unit band just above the parent's middle, from the centre plus 0 to the centre
        // plus 25.
        meter.GetComponent<UIRect>().leftAnchor.Set(0, 10);
        meter.GetComponent<UIRect>().rightAnchor.Set(1, -10);
        meter.GetComponent<UIRect>().topAnchor.Set(0.5f, 25);
        meter.GetComponent<UIRect>().bottomAnchor.Set(0.5f, 0);
        meter.GetComponent<UIRect>().SetAnchor(meter.parent);
    }
    public void SkillClick()
    {
        // A part without skill data does nothing on click.
        if (!solid["skill"])
            return;
        var w = GeneralTop.Veil.PopupWindow(SkillPrefab);
        w.GetComponent<SkillDisplayer>().Show(solid["skill"]);
	}
}
