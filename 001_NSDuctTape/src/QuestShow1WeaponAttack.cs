/*
 * Runs the attack of one selected ARM. Init picks or re-picks the target and decides whether to
 * skip. It then counts the same-colour combo, computes the per-shot damage, and sets the
 * finish-shot, over-crush and air-assault flags and icons. For the player it also charges the
 * skill and the LB gauge, and it starts the attack FX. Do is then called each frame: it animates
 * the LB gauge, drives QuestShowDamage, and once damage display, gauge and FX are all done it
 * advances the side's attack turn and returns NEXT. The static fields carry state from Init to Do,
 * so Init must run once before each attack.
 */
using UnityEngine;

/// <summary>
/// 選択済みARMの1つ分の攻撃演出。攻撃側の m_iAttackTurn 番目の選択を撃ち、FXと被ダメージ表示が
/// 終わったら攻撃ターンを1つ進めて NEXT を返す。
/// </summary>
public class QuestShow1WeaponAttack
{
	public static GameObject m_goNormalAttackIcon;		// 通常攻撃アイコン(エアアサルト/オーバークラッシュ/フィニッシュショット)
	public static float m_fShowLBGaugeStartSec;			// LBゲージ上昇表示(初弾のダメージで設定される)
	public static float m_fShowLBGaugeEndSec;

	/// <summary>
	/// m_iType and m_iSize are saved so that Do asks QuestFX.IsPlaying about the same effect that
	/// Init activated.
	/// </summary>
	static int m_iSide, m_iType, m_iSize;
	static bool m_bSkip;
	static bool m_bLBGaugeUp;

	public static void Init()
	{
		m_iSide = QuestCommon.m_iAttackSide;
		int iDstSide = 1 - m_iSide;
		int iTurn = QuestCommon.m_iAttackTurn[m_iSide];
		QuestShowDamage.Init();
		// Start and end begin equal; Do's closing gauge branch requires end to be later than
		// start, so the gauge animation is not finished while they stay equal.
		m_fShowLBGaugeStartSec = m_fShowLBGaugeEndSec = QuestCommon.m_fTimerSec;
		m_bLBGaugeUp = false;

		// 狙っていた相手が倒れていたら狙い直す（誰も残っていなければ、撃破演出のため倒した相手を狙いのままにする）
		int iTarget = QuestCommon.m_iTargetZenmaroidIdx[iDstSide];
		if( iTarget == -1 || ! QuestCommon.IsAlive( iDstSide, iTarget ) )
		{
			iTarget = QuestSelectArm.DicideTargetZenmaroidIdx( iDstSide );
			if( iTarget != -1 ) QuestCommon.m_iTargetZenmaroidIdx[iDstSide] = iTarget;
		}
		QuestCommon.SELECTED_ARM sSelectedArm = QuestCommon.m_sSelectedArm[m_iSide][iTurn];
		Q_ZENMAROID_ARM sArm = QuestCommon.GetZenmaroidArm( m_iSide, sSelectedArm.iZenmaroidIdx, sSelectedArm.iArmIdx );
		// The attack is skipped when no living target remains, when the ARM has no shots, or when
		// the attacker is down. Do then returns NEXT on its first call and only advances the turn.
		m_bSkip = ( iTarget == -1 || sArm.shots <= 0 || ! QuestCommon.IsAlive( m_iSide, sSelectedArm.iZenmaroidIdx ) );
		if( m_bSkip ) return;

		// 同色の連続攻撃がコンボ（打ち上げた攻撃の次からは数え直し）
		bool bLaunchedPrev = QuestCommon.m_iLaunchedAttackTurnList.Contains( iTurn - 1 );
		if( iTurn > 0 && ! bLaunchedPrev && QuestCommon.GetZenmaroidArm_ByAttackTurn( m_iSide, iTurn - 1 ).color_code == sArm.color_code )
		{
			QuestCommon.m_iTurnComboNum[m_iSide]++;
		}
		else
		{
			QuestCommon.m_iTurnComboNum[m_iSide] = 1;
		}
		if( m_iSide == QuestCommon.SIDE_PLAYER && QuestCommon.m_iTurnComboNum[m_iSide] > QuestCommon.m_iTotalCombo )
		{
			QuestCommon.m_iTotalCombo = QuestCommon.m_iTurnComboNum[m_iSide];
		}

		// ダメージ(1発分)
		long lDamage;
		// The finish shot applies only to the player, only while a launch is active, and only with
		// a single-shot weapon. Its damage also takes the turn's hit count.
		if( m_iSide == QuestCommon.SIDE_PLAYER && QuestCommon.m_iLaunchLevelNow > 0 && sArm.shots == 1 )
		{
			// 打ち上げ中の単発武器はフィニッシュショット(このターンのヒット数でボーナス)
			QuestCommon.m_bFinishShotNow = true;
			m_goNormalAttackIcon = QuestObj.goIconNormalAttackFinishShot;
			lDamage = QuestCalcCoef.FinishShotAttack( m_iSide, sSelectedArm.iZenmaroidIdx, sSelectedArm.iArmIdx, QuestCommon.m_iTurnHitNum[m_iSide], iDstSide, iTarget );
		}
		else
		{
			lDamage = QuestCalcCoef.Attack( m_iSide, sSelectedArm.iZenmaroidIdx, sSelectedArm.iArmIdx, QuestCommon.m_bEnemyCornered, iDstSide, iTarget );
		}
		int[] iDamages = new int[sArm.shots];
		// Every shot deals the same damage, truncated from long to int.
		for( int i = 0; i < iDamages.Length; i++ ) iDamages[i] = (int)lDamage;

		if( m_iSide == QuestCommon.SIDE_PLAYER )
		{
			// 打ち上げ中に倒しきる攻撃はオーバークラッシュ
			if( QuestCommon.m_iLaunchLevelNow > 0 && ! QuestCommon.m_bFinishShotNow
				&& lDamage * sArm.shots >= QuestCommon.GetZenmaroidBody( iDstSide, iTarget )._durability_now )
			{
				QuestCommon.m_bOverCrushNow[m_iSide] = true;
				m_goNormalAttackIcon = QuestObj.goIconNormalAttackOverCrush;
			}
			// 同色3連続でエアアサルト(敵を打ち上げる)。打ち上げは2段まで。
			if( QuestCommon.m_eLBState != QuestCommon.LB_STATE.now && QuestCommon.m_iLaunchLevelNow < 2
				&& ( QuestCommon.m_iTurnComboNum[m_iSide] >= 3 || QuestDebug.alwaysAirAssault ) )
			{
				QuestCommon.m_bLaunchedThisAttackTurn = true;
				QuestCommon.m_iLaunchedAttackTurnList.Add( iTurn );
				m_goNormalAttackIcon = QuestObj.goIconNormalAttackAirAssault;
			}
			// 使用回数でスキルを充填、掴みやすさでLBゲージを上げる
			QuestSkill.AddArmPrepareCount( m_iSide, sSelectedArm.iZenmaroidIdx, sSelectedArm.iArmIdx, QuestCommon.m_bEnemyCornered );
			// The gauge is backed up and raised only while LB is not active and the gauge is below
			// 100; m_bLBGaugeUp then makes Do animate it.
			if( QuestCommon.m_eLBState != QuestCommon.LB_STATE.now && QuestCommon.m_fLimitBreakGauge < 100.0f )
			{
				QuestBattleCommon.BackupLimitBreakGauge();
				QuestBattleCommon.AddLimitBreakGauge( QuestCalcCoef.Graspability( m_iSide, sSelectedArm.iZenmaroidIdx, sSelectedArm.iArmIdx ) );
				m_bLBGaugeUp = true;
			}
		}
		// エアアサルトのアイコンは打ち上げ演出で出す
		if( m_goNormalAttackIcon != null && m_goNormalAttackIcon != QuestObj.goIconNormalAttackAirAssault )
		{
			oCommon.SetObjectScale( m_goNormalAttackIcon, 1.0f, 1.0f );
			m_goNormalAttackIcon.SetActive( true );
		}

		m_iType = (int)sArm.type;
		m_iSize = QuestCommon.GetAttackEffectSize( sArm );
		// The sequencer is told it is a launch attack whenever any launch level is in effect,
		// which selects the launch delay and angle lists.
		QuestFXSequencer.ATTACK_FROM_TYPE eFromType = ( QuestCommon.m_iLaunchLevelNow == 0 ) ? QuestFXSequencer.ATTACK_FROM_TYPE.normal : QuestFXSequencer.ATTACK_FROM_TYPE.launch;
		QuestFX.ActivateAttack( m_iSide, sSelectedArm.iZenmaroidIdx, iDstSide, iTarget, iDamages.Length, iDamages, m_iType, m_iSize, true, true, eFromType, sArm.color_code );
	}

