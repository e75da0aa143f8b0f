/*
 * A scrolling user list that reuses BUFFER_COUNT pooled UserEntry rows, placing row index i at y =
 * -i*(HEIGHT+CELL_SPACE). Initialize rebuilds the pool and data, then a delayed call sets up the
 * sort switch, sorts and restores the saved scroll position. SortUsers orders users, and
 * ResetScrollView resizes the content and repaints the first rows. OnScroll maps the scroll bar
 * value to a first visible row and reassigns only the rows that left the window. The sort choice
 * lives in a static field shared across lists, and the scroll position lives in the room's state
 * parameters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UserList : MonoBehaviour
{
	private const int CELL_SPACE = 3;
	/// <summary>
	/// Only seven entry objects exist however many users there are.
	/// </summary>
	private const int BUFFER_COUNT = 7;
	public static Dictionary<string, string> WideSortList = new Dictionary<string, string>{
		{ "level_no", "レベル" },
		{ "attack", "攻撃" },
		{ "durability", "耐久" },
		{ "resilience", "回復" },
		{ "access_at", "アクセス" }
	};
	
	public static Dictionary<string, string> FriendSortList = new Dictionary<string, string>{
		{ "level_no", "レベル" },
		{ "attack", "攻撃" },
		{ "durability", "耐久" },
		{ "resilience", "回復" },
		{ "access_at", "アクセス" },
		{ "accept_at", "承認" }
	};
	
	public GameObject EntryPrefab;
	public GameObject SwitchPrefab;
	
	public event Action<FuzzyValue> OnCustomClick;
	public event Action<UserEntry> OnUserDisplay;
	
	/// <summary>
	/// Static, so the chosen sort carries over to lists created later.
	/// </summary>
	static string LastSelectedSort = string.Empty;
	int currentRow;
	List<FuzzyValue> users;
	public string SummaryStyle = "total";
	public string CustomButton = string.Empty;
	
	public Dictionary<string, string> sortList;
	public void Initialize(FuzzyValue users, Dictionary<string, string> sortList = null)
	{
		// Old rows are destroyed before BuildChilds adds a fresh pool of seven.
		transform.Find("ScrollView/ContentFrame/Karyons").DestroyAllChildren();
		this.users = new List<FuzzyValue>(users.Values);
		this.sortList = sortList;
		BuildChilds();
		DelayedCaller.CallDelayed(this, delegate {
			transform.Find("SortSwitch").gameObject.SetActive(sortList != null);
			if (sortList != null) {
				transform.Find("SortSwitch").GetComponent<ListSwitch>().Initialize(sortList, null);
				transform.Find("SortSwitch").GetComponent<ListSwitch>().Current = LastSelectedSort;
			}
			SortUsers ();
			// The scroll restore comes after SortUsers, because ResetScrollView resets the scroll
			// position.
			if (GeneralTop.Instance.CurrentRoom.StateParams["scroll_position"]) {
				transform.Find("ScrollView").GetComponent<UIScrollView>().verticalScrollBar.value = GeneralTop.Instance.CurrentRoom.StateParams["scroll_position"];
			}
		}, 1);
	}
	
	private void Awake() {
		transform.Find("ScrollView").GetComponent<UIScrollView>().onDragFinished += onScrollStop;
		var sortSwitch = ((GameObject) Instantiate(SwitchPrefab)).transform;
		sortSwitch.gameObject.SetActive(false);
		sortSwitch.name = "SortSwitch";
		sortSwitch.SetParentEx(transform, false);
		sortSwitch.GetComponent<UIRect>().AnchorCornered(transform, UIAnchor.Side.TopRight, 0, int.MaxValue);
		sortSwitch.GetComponent<ListSwitch>().Caption = "並べ替え";
		sortSwitch.GetComponent<ListSwitch>().OnSwitch += SortChanged;
	}
	
	private void BuildChilds() {
		for (int i = 0; i < BUFFER_COUNT; i++) {
			var karyon = ((GameObject)Instantiate(EntryPrefab)).transform;
			karyon.SetParentEx(transform.Find("ScrollView/ContentFrame/Karyons"), false);
			karyon.localPosition = new Vector3(0, 0, 0);
			var widget = karyon.GetComponent<UIWidget>();
			widget.leftAnchor.target = transform.Find("ScrollView/ContentFrame");
			widget.leftAnchor.Set(0, 0);
			widget.rightAnchor.target = transform.Find("ScrollView/ContentFrame");
			widget.rightAnchor.Set(1, 0);
			widget.ResetAnchors();
			widget.UpdateAnchors();
			karyon.GetComponent<UserEntry>().SummaryStyle = SummaryStyle;
			karyon.GetComponent<UserEntry>().CustomButton = CustomButton;
			karyon.GetComponent<UserEntry>().OnButtonClick += CustomClick;
			karyon.gameObject.AddComponent<UIDragScrollView>().scrollView = transform.Find("ScrollView").GetComponent<UIScrollView>();
		}
	}
	
	void SortChanged(ListSwitch switcher)
	{
		LastSelectedSort = switcher.Current;
		SortUsers();
	}
	
	void SortUsers()
	{
		if (sortList != null) {
			var switcher = transform.Find("SortSwitch").GetComponent<ListSwitch>();
			var sort = switcher.Current;
			users.Sort((x, y) => {
				// Keys ending in "_at" are compared as strings, "attack" is read from the
				// finish-weapon arm, durability and resilience from the body, and any other key as
				// a top-level int.
				if (sort.EndsWith("_at")) {
					return ((string)x[sort]).CompareTo((string)y[sort]);
				}
				if (sort == "attack") {
					return (int)x["flagship"][(string)x["finish_weapon"]][sort] - (int)y["flagship"][(string)y["finish_weapon"]][sort];
				}
				if (sort == "durability" || sort == "resilience") {
					return (int)x["flagship"]["body"][sort] - (int)y["flagship"]["body"][sort];
				}
				return (int)x[sort] - (int)y[sort];
			});
			// The comparer sorts ascending; with Reverse false, "level_no" gives true ^ false and
			// is reversed to descending, while "accept_at" gives true ^ true and stays ascending.
			if (!switcher.Reverse ^ sort == "accept_at") {
				users.Reverse();
			}
		}
		ResetScrollView();
	}
	
	void ResetScrollView()
	{
		currentRow = 0;
		// Example: 10 users give 10*(67+3)-3 = 697 px, with no gap after the last row.
		transform.Find("ScrollView/ContentFrame").GetComponent<UIWidget>().height = users.Count * (UserEntry.HEIGHT + CELL_SPACE) - CELL_SPACE;
		transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
		for (int i = 0; i < BUFFER_COUNT; i++) {
			ReallocateKaryon(i);
		}
	}
	
	void ReallocateKaryon(int index)
	{
		var karyonRoot = transform.Find("ScrollView/ContentFrame/Karyons");
		// Row i reuses pooled child i % 7, so row 9 uses child 2; rows past the user count are
		// hidden.
		var karyon = karyonRoot.GetChild(index % karyonRoot.childCount);
		if (index >= users.Count) {
			karyon.gameObject.SetActive(false);
			return;
		}
		karyon.gameObject.SetActive(true);
		// Example: row 9 sits at y = -630.
		karyon.localPosition = karyon.localPosition.SetY(-1 * index * (UserEntry.HEIGHT + CELL_SPACE));
		karyon.GetComponent<UserEntry>().Data = users[index];
		if (OnUserDisplay != null) {
			OnUserDisplay(karyon.GetComponent<UserEntry>());
		}
	}
	
	public void OnScroll()
	{
		int targetHeight = transform.Find("ScrollView/ContentFrame").GetComponent<UIWidget>().height;
		Vector3[] corners = transform.Find("ScrollView").GetComponent<UIPanel>().localCorners;
		int scrolableHeight = (int)(corners[1].y - corners[0].y);
		// Example: content 697 px, visible 300 px and bar value 0.5 give moved 198 and nowRow 2.
		int moved = (int)((targetHeight - scrolableHeight) * transform.Find("ScrollView").GetComponent<UIScrollView>().verticalScrollBar.value);
		int nowRow = moved / (UserEntry.HEIGHT + CELL_SPACE);
		if (nowRow < 0) {
			nowRow = 0;
		}
		if (nowRow == currentRow) {
			return;
		}
		// Rows still inside the previous window are skipped; moving from row 0 to row 2 reassigns
		// only rows 7 and 8.
		for (int i = nowRow; i < nowRow + BUFFER_COUNT; i++) {
			if (currentRow <= i && i < currentRow + BUFFER_COUNT) {
				continue;
			}
			ReallocateKaryon(i);
		}
		currentRow = nowRow;
	}
	
	void onScrollStop()
	{
		// Saved when a drag ends, so Initialize can restore it on return.
		GeneralTop.Instance.CurrentRoom.StateParams.SetKey("scroll_position", transform.Find("ScrollView").GetComponent<UIScrollView>().verticalScrollBar.value);
	}
	
	/// <summary>
	/// Plays the button sound, then forwards the row's data to OnCustomClick subscribers.
	/// </summary>
	void CustomClick(FuzzyValue data)
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		if (OnCustomClick != null) {
			OnCustomClick(data);
		}
	}
}
