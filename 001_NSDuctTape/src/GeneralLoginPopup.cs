/*
 * Builds a 25-day login stamp card from Rewards and Checks, which must be set before Start runs.
 * Start clones a hidden cell template into a 5 by 5 grid, sets each day's icon, stamps the days
 * already claimed and prepares today's stamp and message. Update then drops today's stamp in from
 * 40 times its size, shakes the popup, and finally reveals the bonus panel and close button.
 */
using UnityEngine;

public class GeneralLoginPopup : MonoBehaviour {

    public FuzzyValue Rewards;
    public int Checks;

    public Texture2D GoldTexture;
    public Texture2D CoinTexture;
    public Texture2D Lottery1Texture;
    public Texture2D Lottery2Texture;
    public Texture2D Lottery3Texture;
    public Texture2D Lottery4Texture;
    public Texture2D UnitTexture;

    public GameObject ThumbnailPrefab;
    
    // ----------------------------------------------------------------- //

    GameObject pushStamp = null;
    /// <summary>
    /// Today's stamp scale; stays 0 when no cell matches Checks.
    /// </summary>
    float ps_scale = default(int);
    float osc_ct = default(int);
    /// <summary>
    /// Animation phase: 0 stamp shrinking, 1 shaking, 3 finished.
    /// </summary>
    int osc_no = 0;
    /// <summary>
    /// Sign of the shake offset, flipped every frame.
    /// </summary>
    int osc_flag = default(int);

    GameObject loginBonus = null;
    GameObject getBonus = null;

    GameObject loginMessage = null;

    GameObject okBt = null;

    float login_scale = 0.00f;


