/*
 * Shows the invitation screen. Once server data has downloaded, Start fills the labels with the
 * inviter prize count, the player's ID and the number of invitations left, then replaces the
 * subject and body fields with the server's text. The four button handlers share those two fields
 * and pass the text to LINE, Facebook, Twitter or a mail client.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 招待
/// </summary>
public class GeneralInvitation : GeneralRoom
{
	private string invitationText = "友達招待文";	//通常は設定値で上書きされる
	private string invitationSubject = "友達招待";	//文字列は上に同じ
	
	private IEnumerator Start()
	{
		var sociality = new PlayerSociality();
		AppDefines defines = new AppDefines();
		
		yield return StartCoroutine( ServerData.WaitForDownloads() );
		transform.Find( "invitationTextArea/Num" ).GetComponent<UILabel>().text =
			"×" + (string)defines["inviter_prize"]["num"];
		
		//招待リンクの文字列に変数使えるようにしてくるんで、
		//そういった要素を実装しときます。
		UILabel userIDLabel
			=transform.Find("userIDArea/Label").GetComponentInChildren<UILabel>();
		int uid = (int)sociality[ "user_id" ];

		// Groups the digits and turns the separators into dots. Where the group separator is a
		// comma, 1234567 becomes "1,234,567" and then "1.234.567".
		string uidc = string.Format("{0:#,0}", uid );
		uidc = uidc.Replace( ",", "." );
		userIDLabel.text = uidc ;
		
		UILabel remainInviteLabel
			= transform.Find("remainInvitationArea/Label").GetComponentInChildren<UILabel>();
		// The bracketed hex codes are label colour tags, each closed by [-], so only the count is
		// drawn in red.
		remainInviteLabel.text = "[000000]あと[-]"
			+ "[ff0000]" + (string) sociality[ "remain_invitation" ] +"[-]" + "[000000]人[-]" ;

		invitationSubject = (string) sociality[ "invitaion_subject" ];
		invitationText = (string) sociality[ "invitaion_text" ];
		
	}
	
	public void OnClickLINEButton()
	{
		// The text is URL-escaped because it travels inside the query string that the system
		// opens.
		string n = "http://line.me/R/msg/text/?" + WWW.EscapeURL( invitationText );
		Application.OpenURL( n );
	}
	
	public void OnClickFacebookButton()
	{
		SocialPost.facebook( invitationText );
	}
	
	public void OnClickTwitterButton()
	{
		SocialPost.twitter( invitationText );
	}
	
	public void OnClickMailButton()
	{
		// Subject and body are escaped separately because each is its own query value of the
		// mailto address.
		string n = "mailto:?subject=" + WWW.EscapeURL( invitationSubject )
			+ "&body=" + WWW.EscapeURL( invitationText );
		Application.OpenURL(n);
	}	
}
