/*
 * Renders one article as a text label and an icon chosen by its "class" field. Show reads "name"
 * and "num" from the FuzzyValue, adds a counter suffix for some classes, and picks the sprite from
 * the inspector fields. A "unit" article has no icon; Show instead adds a thumbnail prefab that
 * carries the nested unit data.
 */
using UnityEngine;

public class ArticleDisplayer : UnityEngine.MonoBehaviour
{
	public UnityEngine.Sprite CoinTexture;
	public UnityEngine.Sprite GoldTexture;
	public UnityEngine.Sprite Lottery1Texture;
	public UnityEngine.Sprite Lottery2Texture;
	public UnityEngine.Sprite Lottery3Texture;
	public UnityEngine.Sprite Lottery4Texture;
	public UnityEngine.GameObject ThumbnailPrefab;

    public void Show(FuzzyValue article)
    {
        // These defaults mean a class matching no case leaves the label empty and the icon cleared
        // rather than keeping old values.
        string label = string.Empty;
        UnityEngine.Sprite texture = null;
        switch ((string)article["class"])
        {
        case "coin":
            label = string.Format("{0}{1}個", article["name"], article["num"]);
            texture = this.CoinTexture;
            break;
        case "gold":
            label = string.Format("{0}{1}枚", article["name"], article["num"]);
            texture = this.GoldTexture;
            break;
        case "lottery1":
            label = string.Format("{0}{1}", article["name"], article["num"]);
            texture = this.Lottery1Texture;
            break;
        case "lottery2":
            label = string.Format("{0}{1}枚", article["name"], article["num"]);
            texture = this.Lottery2Texture;
            break;
        case "lottery3":
            label = string.Format("{0}{1}枚", article["name"], article["num"]);
            texture = this.Lottery3Texture;
            break;
        case "lottery4":
            label = string.Format("{0}{1}", article["name"], article["num"]);
            texture = this.Lottery4Texture;
            break;
        case "garage":
            label = string.Format("{0}{1}", article["name"], article["num"]);
            texture = null;
            break;
        case "unit":
            // Units show rarity from the nested "unit" object instead of a count, e.g. name "X"
            // with rarity_no 3 gives "X★3".
            label = string.Format("{0}★{1}", article["name"], article["unit"]["rarity_no"]);
            texture = null;
            // The thumbnail is anchored inside this object's right edge: its left edge sits 45 px
            // left of the parent's right side and its right edge 5 px in, so it is about 40 px
            // wide and inset 5 px top and bottom.
            UnityEngine.Transform thumbnailObj = (GameObject.Instantiate(this.ThumbnailPrefab) as UnityEngine.GameObject).transform;
            thumbnailObj.SetParentEx(this.transform, false);
            thumbnailObj.GetComponent<UIRect>().leftAnchor.Set(1, -45);
            thumbnailObj.GetComponent<UIRect>().rightAnchor.absolute = -5;
            thumbnailObj.GetComponent<UIRect>().topAnchor.absolute = -5;
            thumbnailObj.GetComponent<UIRect>().bottomAnchor.absolute = 5;
            thumbnailObj.GetComponent<UIRect>().SetAnchor(this.transform);
            thumbnailObj.GetComponent<UnitThumbnail>().Data = article["unit"];
            break;
        }
        // Both children are found by name, so the prefab must contain "Label" and "Icon" directly
        // under this transform.
        this.transform.Find("Label").GetComponent<UILabel>().text = label;
        this.transform.Find("Icon").GetComponent<UI2DSprite>().sprite2D = texture;
    }
}
