/*
 * Drives a two-tab strip whose children are named Tab0 and Tab1, each with a Label child. A click
 * plays a sound, reads the index from the button's name and goes through ChangeIndex, which
 * highlights the tab and raises OnChoice. Assigning SelectedIndex directly only repaints the tabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TabPanel : MonoBehaviour
{
    private const int TABS_NUM = 2;

    private int selectedIndex = -1;


    public List<Texture2D> NormalTextures;
    public List<Texture2D> SelectedTextures;

    /// <summary>
    /// 選択されたフレームを操作
    /// </summary>
    public int SelectedIndex
    {
        get { return selectedIndex; }
        // Every tab is first reset to its normal texture and white text, then the chosen tab gets
        // its selected texture and black text. A negative index leaves all tabs unselected.
        set
        {
            selectedIndex = value;
            for (int i = 0; i < TABS_NUM; i++)
            {
                transform.Find("Tab" + i).GetComponent<UITexture>().mainTexture = NormalTextures[i];
                transform.Find("Tab" + i + "/Label").GetComponent<UILabel>().color = Color.white;
            }
            if (value >= 0)
            {
                transform.Find("Tab" + value).GetComponent<UITexture>().mainTexture = SelectedTextures[value];
                transform.Find("Tab" + value + "/Label").GetComponent<UILabel>().color = Color.black;
            }
        }
    }

    public event Action<int> OnChoice;

    /// <summary>
    /// フレームにラベルを貼ります
    /// </summary>
    public void SetLabel(int index, string caption)
    {
        transform.Find("Tab" + index + "/Label").GetComponent<UILabel>().text = caption;
    }

    /// <summary>
    /// 面切り替え時、任意で処理追随させるため、gameObjectのインデックスを直接操作しない
    /// </summary>
    public void ChangeIndex(int index)
    {
        SelectedIndex = index;
        if (OnChoice != null)
        {
            OnChoice(SelectedIndex);
        }
    }

    public void OnClick()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // Skips the three-character prefix of the button's name, so "Tab1" yields 1.
        ChangeIndex(int.Parse(UIButton.current.transform.name.Substring(3)));
    }
}
