/*
 * Loads a text asset by name from Resources under Terms/ into the scroll label, then scrolls back
 * to the top.
 */
using UnityEngine;

/// <summary>
/// 規約表示
/// </summary>
public class TermsDisplayer : MonoBehaviour {

    public void Show(string textName)
    {
        var textAsset = Resources.Load<TextAsset>("Terms/" + textName);

        transform.Find("ScrollView/Label").GetComponent<UILabel>().text = textAsset.text;

        transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
    }
}
