/*
 * Plays one arm skill from start to finish as a per-frame state machine. SetArm records the
 * attacker and looks up its skill data. Init then picks the first state, and the caller invokes Do
 * every frame until it returns something other than CONTINUE. Player skills first slide the arm
 * button bar out; both sides then show the cut-in, run the skill effect, and optionally run the
 * leader skill of a unit killed by the attack. After that, Do decides between WIN, LOSE and NEXT,
 * and surviving player skills bring the bar back. InitEnemy picks the first ready enemy arm. All
 * state is static, so only one skill can play at a time.
 */
using UnityEngine;

public class QuestShowArmSkill
{
	//--------------------------------------------------------
	//--------------------------------------------------------
	private enum STATE
	{
		//各STATE共通：
		//以下の３つはエフェクトをスキップした場合（スキップボタンを押した場合）
		//①HP/攻撃力/防御力の変化が行われている最中にボタンを押していた場合、HP/攻撃力/防御力の変化を即時終了するように
		//　処理（戻り値=CONTINUE）
		//②①の次以降のフレームでボタンを押していた場合、次のSTATEに進む（戻り値=NEXT or SELECT_ARM_END）
		//③カットインエフェクト（BAR_DISAPPEAR,SHOW_CUTIN）の場合、カットインの退場を即時終了して次のSTATEに進む（戻り値=CONTINUE. const GAME_STATE=STATE_SKILL_EFFECTになる）

		BAR_DISAPPEAR_INIT,     //武器ボタンバーが（表示されている場合で）退場（初期化）
		BAR_DISAPPEAR,          //武器ボタンバーが（表示されている場合で）退場

		// ------------------------------以下、プレイヤー/エネミー共通

		SHOW_CUTIN_INIT,        //カットイン表示（初期化）
		SHOW_CUTIN,             //カットイン表示
		
		//※以下、２回目以降のループ👾
		SHOW_EFFECT_INIT,       //チャージ個数確認＆スキルエフェクト開始（初期化）
		SHOW_EFFECT,            //チャージ個数確認＆スキルエフェクト
		SHOW_LEADER_SKILL_AFTER_DEAD_INIT, //死亡したゼンマロイドがリーダースキル持ち（初期化）★スキル攻撃で倒された場合にリーダースキル発動する対応
		SHOW_LEADER_SKILL_AFTER_DEAD, //死亡したゼンマロイドがリーダースキル持ち　★スキル攻撃で倒された場合にリーダースキル発動する対応
		
		//： ※プレイヤー側の場合でスキル種類がduplicate_sp_all(スーパースキル倍化)以外：
		SHOW_EFFECT_END,        //スキルエフェクト終了確認
		
		BAR_APPEAR_INIT,        //武器ボタンバーが退場していた場合、再度出現（初期化）
		BAR_APPEAR,             //武器ボタンバーが退場していた場合、再度出現
	};

	// ------------------------------共通
	public static int m_iSrcSide;					//攻撃側のサイド（プレイヤーorエネミー）
	public static int m_iSrcZenmaroidIdx;			//攻撃側のゼンマロイドインデックス
	public static int m_iSrcArmIdx;					//攻撃側のアイテムインデックス
	public static Q_SKILL m_skill;               //アイテムのスキルデータへの参照
	
	/// <summary>
	/// Current step of Do. Init sets its starting value, and each case moves it forward once its
	/// sub-step reports NEXT.
	/// </summary>
	private static QuestShowArmSkill.STATE m_eState;

	private static float[] m_fPlayerGroundFXStartSec; //プレイヤー＆エネミー通常時
	private static float[] m_fPlayerAppaerEndSec;     //プレイヤー＆エネミー通常時
	private static bool[] m_bGroundFXDone;             //プレイヤー＆エネミー通常時

