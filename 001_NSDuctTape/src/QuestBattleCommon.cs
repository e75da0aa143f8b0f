/*
 * Static battle helpers that share state through QuestCommon and QuestObj. The limit-break gauge
 * lives in QuestCommon, and BackupLimitBreakGauge records a start value for
 * ShowLimitBreakGaugeByPercent to animate from. StartLimitBreak fills the gauge and sets its
 * duration, and EndLimitBreak clears it and restores the background. The other helpers choose the
 * first attacker, save base positions, stop the last attack effect, show hit counts and tint
 * parts.
 */
using UnityEngine;

/// <summary>
/// 戦闘の共通処理：リミットブレイクゲージ（0～100）、先攻決め、ヒット・コンボ表示、ゼンマロイドの色。
/// </summary>
public class QuestBattleCommon
{
	public const float LB_GAUGE_MAX = 100.0f;

	// 表示中の攻撃エフェクト（-1 は無し）
	public static int m_iAttackEffectNo = -1;
	public static int m_iAttackEffectSize = -1;

	// ゲージ上昇演出の開始値
	private static float m_fLimitBreakGaugeBackup;

	#region リミットブレイクゲージ
	public static void ClearLimitBreakGauge()
	{
		QuestCommon.m_fLimitBreakGauge = 0.0f;
		// Resetting the backup as well stops a later percent animation from starting at the old
		// value.
		m_fLimitBreakGaugeBackup = 0.0f;
		ShowLimitBreakGauge();
	}
	public static void BackupLimitBreakGauge()
	{
		m_fLimitBreakGaugeBackup = QuestCommon.m_fLimitBreakGauge;
	}
	// 0～100 に収める
	public static void AddLimitBreakGauge(float fAddValue)
	{
		QuestCommon.m_fLimitBreakGauge = Mathf.Clamp(QuestCommon.m_fLimitBreakGauge + fAddValue, 0.0f, LB_GAUGE_MAX);
	}
	public static void ShowLimitBreakGauge()
	{
		DrawLimitBreakGauge(QuestCommon.m_fLimitBreakGauge);
	}
	// バックアップ値（0）から現在値（1）まで
	public static void ShowLimitBreakGaugeByPercent(float fPercent)
	{
		// For example, backup 20, current 60 and fPercent 0.5 draw 40. Values are cast to int, so
		// 39.9 draws 39.
		DrawLimitBreakGauge(Mathf.Lerp(m_fLimitBreakGaugeBackup, QuestCommon.m_fLimitBreakGauge, fPercent));
	}
	private static void DrawLimitBreakGauge(float fValue)
	{
		QuestUISpriteGauge.Set(QuestObj.goLimitBreakGauge, (int)fValue);
		QuestUISpriteNumber.Set(QuestObj.goLimitBreakNum, (int)fValue);
	}

	// スーパーリミットブレイクの抽選
	public static bool LotSuperLimitBreak()
	{
		// The debug flag forces a super limit break. Otherwise it succeeds when a roll between 0
		// and 100 falls below SUPERLIMITBREAK_PERCENT.
		return QuestDebug.alwaysSuperLimitBreak || Random.Range(0.0f, 100.0f) < QuestConst.SUPERLIMITBREAK_PERCENT;
	}

	// カットイン後に開始。ゲージ満タンから持続秒数で 0 まで減る
	public static void StartLimitBreak()
	{
		QuestCommon.m_eLBState = QuestCommon.LB_STATE.now;
		QuestCommon.m_fLimitBreakGauge = LB_GAUGE_MAX;
		// The duration is the base seconds for a super or normal limit break, plus
		// LimitBreakPlusSec.
		QuestCommon.m_fLimitBreakGaugeSecMax = (QuestCommon.m_bSuperLimitBreak ? QuestConst.SUPERLIMITBREAK_SEC_MAX : QuestConst.LIMITBREAK_SEC_MAX)
											+ QuestCalcCoef.LimitBreakPlusSec();
		QuestShowReduceLBGauge.Init();
		QuestFX.Activate(QuestFX.goLimitBreakBtnBurning, false);
		QuestCommon.EnableLimitBreakBtn(false);
		ShowLimitBreakGauge();
	}
	public static bool IsLimitBreakEnd()
	{
		return QuestCommon.m_fLimitBreakGauge <= 0.0f;
	}
	// 背景を戻して通常状態へ
	public static void EndLimitBreak()
	{
		QuestCommon.m_eLBState = QuestCommon.LB_STATE.none;
		QuestCommon.m_bSuperLimitBreak = false;
		ClearLimitBreakGauge();
		QuestFX.goLBBG.SetActive(false);
		// With a boss background, only goBossBG[1] is shown again. Otherwise, both ground layers
		// and the sky return.
		if (QuestCommon.m_bBossBG)
		{
			QuestFX.goBossBG[1].SetActive(true);
		}
		else
		{
			QuestObj.goBGGround[0].SetActive(true);
			QuestObj.goBGGround[1].SetActive(true);
			QuestObj.goBGSky.SetActive(true);
		}
	}
	#endregion

