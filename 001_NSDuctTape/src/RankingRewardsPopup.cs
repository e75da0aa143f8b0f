/*
 * Reward list popup for one ranking genre. Start loads the genre's reward definition, then stacks
 * clones of the Title0, Rank0 and Item0 templates down the scroll view. A shared y is threaded
 * through ShowTitle, ShowRank and ShowPrizes: each title and rank row lowers it by 40, and each
 * prize by 45. The explanation text is placed at the final y, and then the scroll view's position
 * is reset.
 */
using System.Collections;
using UnityEngine;

public class RankingRewardsPopup : MonoBehaviour
{
	/// <summary>
	/// Read in Start, so it has to be set before Start runs, as GeneralRanking.CallClicked does
	/// right after opening the popup.
	/// </summary>
	public string Genre;
	
	private IEnumerator Start()
	{
		var paths = new ResourcePaths();
		var define = new RankingRewards( Genre, true );
		yield return StartCoroutine( ServerData.WaitForDownloads() );

		GetComponent<LateTexture>().Path = define[ "ground" ];
		// For example, a title at 0, one rank row at -40 and two prizes at -80 and -125 leave y at
		// -170 for the next title.
		int y = 0;
		//ランキング
		ShowTitle(paths["ranking_prizes"], ref y);
		foreach (var rank in define["ranking"].Values)
		{
			ShowRank((int) rank["rank_upper"], (int) rank["rank_lower"], ref y);
			ShowPrizes( rank["prizes"], ref y);
		}
		
		//ラッキー賞
		ShowTitle(paths["lucky_prizes"], ref y);
		foreach( var rank in define["lucky"].Values)
		{
			// Lucky prizes pass the same rank as both bounds, so their rows always show a single
			// place.
			ShowRank((int) rank["rank"], (int) rank["rank"], ref y);
			ShowPrizes( rank["prizes"], ref y);
		}
		
		// The explanation goes directly below the last prize row.
		transform.Find("ScrollView/Explain").localPosition = transform.Find("ScrollView/Explain").localPosition.SetY((float) y);
		transform.Find("ScrollView/Explain").gameObject.SetActive(true);
		y -= 30;	//説明文は少し広めに
		transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
	}
	
	/// <summary>
	/// 各セクションのタイトル表示
	/// </summary>
	/// <param name='path'>Path.</param>
	/// <param name='y'>インスタンス化するGameObject用のY座標</param>
	private void ShowTitle( string path, ref int y )
	{
		Transform addTitle = (Instantiate( transform.Find( "ScrollView/Title0" ).gameObject ) as GameObject).transform;
		// ScrollView配下に配置して、座標はローカル
		addTitle.SetParentEx( transform.Find("ScrollView"), false);
		addTitle.transform.localPosition = new Vector3( 0, y, 0 );
		// clone用GameObjectはActive=false推奨
		addTitle.gameObject.SetActive( true );
		addTitle.GetComponent<LateTexture>().Path = path;
		y -= 40;
	}
	
	/// <summary>
	/// Shows the rank.
	/// </summary>
	/// <param name='upper'>
	/// Upper.
	/// </param>
	/// <param name='lower'>
	/// Lower.
	/// </param>
	/// <param name='y'>
	/// インスタンス化するGameObject用のY座標
	/// </param>
	private void ShowRank( int upper, int lower, ref int y )
	{
		Transform addRank = (Instantiate( transform.Find("ScrollView/Rank0")
				.gameObject ) as GameObject).transform;
		
		addRank.SetParentEx( transform.Find("ScrollView"), false);
		// Keeps the template's x and sets only y.
		addRank.transform.localPosition = new Vector3( addRank.transform.localPosition.x, y, 0 );
		// clone用GameObjectはActive=false推奨
		addRank.gameObject.SetActive( true );
		// Equal bounds show a single place such as "3位"; different bounds show a span like
		// "4位～10位".
		string text = upper.ToString() + "位";	//同順の場合もあるので
		if ( upper != lower )
			text += "～" + lower.ToString() + "位";
		addRank.Find( "Label" ).GetComponent<UILabel>().text = text;
		y -= 40;
	}
	
	/// <summary>
	/// Shows the prizes.
	/// </summary>
	/// <param name='prizes'>
	/// Prizes.
	/// </param>
	/// <param name='y'>
	/// インスタンス化するGameObject用のY座標
	/// </param>
	private void ShowPrizes( FuzzyValue prizes, ref int y )
	{
		// Each prize gets its own row, drawn by its ArticleDisplayer. An empty prize list adds no
		// rows and leaves y unchanged.
		foreach( FuzzyValue item in prizes.Values)
		{
			Transform addItem = (Instantiate( transform.Find("ScrollView/Item0")
				.gameObject ) as GameObject).transform;
			addItem.SetParentEx( transform.Find("ScrollView"), false);
			addItem.transform.localPosition = new Vector3( addItem.transform.localPosition.x, y, 0 );
			// clone用GameObjectはActive=false推奨
			addItem.gameObject.SetActive( true );
			addItem.GetComponent<ArticleDisplayer>().Show( item );
			y -= 45;
		}
	}
}