    // Use this for initialization
    void Start () {
        login_scale = 0.00f;

        // Rewards needs at least 25 entries, since the grid reads indexes 0 to 24.
        for(int j=0; j<Rewards.Count; j++)
        {
            print((j + 1).ToString() + "日目の報酬: " + (string)Rewards[j]);
        }
        print("" + Checks + "かいめです。");

        //目盛り生成
        GameObject[] sform = new GameObject[25];  
        for (int j = 0; j < 5; j++)
        {
            for (int i = 0; i < 5; i++)
            {
                // Cell k = i + j*5 sits at x -360 + 100i, y 175 - 100j; e.g. day 7 (k 6) lands at
                // (-260, 75).
                sform[i + j * 5] = (GameObject)Instantiate(transform.Find("sform").gameObject);
                sform[i + j * 5].transform.localPosition = new Vector3(-360 + i * 100, 175 - j * 100, 0);
                sform[i + j * 5].transform.localScale = new Vector3(1, 1, 1);
                sform[i + j * 5].SetParentEx(this.gameObject);
                sform[i + j * 5].SetActive(true);
                int num = 1 + i + j * 5;
                sform[i + j * 5].transform.Find("item/number").GetComponent<UILabel>().text = "" + num;

                // The class string picks the icon; an unknown class keeps the template's texture.
                if (((string)Rewards[i + j * 5]["class"] == "coin"))
                {
                    sform[i + j * 5].transform.Find("item").GetComponent<UITexture>().mainTexture = CoinTexture;
                }
                if (((string)Rewards[i + j * 5]["class"] == "gold"))
                {
                    sform[i + j * 5].transform.Find("item").GetComponent<UITexture>().mainTexture = GoldTexture;
                }
                if (((string)Rewards[i + j * 5]["class"] == "lottery1"))
                {
                    sform[i + j * 5].transform.Find("item").GetComponent<UITexture>().mainTexture = Lottery1Texture;
                }
                if (((string)Rewards[i + j * 5]["class"] == "lottery2"))
                {
                    sform[i + j * 5].transform.Find("item").GetComponent<UITexture>().mainTexture = Lottery2Texture;
                }
                if (((string)Rewards[i + j * 5]["class"] == "lottery3"))
                {
                    sform[i + j * 5].transform.Find("item").GetComponent<UITexture>().mainTexture = Lottery3Texture;
                }
                if (((string)Rewards[i + j * 5]["class"] == "lottery4"))
                {
                    sform[i + j * 5].transform.Find("item").GetComponent<UITexture>().mainTexture = Lottery4Texture;
                }
                if (((string)Rewards[i + j * 5]["class"] == "unit"))
                {
                    // Unit rewards get a thumbnail scaled to 0.21 and moved 14 depth levels back
                    // instead of an icon texture.
                    GameObject subObj = (GameObject)Instantiate(ThumbnailPrefab);
                    subObj.SetParentEx(sform[i + j * 5].transform.Find("item").gameObject);
                    subObj.transform.position = sform[i + j * 5].transform.position;
                    subObj.transform.localScale = new Vector3(0.21f, 0.21f, 1);
                    subObj.GetComponent<UnitThumbnail>().Data = Rewards[i + j * 5]["unit"];                    
                    subObj.transform.MoveDepthRecursive(-14);
                }

                // Days before today get a static stamp; e.g. Checks 3 stamps days 1 and 2, and day
                // 3 gets the animated one.
                if (Checks - 1 > i + j * 5)
                {
                    sform[i + j * 5].transform.Find("item/stamp").gameObject.SetActive(true);
                }
                if (Checks - 1 == i + j * 5)
                {
                    pushStamp = sform[i + j * 5].transform.Find("item/stamp").gameObject;
                    ps_scale = 40;
                    pushStamp.transform.localScale = new Vector3(ps_scale, ps_scale, ps_scale);
                    pushStamp.SetActive(true);
                    getBonus = transform.Find("getBonus").gameObject;
                    int num2 = (int)Rewards[i + j * 5]["num"];
                    if (num2 > 0)
                    {
                        // Formats with thousands separators, e.g. 1500 becomes "1,500"; the
                        // bracket codes are NGUI colour tags.
                        string num3 = string.Format("{0:#,0}", num2);
                        transform.Find("getBonus/message").GetComponent<UILabel>().text = "[ff0000]" + num3 + (string)Rewards[i + j * 5]["name"] + "[-][000000]が" + "\n" + "プレゼントボックスに" + "\n" + "届いていますよ！[-]";
                    }
                    else if ((string)Rewards[i + j * 5]["class"] == "unit")
                    {
                        transform.Find("getBonus/message").GetComponent<UILabel>().text = "[ff0000]" + (string)Rewards[i + j * 5]["name"] + "★" + (string)Rewards[i + j * 5]["unit"]["rarity_no"] + "[-][000000]が" + "\n" + "プレゼントボックスに" + "\n" + "届いていますよ！[-]";
                    }
                    else
                    {
                        // A reward with no count that is not a unit shows no message.
                        transform.Find("getBonus/message").gameObject.SetActive(false);
                    }
                }

            }
        }

        loginBonus = transform.Find("getBonus/login").gameObject;
        loginBonus.GetComponent<UILabel>().text = "[000000]今月[-][ff0000]" + Checks + "[-][000000]日目の" + "\n" + "ログインです！[-]";

        okBt = transform.Find("getBonus/Close").gameObject;

    }
	
	// Update is called once per frame
	void Update () {
        // Shrinks at 60 per second from 40, so the stamp drops below 2 after about 0.63 s.
        if (ps_scale > 1 && osc_no == 0)
        {
            ps_scale -= 60 * Time.deltaTime;
            pushStamp.transform.localScale = new Vector3(ps_scale, ps_scale, ps_scale);
        }

        if (ps_scale < 2 && osc_no == 0)
        {
            // Snaps the stamp to full size, starts the shake at 25 and plays the stamp sound,
            // once, as osc_no leaves 0.
            ps_scale = 1;
            pushStamp.transform.localScale = new Vector3(ps_scale, ps_scale, ps_scale);
            osc_ct = 25;
            osc_no++;
            osc_flag = 1;
            ManagerSFX.Play(DataSFX.content.s32_stamp);
        }

        if (osc_no == 1)
        {
            // The shake amplitude falls by 50 per second, so shaking lasts about half a second,
            // alternating up and down every frame.
            osc_ct -= 50 * Time.deltaTime;
            osc_flag = osc_flag * -1;
            this.gameObject.transform.localPosition = new Vector3(0, osc_ct * osc_flag, 0);
            if (osc_ct < 0)
            {
                osc_no = 3;
            }
        }
       if (osc_no == 3)
        {
            // Runs every frame once finished, showing the bonus panel and close button.
            getBonus.SetActive(true);
            okBt.SetActive(true);
        }
    }

    public void CloseClick()
    {
        GeneralTop.Veil.ClosePopup();
    }
}
