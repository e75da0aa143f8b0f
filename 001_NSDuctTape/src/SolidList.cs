/*
 * Shows a horizontally scrolling grid of unit records, filtered by class_code and sorted by a
 * chosen field, using a fixed pool of thumbnail cells. Initialize rebuilds the pool, then a
 * delayed call restores the saved filter and scroll position from the current room's StateParams.
 * FilterSolids picks the matching records and sort options, SortSolids orders them into Entries,
 * and ResetScrollView sizes the content and redraws it. OnScroll turns the scroll amount into a
 * first visible row, and ReallocateKaryon moves pooled cells onto the newly exposed indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ソリッドリストをスクロール表示させます。
/// </summary>
public class SolidList : MonoBehaviour
{
    /// <summary>
    /// リストのエントリが選択されたときのイベント
    /// </summary>
    public event Action<UnitThumbnail, SolidList> OnSolidClick;

    /// <summary>
    /// リストのエントリが表示されたときのイベント
    /// </summary>
    public event Action<UnitThumbnail, SolidList> OnSolidDisplay;

    /// <summary>
    /// リストが更新されたときのイベント
    /// </summary>
    public event Action<SolidList> OnListRefresh;

    // ソリッドセル1辺のピクセル数
    private const int CELL_SIZE = 100;
    // ソリッドセル間のスペース
    private const int CELL_SPACE = 3;
    // ソリッドセルの横並び数
    private const int COLUMNS = 4;

    /// <summary>
    /// 各部位の前回選択状況
    /// </summary>
    public static FuzzyValue LastSelectedSort = new FuzzyValue(new Dictionary<string, string>());

    /// <summary>
    /// ソート基準一覧（絞り込みごと）
    /// </summary>
    private static Dictionary<string, string> FilterList = new Dictionary<string, string>()
    {
        {"", "すべて"},
        { "body", "ボディ" },
        { "arm1", "メイン" },
        { "arm2", "サブ" },
        { "arm3", "アシスト" },
        { "material", "マテリアル" },
        { "blueprint", "設計図" },
    };

    /// <summary>
    /// ソート基準一覧（汎用）
    /// </summary>
    private static Dictionary<string, string> WideSortList = new Dictionary<string, string>()
    {
        {"color_code", "属性"},
        {"level_no", "レベル"},
        {"rarity_no", "レアリティ"},
        {"create_at", "入手"},
    };

    /// <summary>
    /// ソート基準一覧（ボディ）
    /// </summary>
    private static Dictionary<string, string> BodySortList = new Dictionary<string, string>()
    {
        {"color_code", "属性"},
        {"level_no", "レベル"},
        {"rarity_no", "レアリティ"},
        {"create_at", "入手"},
        {"retention_cost", "コスト"},
        {"durability", "耐久"},
        {"resilience", "回復"},
    };

    /// <summary>
    /// ソート基準一覧（アーム）
    /// </summary>
    private static Dictionary<string, string> ArmSortList = new Dictionary<string, string>()
    {
        {"color_code", "属性"},
        {"level_no", "レベル"},
        {"rarity_no", "レアリティ"},
        {"create_at", "入手"},
        {"retention_cost", "コスト"},
        {"attack", "攻撃"},
        {"graspability", "打ち上げ"},
    };

    /// <summary>
    /// セル行バッファ数。表示用に確保するセルの行数を多めにすることができる。
    /// </summary>
    public int BufferRows = 11;

    /// <summary>
    /// 割り当て表示の判定に使うデッキ番号
    /// </summary>
    public int AssignJudgeDeck = -1;

    /// <summary>
    /// 決定セルを指定する場合のオブジェクト
    /// </summary>
    public GameObject LeaderObject;

    /// <summary>
    /// サムネイルのPrefab
    /// </summary>
    public GameObject ThumbnailPrefab;

    /// <summary>
    /// リストスイッチのPrefab
    /// </summary>
    public GameObject SwitchPrefab;

    /// <summary>
    /// 詳細表示許可
    /// </summary>
    public bool LongTapDetail = true;

    // 現在表示を担当する先頭行インデックス
    private int currentRow = 0;

    // 与えられたソリッドコレクション
    private FuzzyValue solids;

    // 絞り込んだソリッドコレクション
    private FuzzyValue matches;

    // ソートしたリストエントリ
    public List<FuzzyValue> Entries { get; private set; }

    /// <summary>
    /// バインドされた絞り込み状態
    /// </summary>
    private string filterBind = string.Empty;
    /// <summary>
    /// A non-empty binding hides the filter switch and makes Initialize use this value instead of
    /// the saved one. An empty value shows the switch again.
    /// </summary>
    public string FilterBind
    {
        get { return filterBind; }
        set
        {
            filterBind = value;
            transform.Find("FilterSwitch").gameObject.SetActive(string.IsNullOrEmpty(value));
        }
    }

    /// <summary>
    /// スクロール再構成を抑止するフラグ
    /// </summary>
    private bool suppressReallocate = false;

    /// <summary>
    /// ソリッドコレクションでリストを初期化します。
    /// </summary>
    public void Initialize(FuzzyValue solids)
    {
        // Pool cells and the leader cell are rebuilt on every call, so changes to BufferRows,
        // AssignJudgeDeck and LeaderObject take effect only from the next Initialize.
        Clear();
        this.solids = solids;
        BuildChilds();
        // The filter comes from FilterBind when it is set, otherwise from the room's saved
        // SolidList_filter, falling back to the empty key that means all records.
        DelayedCaller.CallDelayed(this, () =>
        {
            // 絞り込みを復元
            var filter = string.IsNullOrEmpty(filterBind) ? ((string)GeneralTop.Instance.CurrentRoom.StateParams["SolidList_filter"] ?? string.Empty) : filterBind;
            transform.Find("FilterSwitch").GetComponent<ListSwitch>().Current = filter;
            FilterSolids();

            // スクロール位置を復元
            if (GeneralTop.Instance.CurrentRoom.StateParams["scroll_position"])
            {
                // Restored after FilterSolids because ResetScrollView drags the view back to its
                // start.
                transform.Find("ScrollView").GetComponent<UIScrollView>().horizontalScrollBar.value = (float)GeneralTop.Instance.CurrentRoom.StateParams["scroll_position"];
            }
        }, 1);
    }

    /// <summary>
    /// セル位置(index)をセル座標に変換
    /// </summary>
    public static Vector3 GetCellPosition(int cellIndex)
    {
        // Cells fill a code "row" top to bottom, four per row, and rows advance rightwards. Index
        // 0 is centred at (53, -53). Index 5 is centred at (156, -156), since 5/4 = 1 step right
        // and 5%4 = 1 step down, each step 103 pixels plus the 50-pixel half-cell offset.
        return new Vector3(CELL_SPACE + ((cellIndex / COLUMNS) * (CELL_SIZE + CELL_SPACE)), -(CELL_SPACE + ((cellIndex % COLUMNS) * (CELL_SIZE + CELL_SPACE))), 0) + new Vector3(CELL_SIZE / 2, -CELL_SIZE / 2, 0);
    }

    /// <summary>
    /// ソリッドの無い場合の案内文
    /// </summary>
    public string NoSolidsMessage
    {
        get { return transform.Find("NoCells").GetComponent<UILabel>().text; }
        set { transform.Find("NoCells").GetComponent<UILabel>().text = value; }
    }

    public ListSwitch SortSwitch
    {
        get { return transform.Find("SortSwitch").GetComponent<ListSwitch>(); }
    }

    void Awake()
    {
        transform.Find("NoCells").gameObject.SetActive(false);
        // Saves the scroll position each time a drag ends, for Initialize to restore.
        transform.Find("ScrollView").GetComponent<UIScrollView>().onDragFinished += onScrollStop;

        // ソートスイッチ
        var sort = (Instantiate(SwitchPrefab) as GameObject).transform;
        sort.name = "SortSwitch";
        sort.SetParentEx(transform, false);
        sort.GetComponent<UIRect>().AnchorCornered(transform, UIAnchor.Side.TopRight, 0, int.MaxValue);
        sort.GetComponent<ListSwitch>().Caption = "並べ替え";
        // The sort switch gets its options later, in FilterSolids. Only the filter switch is
        // filled here, from the fixed FilterList, whose empty key means all records.
        sort.GetComponent<ListSwitch>().OnSwitch += SortChanged;

        // フィルタスイッチ
        var filter = (Instantiate(SwitchPrefab) as GameObject).transform;
        filter.name = "FilterSwitch";
        filter.SetParentEx(transform, false);
        filter.GetComponent<UIRect>().AnchorCornered(transform, UIAnchor.Side.TopRight, 210, 0);
        filter.GetComponent<ListSwitch>().Caption = "絞り込み";
        filter.GetComponent<ListSwitch>().Initialize(FilterList, null);
        filter.GetComponent<ListSwitch>().OnSwitch += FilterChanged;
    }

    void Clear()
    {
        // 決定セルを破棄
        var leader = transform.Find("ScrollView/ContentFrame/LeaderCell");
        if (leader != null)
        {
            Destroy(leader.gameObject);
        }

        // カリヨンを全て破棄
        transform.Find("ScrollView/ContentFrame/Karyons").DestroyAllChildren();
    }

    /// <summary>
    /// Builds BufferRows × COLUMNS hidden cells (44 with the defaults), all stacked at cell 0 and
    /// wired for tap, long tap and drag-scrolling. ReallocateKaryon maps every index onto this
    /// pool.
    /// </summary>
    void BuildChilds()
    {
        // バッファ行数分のセルを生成する。
        for (int i = 0; i < BufferRows; ++i)
        {
            for (int j = 0; j < COLUMNS; ++j)
            {
                // サムネイルを生成してカリヨンに配置する
                var instance = (Instantiate(ThumbnailPrefab) as GameObject).transform;
                instance.SetParentEx(transform.Find("ScrollView/ContentFrame/Karyons"), false);
                instance.localPosition = GetCellPosition(0);
                instance.GetComponent<UnitThumbnail>().Clickable = true;
                instance.GetComponent<UnitThumbnail>().OnClick += SolidClick;
                instance.GetComponent<UnitThumbnail>().OnLongTap += SolidLongTap;
                instance.GetComponent<UIWidget>().width = CELL_SIZE;
                instance.GetComponent<UIWidget>().height = CELL_SIZE;
                instance.gameObject.AddComponent<UIDragScrollView>().scrollView = transform.Find("ScrollView").GetComponent<UIScrollView>();
                instance.GetComponent<UnitThumbnail>().DeckNo = AssignJudgeDeck;
                instance.gameObject.SetActive(false);
            }
        }

        // 決定セルを追加する場合は先頭に生成して設置する
        if (LeaderObject != null)
        {
            var instance = (Instantiate(LeaderObject) as GameObject).transform;
            instance.name = "LeaderCell";
            instance.SetParentEx(transform.Find("ScrollView/ContentFrame"), false);
            // Sits at the same spot as cell 0, which ReallocateKaryon therefore keeps hidden.
            instance.localPosition = new Vector3(CELL_SIZE / 2 + CELL_SPACE, -(CELL_SIZE / 2 + CELL_SPACE), 0);
            instance.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Saves the new filter in the room state so Initialize can restore it, then refilters.
    /// </summary>
    void FilterChanged(ListSwitch switcher)
    {
        // 現在の選択を保存
        GeneralTop.Instance.CurrentRoom.StateParams.SetKey("SolidList_filter", transform.Find("FilterSwitch").GetComponent<ListSwitch>().Current);

        // フィルタの切替に合わせて、ソートを変更する
        FilterSolids();
    }

    /// <summary>
    /// 絞り込み表示を行います。
    /// </summary>
    void FilterSolids()
    {
        var filter = transform.Find("FilterSwitch").GetComponent<ListSwitch>().Current;
        matches = SelectSolids(solids, filter);
        // body uses BodySortList, arm1 to arm3 use ArmSortList, and every other filter (all,
        // material, blueprint) uses WideSortList. LastSelectedSort brings back the sort last
        // chosen under this filter.
        var options = filter == "body" ? BodySortList : (filter == "arm1" || filter == "arm2" || filter == "arm3") ? ArmSortList : WideSortList;
        SortSwitch.Initialize(options, LastSelectedSort[filter]);
        SortSolids();
    }

    void SortChanged(ListSwitch switcher)
    {
        // 選択を保存
        var region = transform.Find("FilterSwitch").GetComponent<ListSwitch>().Current;
        // LastSelectedSort is static, so each per-filter choice is shared by every SolidList and
        // kept across Initialize calls.
        LastSelectedSort.SetKey(region, switcher.Current);

        SortSolids();
    }

    /// <summary>
    /// ソリッドを絞り込みに合わせてソートします。
    /// </summary>
    void SortSolids()
    {
        var panel = transform.Find("ScrollView").gameObject;
        // A falsy match set hides the scroll view and scrollbar and shows the NoCells message
        // instead.
        panel.SetActive(matches);
        transform.Find("ScrollbarArea").gameObject.SetActive(matches);
        transform.Find("NoCells").gameObject.SetActive(!matches);
        if (!matches)
        {
            return;
        }

        // ソートを掛けられるように一時リストを構成する
        Entries = new List<FuzzyValue>(matches.Values);
        // Sorting ascending and then reversing puts the largest key first. For ties, CompareSolids
        // ranks the higher sort_order first, and the reverse turns that around: tied records with
        // sort_order 1 and 2 end up in the order 1, 2.
        Entries.Sort(CompareSolids);
        Entries.Reverse();

        // 特殊セルを先頭に挿入する
        if (LeaderObject != null)
        {
            // A null placeholder takes index 0 so that record indices line up with the cell
            // positions behind the leader cell.
            Entries.Insert(0, new FuzzyValue(null));
        }

        // スクロールビューを再構成する
        ResetScrollView(SortSwitch.Current);
    }

    /// <summary>
    /// ソート基準を文字列表記から条件分けを行います。
    /// </summary>
    int CompareSolids(FuzzyValue x, FuzzyValue y)
    {
        var key = SortSwitch.Current;
        int result;
        switch (key)
        {
            case "create_at":
                // create_at is compared as a string, so its text format decides the order.
                result = ((string)x[key]).CompareTo((string)y[key]);
                break;
            case "level_no":
                // Level is nested under level, so it is read the same way UnitThumbnail reads its
                // caption.
                result = (int)x["level"]["level_no"] - (int)y["level"]["level_no"];
                break;
            default:
                result = (int)x[key] - (int)y[key];
                break;
        }

        if (result != 0)
        {
            return result;
        }

        // 結果が得られない場合は登録順序＆逆順にする
        return -1 * ((int)x["sort_order"] - (int)y["sort_order"]);
    }

    /// <summary>
    /// ソリッドの総数に基づいて、スクロールビューを整えます
    /// </summary>
    /// <param name="captionKey">サムネイルに表示するキャプションキー</param>
    void ResetScrollView(string captionKey)
    {
        // 内部リセット作業中、スクロールを抑止する。
        suppressReallocate = true;

        // フレームを総数に合わせて伸長する
        var rows = Mathf.CeilToInt((float)Entries.Count / COLUMNS);
        // Content width grows by one 103-pixel step per four entries. For 9 entries, ceil(9/4) =
        // 3, so the width is 3 × 103 + 3 = 312 pixels.
        transform.Find("ScrollView/ContentFrame").GetComponent<UIWidget>().width = rows * (CELL_SIZE + CELL_SPACE) + CELL_SPACE;

        // リストを更新して原点リセット
        var cellFrame = transform.Find("ScrollView/ContentFrame/Karyons");
        // Every pooled cell gets the new caption key and goes back to cell 0 before the view
        // resets.
        for (int i = 0; i < BufferRows * COLUMNS; ++i)
        {
            cellFrame.GetChild(i).GetComponent<UnitThumbnail>().CaptionKey = captionKey;
            cellFrame.GetChild(i).localPosition = GetCellPosition(0);
        }

        transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
        transform.Find("ScrollView").GetComponent<UIScrollView>().SetDragAmount(0, 0, true);
        transform.Find("ScrollView").GetComponent<UIScrollView>().UpdatePosition();

        suppressReallocate = false;

        // No row index reaches int.MaxValue, so OnScroll sees a change. Because currentRow <= curr
        // fails for every row, it then reassigns the whole window.
        currentRow = int.MaxValue;
        OnScroll();

        if (OnListRefresh != null)
        {
            OnListRefresh(this);
        }
    }

    /// <summary>
    /// スクロール位置に合わせてセルを再配置します。
    /// </summary>
    public void OnScroll()
    {
        if (Entries == null)
        {
            return;
        }
        if (suppressReallocate)
        {
            return;
        }

        // 先頭行を求める
        var contentsSize = transform.Find("ScrollView/ContentFrame").GetComponent<UIWidget>().width; // 領域サイズ
        var panelCorners = transform.Find("ScrollView").GetComponent<UIPanel>().localCorners;
        var panelSize = (int)(panelCorners[2].x - panelCorners[1].x); // パネルサイズ
        // Scrolled pixels are the hidden width times the scrollbar value. A 1033-pixel content in
        // a 500-pixel panel at value 0.5 gives 266, so the first row is 266 / 103 = 2.
        var scrolly = (int)((contentsSize - panelSize) * transform.Find("ScrollView").GetComponent<UIScrollView>().horizontalScrollBar.value); // スクロールしたピクセル数
        int firstRow = scrolly / (CELL_SIZE + CELL_SPACE);
        if (firstRow < 0)
        {
            firstRow = 0;
        }

        // 移動が無い場合は更新しない
        if (firstRow == currentRow)
        {
            return;
        }

        // 新たに必要となった列と入れ替える
        for (int curr = firstRow; curr < firstRow + BufferRows; ++curr)
        {
            // 既にあるやつはスルー
            if (currentRow <= curr && curr < currentRow + BufferRows)
            {
                // Rows still inside the previous window keep their cells. Only newly exposed rows
                // are reassigned, so scrolling by one row touches four cells.
                continue;
            }

            // 入れ替え
            for (int c = 0; c < COLUMNS; ++c)
            {
                ReallocateKaryon(curr * COLUMNS + c);
            }
        }

        // 先頭行を記憶
        currentRow = firstRow;
    }

    // 任意の挿入位置をカリヨンへ借用
    void ReallocateKaryon(int cellIndex)
    {
        var cellFrame = transform.Find("ScrollView/ContentFrame/Karyons");
        // The index modulo the pool size picks the cell, so the BufferRows rows of one window
        // never share a cell. With 44 cells, index 45 reuses child 1.
        var karyon = cellFrame.GetChild(cellIndex % cellFrame.childCount);

        // 決定セルを追加している場合は先頭セルを上書きしない
        if (cellIndex == 0 && LeaderObject != null)
        {
            // Index 0 belongs to the leader placeholder, so its pooled cell stays hidden under the
            // leader cell.
            karyon.gameObject.SetActive(false);
            return;
        }

        // 総数以上であれば非表示
        if (cellIndex >= Entries.Count)
        {
            // Indices past the last entry, such as the empty slots of the final row, hide their
            // cell.
            karyon.gameObject.SetActive(false);
            return;
        }

        // セル位置を合わせて各種の再構成を行う
        karyon.gameObject.SetActive(true);
        karyon.localPosition = GetCellPosition(cellIndex);
        karyon.GetComponent<UnitThumbnail>().Data = Entries[cellIndex];
        if (OnSolidDisplay != null)
        {
            // Raised after Data is set, so handlers see the freshly filled thumbnail.
            OnSolidDisplay(karyon.GetComponent<UnitThumbnail>(), this);
        }
    }

    /// <summary>
    /// ソリッドリストがドラッグから離れたときの状態保存
    /// </summary>
    void onScrollStop()
    {
        // 位置を保存
        GeneralTop.Instance.CurrentRoom.StateParams.SetKey("scroll_position", transform.Find("ScrollView").GetComponent<UIScrollView>().horizontalScrollBar.value);
    }

    /// <summary>
    /// 決定セルが選択された
    /// </summary>
    public void LeaderClick()
    {
        // Handlers receive null as the thumbnail when the leader cell is chosen.
        SolidClick(null);
    }

    /// <summary>
    /// ソリッドが選択された
    /// </summary>
    void SolidClick(UnitThumbnail clicked)
    {
        if (OnSolidClick != null)
        {
            OnSolidClick(clicked, this);
        }
    }

    /// <summary>
    /// ソリッドが長押しされた
    /// </summary>
    void SolidLongTap(UnitThumbnail clicked)
    {
        // With detail turned off, a long tap behaves exactly like a tap.
        if (!LongTapDetail)
        {
            // 詳細表示をしない場合は任意のルーチンへ飛ばす
            SolidClick(clicked);
            return;
        }

        // 所持ソリッドの場合に詳細画面へ提供
        if (!clicked.Data)
        {
            return;
        }
        // Adds a back-history entry before moving to the UnitDetail room with the tapped record.
        GeneralTop.Backer.PushBackHistory(null);
        GeneralTop.Instance.ChangeRoom(Room.UnitDetail, "info", clicked.Data);
    }

    /// <summary>
    /// 引数のパーツで絞り込まれたソリッドコレクションを形成します。
    /// </summary>
    static FuzzyValue SelectSolids(FuzzyValue solids, string part)
    {
        // An empty part means no filtering, and the same collection is returned.
        if (string.IsNullOrEmpty(part))
        {
            return solids;
        }

        var outlines = new Dictionary<int, object>();
        foreach (var key in solids)
        {
            if ((string)key.Value["class_code"] != part)
            {
                continue;
            }
            // Keys must parse as integers. The new collection stores each match's raw value under
            // that number.
            outlines[int.Parse(key.Key)] = key.Value.Value;
        }

        return new FuzzyValue(outlines);
    }
}
