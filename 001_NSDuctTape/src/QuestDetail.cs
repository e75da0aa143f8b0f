/*
 * Shows one quest: the boss visual, a grade stamp, the name, the flavor text and three assessment
 * values. Awake builds the layout by adding the boss visual under "Boss", moving "Stamp" inside
 * it, and cloning "Assessment0" into Assessment1 and Assessment2. ShowQuest then fills those
 * objects by path, so it relies on Awake having run first.
 */
using UnityEngine;

public class QuestDetail : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject ZenmaroidPrefab;
	public UnityEngine.Texture2D StampS;
	public UnityEngine.Texture2D StampA;
	public UnityEngine.Texture2D StampB;

    public void ShowQuest(FuzzyValue quest)
    {
        ZenmaroidOverall visual = this.transform.Find("Boss/Visual").GetComponent<ZenmaroidOverall>();
        visual.replaceAll(quest["boss"]);
        // The boss is drawn as a silhouette when the quest has no total assessment.
        visual.SilhouetteMode = !(bool)quest["assessments"]["total"];
        UnityEngine.Texture2D stamp;
        // A null total becomes an empty string and falls to default, so there is no stamp. Any
        // grade other than S, A or B also shows none.
        switch ((string)quest["assessments"]["total"] ?? string.Empty)
        {
        case "S":
            stamp = StampS;
            break;
        case "A":
            stamp = StampA;
            break;
        case "B":
            stamp = StampB;
            break;
        default:
            stamp = null;
            break;
        }
        this.transform.Find("Boss/Visual/Stamp").GetComponent<UITexture>().mainTexture = stamp;

        this.transform.Find("Name/Label").GetComponent<UILabel>().text = (string)quest["quest_name"];
        this.transform.Find("Name/Value/Label").GetComponent<UILabel>().text = (string)quest["flavor_text"];
        // When "assessments" has only one entry, the row is hidden; otherwise the turn, death and
        // combo values fill the three slots.
        if (quest["assessments"].Count == 1)
        {
            this.transform.Find("Assessments").gameObject.SetActive(false);
        }
        else
        {
            this.transform.Find("Assessments").gameObject.SetActive(true);
            this.transform.Find("Assessments/Assessment0/Value/Label").GetComponent<UILabel>().text = (string)quest["assessments"]["turn"];
            this.transform.Find("Assessments/Assessment1/Value/Label").GetComponent<UILabel>().text = (string)quest["assessments"]["death"];
            this.transform.Find("Assessments/Assessment2/Value/Label").GetComponent<UILabel>().text = (string)quest["assessments"]["combo"];
        }
    }

    #region events
    private void Awake()
    {
        UnityEngine.Transform visualObj = (GameObject.Instantiate(ZenmaroidPrefab) as UnityEngine.GameObject).transform;
        visualObj.SetParentEx(this.transform.Find("Boss"), false);
        visualObj.name = "Visual";
        // Soft clipping with zero softness gives the visual a hard-edged clip region, drawn at
        // depth 21.
        visualObj.GetComponent<UIPanel>().depth = 21;
        visualObj.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
        visualObj.GetComponent<UIPanel>().clipSoftness = UnityEngine.Vector2.zero;
        visualObj.GetComponent<UIRect>().SetAnchor(visualObj.parent);
        visualObj.localPosition = new UnityEngine.Vector3(-20, -47, 0);
        // The stamp is moved under the visual and given its layer so it renders within that panel
        // and is found later at "Boss/Visual/Stamp".
        UnityEngine.Transform stampObj = this.transform.Find("Boss/Stamp");
        stampObj.localPosition = new UnityEngine.Vector3(100, -35, 0);
        stampObj.SetParentEx(visualObj, false);
        stampObj.gameObject.layer = visualObj.gameObject.layer;

        // Makes Assessment1 and Assessment2 from Assessment0. Left anchors are 0.35·i, giving 0.35
        // and 0.70, and each is 0.3 wide, so they end at 0.65 and 1.0. ResetAnchors and
        // UpdateAnchors apply the new values immediately.
        for (int i = 1; i < 3; i++)
        {
            UnityEngine.Transform assessObj = (GameObject.Instantiate(this.transform.Find("Assessments/Assessment0").gameObject) as UnityEngine.GameObject).transform;
            assessObj.name = "Assessment" + i;
            assessObj.SetParentEx(this.transform.Find("Assessments"), false);
            assessObj.Find("Label").GetComponent<UILabel>().text = i == 2 ? "コンボ数" : "被撃墜数";
            UIRect widget = assessObj.GetComponent<UIRect>();
            widget.leftAnchor.Set(0.35f * i, 0);
            widget.rightAnchor.Set(widget.leftAnchor.relative + 0.3f, 0);
            widget.ResetAnchors();
            widget.UpdateAnchors();
        }
    }
    #endregion
}
