/*
 * Builds the top-level menu screen: it hosts one room prefab at a time inside "Main/MainFrame",
 * fills the header and status bar, and opens drama players on request. Start runs audio setup only
 * on the first visit, then either adopts a room already placed in the frame or creates one from
 * the scene parameters. Room changes go through ChangeRoom, which asks the current room whether it
 * may leave, replaces it and hands the new room its state dictionary. Update refreshes the player
 * status at most once every five minutes. The static accessors all look up the scene through
 * Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralTop : MonoBehaviour
{
    /// <summary>
    /// Prefabs indexed by the integer value of Room, so the list order must match the Room values
    /// used in state["room"].
    /// </summary>
    public List<GameObject> Rooms;              // ルームオブジェクト一覧

    //UI Root からトップのインスタンスを返します
    public static GeneralTop Instance {
        get {
            // Looked up on every access rather than cached, so the result follows the scene that
            // is currently loaded.
            GameObject root = GameObject.Find ("/UI Root (2D)");
            return root == null ? null : root.GetComponent<GeneralTop> ();
        }
    }

    void Start ()
    {
        // The static flag outlives scene loads, so audio managers are created and sounds loaded
        // only once until something resets the flag.
        if (!BgmSup.set_home_bgm_flag) {
            // BGMと効果音を有効にしているのでその初期化処理
            _ManagerCore.Start ();
            DontDestroyOnLoad (GameObject.Find ("_ManagerCore").gameObject);

            // BGMと効果音の読み込み（初回のみ）
            LoadSounds ();

            // Set as soon as loading starts, not when the coroutine finishes.
            BgmSup.set_home_bgm_flag = true;
        }
        // A room already sitting in MainFrame is adopted as it is instead of being replaced.
        if (CurrentRoom != null) RecognizeRoom(CurrentRoom);
        if (CurrentRoom == null) {
            // ルームインスタンスを呼び出す
            object params0 = MyApplication.SceneParams.Length > 0 ? MyApplication.SceneParams[0] : Room.Home;
            if (params0 is Room) {
                ChangeRoom((Room)params0);
            }
            else {
                ChangeRoom((Dictionary<string, object>)params0);
            }
        }
        
        // ロード表示のレイヤーを変更
        LoadingIndicator.gameObject.SetLayerRecursive (LayerMask.NameToLayer ("2D GUI"));
    }

    /// <summary>
    /// BGMと効果音の読み込み（初回のみ）
    /// </summary>
    private void LoadSounds()
    {
        // Fire-and-forget: Start does not wait for the sounds.
        StartCoroutine(_LoadSounds());
    }
    
    /// <summary>
    /// BGMと効果音の処理
    /// </summary>
    private IEnumerator _LoadSounds()
    {
        // Each load is awaited in turn, so the menu BGM starts only after every clip below has
        // loaded.
        yield return StartCoroutine( ManagerBGM.Load( DataBGM.content.b01_menu ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s01_btn ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s02_goToQuest ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s03_coin ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s32_stamp ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s04_consolidation ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s05_gachaShutter ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s06_gachaWhiteOut ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s33_getPrice ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s34_congrats ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s35_gachaReady ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s36_gachaResult ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s37_glassBreakStart ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s38_glassBreakEnd ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s39_gaugeUp ) );
        yield return StartCoroutine( ManagerSFX.Load( DataSFX.content.s40_cardLevelUp ) );
        yield return StartCoroutine( ManagerVoice.Load( DataVoice.content.v01_titleCall ) );

        ManagerBGM.Play( DataBGM.content.b01_menu );
    }

    void Update ()
    {
        // lastCheck starts at DateTime.MinValue, so the first Update always triggers a refresh;
        // RefreshStatus then moves lastCheck forward to stop later frames from repeating it.
        if (lastCheck.AddMinutes(5) <= DateTime.Now) {
            RefreshStatus ();
        }
    }
    
    public void OnSideButtonClick()
    {
        // 効果音とBGMの再生（キャンセル系）
        ManagerSFX.Play( DataSFX.content.s01_btn );
    
        // A side-menu jump starts a new navigation path, so earlier back targets are dropped.
        Backer.ClearHistory ();

        // The pressed button is identified by its object name; any other name still plays the
        // sound and clears history but changes nothing.
        string buttonName = UIButton.current.transform.name;
        switch (buttonName) {
            case "MenuButton0":
                ChangeRoom (Room.Home);
                break;
            case "MenuButton1":
                ChangeRoom (Room.Garage);
                break;
            case "MenuButton2":
                ChangeRoom (Room.Quest);
                break;
            case "MenuButton3":
                ChangeRoom (Room.Shop);
                break;
            case "MenuButton4":
                ChangeRoom (Room.LotteryTop);
                break;
        }
    }
    
    //デバッグボタンを押した時に起動する
    public void OnDebugClick()
    {
        // Outside debug builds the click does nothing.
        if (Debug.isDebugBuild) {
            Veil.PopupWindow(transform.Find("Debug").gameObject);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only a return to the foreground clears the quest caches.
        if (pauseStatus) return; // バックグラウンドにしていく時は何もしない
        new QuestGroups(false).RemoveCache();// クエストは全てのキャッシュを削除する
    }
    //ルームを変更する
    public void ChangeRoom(Room room, params object[] args)
    {
        Dictionary<string, object> state = new Dictionary<string, object> ();
        state ["room"] = room;
        // args are read as alternating key/value pairs, e.g. ChangeRoom(Room.Shop, "tab", 2)
        // builds {room: Shop, tab: 2}.
        for (int i = 0; i < args.Length; i += 2) {
            state [(string)args [i]] = args [i + 1];
        }

        ChangeRoom(state);
    }

    //ルームを変更する
    public void ChangeRoom(Dictionary<string, object> state)
    {
        //現在のルームを終了
        var oldRoom = CurrentRoom;
        if (CurrentRoom != null) {
            // OnUnload can veto the change; when it returns false nothing is destroyed and the old
            // room stays.
            if (!CurrentRoom.OnUnload()) return;
        }

        //古いルームを削除
        if (oldRoom != null) Destroy (oldRoom.gameObject);

        //操作を行えるようにする
        Instance.UserInteract = true;

        //キャッシュをクリアする
        LateResource.ClearCache ();

        //ルームを呼び出す
        var go = Instantiate(Rooms[(int)state["room"]]) as GameObject;
        var roomInstance = go.GetComponent<GeneralRoom>();
        // Every room prefab must carry GeneralRoom, since its header data and state come from that
        // component.
        if (roomInstance == null) throw new Exception ("ルームには GeneralRoom コンポーネントが必要です");

        //省サイズでパラメーターを記録する
        roomInstance.stateParams.Import (state);

        //ルームを調整する
        RecognizeRoom(roomInstance);
    }

    /// <summary>
    /// メインフレームにルームのインスタンスを差し込む
    /// </summary>
    /// <param name="room"></param>
    void RecognizeRoom(GeneralRoom room)
    {
        //メインフレームに入れる
        room.transform.SetParentEx (transform.Find ("Main/MainFrame"), false);

        //アンカー親をフレームに設定
        UIWidget w = room.GetComponent<UIWidget> ();
        // Anchors the room widget to MainFrame so it sizes with the frame.
        if (w != null) w.SetAnchor (room.transform.parent.gameObject);

        //ヘッダーのキャプションと背景を変更する
        RoomCaption = room.roomName;
        NavigationText = room.roomExplain;
        // A room without backImage leaves the previous background in place.
        if (room.backImage != null) {
            transform.Find("BackImage").GetComponent<UI2DSprite>().sprite2D = room.backImage;
        }
        // Lets a room start with input blocked, by turning the Interceptor on.
        if (room.CloseControlOnStart)
            UserInteract = false;
    }


    //ヴェイルのキャラクター
    public static VeilDialogue Veil {
        get {
            // Like Backer and Tutorial, this goes through Instance, so it needs "/UI Root (2D)" to
            // exist in the scene.
            return Instance.transform.Find ("TopVeil").GetComponent<VeilDialogue>();
        }
    }
    
    //戻るボタン
    public static GeneralTopBacker Backer {
        get {
            return Instance.transform.Find ("Frame/Menu/BackButton").GetComponent<GeneralTopBacker>();
        }
    }

    //チュートリアルカーソル
    public static GeneralTopTutorial Tutorial {
        get {
            return Instance.transform.Find ("Tutorial").GetComponent<GeneralTopTutorial>();
        }
    }

    //ヘッダが表示している場所のキャプションです
    public string RoomCaption {
        set {
            transform.Find ("Frame/Menu/RoomCaption").GetComponentInChildren<UILabel> ().text = value;
        }
    }
    
    //ヘッダのナビゲーションテキスト
    public string NavigationText {
        set {
            transform.Find ("Frame/Navigation/MarqueeText").GetComponent<MarqueeText> ().Text = value;
        }
    }
    
    //ロード中の表示を取得します
    public ActiveCounter LoadingIndicator {
        get {
            return transform.Find ("Main/LoadingTopIndicator").GetComponent<ActiveCounter> ();
        }
    }

    //現在のルームを返します
    public GeneralRoom CurrentRoom {
        get {
            var container = transform.Find ("Main/MainFrame");
            // The room is the first child of MainFrame; an empty frame gives null.
            return container.childCount > 0 ? container.GetChild (0).GetComponent<GeneralRoom> () : null;
        }
    }

    //プレイヤー情報のモデルを参照する
    FuzzyValue status;
    DateTime lastCheck = DateTime.MinValue;

    /// <summary>
    /// レベルやゴールドやコインなどのステータスを更新する
    /// </summary>
    public void RefreshStatus()
    {
        // Stamped before the coroutine runs, so the five-minute timer counts from the request, not
        // from its completion.
        lastCheck = DateTime.Now;
        StartCoroutine (RefreshStatus_ ());
    }

    /// <summary>
    /// RefreshStatus()の実態
    /// </summary>
    public IEnumerator RefreshStatus_()
    {
        PlayerStatus status = new PlayerStatus(true);
        // Waits for PlayerStatus to finish its own loading before any field is read.
        yield return StartCoroutine (status);

        var namePlate = transform.Find ("Frame/Status/Name");
        namePlate.Find ("Rank").GetComponent<UILabel>().text = (string)status ["level"];
        namePlate.Find ("Nickname").GetComponent<UILabel>().text = (string)status ["nickname"];

        var paramPlate = transform.Find ("Frame/Status/Params");
        // The bar shows experience relative to the current level against what the next level
        // needs.
        paramPlate.Find ("Exp").GetComponent<MeteredParam>().SetValue (
            (int)status ["relative_exp"],
            (int)status ["relative_next"]
        );
        paramPlate.Find ("Stamina").GetComponent<MeteredParam>().SetValue (
            (int)status ["stamina"],
            (int)status ["stamina_max"]
        );
        
        var fourPlate = paramPlate.Find ("FourParams");
        fourPlate.Find ("Gold").GetComponent<SymbolizedParam>().Value =
            ((string)status ["gold"]).InsertEvery (3, ",");
        fourPlate.Find ("Lot1pt").GetComponent<SymbolizedParam>().Value =
            ((string)status ["lottery_pts"] [1]).InsertEvery (3, ",");
        fourPlate.Find ("Lot4pt").GetComponent<SymbolizedParam>().Value =
            ((string)status ["lottery_pts"] [4]).InsertEvery (3, ",");
        fourPlate.Find ("Coin").GetComponent<SymbolizedParam>().Value =
            ((string)status ["coin"]).InsertEvery (3, ",");
        
        // Stored only after every label has been written; Status returns whatever the last
        // completed refresh left.
        this.status = status.Data;
    }
    
    public FuzzyValue Status { get { return this.status; } }
    
    public DramaTheater BeginDramaInternal (string dramaName, Action onEnd = null)
    {
        DramaTheater theater = ReadyTheater (onEnd);
        theater.PlayText (dramaName);
        return theater;
    }

    public DramaTheater BeginDramaExternal (int dramaId, Action onEnd = null)
    {
        DramaTheater theater = ReadyTheater (onEnd);
        theater.Play (dramaId);
        return theater;
    }

    public DramaTheater ReadyTheater (Action onEnd = null)
    {
        // Each call clones the hidden "DramaTheater" template, so several dramas get separate
        // players.
        Transform dramaBase = ((GameObject) Instantiate (transform.Find ("DramaTheater").gameObject)).transform;
        dramaBase.SetParentEx (transform, false);
        dramaBase.gameObject.SetActive (true);
        DramaTheater theater = dramaBase.GetComponent<DramaTheater> ();
        // onEnd is attached before the caller starts playback, so a drama that ends at once still
        // reports it.
        if (onEnd != null) theater.OnFinish += onEnd;
        return theater;
    }
    
    //ユーザーの操作を有効化/無効化
    public bool UserInteract {
        // Input counts as enabled while the Interceptor object is inactive; the setter inverts
        // value to match.
        get { return !transform.Find ("Interceptor").gameObject.activeSelf; }
        set { transform.Find ("Interceptor").gameObject.SetActive (!value); }
    }
}
