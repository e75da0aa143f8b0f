/*
 * Shows the conversation with the recipient whose id is in StateParams["to"], and sends new
 * messages to that recipient. Start loads the messages and the app defines, builds the list window
 * and caps the input length. A send click runs a coroutine that posts the text and waits for the
 * post callback. It then clears the field, destroys the current list window and rebuilds it from a
 * fresh download.
 */
using System.Collections;
using System.Collections.Generic;

public class GeneralMessageSend : GeneralRoom {
  public UnityEngine.Texture2D UnitTexture;
  public UnityEngine.GameObject VisualPrefab;
  public UnityEngine.GameObject meswindowPrefab;

  private IEnumerator Start()
  {
	// データの読み込み
	var messages = new MessageList((int)StateParams["to"],true);
	var defines = new AppDefines();
	yield return StartCoroutine(ServerData.WaitForDownloads());

	// ここから先はデータ取得が完了して初めて呼び出される

	listInstantiate(messages.Data);

	// 初期化
	UIInput mesF = transform.Find("sendWindow/mesField").GetComponent<UIInput>();
	mesF.characterLimit = (int)defines["message_length"];  //入力できる最大文字数を設定する。
  }

	public void sendBtClick(){
		StartCoroutine(_sendBtClick());
	}

  private IEnumerator _sendBtClick(){
	UIInput mesF = transform.Find("sendWindow/mesField").GetComponent<UIInput>();
	// Waits for the post to complete, so the reload below starts after the server has
	// stored the new message.
	bool posting = true;
	// On an empty field, SendMessage shows a warning and calls the callback at once, so the
	// coroutine still clears the field, destroys the list and reloads it.
	SendMessage(mesF.value, () => posting = false);
	while (posting) yield return null;
	mesF.value = string.Empty;

	listDestroy();
	//データの再読み込み
	var messages = new MessageList((int)StateParams["to"],true);

	yield return StartCoroutine(ServerData.WaitForDownloads());

	// ここから先はデータ取得が完了して初めて呼び出される

	listInstantiate(messages.Data);
}

	public void listInstantiate(FuzzyValue mesdata){
	// displaymessageの生成とSetWindow ->DelMessageListが呼び出される
	// 自分の場合の処理
	var mewin = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(meswindowPrefab);
	mewin.GetComponent<UIRect>().SetAnchor(this.gameObject, 15, 10, -15, -190);//anchor上下左右の設定
	   //ここまでで全てstartアンカーの設定
	mewin.SetParentEx(this.gameObject); // newtagのモデルを親tagの下に貼り付ける。position0になる
	mewin.SetActive(true);
	int profSW = 0; //0なら左、1なら右(1がメッセージを送ってきた人のプロフ画像を表示)
	mewin.GetComponent<DelMessageList>().SetWindow(mesdata, profSW);
	}

  public void listDestroy(){
	// 一旦表示を消去する
	UnityEngine.GameObject mewin = transform.Find("DelMessageList(Clone)").gameObject;
	UnityEngine.Object.Destroy(mewin);
  }

	private void SendMessage(string message, System.Action sent){
	if(message.Length < 1)
	{
		GeneralTop.Veil.PopupMessage("メッセージを入力してください。", "warning", null);
		sent();
		return;
	}

	var post = new Dictionary<string, object>();
	post.Add("edit", (int)StateParams["to"]);
	post.Add("body", message);

	ApiConnector.getInstance().Post("MessageEdit", post, (ApiConnector.Response response) => {
		sent();
		UnityEngine.Debug.Log("通信完了");
		});
	}
}
