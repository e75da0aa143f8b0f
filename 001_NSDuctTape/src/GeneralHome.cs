/*
 * Runs the home screen's start-up as a coroutine: it clears the profile cache, optionally plays a
 * lottery drama, loads player status and waits for server downloads, then fills the navigator
 * label and the roid carousel. Players at step Fin1 or Fin2 first see queued server popups and,
 * when the shared check time has passed, a login-bonus popup. Input is then enabled, and the
 * update, ban and tutorial checks can each end the sequence early. Only if none does are the misc
 * menu, badge and banner slider set up, and banner clicks go through OnBannerClick. The static
 * nextLoginCheck and LotteryTutorial outlive each home instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GeneralHome : GeneralRoom
{
    public GameObject BannersPrefab;
    public GameObject LoginPrefab;

    /// <summary>
    /// Filled in Start and read again by TutorialDramaEnd, so that callback relies on Start having
    /// run first.
    /// </summary>
    private PlayerStatus status;
    
    /// <summary>
    /// Starts at MinValue so the first home visit always runs the login check; CheckLogin moves it
    /// forward.
    /// </summary>
    private static DateTime nextLoginCheck = DateTime.MinValue;
    public static bool LotteryTutorial = false;
    
    // ---------------------------------------------------------------- //
    
    public IEnumerator Start()
    {
        // プロフィールキャッシュをクリア
        UserProfile.ResetProfileCache();

        if(LotteryTutorial){
            // Cleared before the drama plays, so a later return to home does not play it again.
            LotteryTutorial = false;
            yield return StartCoroutine(GeneralTop.Instance.BeginDramaInternal("MenuLottery2", null));
        }

        // ステータス
        status = new PlayerStatus(true);
        // The status fields read below are used only after this wait for pending server downloads.
        yield return StartCoroutine(ServerData.WaitForDownloads());
        
        // ナビゲータのアドバイス文字
        transform.Find("NavigatorAdvice/Label").GetComponent<UILabel>().text = (string)status["navigator_advice"];
        
        // ロイド
        transform.Find("Roids").GetComponent<GeneralHomeRoids>().CenterIndex = (int)StateParams["focus"];
        // CenterIndex is assigned before Show, so the carousel opens centred on the focus index
        // from the state parameters.
        transform.Find("Roids").GetComponent<GeneralHomeRoids>().Show();
        
        // プッシュポップアップ
        switch((string)status["tutorial_step"])
        {
            // Skill and all tutorial steps skip both the server popups and the login bonus.
            case "Fin1":
            case "Fin2":
                yield return StartCoroutine(CheckPopup());
                
                // ログインボーナス
                if(nextLoginCheck <= DateTime.Now){
                    yield return StartCoroutine(CheckLogin());
                }
                break;
        }
        
        // インタラクト許可
        GeneralTop.Instance.UserInteract = true;
        
        
        // アップデート
        if(29 < (int)status["version_code"])
        {
            // A version_code above 29 shows the update dialogue and ends Start here, so no badge,
            // banners or tutorial drama follow; this check runs before the ban check.
            GeneralTop.Veil.PopupWindow(transform.Find("UpdateDialogue").gameObject, false);
            yield break;
        }
        else if((bool)status["is_banned"])
        {
            // A banned player gets a warning whose callback loads the Title scene; Start stops
            // here.
            GeneralTop.Veil.PopupMessage("運営からアプリへのアクセスを\n禁じられています。", "warning", delegate{
                MyApplication.LoadLevel("Title");
            });
            yield break;
        }
        
        
        // チュートリアル処理
        switch((string)status["tutorial_step"])
        {
            case "Fin1":
            case "Skill":
            case "Fin2":
                // 通常時
                break;
            // Any other step plays the drama named "Menu" plus the step, e.g. step "Quest" plays
            // "MenuQuest", with TutorialDramaEnd as its end callback; the drama is not awaited and
            // Start ends at once.
            default:
                // チュートリアル時
                GeneralTop.Instance.BeginDramaInternal("Menu"+(string)status["tutorial_step"], TutorialDramaEnd);
                yield break;
        }
        
        
        // その他メニュー
        if((string)StateParams["open"] == "Misc")
        {
            GeneralTop.Veil.PopupWindow(transform.Find("MiscMenu").gameObject, true);
        }
        
        
        // 届け物カウントバッジ
        transform.Find("LeftMenus").GetComponent<GeneralHomeLeft>().RefreshCountBadge();
        
        
        // 広告バナー
        AppBanners banners = new AppBanners();
        // A second wait lets the data requested by AppBanners arrive before banners.Data is read.
        yield return StartCoroutine(ServerData.WaitForDownloads());
        
        GameObject displayer = (GameObject)Instantiate(BannersPrefab);
        displayer.SetParentEx(gameObject);
        displayer.GetComponent<UIRect>().AnchorCornered(transform, UIAnchor.Side.BottomLeft, 5, int.MaxValue);
        displayer.GetComponent<BannerSlider>().Banners = banners.Data;
        displayer.GetComponent<BannerSlider>().OnBannerClick += OnBannerClick;
    }
    
    /// <summary>
    /// Moves the next check an hour ahead, posts LoginCheck, and holds the caller until the reply
    /// arrives and any popup it opened is gone.
    /// </summary>
    private IEnumerator CheckLogin(){
        nextLoginCheck = DateTime.Now.AddHours(1);
        
        // If the hour-ahead time falls in hour 4, the check time becomes 4:00 today instead, e.g.
        // at 3:30 the next check is 4:00 rather than 4:30.
        if(nextLoginCheck.Hour == 4){
            nextLoginCheck = DateTime.Today.AddHours(4);
        }
            
        bool checking = true;
        GameObject popup = null;
        
        ApiConnector.getInstance().Post("LoginCheck", null, delegate (ApiConnector.Response response) {
            FuzzyValue resp = new FuzzyValue(response.data);
            // Cleared before the response is examined, so a reply that shows no popup still ends
            // the wait below.
            checking = false;
            if(resp){
                // The popup is shown only when checks does not exceed the number of rewards, e.g.
                // 3 checks against 25 rewards.
                if((int)resp["checks"] <= resp["rewards"].Count){
                    popup = GeneralTop.Veil.PopupWindow(LoginPrefab, false);
                    popup.GetComponent<GeneralLoginPopup>().Checks = (int)resp["checks"];
                    popup.GetComponent<GeneralLoginPopup>().Rewards = resp["rewards"];
                    GeneralTop.Instance.UserInteract = true;
                }   
            }
        });
        
        // The null test covers the case where no popup was opened; the bool test uses Unity's
        // object conversion, which turns false once the window is destroyed.
        while (checking || (popup != null && popup)){
            yield return true;
        }
        
        // Start turns interaction back on after the checks end.
        GeneralTop.Instance.UserInteract = false;
    }
    
    /// <summary>
    /// Fetches the home popups and shows them one after another, each awaited before the next;
    /// types other than "image" and "drama" are skipped.
    /// </summary>
    private IEnumerator CheckPopup()
    {
        HomePopupApi api = new HomePopupApi(true);
        yield return StartCoroutine(api);
        
        foreach(FuzzyValue popup in api.Data.Values)
        {
            switch((string)popup["type"])
            {
                case "image":
                    // 通常ポップアップ
                    LateResource resource = new LateResource((string)popup["path"]);
                    yield return StartCoroutine(resource);
                    
                    // Interaction is enabled only while the image window is open, and turned off
                    // again once it closes.
                    GameObject window = GeneralTop.Veil.PopupWindow(transform.Find("Popup").gameObject, true);
                    window.GetComponent<UITexture>().mainTexture = resource.GetGraphic();
                    window.GetComponent<UITexture>().MakePixelPerfect();
                    
                    GeneralTop.Instance.UserInteract = true;
                    yield return StartCoroutine(GeneralTop.Veil.WaitForClose());
                    GeneralTop.Instance.UserInteract = false;
                    break;
                case "drama":
                    // ドラマ
                    GeneralTop.Instance.UserInteract = true;
                    DramaTheater theater = GeneralTop.Instance.BeginDramaExternal((int)popup["drama_id"], null);
                    yield return StartCoroutine(theater);
                    GeneralTop.Instance.UserInteract = false;
                    break;
            }
        }
        
        // キャッシュ削除で新規見れるようにしとく
        if(api.Data.Count > 0)
        {
            // An empty result leaves the cache as it is.
            api.RemoveCache();
        }
    }
    
    /// <summary>
    /// Points the tutorial cursor at the menu button for the step: Start to button 1, Quest to
    /// button 2, Lottery to button 4; other steps show no cursor.
    /// </summary>
    private void TutorialDramaEnd()
    {
        switch((string)status["tutorial_step"])
        {
            case "Start":
                GeneralTop.Tutorial.ShowCursor(GameObject.Find("Frame/Menu/Menus/MenuButton1").gameObject, 0, 0, 4, 3.5f);
                break;
            
            case "Quest":
                GeneralTop.Tutorial.ShowCursor(GameObject.Find("Frame/Menu/Menus/MenuButton2").gameObject, 0, 0, 4, 3.5f);
                break;
            
            case "Lottery":
                GeneralTop.Tutorial.ShowCursor(GameObject.Find("Frame/Menu/Menus/MenuButton4").gameObject, 0, 0, 4, 3.5f);
                break;
        }
    }
    
    // ---------------------------------------------------------------- //
    
    // バナー
    public void OnBannerClick(FuzzyValue clicked)
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // With no link_to the click only plays the sound.
        if(!clicked["link_to"])
            return;
        
        Dictionary<string, object> link = new Dictionary<string, object>();
        
        // 新しい文法の処理
        string format = clicked["link_to"].ToString().Trim();
        // Splits on commas with any surrounding spaces, e.g. "Quest , focus=2" gives room "Quest"
        // and a focus entry holding the string "2"; values stay strings.
        Regex regex = new Regex(@"\s*,\s*");
        string[] parameters = regex.Split(format);
        
        link["room"] = parameters[0];
        
        for(int i = 1; i < parameters.Length; i++){
            // 次のはイコールで区切られている
            int index = parameters[i].IndexOf('=');
            string parameterName = parameters[i].Substring(0, index);
            string parameterValue = parameters[i].Substring(index+1);
            
            link[parameterName] = parameterValue;
        }
        
        switch((string)link["room"]){
            case "Lobi":
                LobiBridge.OpenOfficialCommunity();
            break;
            case "Url":
                // The current real time is recorded before url is opened; a second later url2 is
                // opened too, but only if it was given and no more than 1.0 second of real time
                // has passed since then.
                float startTime = Time.realtimeSinceStartup;
                try{
                    Application.OpenURL((string)link["url"]);
                }catch{}
                DelayedCaller.CallDelayed(gameObject, delegate() {
                    if(link.ContainsKey("url2") && Time.realtimeSinceStartup - startTime <= 1.0f){
                        Application.OpenURL((string)link["url2"]);
                    }
                }, 1);
                break;
            default:
                try{
                    // Other names are parsed as Room values, case-sensitively; a name that fails
                    // to parse throws, and the empty catch makes the click do nothing.
                    link["room"] = (Room)Enum.Parse(typeof(Room), (string)link["room"]);
                    GeneralTop.Instance.ChangeRoom(link);
                }catch{
                    // 不正なリンク
                }
                break;
        }
    }
    
    public void OnUpdateClick()
    {
        Application.OpenURL(MyApplication.MarketUrl);
    }
    
    public override bool OnBack()
    {
        // Goes to the Title scene and restarts the ad adapter, then returns false.
        MyApplication.LoadLevel("Title");
        ADHandler.ad_restart();// ついでにアダプター再起動
        return false;
    }
    
    public void OnApplicationPause(bool pauseStatus) {
        // Only a resume, with pauseStatus false, clears the cached player packets.
        if(pauseStatus == false){
            // プレイヤー情報再取得
            new PlayerPackets(false).RemoveCache();
        }
    }
}