	/// <summary>
	/// Read in the SHOW_EFFECT step. A value of -1 sends the flow straight to SHOW_EFFECT_END. Any
	/// other value is passed, with side 1, as the unit whose leader skill runs before the outcome
	/// check.
	/// </summary>
	public static int m_iDstZenmaroidIdx_ForLeaderSkillAfterDead;	//★スキル攻撃で倒された場合にリーダースキル発動する対応
	/// <summary>
	/// Result of the leader-skill step. Init resets it to NEXT so that a LOSE left from an earlier
	/// skill cannot change the lose reason chosen in SHOW_EFFECT_END.
	/// </summary>
	public static Q_GAME_STATE_RET m_eLeaderSkillAfterDeadRet;  //★スキル攻撃で倒された場合にリーダースキル発動する対応

	/// <summary>
	/// Must run before Init and Do, since both read the attacker fields and the cut-in reads
	/// m_skill.
	/// </summary>
	public static void SetArm(int iSide,int iZenmaroidIdx,int iArmIdx)
	{
		m_iSrcSide = iSide;
		m_iSrcZenmaroidIdx = iZenmaroidIdx;
		m_iSrcArmIdx = iArmIdx;

		//Qアイテムスキル情報
		m_skill = QuestSkill.Get(m_iSrcSide,m_iSrcZenmaroidIdx,m_iSrcArmIdx,QuestCommon.m_bEnemyCornered);
	}

