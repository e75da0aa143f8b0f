/*
 * Shows which social accounts are linked and lets the player link or unlink them. RefreshState
 * reloads the social data, keeps it in links for the click handler, and redraws the Twitter and
 * Facebook rows. It runs on start, after an unlink reply, and whenever the app resumes, so a link
 * made in the external browser shows up when the player comes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 連携
/// </summary>
public class GeneralLinkage : GeneralRoom
{
	/// <summary>
	/// Holds the last loaded social data. GoesOnClicked reads it to choose between unlinking and
	/// linking, and it stays null until RefreshState first finishes.
	/// </summary>
	private FuzzyValue links;
	
	public Sprite SubmitButton;
	public Sprite CancelButton;
	
	private IEnumerator Start()
	{
		var defines = new AppDefines();
		yield return StartCoroutine( ServerData.WaitForDownloads() );
		
		transform.Find("snsConnectTextArea/Num").GetComponent<UILabel>().text
			 = "×" + (string) defines["linkage_prize"]["num"];
		
		StartCoroutine( RefreshState() );
	}
	
	IEnumerator RefreshState()
	{
		var sociality = new PlayerSociality();
		yield return StartCoroutine( sociality );
		links = sociality.Data;
		
		RefreshService( "Twitter", sociality[ "link_twitter" ] );
		RefreshService( "Facebook", sociality[ "link_facebook" ] );
	}
	
	/// <summary>
	/// An empty or null account draws the row as unregistered with the submit sprite; otherwise the
	/// row shows the account name with the cancel sprite. Both the sprite and the button's normal
	/// sprite change, so the button does not revert to the old image when its state changes.
	/// </summary>
	void RefreshService( string service, string account )
	{
		var container = transform.Find( service );
		if ( string.IsNullOrEmpty( account ) )
		{
			container.Find( "Account" ).GetComponent<UILabel>().color = Color.gray;
			container.Find( "Account" ).GetComponent<UILabel>().text = "未登録";
			container.Find( "GoesOn" ).GetComponent<UI2DSprite>().sprite2D = SubmitButton;
			container.Find("GoesOn").GetComponent<UIButton>().normalSprite2D = SubmitButton;
			container.Find( "GoesOn/Label" ).GetComponent<UILabel>().text = "連携する";
		}
		else
		{
			container.Find( "Account" ).GetComponent<UILabel>().color = Color.black;
			container.Find( "Account" ).GetComponent<UILabel>().text = account;
			container.Find( "GoesOn" ).GetComponent<UI2DSprite>().sprite2D = CancelButton;
			container.Find("GoesOn").GetComponent<UIButton>().normalSprite2D = CancelButton;
			container.Find( "GoesOn/Label" ).GetComponent<UILabel>().text = "連携解除";
		}
	}
	
	public void GoesOnClicked()
	{
		// The service key comes from the row's object name, so rows named "Twitter" and "Facebook"
		// map to the "link_twitter" and "link_facebook" entries.
		string service = UIButton.current.transform.parent.name.ToLower();
		if ( links[ "link_" + service ] )
		{
			var condition = new Dictionary<string, string>() {
				{ "sns", service }
			};
			ApiConnector.getInstance().Post( "SnsUnlink", condition, delegate( ApiConnector.Response response ) {
				StartCoroutine( RefreshState() ) ;
				return;
			} );
		}
		else
		{
			// Linking is finished in the browser. OnApplicationPause picks up the result when the
			// app returns to the foreground.
			string url = string.Format( "{0}?module=User&action=SnsAuthorize&sns={1}&uid={2}", MyApplication.ServiceUrl, service, UID.getInstance().ToString() );
			Application.OpenURL( url );
		}
	}
	
	public void OnApplicationPause( bool pauseStatus )
	{
		// A false value means the app is coming back to the foreground.
		if ( !pauseStatus )
		{
			StartCoroutine( RefreshState() );
			
			new PlayerPackets( false ).RemoveCache();	//ガシャUPが反映されていない様だから
		}
	}
}
