/*
 * Builds and drives the pause menu. Init sets the pause flag and shows the menu. It fills the
 * player and enemy slots by order position and totals the prizes from stages already cleared. The
 * click handlers then resume, open the give-up confirmation, or, on confirmation, hide both
 * panels, clear the pause and set the quest state to give up.
 */
using UnityEngine;

//--------------------------------------
// ポーズメニュー処理
//--------------------------------------
public class QuestMenu {
	///////////////////////////////////////
	// 初期化
	///////////////////////////////////////
	public static void 		Init() {
		int					i, idx;
		
		// ポーズ開始
		 QuestCommon.m_bPause = true;

		// リスト等出しておく
		QuestObj.goMenuBase.SetActive(true);
		QuestObj.goMenuGiveUpBase.SetActive(false);
		
		/////////////////////////////////////
		// 自機表示
		/////////////////////////////////////
		for(i=0; i < 6; i++) {
			// どの機体が入るのか調べて必要なものだけ表示する
			idx = QuestCommon.GetZenmaroidIdxFromOrder(0, i);
			if(idx != -1) {
				// An empty order slot (index -1) shows the empty frame. A filled slot borrows the
				// texture of part 0 of that robot and is greyed out when the robot is not alive.
				QuestObj.goMenuPlayerFace[i].GetComponent<UITexture>().mainTexture = QuestObj.goZenmaroidParts[0, idx, 0].GetComponent<UITexture>().mainTexture;		// プレーヤー機体最初はコットコスモスのbodyで代用する
				QuestObj.goMenuPlayerFace[i].SetActive(true);
				QuestObj.goMenuPlayerFaceEmpty[i].SetActive(false);
				QuestObj.goMenuPlayerFaceGray[i].SetActive(!QuestCommon.IsAlive(0, idx));
			} else {
				QuestObj.goMenuPlayerFace[i].SetActive(false);
				QuestObj.goMenuPlayerFaceEmpty[i].SetActive(true);
			}
		}
		
		/////////////////////////////////////
		// 敵表示
		/////////////////////////////////////
		int		iZenmaroidNum = 0;
		for(i=0; i < 6; i++) {
			// どの機体が入るのか調べて必要なものだけ表示する
			idx = QuestCommon.GetZenmaroidIdxFromOrder(1, i);
			if(idx != -1) {
				QuestObj.goMenuEnemyIcon[i].SetActive(true);
				// The count of filled enemy slots sets the row offset below: 28 to the right per
				// empty slot, so with 4 enemies the base moves 56 from its stored position.
				iZenmaroidNum++;
				QuestObj.goMenuEnemyGray[i].SetActive(!QuestCommon.IsAlive(1, idx));
			} else {
				QuestObj.goMenuEnemyIcon[i].SetActive(false);
				QuestObj.goMenuEnemyGray[i].SetActive(false);
			}
		}
		// 突撃回数は右寄せ表示しているので下寄せする
		oCommon.SetObjectPos(QuestObj.goMenuEnemyBase, QuestObj.posMenuEnemyBase.x+28*(6-iZenmaroidNum), QuestObj.posMenuEnemyBase.y);
		
		/////////////////////////////////////
		// 所持カード＋コイン情報表示
		/////////////////////////////////////
		int		iCoin		= 0;
		int		iCardNum	= 0;

		// 最初のカードを見えなくしておく
		for(i=0; i < 12; i++) {
			QuestObj.goMenuCard[i].SetActive(false);
		}
		
		// これまで手に入れたカードとコインの枚数を調べる
		// 途中でギブアップしたとき用に、これまで倒したすべてのstagesにスキャンをかけて入手したカードとコインを調べる
		for(int iStage=0; iStage < QuestCommon.m_iStage; iStage++) {
			// Only stages before the current one are scanned. A coin prize adds its rarity value
			// to the total; any other prize fills the next of the 12 card slots with the sprite
			// card0_ plus its rarity.
			for(int iPrize=0; iPrize < QuestData.stages[iStage].prizes.Count; iPrize++) {
				Debug.Log("iStage="+iStage+" iPrize="+iPrize);
				if((int)QuestData.stages[iStage].prizes[iPrize]._class == (int)DataMaster.ZENMAROID_QUEST_PRIZE._CLASS.coin) {
					iCoin+=(int)QuestData.stages[iStage].prizes[iPrize].rarity;
				} else {
					// カードはパーツ一覧にカード画像を埋め込んで常に表示しておくようにする
					oCommon.SetUISprite(QuestObj.goMenuCard[iCardNum], "card0_"+(int)QuestData.stages[iStage].prizes[iPrize].rarity);
					QuestObj.goMenuCard[iCardNum].SetActive(true);
					iCardNum++;
				}
			}
		}
		
		// 桁区切りにしてコインの表示
		string strCoin = string.Format("{0:#,##0}", iCoin);
		// The {0:#,##0} format groups thousands with the current culture's separator and always
		// shows at least one digit, so 1234567 becomes "1,234,567" and 0 stays "0".
		oCommon.SetUILabelText(QuestObj.goMenuTxtCoin, strCoin);
		QuestObj.goMenuTxtCoin.SetActive(true);
		
		Debug.Log("iCardNum="+iCardNum+" iCoinNum="+iCoin);
	}

	public static void 		GiveUpClicked() {
		Debug.Log("QuestMenu.GiveUpClicked() ");
		
		// 諦めますか？メーッセージ
		QuestObj.goMenuGiveUpBase.SetActive(true);
	}
	
	public static void 		ResumeClicked() {
		Debug.Log("QuestMenu.ResumeClicked() ");
		
		// ポーズ終了
		QuestCommon.m_bPause = false;
		
		// MENUを消す
		QuestObj.goMenuBase.SetActive(false);
	}

	public static void 		GiveUpYesClicked() {
		Debug.Log("QuestMenu.GiveUpYesClicked() ");

		// Yesボタンが押されたらステージ終了処理に移行
		QuestObj.goMenuGiveUpBase.SetActive(false);
		QuestObj.goMenuBase.SetActive(false);

		// ポーズ終了
		QuestCommon.m_bPause = false;

		// ギブアップ
		QuestCommon.m_eQuestState = Q_GAME_STATE.COMM_GIVEUP_INIT;
	}

	public static void 		GiveUpNoClicked() {
		Debug.Log("QuestMenu.GiveUpNoClicked() ");

		// Noボタンが押されたら「ギブアップしますか？」メッセージ閉じる
		QuestObj.goMenuGiveUpBase.SetActive(false);
	}
}