	//スキル発動初期化
	//★palam渡し関数引数　なし
	//★戻り値～NEXT	            全て不可により表示しない
	//★戻り値～CONTINUE            表示する
	public static Q_GAME_STATE_RET Init()
	{
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.NEXT;
	
		QuestSkill.ClearArmPrepareCount(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx, QuestCommon.m_bEnemyCornered);
		if (m_iSrcSide == 1)
		{
			//敵の場合は、ランダムで特定値（チャージ量＞大　の確率プラス）を戦闘開始前にチャージ量上限値に足す
			QuestSkill.AddRandomValueToPrepareCountMax(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx, QuestCommon.m_bEnemyCornered);

		}


		

		//プレイヤー側の場合は、まず武器ボタンバーを退場させる
		//エネミー側の場合は、カットイン表示へ
		if (m_iSrcSide == 0)
		{
			//武器ボタンを除外して、最後は BAR_APPEARに戻す
			m_eState = QuestShowArmSkill.STATE.BAR_DISAPPEAR_INIT;
		}
		else
		{
			//CONTINUE 続行
			m_eState = QuestShowArmSkill.STATE.SHOW_CUTIN_INIT;
		}

		// Reset here because SHOW_EFFECT_END reads it even when the leader-skill states are
		// skipped.
		m_eLeaderSkillAfterDeadRet = Q_GAME_STATE_RET.NEXT;

		// Init always reports CONTINUE once the starting state is set.
		eRet = Q_GAME_STATE_RET.CONTINUE;

		return eRet;
	}
	/// <summary>
	/// Starts the first enemy arm that can fire.
	/// </summary>
	public static Q_GAME_STATE_RET InitEnemy()
	{
		// Returns NEXT when no living enemy has an executable arm, and CONTINUE after starting the
		// first one found.
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.NEXT;

		// The first unit in REGULAR order with a ready arm wins, and within a unit the arms are
		// tried in order 0, 1, 2.
		System.Collections.Generic.List<int> iAliveZenmaroidList = QuestCommon.GetAliveList(1, true, QuestCommon.CHECK_ORDER.REGULAR);

		for (int i1 = 0; i1 < iAliveZenmaroidList.Count; i1++)
		{
			int iZenmaroidIdx = iAliveZenmaroidList[i1];

			for (int i2 = 0; i2 < 3; i2++)
			{
				// Logging is off because every arm of every living enemy may be probed on each
				// call.
				if (IsExecutable(1,iZenmaroidIdx,i2,false) == false)
				{
					continue;
				}

				SetArm(1,iZenmaroidIdx,i2);
				// Init's result is not needed, as it always returns CONTINUE.
				Init();
				eRet = Q_GAME_STATE_RET.CONTINUE;
				return eRet;
			}
		}

		return eRet;
	}
	//アップデート
	//★戻り値～NEXT	        スキル終了。選択画面へ。
	//★戻り値～CONTINUE        表示継続
	public static Q_GAME_STATE_RET Do()
	{
		// Each call performs at most one state step. CONTINUE keeps the caller calling, while WIN,
		// LOSE, NEXT or SELECT_ARM_END end the skill.
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;

		switch ( m_eState )
		{
		case QuestShowArmSkill.STATE.BAR_DISAPPEAR_INIT:			//武器ボタンバーが（表示されている場合で）退場（初期化）
			{
				// Each *_INIT state calls its sub-step's Init once, and the following state polls
				// that sub-step's Do on later frames.
				QuestSelectArm.DisappearBar_Init();
				m_eState = QuestShowArmSkill.STATE.BAR_DISAPPEAR;
				break;
			}
			
		case QuestShowArmSkill.STATE.BAR_DISAPPEAR:					//武器ボタンバーが（表示されている場合で）退場
			{
				Q_GAME_STATE_RET eRet2 = QuestSelectArm.DisappearBar_Do();
				// The state stays here, returning CONTINUE, until the bar reports that it has
				// finished leaving.
				if ( eRet2 == Q_GAME_STATE_RET.NEXT )
				{
					m_eState = QuestShowArmSkill.STATE.SHOW_CUTIN_INIT;
				}
				break;
			}
			
		case QuestShowArmSkill.STATE.SHOW_CUTIN_INIT:				//カットイン表示（初期化）
			{
                QuestShowArmSkillCutin.Init( m_iSrcSide, m_iSrcZenmaroidIdx, m_skill );
				m_eState = QuestShowArmSkill.STATE.SHOW_CUTIN;
				break;
			}
			
		case QuestShowArmSkill.STATE.SHOW_CUTIN:					//カットイン表示
			{
				Q_GAME_STATE_RET eRet2 = QuestShowArmSkillCutin.Do();
				if ( eRet2 == Q_GAME_STATE_RET.NEXT )
				{
					// ※以下、２回目以降のループ👾
					m_eState = QuestShowArmSkill.STATE.SHOW_EFFECT_INIT;
				}
				break;
			}
			
		//※以下、２回目以降のループ👾
		case QuestShowArmSkill.STATE.SHOW_EFFECT_INIT:			//チャージ個数確認＆スキルエフェクト開始（初期化）
			{
				Q_GAME_STATE_RET eRet2 = QuestShowArmSkillEffect.Init( m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx, m_skill );
				
				// If the effect does not start (any result but CONTINUE), the effect and
				// leader-skill steps are skipped and the outcome check runs on the next frame.
				if ( eRet2 != Q_GAME_STATE_RET.CONTINUE )
				{
					m_eState = QuestShowArmSkill.STATE.SHOW_EFFECT_END;
				}
				else
				{
					m_eState = QuestShowArmSkill.STATE.SHOW_EFFECT;
				}
				break;
			}
			
		case QuestShowArmSkill.STATE.SHOW_EFFECT:				//チャージ個数確認＆スキルエフェクト
			{
				Q_GAME_STATE_RET eRet2 = QuestShowArmSkillEffect.Do();
				
				if ( eRet2 == Q_GAME_STATE_RET.NEXT )
				{
					//★スキル攻撃で倒された場合にリーダースキル発動する対応
					if (m_iDstZenmaroidIdx_ForLeaderSkillAfterDead == -1)
					{
						m_eState = QuestShowArmSkill.STATE.SHOW_EFFECT_END;
					}
					else
					{
						m_eState = QuestShowArmSkill.STATE.SHOW_LEADER_SKILL_AFTER_DEAD_INIT;
					}
				}
				else
				{
					// Any result other than NEXT from the effect, including CONTINUE, goes to the
					// caller unchanged while the state stays SHOW_EFFECT.
					eRet = eRet2;
				}
				break;
			}

		case QuestShowArmSkill.STATE.SHOW_LEADER_SKILL_AFTER_DEAD_INIT:					//死亡したゼンマロイドがリーダースキル持ち（初期化）★スキル攻撃で倒された場合にリーダースキル発動する対応
			{
				// Side 1 is fixed here, so the leader skill is run for an enemy-side unit
				// whichever side attacked.
				QuestShowLeaderSkillAfterDead.Init(1, m_iDstZenmaroidIdx_ForLeaderSkillAfterDead);
				m_eState = QuestShowArmSkill.STATE.SHOW_LEADER_SKILL_AFTER_DEAD;
				break;
			}

		case QuestShowArmSkill.STATE.SHOW_LEADER_SKILL_AFTER_DEAD:						//死亡したゼンマロイドがリーダースキル持ち★スキル攻撃で倒された場合にリーダースキル発動する対応
			{
				m_eLeaderSkillAfterDeadRet = QuestShowLeaderSkillAfterDead.Do();

				// Any non-CONTINUE result moves on to the outcome check. A LOSE stays stored and
				// picks the revenge lose reason there.
				if (m_eLeaderSkillAfterDeadRet != Q_GAME_STATE_RET.CONTINUE)
				{
					//リーダースキル発動後に自軍か敵軍が全滅した場合は、処理を続行（戦闘終了する）
					m_eState = QuestShowArmSkill.STATE.SHOW_EFFECT_END;
				}
				break;
			}
			
		//※プレイヤー側の場合でスキル種類がduplicate_sp_all(スーパースキル倍化)以外：
		case QuestShowArmSkill.STATE.SHOW_EFFECT_END:			//スキルエフェクト終了確認
			{
				//自ゼンマロイドのプレイヤー＋エネミー全員の死亡確認で処理分岐
				if ( QuestCommon.IsAlive( 0, 0 ) == false )
				{
					//最終ステージなら、勝利
					//最終ステージでなければ、エネミー残数に関係なく、敗北
					if (QuestCommon.m_iStage == QuestData.stages.Count - 1 &&
						QuestCommon.GetAliveCount(1, true, QuestCommon.CHECK_ORDER.ALL) == 0)
					{
						// Reached only when player unit 0 is dead, this is the last stage, and no
						// enemy remains under CHECK_ORDER.ALL. For example, with 5 stages m_iStage
						// must be 4.
						eRet = Q_GAME_STATE_RET.WIN;
					}
					else
					{
						// The lose reason is chosen in priority order: a LOSE from the leader
						// skill first, then an enemy attacker, otherwise the player's own skill.
						if (m_eLeaderSkillAfterDeadRet == Q_GAME_STATE_RET.LOSE)
						{
							QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.revengeHP_AfterPlayerArmSkill;
						}
						else if (m_iSrcSide == 1)
						{
							QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.enemyArmSkill;
						}
						else
						{
							QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.playerAntiYellow;
						}
						eRet = Q_GAME_STATE_RET.LOSE;
					}
				}
				else
				{
					//エネミー軍全員を倒した場合、勝利
					if ( QuestCommon.GetAliveCount( 1, true, QuestCommon.CHECK_ORDER.REGULAR ) == 0 )
					{
						// Player unit 0 is alive and no REGULAR-order enemy is left, so the result
						// is WIN whichever side attacked.
						eRet = Q_GAME_STATE_RET.WIN;
					}
					//上記以外でプレイヤー軍の場合、リロードスピードアップスキルは選択画面に戻らない
					else if( m_iSrcSide == 0 )
					{
						if (m_skill.skill_type == Q_SKILL.TYPE.reload_all)
						{
							// reload_all ends at once with NEXT, skipping the bar-appear states.
							eRet = Q_GAME_STATE_RET.NEXT;
						}
						else
						{
							if ( QuestCommon.GetAliveCount( 1, true, QuestCommon.CHECK_ORDER.REGULAR ) > 0 )
							{
								// Player skills bring the bar back before finishing with NEXT in
								// BAR_APPEAR.
								m_eState = QuestShowArmSkill.STATE.BAR_APPEAR_INIT;
							}
							else
							{
								eRet = Q_GAME_STATE_RET.SELECT_ARM_END;
							}
						}
						
					}
					//上記以外でエネミー軍の場合
					else
					{
						// Enemy skills finish here, since their path never hid the bar.
						eRet = Q_GAME_STATE_RET.NEXT;
					}
				}
				break;
			}
			
		case QuestShowArmSkill.STATE.BAR_APPEAR_INIT:			//武器ボタンバーが退場していた場合、再度出現（初期化）
			{
				QuestSelectArm.AppearBar_Init( true );
				m_eState = QuestShowArmSkill.STATE.BAR_APPEAR;
				break;
			}
			
		case QuestShowArmSkill.STATE.BAR_APPEAR:				//武器ボタンバーが退場していた場合、再度出現
			{
				Q_GAME_STATE_RET eRet2 = QuestSelectArm.AppearBar_Do();
				if ( eRet2 == Q_GAME_STATE_RET.NEXT )
				{
					// NEXT is returned only after the bar reports that it has fully reappeared.
					eRet = Q_GAME_STATE_RET.NEXT;
				}
				break;
			}
		}
		
		return eRet;
	}

