/*
 * Finds and controls the quest's effect objects, and starts and stops particle effects and
 * QuestFXSequencer attack sequences. Init1_Asset reuses or loads the asset-side effects,
 * Init2_Panel must follow the battle panel's set-up and creates the attack cache, and LoadResult
 * prepares the result screen effects. Weapon attack sequencers are looked up lazily by side, type
 * and size and cached in m_cAttackDic. Activate restarts particles from the beginning, and
 * IsPlaying reports whether any active particle system is still alive.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クエストのエフェクト(FX)オブジェクト一式
/// Asset側(_Assets/FX)はローディング前に、Panel側(PanelGame/FX)は戦闘画面の初期化後に読み込む。
/// </summary>
public class QuestFX
{
	public static float m_fWorldDistance00to10;		// 味方0番と敵0番のワールド距離

	// Asset
	public static GameObject goAssetFX;
	public static GameObject goLoading;
	public static GameObject[] goBossBG;
	public static GameObject goLBBG;

	// Panel
	public static GameObject goPanelFX;
	public static GameObject[,] goHeal;
	public static GameObject[,] goParamUp;
	public static GameObject[,] goParamDown;
	public static GameObject[] goMarchGround;
	public static GameObject[] goMarchMoving;
	public static GameObject goLaunchUpBase;
	public static GameObject goLaunchUpJump;
	public static GameObject goLaunchUpJumpLeft;
	public static GameObject goLaunchUpJumpRight;
	public static GameObject goLaunchUpJumpDot;
	public static GameObject goLaunchUpJumpAir;
	public static GameObject goLaunchUpFall;
	public static GameObject goArmBtnParticle;
	public static GameObject goNormalAttackIconRays;
	public static GameObject goLimitBreakBtnBurning;
	public static GameObject goIntervalPrizeCoinParticle;
	public static GameObject goIntervalPrizeCardParticle;
	public static QuestFXSequencer[] seqCommon;		// 共通攻撃(サポーター・反撃・スキル) 対象オーダー別、+3は同じ側への攻撃

	// Result
	public static GameObject goResultCoinFalling;
	public static GameObject[] goResultFireworks;

	static Dictionary<int, QuestFXSequencer> m_cAttackDic;	// 武器攻撃 [side,type,size]

	/**
	 * ローディング画面と一緒に使うFXの読み込み
	 */
	public static void Init1_Asset()
	{
		GameObject goAssets = oCommon.Find( "/_Assets", false );
		// Reuses an "_Assets" root and its "FX" child if present, so a second call does not load
		// the prefab again.
		if( goAssets == null ) goAssets = new GameObject( "_Assets" );
		goAssetFX = oCommon.FindChild( goAssets, "FX", false );
		if( goAssetFX == null )
		{
			goAssetFX = oCommon.LoadPrefab( "Quest/FX", goAssets );
			goAssetFX.name = "FX";
		}
		goLoading = oCommon.FindChild( goAssetFX, "Loading" );
		// Two boss backgrounds, "BossBG0" and "BossBG1", both start hidden.
		goBossBG = new GameObject[2];
		for( int i = 0; i < goBossBG.Length; i++ )
		{
			goBossBG[i] = oCommon.FindChild( goAssetFX, "BG/BossBG" + i );
			goBossBG[i].SetActive( false );
		}
		goLBBG = oCommon.FindChild( goAssetFX, "BG/LBBG" );
		goLBBG.SetActive( false );
		Activate( goLoading, false );
	}

	/**
	 * 戦闘画面のFXの読み込み（QuestObj.Init2_Mainの最後）
	 */
	public static void Init2_Panel()
	{
		goPanelFX = oCommon.FindChild( QuestObj.goPanelGame, "FX" );
		goHeal = new GameObject[2,6];
		goParamUp = new GameObject[2,6];
		goParamDown = new GameObject[2,6];
		for( int side = 0; side < 2; side++ )
		{
			for( int i = 0; i < 6; i++ )
			{
				goHeal[side,i] = Load( "heal/" + side + "/" + i );
				goParamUp[side,i] = Load( "paramUp/" + side + "/" + i );
				goParamDown[side,i] = Load( "paramDown/" + side + "/" + i );
			}
		}
		goMarchGround = new GameObject[6];
		goMarchMoving = new GameObject[6];
		for( int i = 0; i < 6; i++ )
		{
			goMarchGround[i] = Load( "march/ground/" + i );
			goMarchMoving[i] = Load( "march/moving/" + i );
		}
		goLaunchUpBase = oCommon.FindChild( goPanelFX, "launchUp" );
		goLaunchUpJump = Load( "launchUp/jump" );
		goLaunchUpJumpLeft = oCommon.FindChild( goLaunchUpJump, "left" );
		goLaunchUpJumpRight = oCommon.FindChild( goLaunchUpJump, "right" );
		goLaunchUpJumpDot = oCommon.FindChild( goLaunchUpJump, "dot" );
		goLaunchUpJumpAir = Load( "launchUp/jumpAir" );
		goLaunchUpFall = Load( "launchUp/fall" );

		// ARMボタンのパーティクルはArmsViewが持っている
		goArmBtnParticle = QuestObj.goArms.GetComponent<QuestArmsView>().goParticle;
		goNormalAttackIconRays = oCommon.FindChild( QuestObj.goIconNormalAttackBase, "rays" );
		goLimitBreakBtnBurning = oCommon.FindChild( QuestObj.goBtnLimitBreak, "burning" );
		goIntervalPrizeCoinParticle = oCommon.FindChild( QuestObj.goIntervalPrizeCoinBase, "particle" );
		goIntervalPrizeCardParticle = oCommon.FindChild( QuestObj.goIntervalPrizeCardBase, "particle" );
		Activate( goArmBtnParticle, false );
		Activate( goNormalAttackIconRays, false );
		Activate( goLimitBreakBtnBurning, false );
		Activate( goIntervalPrizeCoinParticle, false );
		Activate( goIntervalPrizeCardParticle, false );

		seqCommon = new QuestFXSequencer[6];
		for( int i = 0; i < seqCommon.Length; i++ )
		{
			seqCommon[i] = oCommon.FindChild( goPanelFX, "common/" + i ).GetComponent<QuestFXSequencer>();
		}
		// A new dictionary drops any sequencers cached from an earlier panel. GetAttack fails if
		// this has not run yet.
		m_cAttackDic = new Dictionary<int, QuestFXSequencer>();
	}

	/**
	 * リザルト画面のFXの読み込み（QuestObj.Init3_Result）
	 */
	public static void LoadResult()
	{
		goResultCoinFalling = oCommon.FindChild( QuestObj.goPanelResultCoins, "coinFalling" );
		Activate( goResultCoinFalling, false );
		goResultFireworks = new GameObject[3];
		for( int i = 0; i < goResultFireworks.Length; i++ )
		{
			goResultFireworks[i] = oCommon.FindChild( QuestObj.goPanelResultCoins, "fireworks" + i );
			Activate( goResultFireworks[i], false );
		}
	}

	static GameObject Load( string strPath )
	{
		GameObject go = oCommon.FindChild( goPanelFX, strPath );
		Activate( go, false );
		return go;
	}

	/// <summary>
	/// 表示ON/OFF。ONのときはパーティクルを頭から再生し直す。
	/// </summary>
	public static void Activate( GameObject go, bool bActive )
	{
		if( go == null ) return;
		// Inactive children are included so that particles under hidden objects are restarted or
		// stopped as well.
		ParticleSystem[] psList = go.GetComponentsInChildren<ParticleSystem>( true );
		if( bActive )
		{
			go.SetActive( true );
			for( int i = 0; i < psList.Length; i++ )
			{
				// Stopping first makes Play start the particles over, even if they were already
				// running.
				psList[i].Stop();
				psList[i].Play();
			}
		}
		else
		{
			for( int i = 0; i < psList.Length; i++ ) psList[i].Stop();
			go.SetActive( false );
		}
	}

	// パーティクルが一つでも生きていれば再生中
	public static bool IsPlaying( GameObject go )
	{
		if( go == null || ! go.activeInHierarchy ) return false;
		// Unlike Activate, this reads only active particle systems.
		ParticleSystem[] psList = go.GetComponentsInChildren<ParticleSystem>();
		for( int i = 0; i < psList.Length; i++ )
		{
			if( psList[i].IsAlive() ) return true;
		}
		return false;
	}

	public static bool IsPlaying( int iSide, int iType, int iSize )
	{
		QuestFXSequencer seq = GetAttack( iSide, iType, iSize );
		return seq != null && seq.IsPlaying();
	}

	// 武器の種類・大きさ別の攻撃シーケンサー（PanelGame/FX/attack/側/種類_大きさ）
	static QuestFXSequencer GetAttack( int iSide, int iType, int iSize )
	{
		// A negative type or size means no effect, so the overloads that take a type and size do
		// nothing.
		if( iType < 0 || iSize < 0 ) return null;
		// Example: side 1, type 3, size 2 gives (100+3)*100+2 = 10302. Keys stay distinct while
		// type and size are below 100.
		int iKey = ( iSide * 100 + iType ) * 100 + iSize;
		QuestFXSequencer seq;
		if( ! m_cAttackDic.TryGetValue( iKey, out seq ) )
		{
			// The path uses the Q_WEAPON_TYPE name of iType, so the child object must be named
			// after the enum value.
			seq = oCommon.FindChild( goPanelFX, "attack/" + iSide + "/" + (Q_WEAPON_TYPE)iType + "_" + iSize ).GetComponent<QuestFXSequencer>();
			m_cAttackDic[iKey] = seq;
		}
		return seq;
	}

	/// <summary>
	/// 武器攻撃。使ったエフェクトはQuestBattleCommonに記録し、ターン終了時にDeactivateAttackで止める。
	/// </summary>
	public static void ActivateAttack( int iSrcSide, int iSrcZenmaroidIdx, int iDstSide, int iDstZenmaroidIdx, int iShots, int[] iDamages, int iType, int iSize, bool bAddHitNum, bool bRestart, QuestFXSequencer.ATTACK_FROM_TYPE eFromType, Q_COLOR_CODE eColorCode )
	{
		// The type and size are stored so that the caller can later stop the same sequencer
		// through DeactivateAttack.
		QuestBattleCommon.m_iAttackEffectNo = iType;
		QuestBattleCommon.m_iAttackEffectSize = iSize;
		ActivateAttack( iSrcSide, iSrcZenmaroidIdx, iDstSide, iDstZenmaroidIdx, iShots, iDamages, GetAttack( iSrcSide, iType, iSize ), bAddHitNum, bRestart, eFromType, eColorCode );
	}

	/// <summary>
	/// bRestart:再生中のものを止めてから始める
	/// </summary>
	public static void ActivateAttack( int iSrcSide, int iSrcZenmaroidIdx, int iDstSide, int iDstZenmaroidIdx, int iShots, int[] iDamages, QuestFXSequencer seq, bool bAddHitNum, bool bRestart, QuestFXSequencer.ATTACK_FROM_TYPE eFromType, Q_COLOR_CODE eColorCode )
	{
		if( bRestart ) seq.Stop();
		seq.Do( iSrcSide, iSrcZenmaroidIdx, iDstSide, iDstZenmaroidIdx, iShots, iDamages, bAddHitNum, eFromType, eColorCode );
	}

	public static void DeactivateAttack( int iSide, int iType, int iSize )
	{
		QuestFXSequencer seq = GetAttack( iSide, iType, iSize );
		if( seq != null ) seq.Stop();
	}
}
