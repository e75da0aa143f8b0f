/*
 * Runs one quest-result exchange with the server and exposes its progress through commState. Init
 * reads QuestComm.m_eType to pick the request, filling its fields from QuestComm counters.
 * getCallBack later stores the reply into QuestData and settles commState as SUCCESS or ERROR.
 * RESUME makes no request: it copies the march start data from the scene parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;


public class QuestCommInner : MonoBehaviour 
{
	public enum COMM_STATE {NOT_YET,IN_COMM, SUCCESS, ERROR}

	public COMM_STATE commState;
	public ApiConnector	connector;

	//通信開始
	public void Init(){
		// RESUME skips the network: it stores the scene's march start data in QuestData and marks
		// success at once.
		if(QuestComm.m_eType == QuestComm.TYPE.RESUME) {

			//DungeonLoader向けの対応。
			//マーチ開始情報を引き継いでクエストに突っ込みます。
			QuestData.cMarchBegin = new FuzzyValue(MyApplication.SceneParams[MyApplication.SP.Level00] as IDictionary);
			QuestData.SetMarchBeginToQuestData();

			commState = COMM_STATE.SUCCESS;
		} else {

			// State runs NOT_YET, then IN_COMM once the request is sent, then SUCCESS or ERROR
			// from the callback.
			commState = COMM_STATE.NOT_YET;
			//クエスト情報通信
			var method = ApiConnector.ApiName.MarchUpdate;
			connector = ApiConnector.getInstance();
			// Points the connector's error handling at this object.
			connector.errorHandlerObject = transform.gameObject;
			Debug.Log("transform.gameObject.name="+transform.gameObject.name);
			Dictionary<string, object> param = new Dictionary<string, object> ();
			switch (QuestComm.m_eType) 
			{
			case QuestComm.TYPE.CLEAR:
				Debug.Log("connector.Post(CLEAR) march="+QuestComm.m_iMarch);
				param["march"] = QuestComm.m_iMarch;				//マーチID
				param["update"] = "goal";						//終了原因 ゴール
				param["turn"] = QuestComm.m_iTurn;				//経過ターン
				param["combo"] = QuestComm.m_iCombo;			//最大連続攻撃数
				param["death"] = QuestComm.m_iDeath;			//死亡数
				param["lb"] = QuestComm.m_iLB;					//LB発動数
				connector.Post(method.ToString(), param, getCallBack);
				break;
			case QuestComm.TYPE.GET_CONTINUE_COUNT:
					Debug.Log("connector.Get(GET_CONTINUE_COUNT)");
					// Every type calls MarchUpdate, but GET_CONTINUE_COUNT sends an empty
					// parameter set by Get.
					connector.Get(method.ToString(), param, getCallBack);
				break;
			case QuestComm.TYPE.CONTINUE:
					Debug.Log("connector.Post(CONTINUE) march="+QuestComm.m_iMarch);
					param["march"] = QuestComm.m_iMarch;			//マーチID
					param["update"] = "continue";					//終了原因 コンティニュー
					connector.Post(method.ToString(), param, getCallBack);
				break;
			case QuestComm.TYPE.GIVEUP:
				Debug.Log("connector.Post(CONTINUE) march="+QuestComm.m_iMarch);
				param["march"] = QuestComm.m_iMarch;			//マーチID
				param["update"] = "giveup";						//終了原因 あきらめた
				connector.Post(method.ToString(), param, getCallBack);
				Debug.Log("connector.Post(GIVEUP)");
				break;
			default:
				break;
			}

			commState = COMM_STATE.IN_COMM;
		}
	}

	/// <summary>
	/// Reads the same m_eType as Init to choose where the reply is stored.
	/// </summary>
	private void getCallBack(ApiConnector.Response callback) {
		if (callback.status == ApiConnector.Response.Status.Success)
		{
			switch (QuestComm.m_eType) {
			case QuestComm.TYPE.CLEAR:
				QuestData.cClear = new FuzzyValue(callback.data as IDictionary);
				// The reply's "error" text decides the result: an empty value means success, any
				// text means ERROR.
				if(string.IsNullOrEmpty((string)QuestData.cClear["error"])){
					commState = COMM_STATE.SUCCESS;
				}else{
					Debug.Log("getCallBack() error QuestData.cClear[error]="+(string)QuestData.cClear["error"]);
					commState = COMM_STATE.ERROR;
				}
				break;
			case QuestComm.TYPE.GET_CONTINUE_COUNT:
			// All three end-of-run types store their reply in cGameOver.
			case QuestComm.TYPE.CONTINUE:
			case QuestComm.TYPE.GIVEUP:
				QuestData.cGameOver = new FuzzyValue(callback.data as IDictionary);
				if(string.IsNullOrEmpty((string)QuestData.cGameOver["error"])){
					commState = COMM_STATE.SUCCESS;
				}else{
					Debug.Log("getCallBack() error QuestData.cGameOver[error]="+(string)QuestData.cGameOver["error"]);
					commState = COMM_STATE.ERROR;
				}
				break;
			default:
				break;
			}
		}
		else
		{
			// A failed transport status sets ERROR and leaves QuestData unchanged.
			Debug.Log("getCallBack() error callback.status="+callback.status.ToString());
			commState = COMM_STATE.ERROR;
		}
	}

	//通信エラー
	private void NetworkError() {
		// Logs the connector's error code and stack and marks the exchange failed.
		Debug.Log("エラーコード: " + connector.getErrorCode());
		commState = COMM_STATE.ERROR;

		foreach (var errorStack in connector.getErrorStack()) {
			Debug.Log(errorStack);
		}
	}
}
