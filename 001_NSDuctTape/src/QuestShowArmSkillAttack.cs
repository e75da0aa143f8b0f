/*
 * Builds and plays the single damage hit of a damage-type arm skill. One of the three
 * InitSkillDamage entry points picks the kind of damage. Init snapshots each side's living units,
 * clears the shared attack list and queues one ATTACK against a unit on the other side. It then
 * returns that unit's index, or -1, so the caller can check for a leader skill. Do is called each
 * frame: it starts the attack when its start time comes, waits for the effects and QuestShowDamage
 * to finish, and then queues death displays for snapshot units no longer alive. Do returns NEXT
 * when QuestShowDie does.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
public class QuestShowArmSkillAttack
{
	//--------------------------------------------------------
	public enum ATTACK_BY
	{
		arm_skill_damage_simple,
		arm_skill_damage_support,
		arm_skill_damage_devil,
	};

	/// <summary>
	/// A value type, so changes made to an element read from m_sAttackList must be written back
	/// into the list.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	public struct ATTACK
	{
		public int iSrcSide
		{
			get;
			set;
		}
		public int iSrcZenmaroidIdx
		{
			get;
			set;
		}
		public int iSrcArmIdx
		{
			get;
			set;
		}
		public int iDstSide
		{
			get;
			set;
		}
		public int iDstZenmaroidIdx
		{
			get;
			set;
		}
		public float fDamage
		{
			get;
			set;
		}	

		public bool bAddHitNum
		{
			get;
			set;
		}	

		public Q_COLOR_CODE eColorCode
		{
			get;
			set;
		}

		public float fStartSec
		{
			get;
			set;
		}	
		public bool bStartDone
		{
			get;
			set;
		}
		public bool bEndDone
		{
			get;
			set;
		}
	};

	public static List<ATTACK> m_sAttackList;
	/// <summary>
	/// Snapshot of living units per side, taken in Init. Do compares it with live status afterwards
	/// to find the units that died from this attack.
	/// </summary>
	public static List<int>[] m_iAliveList;
	/// <summary>
	/// Set once the deaths have been queued, so Do adds each death only once while it waits for
	/// QuestShowDie to finish.
	/// </summary>
	public static bool m_bDieInitDone;

	/// <summary>
	/// Holds -1 until an attack is queued, then the target index. Every InitSkillDamage method
	/// returns it.
	/// </summary>
	private static int m_iDstZenmaroidIdx_ForLeaderSkillAfterDead;	//★スキル攻撃で倒された場合にリーダースキル発動する対応
	/// <summary>
	/// Added, not multiplied, to the attack value in the devil case. InitSkillDamageDevil sets it
	/// before Init reads it.
	/// </summary>
	private static float m_fCoefForDamageDevil;			//邪神スキル：→疾風迅雷に代わり使用

	public static int InitSkillDamageSimple (int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx)
	{
		// Init's CONTINUE/NEXT result is dropped. Callers learn whether a hit was queued from the
		// -1 return instead.
		Init(ATTACK_BY.arm_skill_damage_simple, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, 0);
		return m_iDstZenmaroidIdx_ForLeaderSkillAfterDead;
	}

	public static int InitSkillDamageSupport (int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx)
	{
		Init(ATTACK_BY.arm_skill_damage_support, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, 0);
		return m_iDstZenmaroidIdx_ForLeaderSkillAfterDead;
	}

	public static int InitSkillDamageDevil (int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, float fCoefForDamageDevil)
	{
		m_fCoefForDamageDevil = fCoefForDamageDevil;
		Init(ATTACK_BY.arm_skill_damage_devil, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, 0);
		return m_iDstZenmaroidIdx_ForLeaderSkillAfterDead;
	}

	//初期化
	//★palam渡し関数引数				ATTACK_BY eAttackBy		攻撃の種類
	//★palam渡し関数引数				int iSrcSide			攻撃する側のライン
	//★palam渡し関数引数				int iSrcZenmaroidIdx	攻撃する側のゼンマロイドインデックス
	//★palam渡し関数引数				int iSrcArmIdx			攻撃する側の装備品
	//★palam渡し関数引数				int iDeadZenmaroidIdx	死亡したゼンマロイド。普段は0を渡す
	//★戻り値～NEXT										一切攻撃がない
	//★戻り値～CONTINUE									攻撃あり
	private static Q_GAME_STATE_RET Init( ATTACK_BY eAttackBy, int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, int iDeadZenmaroidIdx )
	{
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.NEXT;
		int i1;
		bool bAdd = false;

		// Reset first, so a failed target choice returns -1 rather than the previous skill's
		// target.
		m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = -1;

		if ( m_sAttackList == null )
		{
			m_sAttackList = new List<ATTACK>();
		}
		m_sAttackList.Clear();
		
		if ( m_iAliveList == null )
		{
			m_iAliveList = new List<int>[2];
		}
		for ( i1=0; i1<2; i1++ )
		{
			// Taken before any damage is applied, so the snapshot holds everyone alive just before
			// this skill.
			m_iAliveList[i1] = QuestCommon.GetAliveList( i1, true, QuestCommon.CHECK_ORDER.REGULAR );
		}

		//死亡中表示は、ダメージ表示が完了してから
		m_bDieInitDone = false;
		
		// Init always passes 0 as the dead-unit index, and none of Add's three cases reads it.
		bAdd = Add( eAttackBy, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, iDeadZenmaroidIdx );
		if ( bAdd == true )
		{
			eRet = Q_GAME_STATE_RET.CONTINUE;
		}
		
		QuestShowDamage.Init();

		return eRet;
	}

	//--------------------------------------------------------

	//小関数：実際に汎用データに保存
	//戻り値～ true データに保存しました false データに保存できなかった
	public static bool Add (ATTACK_BY eAttackBy, int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, int iDeadZenmaroidIdx )
	{
		bool bRes = false;
		switch ( eAttackBy )
		{
			//アイテム：簡易攻撃
		case ATTACK_BY.arm_skill_damage_simple:
			{


				Q_ZENMAROID_ARM zenmaroidArm = QuestCommon.GetZenmaroidArm(iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx);
				Q_SKILL skill = QuestSkill.Get(iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered);
				int iDstZenmaroidIdx;
				// A param[2] equal to "aiming" makes damage_simple use the shared target choice.
				// Any other value picks uniformly among living opponents.
				if (skill.param[2] == "aiming")
				{
					//相手側ゼンマロイドを選択。ターゲットを選択できる場合はそちらから選択
					iDstZenmaroidIdx = GetTargetZenmaroidIdx( 1 - iSrcSide );
				}
				else
				{
					//相手チームの生存ゼンマロイドからランダムに選択
					int iIndex = UnityEngine.Random.Range(0, m_iAliveList[1 - iSrcSide].Count);
					// The integer Random.Range excludes its upper bound, so with 3 living
					// opponents iIndex is 0, 1 or 2.
					iDstZenmaroidIdx = m_iAliveList[1 - iSrcSide][iIndex];
				}
				
				if ( iDstZenmaroidIdx == -1 )
				{
					break;
				}
				
				//攻撃Damageの倍率（アイテムデータの攻撃力＋ATK補）を攻撃指定ゼンマロイドによって変更する係数
				float fDamageCoef = QuestSkill.GetCoef(Q_SKILL.TYPE.damage_simple, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered, 1 - iSrcSide, iDstZenmaroidIdx, 0, 0 );
				//攻撃力によって値が殆ど決まる係数
				float fAttack = QuestCalcCoef.Attack(iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered, 1 - iSrcSide, iDstZenmaroidIdx);
				// For example, an attack of 120 with a coefficient of 1.5 gives 180 damage, which
				// is later truncated to an int per shot in Do.
				fAttack *= fDamageCoef;
				bRes = Add( iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, 1-iSrcSide, iDstZenmaroidIdx, fAttack, false, zenmaroidArm.color_code, 0f );

				if (bRes == true)
				{
					m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = iDstZenmaroidIdx; //★スキル攻撃で倒されたゼンマロイドを覚えておく
				}
				
				break;
			}
			//アイテム：支援攻撃
		case ATTACK_BY.arm_skill_damage_support:
			{
				{
					Q_ZENMAROID_ARM zenmaroidArm = QuestCommon.GetZenmaroidArm( iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx );


					int iDstZenmaroidIdx = GetTargetZenmaroidIdx( 1 - iSrcSide );
					if ( iDstZenmaroidIdx == -1 )
					{
						break;
					}
				
					float fDamageCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.damage_support, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered, 1 - iSrcSide, iDstZenmaroidIdx, 0, 0 );

					// Support damage is the coefficient alone, with no attack-power term.
					bRes = Add( iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, 1-iSrcSide, iDstZenmaroidIdx, fDamageCoef, false, zenmaroidArm.color_code, 0f );
				
					if (bRes == true)
					{
						m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = iDstZenmaroidIdx; //★スキル攻撃で倒されたゼンマロイドを覚えておく
					}
				}
				break;
			}
			//アイテム：邪神
		case ATTACK_BY.arm_skill_damage_devil:
			{
				Q_ZENMAROID_ARM zenmaroidArm = QuestCommon.GetZenmaroidArm( iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx );


				int iDstZenmaroidIdx = GetTargetZenmaroidIdx( 1 - iSrcSide );
				if ( iDstZenmaroidIdx == -1 )
				{
					break;
				}
				/////////////////////////////////////////////
				float fAttack = QuestCalcCoef.Attack( iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered, 1 - iSrcSide, iDstZenmaroidIdx );
				// For example, an attack of 120 plus a devil coefficient of 30 gives 150.
				fAttack += m_fCoefForDamageDevil;
				
				bRes = Add( iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, 1-iSrcSide, iDstZenmaroidIdx, fAttack, false, zenmaroidArm.color_code, 0f );
				
				if (bRes == true)
				{
					m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = iDstZenmaroidIdx; //★スキル攻撃で倒されたゼンマロイドを覚えておく
				}
				break;
			}
		}
		return bRes;
	}

	//小関数：実際に保存
	//★戻り値～true  保存できた
	//★戻り値～false 異常だったので保存していない
	private static bool Add(int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, int iDstSide, int iDstZenmaroidIdx, float fDamage, bool bAddHitNum, Q_COLOR_CODE eColorCode, float fStartDelaySec)
	{
		ATTACK attack = new ATTACK();
		attack.iSrcSide = iSrcSide;
		attack.iSrcZenmaroidIdx = iSrcZenmaroidIdx;
		attack.iSrcArmIdx = iSrcArmIdx;
		attack.iDstSide = iDstSide;
		attack.iDstZenmaroidIdx = iDstZenmaroidIdx;
		attack.fDamage = fDamage;
		attack.bAddHitNum = bAddHitNum;
		attack.eColorCode = eColorCode;

		// The start time is absolute: the current timer plus the delay, for example 12.0 + 0 =
		// 12.0, which Do passes to QuestTimer.IsBetween.
		attack.fStartSec = QuestCommon.m_fTimerSec + fStartDelaySec;
		
		attack.bStartDone = false;
		attack.bEndDone = false;
		
		m_sAttackList.Add( attack );
		// This always returns true.
		return true;
	}
	
	//アップデート
	//★戻り値～NEXT	攻撃表示終了
	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;
		int i1;
		
		if ( m_sAttackList.Count > 0 )
		{
			bool bAttackRunning = true;
			
			// Walks backwards, so the RemoveAt and Insert pair at i1 never shifts an index still
			// to be visited.
			for ( i1 = m_sAttackList.Count-1; i1 >= 0; i1-- )
			{
				ATTACK attack = m_sAttackList[i1];

				Q_ZENMAROID_ARM zenmaroidArm = QuestCommon.GetZenmaroidArm( attack.iSrcSide, attack.iSrcZenmaroidIdx, attack.iSrcArmIdx );
				
				if ( QuestTimer.IsBetween( attack.fStartSec ) && attack.bStartDone == false )
				{
					//攻撃を開始
					attack.bStartDone = true;
					// Removing and re-inserting at the same index stores the modified struct copy
					// while keeping the list order.
					m_sAttackList.RemoveAt( i1 );
					m_sAttackList.Insert( i1, attack );
					
					int[] iDamage = new int[ zenmaroidArm.shots ];
					for ( int i2 = 0; i2 < iDamage.Length; i2++ )
					{
						// Every shot carries the same damage, truncated toward zero. For example,
						// 180.7 over 3 shots gives 180, 180 and 180.
						iDamage[ i2 ] = (int)attack.fDamage;
					}
					
					QuestFXSequencer.ATTACK_FROM_TYPE eFromType;
					// A launch level of 0 uses the normal attack origin, and any other level uses
					// the launch origin.
					if ( QuestCommon.m_iLaunchLevelNow == 0 )	eFromType = QuestFXSequencer.ATTACK_FROM_TYPE.normal;
					else										eFromType = QuestFXSequencer.ATTACK_FROM_TYPE.launch;
					
					QuestFX.ActivateAttack( attack.iSrcSide, attack.iSrcZenmaroidIdx,
					                       attack.iDstSide, attack.iDstZenmaroidIdx,
					                       (int)zenmaroidArm.shots, iDamage, (int)zenmaroidArm.type,
															QuestCommon.GetAttackEffectSize(zenmaroidArm),
					                       attack.bAddHitNum,
					                       true, eFromType, zenmaroidArm.color_code );
				}
				// Checked for every attack on each call, started or not. bAttackRunning stays true
				// only if none of their effects is playing.
				if ( QuestFX.IsPlaying( attack.iSrcSide, (int)zenmaroidArm.type, QuestCommon.GetAttackEffectSize(zenmaroidArm) ) )
				{
					bAttackRunning = false;
				}
			}

			Q_GAME_STATE_RET eRet1 = QuestShowDamage.Do();
			
			// Deaths wait until the damage display returns NEXT and no attack effect is still
			// playing.
			if ( eRet1 == Q_GAME_STATE_RET.NEXT && bAttackRunning )
			{
				if ( m_bDieInitDone == false )
				{
					m_bDieInitDone = true;
					QuestShowDie.Init();
					for ( int i2 = 0; i2 < 2; i2++ )
					{
						for ( int i3 = 0; i3 < m_iAliveList[i2].Count; i3++ )
						{
							int iZenmaroidIdx = m_iAliveList[i2][i3];

							if (QuestCommon.IsAlive( i2, iZenmaroidIdx ) == false)
							{
								// Unit 0 dying ends the battle when it is on the player side, or
								// on the enemy side in the last stage.
								bool bLoseEnd = ( iZenmaroidIdx == 0 && ( i2 == 0 || QuestCommon.m_iStage == QuestData.stages.Count-1 ) );
								QuestShowDie.Add( i2, iZenmaroidIdx, bLoseEnd, 0  );
								// Only player-side deaths count toward m_iTotalDeath.
								if ( i2 == 0 )
								{
									//合計で死んだゼンマロイドを加算
									QuestCommon.m_iTotalDeath ++;
								}
							}
						}
					}
				}
				Q_GAME_STATE_RET eRet2 = QuestShowDie.Do();
				if ( eRet2 == Q_GAME_STATE_RET.NEXT )
				{
					eRet = Q_GAME_STATE_RET.NEXT;
				}
			}
		}
		else
		{
			// An empty list, meaning no target was found, finishes at once with NEXT.
			eRet = Q_GAME_STATE_RET.NEXT;
		}
		
		return eRet;
	}
	
	//エフェクト再生中か調べる
	public static bool IsPlaying()	{	return QuestFX.seqCommon[0].IsPlaying();						}


	//ターゲットに選ばれてる敵に攻撃だが、途中でターゲット逸れ死んでしまう場合もあり、
	//ターゲットが死んだ場合はターゲットを再度選択する
	//★参考資料～ターゲットは、ゼンマロイドにつき1体
	public static int GetTargetZenmaroidIdx(int iTargetSide)
	{
		// On turn 0, before the attacking side has selected any arm, a target is always chosen
		// fresh. Later, the stored target is kept while it lives and is replaced only after it
		// dies.
		if (QuestCommon.m_iTurn == 0 && QuestCommon.m_sSelectedArm[1 - iTargetSide].Count == 0)
		{
			return QuestSelectArm.DicideTargetZenmaroidIdx(iTargetSide);
		}
		else if (QuestCommon.IsAlive(iTargetSide, QuestCommon.m_iTargetZenmaroidIdx[iTargetSide]) == true)
		{
			//生存している場合
			return QuestCommon.m_iTargetZenmaroidIdx[iTargetSide];
		}
		else
		{
			//死亡している場合
			return QuestSelectArm.DicideTargetZenmaroidIdx(iTargetSide);
		}
	}
}