	/// <summary>
	/// Returns CONTINUE until the damage display reports NEXT, the gauge animation has finished and
	/// the attack FX has stopped. The attack turn then advances, so the next Init reads the next
	/// selection.
	/// </summary>
	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;
		bool bEnd = m_bSkip;

		if( ! m_bSkip )
		{
			// LBゲージ上昇表示（初弾から0.5秒）
			if( m_bLBGaugeUp )
			{
				if( QuestTimer.IsBetween( m_fShowLBGaugeStartSec, m_fShowLBGaugeEndSec ) )
				{
					QuestBattleCommon.ShowLimitBreakGaugeByPercent( oCommon.GetPercent( QuestCommon.m_fTimerSec, m_fShowLBGaugeStartSec, m_fShowLBGaugeEndSec, oCommon.ACCEL.NONE, 0 ) );
				}
				else if( QuestTimer.IsBetween( m_fShowLBGaugeEndSec ) && m_fShowLBGaugeEndSec > m_fShowLBGaugeStartSec )
				{
					QuestBattleCommon.ShowLimitBreakGaugeByPercent( 1.0f );
					m_bLBGaugeUp = false;
					// 満タンになったらLBボタンを光らせる
					if( QuestCommon.m_fLimitBreakGauge >= 100.0f && ! QuestFX.goLimitBreakBtnBurning.activeSelf )
					{
						QuestFX.Activate( QuestFX.goLimitBreakBtnBurning, true );
						ManagerSFX.Play( DataSFX.content.s28_thunder );
					}
				}
			}
			Q_GAME_STATE_RET eDamage = QuestShowDamage.Do();
			bEnd = ( eDamage == Q_GAME_STATE_RET.NEXT && ! m_bLBGaugeUp && ! QuestFX.IsPlaying( m_iSide, m_iType, m_iSize ) );
		}
		if( bEnd )
		{
			QuestCommon.m_iAttackTurn[m_iSide]++;
			eRet = Q_GAME_STATE_RET.NEXT;
		}
		return eRet;
	}

	public static void HideNormalAttackIcon()
	{
		if( m_goNormalAttackIcon != null )
		{
			m_goNormalAttackIcon.SetActive( false );
		}
	}
}