	/// <summary>
	/// ステージの先攻（0 プレーヤー、1 敵）。デバッグ指定が無ければ、チュートリアルはプレーヤー、他は先制スキル（preempt、% 値）で 50% から増減して抽選。
	/// </summary>
	public static void DicedeFirstAttackSide()
	{
		// Only the debug values 0 or 1 force a side; any other value falls through to the normal
		// choice.
		if (QuestDebug.alwaysAttackFirst == 0 || QuestDebug.alwaysAttackFirst == 1)
		{
			QuestCommon.m_iFirstAttackSide = QuestDebug.alwaysAttackFirst;
			return;
		}
		// チュートリアルの会話（March1Enemy、March1Leader）はプレーヤー先攻の順
		if (QuestTutorial.IsAvailable())
		{
			QuestCommon.m_iFirstAttackSide = 0;
			return;
		}
		// The player's leader and supporter preempt skills raise the chance, and the enemy
		// leader's lowers it. For example, +10, +5 and -20 give 45, so the player attacks first
		// when the roll is below 45.
		float fPercent = 50.0f
			+ QuestSkill.GetCoef(Q_SKILL.TYPE.preempt, 0, (int)Q_ZENMAROID_ID.leader, (int)Q_ZENMAROID_JOB.NUM, false, 0, 0, (int)Q_ZENMAROID_JOB.NUM, 0.0f)
			+ QuestSkill.GetCoef(Q_SKILL.TYPE.preempt, 0, (int)Q_ZENMAROID_ID.supporter, (int)Q_ZENMAROID_JOB.NUM, false, 0, 0, (int)Q_ZENMAROID_JOB.NUM, 0.0f)
			- QuestSkill.GetCoef(Q_SKILL.TYPE.preempt, 1, (int)Q_ZENMAROID_ID.leader, (int)Q_ZENMAROID_JOB.NUM, false, 1, 0, (int)Q_ZENMAROID_JOB.NUM, 0.0f);
		QuestCommon.m_iFirstAttackSide = (Random.Range(0.0f, 100.0f) < fPercent) ? 0 : 1;
	}

	// 全ゼンマロイドの土台の位置 [side, idx]
	public static Vector2[,] BackupZenmaroidPos()
	{
		Vector2[,] pos = new Vector2[2, 6];
		for (int side = 0; side < 2; side++)
		{
			for (int idx = 0; idx < 6; idx++)
			{
				pos[side, idx] = QuestObj.goZenmaroidBase[side, idx].transform.localPosition;
			}
		}
		return pos;
	}

	// 前の攻撃エフェクトを止める
	public static void ForceDeactivateEffects()
	{
		// -1 means no effect was recorded, so nothing is stopped. Otherwise, the recorded effect
		// is stopped on both sides.
		if (m_iAttackEffectNo < 0) return;
		for (int side = 0; side < 2; side++)
		{
			QuestFX.DeactivateAttack(side, m_iAttackEffectNo, m_iAttackEffectSize);
		}
	}

	#region ヒット・コンボ
	// ヒット数表示を対象ゼンマロイドの上に
	public static void SetHitComboNumPos(int iSide, int iZenmaroidIdx)
	{
		Vector3 pos = QuestObj.goZenmaroid[iSide, iZenmaroidIdx].transform.position;
		Transform tr = QuestObj.goHitComboBase.transform;
		tr.position = new Vector3(pos.x, pos.y, tr.position.z);
	}
	/// <summary>
	/// 攻撃側のこのターンのヒット数・コンボ数を表示。bFirstHit なら数字を光らせる（fPercent で消える）。
	/// 最大ヒット数は m_iTotalCombo に残す。
	/// </summary>
	public static void ShowHitComboNum(float fPercent, bool bFirstHit)
	{
		int iSide = QuestCommon.m_iAttackSide;
		int iHit = QuestCommon.m_iTurnHitNum[iSide];
		QuestObj.goHitComboBase.SetActive(true);
		QuestUISpriteNumber.Set(QuestObj.goHitNum, iHit);
		QuestUISpriteNumber.Set(QuestObj.goComboNum, QuestCommon.m_iTurnComboNum[iSide]);
		// The flash shows only when bFirstHit is set and fPercent is below 1. Its alpha is 1 -
		// fPercent, so 0.25 gives 0.75.
		QuestObj.goHitNumFlash.SetActive(bFirstHit && fPercent < 1.0f);
		if (bFirstHit)
		{
			oCommon.SetUISpriteColor(QuestObj.goHitNumFlash, 1.0f, 1.0f, 1.0f, 1.0f - fPercent);
		}
		// Only side 0 updates the best hit count.
		if (iSide == 0 && iHit > QuestCommon.m_iTotalCombo)
		{
			QuestCommon.m_iTotalCombo = iHit;
		}
	}
	#endregion

	// 本体・アームの色（ダメージ時の赤など）
	public static void SetZenmaroidColor(int iSide, int iZenmaroidIdx, float r, float g, float b)
	{
		for (int k = 0; k < 4; k++)
		{
			UITexture tex = QuestObj.goZenmaroidParts[iSide, iZenmaroidIdx, k].GetComponent<UITexture>();
			tex.color = new Color(r, g, b, tex.color.a);
		}
	}
}
