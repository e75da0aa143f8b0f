/*
 * Fills the Name, Explain and Charge labels from a skill record. A falsy record shows "(No Skill)"
 * and blanks the rest, and the Charge line appears only when prepare_count itself is truthy.
 */
using UnityEngine;

public class SkillDisplayer : MonoBehaviour {

    public void Show(FuzzyValue skill)
    {
        if (!skill)
        {
            transform.Find("Name").GetComponent<UILabel>().text = "(No Skill)";
            transform.Find("Explain").GetComponent<UILabel>().text = string.Empty;
            transform.Find("Charge").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            transform.Find("Name").GetComponent<UILabel>().text = skill["skill_name"];
            transform.Find("Explain").GetComponent<UILabel>().text = skill["skill_explain"];
            var charge = skill["prepare_count"] ? "必要使用回数　　　" + (string)skill["prepare_count"] : string.Empty;
            transform.Find("Charge").GetComponent<UILabel>().text = charge;
        }
    }
}
