/*
 * Renders one unit record as a clickable thumbnail: back and frame sprites picked by rarity and
 * colour, a Visual child built in Awake, lock and deck-assignment icons, and a caption for one
 * chosen field. Assigning Data stores the record and then re-applies CaptionKey, which reads the
 * stored record, so the caption follows the current data. Taps and long taps arrive through
 * ContainerClick and ContainerLongTap and are forwarded as events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゼンマイドの現行サムネイル模様
/// </summary>
public sealed class UnitThumbnail : MonoBehaviour
{
    /// <summary>
    /// タップされたときのイベント
    /// </summary>
    public event Action<UnitThumbnail> OnClick;

    /// <summary>
    /// 長押しされたときのイベント
    /// </summary>
    public event Action<UnitThumbnail> OnLongTap;

    /// <summary>
    /// 割り当て表示の判定に使うDeck番号
    /// </summary>
    public int DeckNo = -1;

    /// <summary>
    /// 描画に使ったデータ
    /// </summary>
    private FuzzyValue data;
    /// <summary>
    /// Setting Data redraws everything from the record. The assignment icon is updated only while
    /// the deck data reports Complete; otherwise it keeps its current state, which is off after
    /// Awake.
    /// </summary>
    public FuzzyValue Data
    {
        get { return data; }
        set
        {
            data = value;
            // Must come after data is stored, because the CaptionKey setter reads data rather than
            // the incoming value.
            CaptionKey = captionKey;

            // 枠にコレクションを渡して、色別に切り分け
            var frameIndex = GetFrameIndex(value["rarity_no"], value["color_code"]);
            // Back and frame share one index from GetFrameIndex. For example, a blue record of
            // rarity 3 uses entry 8 in both lists.
            transform.Find("Back").GetComponent<UI2DSprite>().sprite2D = BackSprites[frameIndex];
            transform.Find("Frame").GetComponent<UI2DSprite>().sprite2D = FrameSprites[frameIndex];

            // 中身にコレクションを渡して、各要素に整理させる
            transform.Find("Visual").GetComponent<UnitVisual>().Show(value);

            // ロックの有無を明示
            transform.Find("Icons/Safety").gameObject.SetActive(value && (bool)value["safety_lock"]); // ロック状態

            // 表示するのはdeck定義がされているとき
            if (decks.Complete)
            {
                // デッキへの割り当て状態を表示
                transform.Find("Icons/Assign").gameObject.SetActive(value && decks.IsAssigned((int)value["solid_id"], DeckNo));
            }
        }
    }

    // サムネイルが表示するキャプションキーを記憶しておく
    private string captionKey;
    public string CaptionKey
    {
        set
        {
            captionKey = value;
            var paramText = transform.Find("Power").GetComponent<UILabel>();

            // レベルは入れ子になっているため特別扱い
            FuzzyValue param = value == "level_no" ? data["level"]["level_no"] : data[value];

            // A missing field blanks the caption instead of printing anything.
            if (param.IsNull())
            {
                paramText.text = string.Empty;
                return;
            }

            var color = "000000";
            string caption;
            switch (value)
            {
                case "level_no":
                    // A level at or above level_limit reads MAX in colour ff00aa instead of Lv
                    // plus the number.
                    if ((int)data["level"]["level_limit"] <= (int)data["level"]["level_no"])
                    {
                        // max表記はカラー変更したほうがみやすかろうて
                        caption = "MAX";
                        color = "ff00aa";
                    }
                    else
                    {
                        caption = "Lv" + (string)param;
                    }
                    break;
                case "create_at":
                    // TimeSpan.Days counts whole days only, so a unit obtained 3 days and 20 hours
                    // ago shows 3日前.
                    caption = (DateTime.Now - DateTime.Parse((string)param)).Days + "日前";
                    break;
                case "rarity_no":
                case "color_code":
                    // Rarity and colour are already shown by the frame sprites, so their caption
                    // stays empty.
                    caption = string.Empty;
                    break;
                default:
                    caption = (string)param;
                    break;
            }

            // Wraps the text in NGUI colour markup. Every case except MAX uses black.
            paramText.text = string.Format("[{0}]{1}[-]", color, caption);
        }
    }

    /// <summary>
    /// サムネイルのフレームに対応する色分け
    /// </summary>
    public List<Sprite> FrameSprites;
    public List<Sprite> BackSprites;

    /// <summary>
    /// ビジュアルのPrefab
    /// </summary>
    public GameObject VisualPrefab;

    /// <summary>
    /// サムネイルの解像度（ピクセル単位）
    /// </summary>
    public const int SIZE = 256;

    // 覆い布をかぶせているか
    public bool Veiled
    {
        get { return transform.Find("Veil").gameObject.activeSelf; }
        set
        {
            transform.Find("Veil").gameObject.SetActive(value);
        }
    }


    /// <summary>
    /// アイコンを表示するかどうか
    /// </summary>
    public bool IconsVisible
    {
        get { return transform.Find("Icons").gameObject.activeSelf; }
        set { transform.Find("Icons").gameObject.SetActive(value); }
    }

    /// <summary>
    /// 警告表示するかどうか
    /// </summary>
    public bool CautionMark
    {
        get { return transform.Find("Icons/Caution").gameObject.activeSelf; }
        set { transform.Find("Icons/Caution").gameObject.SetActive(value); }
    }

    /// <summary>
    /// タップを受け付けるか
    /// </summary>
    public bool Clickable
    {
        // Tapping is switched on and off through the collider.
        get { return collider.enabled; }
        set { collider.enabled = value; }
    }

    private PlayerDecks decks;

    /// <summary>
    /// オブジェクトが接続されたときに一度だけ呼び出されます
    /// </summary>
    void Awake()
    {
        decks = new PlayerDecks(true);

        // ビジュアルの生成
        var visual = (Instantiate(VisualPrefab) as GameObject).transform;
        visual.SetParentEx(transform, false);
        visual.name = "Visual";
        visual.GetComponent<UIRect>().SetAnchor(visual.parent.gameObject, 0, 0, 0, 0);
        // The Visual child fills the thumbnail through a zero-offset anchor and draws at depth 22.
        visual.GetComponent<UIWidget>().depth = 22;

        // アイコンをオフに戻す
        CautionMark = false;
        // Icons start hidden, and the thumbnail starts unclickable until an owner such as
        // SolidList turns clicking on.
        transform.Find("Icons/Safety").gameObject.SetActive(false);
        transform.Find("Icons/Assign").gameObject.SetActive(false);

        // 明示的に触れない状態を適用
        Clickable = false;
    }


    public void ContainerClick()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }

    /// <summary>
    /// When nothing listens for long taps, a long tap is forwarded as an ordinary tap.
    /// </summary>
    public void ContainerLongTap()
    {
        if (OnLongTap == null)
        {
            ContainerClick();
        }
        else
        {
            OnLongTap(this);
        }
    }

    private static int GetFrameIndex(int rarityNo, string colorCode)
    {
        // Each colour owns six consecutive slots, one per rarity 1 to 6. Any colour code other
        // than red, blue, green, yellow or black falls into block 5.
        var colorIndex = colorCode == "red" ? 0 : colorCode == "blue" ? 1 : colorCode == "green" ? 2 : colorCode == "yellow" ? 3 : colorCode == "black" ? 4 : 5;
        // Rarity 0 is drawn like rarity 1, so the index never drops into the previous colour's
        // block.
        if (rarityNo == 0)
        {
            rarityNo = 1;
        }
        return colorIndex * 6 + (rarityNo - 1);
    }
}