	/// <summary>
	/// The checks run in order: arm or body freeze, no skill, limit break active, unit already used
	/// a skill, charge incomplete, arm already selected. The first failing check logs its reason
	/// when bShowLog is true and returns false.
	/// </summary>
	public static bool IsExecutable(int iSide, int iZenmaroidIdx, int iArmIdx, bool bShowLog = true)
	{
        int iCount;

        bool bIsArmOrBodyFreeze = QuestSkill.IsArmFreeze(iSide, iZenmaroidIdx, iArmIdx);
        // Index 0 is used for every iSide, so an arm selected on side 0 also blocks enemy arms.
        iCount = QuestCommon.m_sSelectedArm[0].Count;

        // Uses the same cornered flag as SetArm, so the skill checked here matches the one that
        // would play.
        Q_SKILL skill = QuestSkill.Get(iSide, iZenmaroidIdx, iArmIdx, QuestCommon.m_bEnemyCornered);
		
		//-------------------------------------------------

		if (bIsArmOrBodyFreeze)
		{
			if (bShowLog)
			{
				Debug.Log("QuestShowArmSkill.IsExecutable(" + iSide + "," + iZenmaroidIdx + "," + iArmIdx + ")=false." + " 武器またはボディがフリーズ中");
			}
			return false;
		}

		if ( skill == null || skill.skill_type == Q_SKILL.TYPE.none )
		{
			if ( bShowLog )
			{
				Debug.Log( "QuestShowArmSkill.IsExecutable("+iSide+","+iZenmaroidIdx+","+iArmIdx+")=false." + " スキルなし" );
			}
			return false;
		}

		//-------------------------------------------------

		//現在のリトマスゲージの数値が、リミットブレイクONの数値「一定値以上（ゲージ真上）」に達しているかどうか
		if ( QuestCommon.m_eLBState == QuestCommon.LB_STATE.now )
		{
			if ( bShowLog )
			{
				Debug.Log( "QuestShowArmSkill.IsExecutable("+iSide+","+iZenmaroidIdx+","+iArmIdx+")=false." + " リミットブレイク中" );
			}
			return false;
		}

		// The flag is kept per unit, not per arm. Once it is set for a unit, every arm of that
		// unit fails here.
		if ( QuestSkill.m_bArmUsed[iSide,iZenmaroidIdx] )
		{
			if ( bShowLog )
			{
				Debug.Log( "QuestShowArmSkill.IsExecutable("+iSide+","+iZenmaroidIdx+","+iArmIdx+")=false." + " すでに同ゼンマロイドのスキルを使用済み" );
			}
			return false;
		}

		// For example, a count of 2 out of 3 fails, while 3 out of 3 passes.
		if ( skill.prepare_count_now < skill.prepare_count_max )
		{
			if ( bShowLog )
			{
				Debug.Log( "QuestShowArmSkill.IsExecutable("+iSide+","+iZenmaroidIdx+","+iArmIdx+")=false." + " チャージ完了してない(" +skill.prepare_count_now+"/"+skill.prepare_count_max+")" );
			}
			return false;
		}

        if (iCount > 0)
        {
            if (bShowLog)
            {
                Debug.Log("QuestShowArmSkill.IsExecutable(" + iSide + "," + iZenmaroidIdx + "," + iArmIdx + ")=false." + " 武器ボタンを１つ以上選択済み");
            }
            return false;
        }

		//-------------------------------------------------

		return true;
	}
}
