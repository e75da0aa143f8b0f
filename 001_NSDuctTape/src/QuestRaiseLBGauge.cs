/*
 * Animates a one-second rise of the limit-break gauge. Both entry points ask QuestSkill for a gain
 * and return NEXT at once when the gain is not positive or the gauge is already at 100 or more.
 * Otherwise Init backs up the old gauge, adds the gain and opens the time window. Do is then
 * called each frame and shows progress until the window ends. It lights the button effect once if
 * the gauge reached 100, then returns NEXT.
 */
using UnityEngine;

//--------------------------------------
// LBゲージアップ
//--------------------------------------
public class QuestRaiseLBGauge {
	// ゲージ開始時刻
	private static float	m_fStartSec;
	// ゲージ終了時刻
	private static float	m_fEndSec;
	// LBボタン光らせ完了フラグ
	private static bool		m_bLBBtnBurningDone;
	
	public static Q_GAME_STATE_RET		Init_LeaderSkill_RaiseLBGauge(int iZenmaroidIdxOrSupporter) {
		// チャージがなければすぐ次のSTATEへ
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.NEXT;

		// LBゲージ上昇値を取得
		float fAddValue = QuestSkill.GetCoef(Q_SKILL.TYPE.raise_lbgauge, 0, iZenmaroidIdxOrSupporter, 3, QuestCommon.m_bEnemyCornered, 0, 0, 0, 0.0f);
		if(fAddValue > 0.0f && QuestCommon.m_fLimitBreakGauge < 100.0f) {
			// ゲージがアップするならこのステートへ
			Init(fAddValue);
			eRet = Q_GAME_STATE_RET.CONTINUE;
		}

		// 結果を返す
		return(eRet);
	}
	
	public static Q_GAME_STATE_RET		Init_ArmSkill_ChargeLBGauge(int iSide, int iZenmaroidIdx, int iArmIdx) {
		// チャージがなければすぐ次のSTATEへ
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.NEXT;

		// プレーヤー側が攻撃するなら
		if(iSide == 0) {
			// LBゲージ上昇値を取得
			float fAddValue = QuestSkill.GetCoef(Q_SKILL.TYPE.charge_lbgauge, iSide, iZenmaroidIdx, iArmIdx, QuestCommon.m_bEnemyCornered, 0, 0, 0, 0.0f);
			// Only side 0 can charge the gauge from an arm skill; for any other side the method
			// returns NEXT without asking for a value.
			if(fAddValue > 0.0f && QuestCommon.m_fLimitBreakGauge < 100.0f) {
				// ゲージがアップするならこのステートへ
				Init(fAddValue);
				eRet = Q_GAME_STATE_RET.CONTINUE;
			}
		}

		// 結果を返す
		return(eRet);
	}

	public static void		Init(float fAddValue) {
		// 徐々に上げる
		m_fStartSec		= QuestCommon.m_fTimerSec+0.0f;
		// The window is 1 s from now. Do maps the time inside it to a 0-to-1 value for
		// ShowLimitBreakGaugeByPercent.
		m_fEndSec		= QuestCommon.m_fTimerSec+1.0f;

		// LBボタン光らせ完了フラグ倒しておく
		m_bLBBtnBurningDone	= false;
		
		// 上げる前の値を退避しておく（戻すとき用）
		QuestBattleCommon.BackupLimitBreakGauge();
		// ゲージを上げる
		QuestBattleCommon.AddLimitBreakGauge(fAddValue);
	}
	
	//
	// メイン処理
	//
	public static Q_GAME_STATE_RET	Do() {
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.CONTINUE;
		
		if(QuestTimer.IsBetween(m_fStartSec, m_fEndSec)) {
			// ゲージ上昇中
			float fBasePercent		= oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fStartSec, m_fEndSec, oCommon.ACCEL.NONE, 0);
			QuestBattleCommon.ShowLimitBreakGaugeByPercent(fBasePercent);
		} else if(QuestTimer.IsBetween(m_fEndSec)) {
			// LBゲージ上昇済み
			QuestBattleCommon.ShowLimitBreakGaugeByPercent(1.0f);
			
			// LBゲージが100%以上になっていて、光っていないなら
			if(QuestCommon.m_fLimitBreakGauge >= 100.0f && !m_bLBBtnBurningDone) {
				// LBボタン光りFX表示
				m_bLBBtnBurningDone = true;
				// The flag limits the burning effect and thunder sound to one trigger per Init,
				// even if Do keeps being called after the window.
				QuestFX.Activate(QuestFX.goLimitBreakBtnBurning, true);
				// 雷効果音入れる
				ManagerSFX.Play(DataSFX.content.s28_thunder);
			}

			// パーセント表示済み
			eRet = Q_GAME_STATE_RET.NEXT;
		}
		return(eRet);
	}
}
