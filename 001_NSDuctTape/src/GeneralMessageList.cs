/*
 * Loads the message list and waits for the download. If the list has messages, it builds one
 * message window anchored inside this room and posts the first message's create_at to the server
 * as a check. If the list is empty, it shows the nodata marker.
 */
using System.Collections;
using System.Collections.Generic;

public class GeneralMessageList : GeneralRoom
{
   public UnityEngine.GameObject meswindowPrefab;

   private IEnumerator Start()
   {
	  // データの読み込み
	  var messages = new MessageList(0,true);

	  yield return StartCoroutine(ServerData.WaitForDownloads());

	  // ここから先はデータ取得が完了して初めて呼び出される

	  FuzzyValue MesSendList = messages.Data;

	  // Only a non-empty list gets a window and a check post, and Data[0] is read below, so this
	  // guard keeps that index in range.
	  if( MesSendList.Count >0){

			// displaymessageの生成とSetWindow
			var delwin = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(meswindowPrefab);
			delwin.GetComponent<UIRect>().SetAnchor(this.gameObject, 0,10,-25,-10);//anchor上下左右の設定
			   //ここまでで全てstartアンカーの設定
			delwin.SetParentEx(this.gameObject); // newtagのモデルを親tagの下に貼り付ける。position0になる
			delwin.SetActive(true);
			int profSW = 1; //0なら左、1なら右(1がメッセージを送ってきた人のプロフ画像を表示)
			delwin.GetComponent<DelMessageList>().SetWindow(messages.Data, profSW);

			//最終メッセージ日時をサーバーにおくる。
			var post = new Dictionary<string, object>();
			post.Add("check", (string)messages.Data[0]["create_at"]);
			ApiConnector.getInstance().Post("MessageCheck", post);
  }else{
			//  messageがゼロ件だった場合の処理
			{
	   transform.Find("nodata").gameObject.SetActive(true);
			}
  }
  }
}
