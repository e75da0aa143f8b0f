/*
 * Ranking room with two tabs: the area around the player, and the top ranks. Awake builds the tab
 * bar "Lower" and the list "List" as children, which Start and ShowRanking later find by name, so
 * Awake has to run first. The selected tab and scroll position are kept in StateParams.
 * ShowRanking reloads the chosen range, picks a starting scroll for the self range and fills the
 * list. The list's per-entry callback then writes each rank note and highlights the player's own
 * row.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using TeamUtility.Serialization.FastJson;

/// <summary>
/// キューブ交換⇒ランキングルームに変更
/// </summary>
public class GeneralRanking : GeneralRoom
{
	public GameObject ListPrefab;
	public GameObject TabPrefab;
	
	private void Awake()
	{
		var newTab = (Instantiate( TabPrefab ) as GameObject).transform;
		newTab.name = "Lower";
		newTab.SetParentEx( transform, false );
		newTab.GetComponent<UIWidget>().topAnchor.Set( 0, 75f );
		newTab.GetComponent<UIWidget>().SetAnchor( transform );
		var tab = newTab.GetComponent<TabPanel>();
		tab.SetLabel( 0, "自分周辺" );
		tab.SetLabel( 1, "トップ" );
		tab.OnChoice += SwitchTab;
		
		GameObject newList = (GameObject) Instantiate( ListPrefab );
		newList.transform.name = "List";
		newList.SetParentEx(gameObject, false);
		newList.GetComponent<UIRect>().SetAnchor(gameObject, 0, 75, 0, -30);
		newList.GetComponent<UserList>().OnUserDisplay += UserDisplayed;
	}
	
	private IEnumerator Start()
	{
		var paths = new ResourcePaths();
		yield return StartCoroutine( ServerData.WaitForDownloads() );
		
		transform.Find("Call").GetComponent<LateTexture>().Path = paths["rewards_button"];
		// Restores the tab saved in StateParams before the first ranking load.
		transform.Find("Lower").GetComponent<TabPanel>().SelectedIndex = (int) StateParams["tab"];
		StartCoroutine( ShowRanking() );
	}
	
	private IEnumerator ShowRanking()
	{
		var tab = transform.Find("Lower").GetComponent<TabPanel>().SelectedIndex;
		// Tab index 0 maps to "self"; any other index maps to "top".
		string range = tab == 0 ? "self" : "top";  // range is situation.
		transform.Find("Note").GetComponent<UITweener>().Play(range == "top");
		// The loading indicator is a counter, so this increment is paired with the decrement after
		// the download.
		GeneralTop.Instance.LoadingIndicator.ActiveCount += 1;		
		var ranking = new RankingInfo( (string) StateParams["genre"], range );
		yield return StartCoroutine( ServerData.WaitForDownloads() );
		
		GeneralTop.Instance.LoadingIndicator.ActiveCount -= 1;
		
		transform.Find("NoData").gameObject.SetActive( ranking.Data.Count == 0 );
		transform.Find("List").gameObject.SetActive( ranking.Data.Count != 0 );
		if ( ranking.Data.Count != 0 )
		{
			// A saved scroll position takes priority. SwitchTab deletes it, so a newly chosen self
			// tab scrolls back to the player.
			if( !StateParams.ContainsKey("scroll_position") && range == "self" )
				StateParams.SetKey( "scroll_position", GetSelfPosition(ranking.Data) );
			transform.Find("List").GetComponent<UserList>().Initialize( ranking.Data);
		}
	}
	
	private float GetSelfPosition( FuzzyValue list )
	{
		// A list with one entry or none gives 0, which also avoids dividing by zero below.
		if (list.Count <= 1)
			return 0;
		// Returns the player's index as a fraction of the list length. With 5 entries and the
		// player at index 2, the result is 2/4 = 0.5. A player missing from the list gets 0.
		for( int i = 0; i < list.Count; i++)
			if ((int)list[i][ "user_id" ] == (int) GeneralTop.Instance.Status[ "user_id" ])
				return (float) i / (float) (list.Count -1);
		return 0;
	}
	
	private void SwitchTab( int selected )
	{
		StateParams.SetKey( "tab", selected );
		StateParams.DeleteKey( "scroll_position" );
		StartCoroutine( ShowRanking() );
	}
	
	/// <summary>
	/// Users the displayed.
	/// </summary>
	/// <param name='displayed'>
	/// Note表示変更
	/// </param>
	private void UserDisplayed( UserEntry displayed )
	{
		// {1,5} right-aligns the score in five characters, and the colour tags tint both numbers
		// orange.
		displayed.Note = string.Format("[FF8000]{0}[-]位[FF8000]{1,5}[-]pt",
			displayed.Data["rank_no"], displayed.Data["ranker_score"]);
		
		// ハイライト表示
		if ((int)displayed.Data["user_id"] == (int) GeneralTop.Instance.Status["user_id"])
		{
			// The glow is cloned from the room's own "Glow" template the first time an entry needs
			// it, then reused. Entries that are not the player hide any glow they already carry.
			var glow = displayed.transform.Find( "Glow" );
			if (glow == null)
			{
				glow = (Instantiate( transform.Find( "Glow" ).gameObject ) as GameObject).transform;
				glow.name = "Glow";
				glow.SetParentEx( displayed.transform, false );
				glow.GetComponent<UIRect>().SetAnchor( displayed.transform );
			}
			glow.gameObject.SetActive( true );
		}
		else if ( displayed.transform.Find( "Glow" ) != null )
			displayed.transform.Find( "Glow" ).gameObject.SetActive( false );
	}
	
	public void CallClicked()
	{
		// Opens the room's "Rewards" child as a popup and sets its genre, which the popup reads in
		// its Start.
		var window = GeneralTop.Veil.PopupWindow( transform.Find( "Rewards" ).gameObject );
		window.GetComponent<RankingRewardsPopup>().Genre = "event";
	}
}
