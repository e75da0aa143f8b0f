/*
 * Revives downed units and refills their HP. The three skill entry points fetch a skill
 * coefficient: InitSkillRelive uses it as a fraction of max HP, while the two survive variants use
 * it as a percent chance and take the HP amount from their caller. Each one clears the list before
 * adding. AddForce queues a unit only if it is down, with the HP clamped to its maximum. Do runs
 * each queued revive on the quest timer: on the first frame it restores the model, colour and HP
 * and starts the heal FX. It then animates the HP bar over 2 s, hides the FX, and drops the entry
 * after 2.5 s. It returns NEXT once the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 復活演出。倒れたゼンマロイドを再表示してHPを戻す（回復FXとHPバーを2秒、2.5秒で終了）。
/// </summary>
public class QuestShowRelive
{
	/// <summary>
	/// HP回復量の指定方法
	/// </summary>
	public enum REPAIR_HP_TYPE
	{
		value,		// 値そのもの
		percent,	// 最大HPに対する割合(1.0で全快)
	};

	struct RELIVE
	{
		public int iSide;
		public int iZenmaroidIdx;
		public float fRepairHP;
		public float fStartSec;
		public bool bStartDone;
	}

	/// <summary>
	/// Shared static list; every Init variant clears it, so only one skill's revives are queued at
	/// a time.
	/// </summary>
	static List<RELIVE> m_sReliveList;

	public static void Init()
	{
		if( m_sReliveList == null ) m_sReliveList = new List<RELIVE>();
		m_sReliveList.Clear();
	}

	// 強能力：味方を復活（係数は最大HPに対する割合）
	public static void InitSkillRelive( int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, int iDstZenmaroidIdx )
	{
		Init();
		float fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.relive, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered, iSrcSide, iDstZenmaroidIdx, 3, 0.0f );
		if( fCoef > 0.0f )
		{
			AddForce( iSrcSide, iDstZenmaroidIdx, REPAIR_HP_TYPE.percent, fCoef );
		}
	}

	// 自身のスキル：倒れても確率(係数%)で踏みとどまる
	public static void InitSkillSurvive( int iSide, int iZenmaroidIdx, REPAIR_HP_TYPE eType, float fValue )
	{
		Init();
		float fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.survive, iSide, iZenmaroidIdx, 3, QuestCommon.m_bEnemyCornered, iSide, iZenmaroidIdx, 3, 0.0f );
		AddByChance( iSide, iZenmaroidIdx, eType, fValue, fCoef );
	}

	// リーダースキル：倒れた味方が確率(係数%)で踏みとどまる
	public static void InitSkillSurviveLeader( int iSide, int iZenmaroidIdx, REPAIR_HP_TYPE eType, float fValue )
	{
		Init();
		float fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.survive_leader, iSide, 0, 3, QuestCommon.m_bEnemyCornered, iSide, iZenmaroidIdx, 3, 0.0f );
		AddByChance( iSide, iZenmaroidIdx, eType, fValue, fCoef );
	}

	/// <summary>
	/// The roll takes one of 101 values, 0 to 100, and succeeds when it is at most the truncated
	/// percent. For example, 30 succeeds on 31 of 101 rolls, and 100 always succeeds.
	/// </summary>
	static void AddByChance( int iSide, int iZenmaroidIdx, REPAIR_HP_TYPE eType, float fValue, float fPercent )
	{
		// Random.Range(int)は上限を含まないので 0～100
		if( fPercent > 0.0f && Random.Range( 0, 100 + 1 ) <= (int)fPercent )
		{
			AddForce( iSide, iZenmaroidIdx, eType, fValue );
		}
	}

	// 倒れていれば必ず復活させる
	public static void AddForce( int iSide, int iZenmaroidIdx, REPAIR_HP_TYPE eType, float fValue )
	{
		if( QuestCommon.IsAlive( iSide, iZenmaroidIdx ) ) return;
		float fMax = QuestCommon.GetZenmaroidBody( iSide, iZenmaroidIdx )._durability_max;
		RELIVE sRelive = new RELIVE();
		sRelive.iSide = iSide;
		sRelive.iZenmaroidIdx = iZenmaroidIdx;
		sRelive.fRepairHP = Mathf.Min( fMax, ( eType == REPAIR_HP_TYPE.value ) ? fValue : fMax * fValue );
		sRelive.fStartSec = QuestCommon.m_fTimerSec;
		m_sReliveList.Add( sRelive );
	}

	public static Q_GAME_STATE_RET Do()
	{
		// Walks backwards so RemoveAt in the last phase does not skip an entry. RELIVE is a
		// struct, so the started flag is written back at once.
		for( int i = m_sReliveList.Count - 1; i >= 0; i-- )
		{
			RELIVE sRelive = m_sReliveList[i];
			if( ! sRelive.bStartDone )
			{
				sRelive.bStartDone = true;
				m_sReliveList[i] = sRelive;
				// 消えていた機体を戻して、HPを入れる
				QuestCommon.ShowZenmaroidBase( sRelive.iSide, sRelive.iZenmaroidIdx, true );
				QuestObj.goZenmaroid[sRelive.iSide, sRelive.iZenmaroidIdx].SetActive( true );
				QuestBattleCommon.SetZenmaroidColor( sRelive.iSide, sRelive.iZenmaroidIdx, 1f, 1f, 1f );
				// The backup is taken before the HP is added, so it holds the value from before
				// the heal.
				QuestCommon.BackupDurabilityNow( sRelive.iSide, sRelive.iZenmaroidIdx );
				QuestCommon.AddDurabilityNow( sRelive.iSide, sRelive.iZenmaroidIdx, sRelive.fRepairHP );
				QuestCommon.SetZenmaroidFXDepth( sRelive.iSide, sRelive.iZenmaroidIdx, QuestFX.goHeal[sRelive.iSide, sRelive.iZenmaroidIdx] );
				QuestFX.Activate( QuestFX.goHeal[sRelive.iSide, sRelive.iZenmaroidIdx], true );
				ManagerSFX.Play( DataSFX.content.s19_repair );
			}
			// The HP bar fills over the first 2 s. It is then held full and the heal FX is turned
			// off until 2.5 s, when the entry is removed.
			if( QuestTimer.IsBetween( sRelive.fStartSec, sRelive.fStartSec + 2.0f ) )
			{
				QuestCommon.DrawHP( sRelive.iSide, sRelive.iZenmaroidIdx, oCommon.GetPercent( QuestCommon.m_fTimerSec, sRelive.fStartSec, sRelive.fStartSec + 2.0f, oCommon.ACCEL.NONE, 0 ) );
			}
			else if( QuestTimer.IsBetween( sRelive.fStartSec + 2.0f, sRelive.fStartSec + 2.5f ) )
			{
				QuestCommon.DrawHP( sRelive.iSide, sRelive.iZenmaroidIdx, 1f );
				QuestFX.Activate( QuestFX.goHeal[sRelive.iSide, sRelive.iZenmaroidIdx], false );
			}
			else if( QuestTimer.IsBetween( sRelive.fStartSec + 2.5f ) )
			{
				QuestCommon.DrawHP( sRelive.iSide, sRelive.iZenmaroidIdx, 1f );
				QuestFX.Activate( QuestFX.goHeal[sRelive.iSide, sRelive.iZenmaroidIdx], false );
				m_sReliveList.RemoveAt( i );
			}
		}
		// An empty list, such as after a failed survive roll, gives NEXT on the first call.
		return ( m_sReliveList.Count == 0 ) ? Q_GAME_STATE_RET.NEXT : Q_GAME_STATE_RET.CONTINUE;
	}
}
