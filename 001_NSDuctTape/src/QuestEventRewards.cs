/*
 * Lists event rewards in a scroll view, one row per entry in the rewards map. Each row is a clone
 * of the template "ScrollView/Item0". The entry key is shown as a point value with "P" appended.
 * The value's "class" selects the label format and the texture. A unit reward hides the texture
 * and adds a scaled-down unit thumbnail; a garage reward hides the texture with nothing in its
 * place. The scroll view is reset after all rows are added.
 */
using UnityEngine;

public class QuestEventRewards : UnityEngine.MonoBehaviour
{
	public UnityEngine.Texture2D GoldTexture;
	public UnityEngine.Texture2D CoinTexture;
	public UnityEngine.Texture2D Lottery1Texture;
	public UnityEngine.Texture2D Lottery2Texture;
	public UnityEngine.Texture2D Lottery3Texture;
	public UnityEngine.Texture2D Lottery4Texture;
	public UnityEngine.Texture2D UnitTexture;
	public UnityEngine.GameObject ThumbnailPrefab;

    public void SetRewards(FuzzyValue rewards)
    {
        // i is the row index and sets each row's height: y = -50·i, so the third reward (i = 2)
        // sits at y = -100.
        int i = 0;
        foreach (System.Collections.Generic.KeyValuePair<string, FuzzyValue> reward in rewards)
        {
            // Item0 stays as the template. Every reward gets its own clone, which is activated and
            // attached to the same ScrollView.
            UnityEngine.GameObject newObj = (UnityEngine.GameObject)GameObject.Instantiate(this.transform.Find("ScrollView/Item0").gameObject);
            newObj.SetParentEx(this.transform.Find("ScrollView").gameObject, false);
            newObj.SetActive(true);
            newObj.transform.localPosition = new UnityEngine.Vector3(-10, -50 * i, 0);

            newObj.transform.Find("Point/Label").gameObject.GetComponent<UILabel>().text = reward.Key + "P";

            // These are separate ifs, but the class strings are distinct, so at most one branch
            // runs. An unknown class keeps whatever label and texture the clone copied from Item0.
            if ((string)reward.Value["class"] == "coin")
            {
                // String concatenation is used, so a null name or num adds nothing to the label.
                newObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = (string)reward.Value["name"] + (string)reward.Value["num"] + "個";
                newObj.transform.Find("Texture").GetComponent<UITexture>().mainTexture = CoinTexture;
            }
            if ((string)reward.Value["class"] == "gold")
            {
                newObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = (string)reward.Value["name"] + (string)reward.Value["num"] + "枚";
                newObj.transform.Find("Texture").GetComponent<UITexture>().mainTexture = GoldTexture;
            }
            if ((string)reward.Value["class"] == "lottery1")
            {
                newObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = (string)reward.Value["name"] + (string)reward.Value["num"];
                newObj.transform.Find("Texture").GetComponent<UITexture>().mainTexture = Lottery1Texture;
            }
            if ((string)reward.Value["class"] == "lottery2")
            {
                newObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = (string)reward.Value["name"] + (string)reward.Value["num"] + "枚";
                newObj.transform.Find("Texture").GetComponent<UITexture>().mainTexture = Lottery2Texture;
            }
            if ((string)reward.Value["class"] == "lottery3")
            {
                newObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = (string)reward.Value["name"] + (string)reward.Value["num"] + "枚";
                newObj.transform.Find("Texture").GetComponent<UITexture>().mainTexture = Lottery3Texture;
            }
            if ((string)reward.Value["class"] == "lottery4")
            {
                newObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = (string)reward.Value["name"] + (string)reward.Value["num"];
                newObj.transform.Find("Texture").GetComponent<UITexture>().mainTexture = Lottery4Texture;
            }
            if ((string)reward.Value["class"] == "unit")
            {
                // Unit rows put the star and rarity before the name and take no count.
                newObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "★" + (string)reward.Value["unit"]["rarity_no"] + (string)reward.Value["name"];
                newObj.transform.Find("Texture").gameObject.SetActive(false);
                UnityEngine.GameObject unitObj = (UnityEngine.GameObject)GameObject.Instantiate(ThumbnailPrefab);
                unitObj.SetParentEx(newObj.gameObject, false);
                // The thumbnail sits 115 px right of the row's origin at 0.14 scale, replacing the
                // hidden texture.
                unitObj.transform.localPosition = new UnityEngine.Vector3(115, 0, 0);
                unitObj.transform.localScale = new UnityEngine.Vector3(0.14f, 0.14f, 1);
                unitObj.GetComponent<UnitThumbnail>().Data = reward.Value["unit"];
            }
            if ((string)reward.Value["class"] == "garage")
            {
                newObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = (string)reward.Value["name"] + (string)reward.Value["num"];
                newObj.transform.Find("Texture").gameObject.SetActive(false);
            }
            i++;
        }
        // Called after all rows exist so the view scrolls back to the top of the new content.
        this.transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
    }
}
