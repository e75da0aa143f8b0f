/*
 * Shows one part slot in a panel: a frame sprite chosen by slot, a thumbnail created in Awake, and
 * text labels filled from a FuzzyValue record. SetSolid writes name, stars, level and cost, then
 * one of two four-line detail layouts (body or any other class), and hands the same record to the
 * thumbnail. A falsy record blanks every label. Awake must run before SetSolid, because SetSolid
 * looks up the Thumbnail child that Awake creates.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パーツ表示模様
/// </summary>
public class PartPanel : MonoBehaviour {

    /// <summary>
    /// サムネイルプレハブ
    /// </summary>
    public GameObject ThumbnailPrefab;
    // Partに対応したフレーム
    public List<Sprite> FrameSprites;

    // このパネルが担当するパーツ部位
    private ZenmaroidPart part;
    /// <summary>
    /// Setting the slot also swaps the panel frame, indexed by the enum's integer value, so
    /// FrameSprites must follow the ZenmaroidPart order.
    /// </summary>
    public ZenmaroidPart Part
    {
        get { return part; }
        set
        {
            part = value;
            GetComponent<UI2DSprite>().sprite2D = FrameSprites[(int)value];
        }
    }

    // 格納されているソリッド
    private FuzzyValue solid;
    public void SetSolid(FuzzyValue solid)
    {
        if (solid)
        {
            // 基本情報
            transform.Find("UnitName").GetComponent<UILabel>().text = solid["unit_name"];
            // One star per rarity step: rarity_no 3 gives ★★★.
            transform.Find("Stars").GetComponent<UILabel>().text = new string('★', (int)solid["rarity_no"]);
            transform.Find("Summary").GetComponent<UILabel>().text = string.Format("Lv:{0}\nCost:{1}", solid["level"]["level_no"], solid["retention_cost"]);

            // パーツ別情報
            if (solid["class_code"] == "body")
            {
                // Body records show serve type, features joined by full-width spaces, durability
                // and resilience, and the skill name. Each [B3FFB3]…[-] pair is NGUI label colour
                // markup around a number.
                transform.Find("Detail/Line1").GetComponent<UILabel>().text = solid["serve_type_text"];
                transform.Find("Detail/Line2").GetComponent<UILabel>().text = string.Join("　", solid["features"].ToArray<string>());
                transform.Find("Detail/Line3").GetComponent<UILabel>().text = string.Format("耐久[B3FFB3]{0}[-]　回復[B3FFB3]{1}[-]", (int)solid["durability"], (int)solid["resilience"]);
                transform.Find("Detail/Line4").GetComponent<UILabel>().text = solid["skill"] ? (string)solid["skill"]["skill_name"] : "(スキルなし)";
            }
            else
            {
                // Any class_code other than body gets this layout: attack and shots, bullets shown
                // as energy, then the skill name and its prepare_count, or a blank fourth line
                // when there is no skill.
                transform.Find("Detail/Line1").GetComponent<UILabel>().text = string.Format("攻撃[B3FFB3]{0}[-]　HIT[B3FFB3]{1}[-]", (int)solid["attack"], (int)solid["shots"]);
                transform.Find("Detail/Line2").GetComponent<UILabel>().text = string.Format("エネルギー[B3FFB3]{0}[-]", (int)solid["bullets"]);
                transform.Find("Detail/Line3").GetComponent<UILabel>().text = solid["skill"] ? (string)solid["skill"]["skill_name"] : "(スキルなし)";
                transform.Find("Detail/Line4").GetComponent<UILabel>().text = solid["skill"] ? string.Format("スキル充填[B3FFB3]{0}[-]", (int)solid["skill"]["prepare_count"]) : string.Empty;
            }
        }
        else
        {
            transform.Find("UnitName").GetComponent<UILabel>().text = string.Empty;
            transform.Find("Stars").GetComponent<UILabel>().text = string.Empty;
            transform.Find("Summary").GetComponent<UILabel>().text = string.Empty;
            transform.Find("Detail/Line1").GetComponent<UILabel>().text = string.Empty;
            transform.Find("Detail/Line2").GetComponent<UILabel>().text = string.Empty;
            transform.Find("Detail/Line3").GetComponent<UILabel>().text = string.Empty;
            transform.Find("Detail/Line4").GetComponent<UILabel>().text = string.Empty;
        }

        // サムネイル
        transform.Find("Thumbnail").GetComponent<UnitThumbnail>().Data = solid;

        // Stored after the labels and thumbnail are written, so GetSolid returns whatever was last
        // passed in, falsy values included.
        this.solid = solid;
    }
    public FuzzyValue GetSolid()
    {
        return solid;
    }

    void Awake()
    {
        // サムネイルを生成
        var thumbnailObj = (GameObject)Instantiate(ThumbnailPrefab);
        thumbnailObj.transform.name = "Thumbnail";
        thumbnailObj.SetParentEx(gameObject, false);
        thumbnailObj.GetComponent<UnitThumbnail>().IconsVisible = false;
        var anchors = thumbnailObj.GetComponent<UIWidget>();
        // Each anchor has no relative part and offsets of 5 and 85 from the panel's left and
        // bottom edges, which gives an 80-by-80 thumbnail inset by 5.
        anchors.leftAnchor.Set(0, 5);
        anchors.rightAnchor.Set(0, 85);
        anchors.bottomAnchor.Set(0, 5);
        anchors.topAnchor.Set(0, 85);
        anchors.SetAnchor(gameObject);
    }
}
