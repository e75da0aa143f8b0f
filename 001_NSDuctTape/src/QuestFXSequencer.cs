/*
 * Plays one attack's effect sequence on its own clock. Do records the attacker and the target and
 * finds their world positions. It then shallow-copies each pre entry once, and each shot and
 * impact entry once per shot, into _seqList as clone types; the authored entries stay in the list
 * but are never played. Update starts each clone when the clock passes its startSec and stops it
 * at its force-stop time or when its particles end. It also fires each shot's hit at its computed
 * time, plays queued sounds, and clears the playing flag once nothing is pending. Stop, or the
 * next Do, removes the clones.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

//====================================================
//
// 攻撃FXシーケンス(QuestFXSequence)の再生管理
// pre/shot/impact の元データを1回の攻撃ごとに *_clone として複製し、自分の時計で順に再生する。
// 着弾(impact)の時刻にダメージ(QuestShowDamage)を登録する。
//
//====================================================
public class QuestFXSequencer : MonoBehaviour
{
	public enum ATTACK_FROM_TYPE
	{
		normal = 0,
		launch,			// 打ち上げ中の攻撃
		supporter,		// サポーターの攻撃
	};

	public enum MULTI_SHOT_TYPE
	{
		normal = 0,
		gainForceStopSec,	// 1つのshotが最後のimpactまで続く
	};

	// 攻撃側のオーダー(行)から被攻撃側のオーダー(列)への追加角度
	[Serializable]
	public class ADD_ANGLE
	{
		public float To0;
		public float To1;
		public float To2;
	}

	public List<QuestFXSequence> _seqList = new List<QuestFXSequence>();
	public float impactSec;									// shot開始から着弾までの秒
	public MULTI_SHOT_TYPE multiShotType;
	public List<float> launchImpactDelaySecList = new List<float>();
	public List<float> launchAddAngleList = new List<float>();
	public List<float> supporterImpactDelaySecList = new List<float>();
	public List<float> supporterAddAngleList = new List<float>();
	public List<ADD_ANGLE> AttackerToTargetAddAngleList = new List<ADD_ANGLE>();

	[HideInInspector] public List<GameObject> cloneFXList = new List<GameObject>();
	[HideInInspector] public int attackSide;
	[HideInInspector] public int attackZenmaroidIdx;
	[HideInInspector] public int targetZenmaroidIdx;
	[HideInInspector] public Vector3 attackWorldPos;
	[HideInInspector] public Vector3 targetWorldPos;
	[HideInInspector] public ATTACK_FROM_TYPE attackFromType;
	[HideInInspector] public Q_COLOR_CODE m_eColorCode;
	[HideInInspector] public bool addHitNum;

	const float HIT_INTERVAL_SEC = 0.1f;	// impactのデータが無いときの着弾間隔

	class SFX
	{
		public int iId;
		public DataSFX.content content;
		public float fSec;
		public bool bPlayed;
		public ManagerSound.Sound sound;
	}

	int m_iTargetSide;
	int[] m_iDamages;
	float[] m_fHitSec;
	bool[] m_bHitDone;
	float m_fSec;
	bool m_bPlaying;
	int m_iSfxId;
	List<SFX> m_cSfxList = new List<SFX>();
	/// <summary>
	/// Reflection handle to object.MemberwiseClone, so AddClones can make shallow copies of
	/// sequence entries; any reference fields inside an entry are shared between the original and
	/// its copies.
	/// </summary>
	static MethodInfo m_cCloneMethod = typeof(object).GetMethod( "MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic );

	// 敵味方逆側への攻撃
	public void Do( int iAttackSide, int iAttackZenmaroidIdx, int iTargetZenmaroidIdx, int iShots, int[] iDamages, bool bAddHitNum, ATTACK_FROM_TYPE eFromType, Q_COLOR_CODE eColorCode )
	{
		// The target side is derived as 1 - iAttackSide, so side 0 attacks side 1 and side 1
		// attacks side 0.
		Do( iAttackSide, iAttackZenmaroidIdx, 1 - iAttackSide, iTargetZenmaroidIdx, iShots, iDamages, bAddHitNum, eFromType, eColorCode );
	}

	public void Do( int iAttackSide, int iAttackZenmaroidIdx, int iTargetSide, int iTargetZenmaroidIdx, int iShots, int[] iDamages, bool bAddHitNum, ATTACK_FROM_TYPE eFromType, Q_COLOR_CODE eColorCode )
	{
		// Clones from the previous attack are removed first, so the copy of _seqList made below
		// holds only the authored entries.
		RemoveClones();
		attackSide = iAttackSide;
		attackZenmaroidIdx = iAttackZenmaroidIdx;
		m_iTargetSide = iTargetSide;
		targetZenmaroidIdx = iTargetZenmaroidIdx;
		attackFromType = eFromType;
		m_eColorCode = eColorCode;
		addHitNum = bAddHitNum;
		m_iDamages = iDamages;
		// サポーターは画面下のサポーター顔から撃つ
		attackWorldPos = ( iAttackZenmaroidIdx >= 6 ) ? QuestObj.goSupporterFace.transform.position : QuestObj.goZenmaroid[iAttackSide, iAttackZenmaroidIdx].transform.position;
		targetWorldPos = QuestObj.goZenmaroid[iTargetSide, iTargetZenmaroidIdx].transform.position;

		// 元データ
		List<QuestFXSequence> baseList = new List<QuestFXSequence>( _seqList );
		for( int i = 0; i < baseList.Count; i++ ) baseList[i].Init( this );
		// pre は1つ、shot と impact は弾数分。impact は対応するshotを参照するので後から作る。
		AddClones( baseList, QuestFXSequence.TYPE.pre, QuestFXSequence.TYPE.pre_clone, 1 );
		AddClones( baseList, QuestFXSequence.TYPE.shot, QuestFXSequence.TYPE.shot_clone, iShots );
		AddClones( baseList, QuestFXSequence.TYPE.impact, QuestFXSequence.TYPE.impact_clone, iShots );

		// 着弾時刻
		m_fHitSec = new float[iShots];
		m_bHitDone = new bool[iShots];
		for( int i = 0; i < iShots; i++ )
		{
			// This is the default hit time, used when no impact clone exists for the shot. For
			// example, with impactSec 0.5 the hits of a three-shot attack land at 0.5, 0.6 and 0.7
			// seconds.
			m_fHitSec[i] = impactSec + HIT_INTERVAL_SEC * i;
			for( int j = 0; j < _seqList.Count; j++ )
			{
				// If an impact clone belongs to this shot, its start time replaces the default, so
				// the damage lands exactly when the impact effect begins.
				if( _seqList[j].type == QuestFXSequence.TYPE.impact_clone && _seqList[j].shotIdx == i )
				{
					m_fHitSec[i] = _seqList[j].startSec;
					break;
				}
			}
		}
		m_fSec = 0.0f;
		m_bPlaying = true;
	}

	/// <summary>
	/// For every authored entry of eType, makes iNum shallow copies. Each copy is initialised,
	/// retyped as eCloneType and added to _seqList before InitClone receives its shot index (0 to
	/// iNum-1). That index is what Do later matches against shotIdx.
	/// </summary>
	void AddClones( List<QuestFXSequence> baseList, QuestFXSequence.TYPE eType, QuestFXSequence.TYPE eCloneType, int iNum )
	{
		for( int i = 0; i < baseList.Count; i++ )
		{
			if( baseList[i].type != eType ) continue;
			for( int iShot = 0; iShot < iNum; iShot++ )
			{
				QuestFXSequence seq = (QuestFXSequence)m_cCloneMethod.Invoke( baseList[i], null );
				seq.Init( this );
				seq.type = eCloneType;
				_seqList.Add( seq );
				seq.InitClone( iShot );
			}
		}
	}

	/// <summary>
	/// Advances the clock only while playing, so clones, hits and queued sounds are driven solely
	/// from here after Do.
	/// </summary>
	void Update()
	{
		if( ! m_bPlaying ) return;
		m_fSec += Time.deltaTime;

		for( int i = 0; i < _seqList.Count; i++ )
		{
			QuestFXSequence seq = _seqList[i];
			if( ! IsClone( seq ) ) continue;
			// Each clone moves NOTYET to DOING exactly once, on the first frame the clock reaches
			// its startSec.
			if( seq.state == QuestFXSequence.STATE.NOTYET && m_fSec >= seq.startSec )
			{
				seq.state = QuestFXSequence.STATE.DOING;
				seq.Do();
			}
			else if( seq.state == QuestFXSequence.STATE.DOING )
			{
				// 強制終了時刻か、パーティクルが終わったら止める
				if( ( seq.forceStopSec > 0.0f && m_fSec >= seq.startSec + seq.forceStopSec ) || ! seq.IsPlaying() )
				{
					seq.Stop();
				}
			}
		}

		// Each hit fires once, because Hit marks it done; several hits can fire in the same frame
		// after a long frame.
		for( int i = 0; i < m_fHitSec.Length; i++ )
		{
			if( ! m_bHitDone[i] && m_fSec >= m_fHitSec[i] ) Hit( i );
		}

		for( int i = 0; i < m_cSfxList.Count; i++ )
		{
			if( ! m_cSfxList[i].bPlayed && m_fSec >= m_cSfxList[i].fSec )
			{
				m_cSfxList[i].bPlayed = true;
				m_cSfxList[i].sound = ManagerSFX.Play( m_cSfxList[i].content );
			}
		}

		// Playing ends when no hit is pending, no clone is still waiting, and no running clone
		// reports particles. Queued sounds that have not yet played do not keep it running.
		if( ! IsPlaying() ) m_bPlaying = false;
	}

	/// <summary>
	/// Marks the hit done even when m_iDamages is null or shorter than the shot count; in that case
	/// no damage is registered for that index.
	/// </summary>
	void Hit( int iHitIdx )
	{
		m_bHitDone[iHitIdx] = true;
		if( m_iDamages != null && iHitIdx < m_iDamages.Length )
		{
			QuestShowDamage.Add( m_iTargetSide, targetZenmaroidIdx, iHitIdx, m_iDamages[iHitIdx], this );
		}
	}

	static bool IsClone( QuestFXSequence seq )
	{
		return seq.type == QuestFXSequence.TYPE.pre_clone || seq.type == QuestFXSequence.TYPE.shot_clone || seq.type == QuestFXSequence.TYPE.impact_clone;
	}

	public bool IsPlaying()
	{
		return IsPlaying( true );
	}

	/// <summary>
	/// bWaitTail:false ならパーティクルの余韻(forceOKToEndSec以降)は待たない
	/// </summary>
	public bool IsPlaying( bool bWaitTail )
	{
		if( m_bHitDone != null )
		{
			for( int i = 0; i < m_bHitDone.Length; i++ ) if( ! m_bHitDone[i] ) return true;
		}
		for( int i = 0; i < _seqList.Count; i++ )
		{
			QuestFXSequence seq = _seqList[i];
			if( ! IsClone( seq ) ) continue;
			if( seq.state == QuestFXSequence.STATE.NOTYET ) return true;
			if( seq.state == QuestFXSequence.STATE.DOING && seq.IsPlaying( bWaitTail ? -1.0f : seq.forceOKToEndSec ) ) return true;
		}
		return false;
	}

	/// <summary>
	/// 再生を止める。まだ着弾していない弾のダメージはここで登録する。
	/// </summary>
	public void Stop()
	{
		if( m_bHitDone != null )
		{
			for( int i = 0; i < m_bHitDone.Length; i++ ) if( ! m_bHitDone[i] ) Hit( i );
		}
		RemoveClones();
		for( int i = m_cSfxList.Count - 1; i >= 0; i-- ) RemoveSFX( m_cSfxList[i].iId );
		m_bPlaying = false;
	}

	/// <summary>
	/// Walks the list backwards so RemoveAt does not skip the entry that follows a removed one;
	/// running clones are stopped before they are dropped.
	/// </summary>
	void RemoveClones()
	{
		for( int i = _seqList.Count - 1; i >= 0; i-- )
		{
			if( ! IsClone( _seqList[i] ) ) continue;
			if( _seqList[i].state == QuestFXSequence.STATE.DOING ) _seqList[i].Stop();
			_seqList.RemoveAt( i );
		}
	}

	// 遅延付きSFXを登録してIDを返す
	public int AddSFX( DataSFX.content content, float fDelaySec )
	{
		SFX sfx = new SFX();
		sfx.iId = ++m_iSfxId;
		sfx.content = content;
		sfx.fSec = m_fSec + fDelaySec;
		m_cSfxList.Add( sfx );
		return sfx.iId;
	}

	// 鳴っていれば(ループも)止めて登録を消す
	public void RemoveSFX( int iId )
	{
		for( int i = 0; i < m_cSfxList.Count; i++ )
		{
			if( m_cSfxList[i].iId != iId ) continue;
			if( m_cSfxList[i].sound != null ) ManagerSFX.Stop( m_cSfxList[i].sound );
			m_cSfxList.RemoveAt( i );
			return;
		}
	}
}
