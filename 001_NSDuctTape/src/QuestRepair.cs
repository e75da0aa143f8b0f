/*
 * Queues and plays timed HP changes on zenmaroids during a quest. Init empties the shared static
 * list and calls the reason-based Add, which works out an amount for each target and passes it to
 * the low-level Add. The low-level Add appends one timed entry per target. Do is then called every
 * frame: when an entry's start time comes it applies the HP change once and plays its effect,
 * animates the HP bar for two seconds, stops the effect, and drops the entry at 2.5 seconds. Init
 * must run before Do, because the list is created in Init, and Do returns NEXT once the list is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestRepair
{
	//--------------------------------------------------
	/// <summary>
	/// 修復理由
	/// </summary>
	public enum REPAIR_BY
	{
		Continue,	// 戦うを選択したとき
		air_assault,
		leader_skill_catharsis_hp,		// リーダースキル：HP回復
		supporter_skill_catharsis_hp,	// サポーター効果：HP回復
		arm_skill_recover_self,			// 強能力はHP回復
		arm_skill_recover_ally,			// 強能力はHP回復（全体）
		arm_skill_damage_devil,			// 強能力は残HP=1
	};

	/// <summary>
	/// HP回復量の指定方法
	/// </summary>
	public enum REPAIR_HP_TYPE
	{
		value,  // 値そのもの
		percent,    // 割合
	};

	/// <summary>
	/// REPAIR is a value type, so an entry read from the list is a copy; any change to it must be
	/// stored back into the list.
	/// </summary>
	struct	REPAIR
	{
		public REPAIR_BY eRepairBy	{ get; set; }
		public int iSide { get; set; }
		public int iZenmaroidIdx	{ get; set; }

		public float	fRepairHP	{ get; set; }
		public float	fStartSec	{ get; set; }
		public float	fFXEndSec	{ get; set; }

		public float	fEndSec	{ get; set; }

		public bool	bFXStartDone	{ get; set; }

		public bool	bSE		{ get; set; }
	}

	/// <summary>
	/// 個必ず、Addでしか追加しない。
	/// </summary>
	static List<REPAIR> m_sRepairList;//---------------------
	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------
	public static Q_GAME_STATE_RET Init( REPAIR_BY eRepairBy, int iSrcSide )
	{
		// This shorter form passes zenmaroid index 0 and arm index 0.
		return Init( eRepairBy, iSrcSide, 0, 0 );
	}

	public static Q_GAME_STATE_RET Init( REPAIR_BY eRepairBy, int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx )
	{
		Q_GAME_STATE_RET eState = Q_GAME_STATE_RET.NEXT;
		bool bRet = false;

		if( m_sRepairList == null )
			m_sRepairList = new List<REPAIR>();

		// Entries still pending from an earlier Init are discarded here.
		m_sRepairList.Clear();

		// CONTINUE is returned only when at least one entry was queued, so the caller can skip Do
		// when nothing will happen; this repair sound plays once here, whatever the bSE flags say.
		bRet = Add( eRepairBy, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx );

		if( bRet )
		{
			ManagerSFX.Play( DataSFX.content.s19_repair );
			eState = Q_GAME_STATE_RET.CONTINUE;
		}

		return( eState );
	}

	//----------------------------------------
	/// <summary>
	/// 治療自動設定：iSrcZenmaroidIdx, iSrcArmIdx, 割合, をもとに自動で生成する。
	/// </summary>
	/// <param name="iSrcZenmaroidIdx"></param>
	/// <param name="iSrcArmIdx"></param>
	/// <returns></returns>
	public static bool Add( REPAIR_BY eRepairBy, int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx )
	{
		// bRet becomes true if any single target was queued, even when the other targets were
		// rejected.
		bool	bRet = false;

		float	fRepairHP;
		long	lVal = 0;
		Q_ZENMAROID_BODY	rdpBody;
		switch( eRepairBy )
		{
			case REPAIR_BY.Continue:
			{
				// 戦うを選択したとき
				//--------------------
				List<int>	riList = QuestCommon.GetAliveList( 0, true, QuestCommon.CHECK_ORDER.ALL );

				for( int i = 0; i < riList.Count; i++ )
				{
					int	iIdx = riList[i];
					// Each living zenmaroid on side 0 gets 1e+08 as its amount; only this reason
					// passes bSE as true, so Do also plays a sound for each entry.
					if( Add( eRepairBy, 0, iIdx, 1e+08f, 0.0f, true ) )
					{
						bRet = true;
					}
				}
			}	break;

			case REPAIR_BY.air_assault:
			{
				// 航空攻撃
				//--------------------
				if( QuestCommon.m_iLaunchedAttackTurnList.Count >= 1 )
				{
					List<int>	riList = QuestCommon.GetAliveList(0, true, QuestCommon.CHECK_ORDER.REGULAR);

					for (int i = 0; i < riList.Count; i++)
					{
						int iIdx = riList[i];
						// Every regular living member receives the same pooled sum: resilience
						// values of 30 and 50 give each target 80.
						lVal += QuestCalcCoef.Resilience(0, iIdx);
					}

					for (int i = 0; i < riList.Count; i++)
					{
						int iIdx = riList[i];
						if (Add(eRepairBy, 0, iIdx, (float)lVal, 0.0f, false))
						{
							bRet = true;
						}
					}
				}
			}	break;

			case REPAIR_BY.leader_skill_catharsis_hp:
			{
				// リーダースキル：カタルシス効果で発生するHP回復
				//--------------------
				fRepairHP = QuestSkill.GetCoef( Q_SKILL.TYPE.catharsis_hp, iSrcSide, 0, 3, QuestCommon.m_bEnemyCornered, iSrcSide, 0, 3 );
				if( fRepairHP > 0.0f )
				{
					rdpBody	= QuestCommon.GetZenmaroidBody( iSrcSide, 0 );
					bRet	= Add( eRepairBy, iSrcSide, 0, (rdpBody._durability_max * fRepairHP), 0.0f, false );
				}
			}	break;

			case REPAIR_BY.supporter_skill_catharsis_hp:
			{
				// スペシャルアピール：カタルシス効果で発生するHP回復
				//--------------------
				fRepairHP = QuestSkill.GetCoef( Q_SKILL.TYPE.catharsis_hp, iSrcSide, 6, 3, QuestCommon.m_bEnemyCornered, iSrcSide, 0, 3 );
				if( fRepairHP > 0.0f )
				{
					rdpBody	= QuestCommon.GetZenmaroidBody( iSrcSide, 0 );
					bRet	= Add( eRepairBy, iSrcSide, 0, (rdpBody._durability_max * fRepairHP), 0.0f, false );
				}
			}	break;

			case REPAIR_BY.arm_skill_recover_self:
			{
				// 強能力範囲：自身を回復
				//--------------------
				fRepairHP = QuestSkill.GetCoef( Q_SKILL.TYPE.recover_self, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx );
				// The self-recovery case acts only when the coefficient is exactly 1.0, and then
				// the amount is the full maximum durability.
				if( fRepairHP == 1.0f )
				{
					rdpBody	= QuestCommon.GetZenmaroidBody( iSrcSide, iSrcZenmaroidIdx );
					bRet	= Add( eRepairBy, iSrcSide, iSrcZenmaroidIdx, (rdpBody._durability_max), 0.0f, false );
				}
			}	break;

			case REPAIR_BY.arm_skill_recover_ally:
			{
				// 強能力範囲：味方に回復
				//--------------------
				List<int>	riList = QuestCommon.GetAliveList( iSrcSide, true, QuestCommon.CHECK_ORDER.REGULAR );

				for( int i = 0; i < riList.Count; i++ )
				{
					int	iIdx = riList[i];

					// In the ally case the coefficient is used as the amount itself and is not
					// scaled by maximum durability.
					fRepairHP = QuestSkill.GetCoef( Q_SKILL.TYPE.recover_ally, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered, iSrcSide, iIdx, 3 );
					if( fRepairHP > 0.0f )
					{
						if( Add( eRepairBy, iSrcSide, iIdx, fRepairHP, 0.0f, false ) )
						{
							bRet = true;
						}
					}
				}
			}	break;

			case REPAIR_BY.arm_skill_damage_devil:
			{
				// 強能力は残HP=1
				//--------------------
				List<int>	riList = QuestCommon.GetAliveList(iSrcSide, true, QuestCommon.CHECK_ORDER.REGULAR);

				for (int i = 0; i < riList.Count; i++)
				{
					int iIdx = riList[i];

					rdpBody			= QuestCommon.GetZenmaroidBody( iSrcSide, iIdx );
					// A negative amount brings HP down to 1: HP 350 gives −349. At HP 1 the amount
					// is −0, which the low-level Add rejects.
					fRepairHP	= -(rdpBody._durability_now - 1.0f);
					if (Add(eRepairBy, iSrcSide, iIdx, fRepairHP, 0.0f, false))
					{
						bRet = true;
					}
				}
			}	break;
		}

		return( bRet );
	}

	public static bool Add( REPAIR_BY eRepairBy, int iSide, int iZenmaroidIdx, float fRepairHP, float fStartDelaySec, bool bSE )
	{
		Debug.Log
		("QuestRepair.Add("
			+ eRepairBy			+ ","
			+ iSide				+ ","
			+ iZenmaroidIdx		+ ","
			+ fRepairHP			+ ","
			+ fStartDelaySec	+ ","
			+ bSE
			+ ")");

		if( QuestCommon.IsAlive( iSide, iZenmaroidIdx ) )
		{
			Q_ZENMAROID_BODY rdpBody= QuestCommon.GetZenmaroidBody( iSide, iZenmaroidIdx );// 回復時はHPが最大なら登録しない。
			// && binds tighter than ||, so an entry is queued for a positive amount when HP is
			// below maximum, or for any negative amount. A zero amount, or any target that is not
			// alive, is never queued.
			if( 0.0f < fRepairHP
			&&	rdpBody._durability_now < rdpBody._durability_max || 0.0f > fRepairHP )
			{
				REPAIR	tRepair = new REPAIR();
				{
					tRepair.eRepairBy	= eRepairBy;
					tRepair.iSide				= iSide;
					tRepair.iZenmaroidIdx		= iZenmaroidIdx;
					tRepair.fRepairHP			= fRepairHP;
					// Timing example: timer 10 with delay 0 gives start 10, effect end 12 and
					// entry end 12.5.
					tRepair.fStartSec			= QuestCommon.m_fTimerSec + fStartDelaySec;
					tRepair.fFXEndSec			= tRepair.fStartSec + 2.0f;
					tRepair.fEndSec				= tRepair.fStartSec + 2.5f;
					tRepair.bFXStartDone		= false;
					tRepair.bSE					= bSE;
				}
				m_sRepairList.Add( tRepair );

				return( true );
			}
		}

		return( false );
	}

	//--------------------------------------------------
	/// <summary>
	/// 毎フレームの更新処理。
	/// </summary>
	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET eState = Q_GAME_STATE_RET.CONTINUE;

		// The loop runs backwards so that RemoveAt(i) never shifts an entry that has not been
		// visited yet.
		for( int i = m_sRepairList.Count - 1; i >= 0; i-- )
		{
			REPAIR	tRepair = m_sRepairList[i];

			if( QuestTimer.IsBetween( tRepair.fStartSec, tRepair.fFXEndSec ) )
			{
				if( !tRepair.bFXStartDone )
				{
					// bFXStartDone makes sure the HP change, effect and sound happen on the first
					// frame inside the window only, not on every frame.
					tRepair.bFXStartDone	= true;
					// Without this remove-and-insert the flag would be set only on the copy, and
					// the HP would be added again on each frame.
					m_sRepairList.RemoveAt( i );// <- 値型なので書き戻しておく。
					m_sRepairList.Insert( i, tRepair );

					// HP更新
					//--------------------
					QuestCommon.BackupDurabilityNow( tRepair.iSide, tRepair.iZenmaroidIdx );
					QuestCommon.AddDurabilityNow( tRepair.iSide, tRepair.iZenmaroidIdx, tRepair.fRepairHP );
					Debug.Log( "QuestCommon.AddDurabilityNow(" + tRepair.iSide + "," + tRepair.iZenmaroidIdx + "," + tRepair.fRepairHP + ");" );
					QuestCommon.SetZenmaroidFXDepth( tRepair.iSide, tRepair.iZenmaroidIdx, QuestFX.goHeal[ tRepair.iSide, tRepair.iZenmaroidIdx ] );// 回復用FX設定

					// FX・SE開始
					//--------------------
					if( tRepair.eRepairBy != REPAIR_BY.arm_skill_damage_devil )
					{
						QuestFX.Activate( QuestFX.goHeal[ tRepair.iSide, tRepair.iZenmaroidIdx ], true );
						if (tRepair.bSE) ManagerSFX.Play(DataSFX.content.s19_repair);
					}
					else
					{
						QuestFX.Activate( QuestFX.goParamDown[ tRepair.iSide, tRepair.iZenmaroidIdx ], true );
						if (tRepair.bSE) ManagerSFX.Play(DataSFX.content.s31_statusDown);
					}
				}

				// HP表示更新
				//--------------------
				float	fPercent = oCommon.GetPercent( QuestCommon.m_fTimerSec, tRepair.fStartSec, tRepair.fFXEndSec, oCommon.ACCEL.NONE, 0 );
				QuestCommon.DrawHP( tRepair.iSide, tRepair.iZenmaroidIdx, fPercent );
			}else
			if( QuestTimer.IsBetween( tRepair.fFXEndSec, tRepair.fEndSec ) )
			{
				// HP表示を確定し、FXを止める。
				//--------------------
				QuestCommon.DrawHP( tRepair.iSide, tRepair.iZenmaroidIdx, 1f );
				// In the last half second the bar is fixed at 1 and the same effect that started
				// is switched off; this runs on each frame of that span.
				if( tRepair.eRepairBy != REPAIR_BY.arm_skill_damage_devil )
				{
					QuestFX.Activate( QuestFX.goHeal[ tRepair.iSide, tRepair.iZenmaroidIdx ], false );
				}
				else
				{
					QuestFX.Activate( QuestFX.goParamDown[ tRepair.iSide, tRepair.iZenmaroidIdx ], false );
				}
			}else
			if( QuestTimer.IsBetween( tRepair.fEndSec ) )
			{
				// 破棄
				//--------------------
				m_sRepairList.RemoveAt( i );
			}
		}

		// Entries whose start time has not come yet keep the state at CONTINUE.
		if( m_sRepairList.Count == 0 )
		{
			eState = Q_GAME_STATE_RET.NEXT;
		}

		return( eState );
	}
}
