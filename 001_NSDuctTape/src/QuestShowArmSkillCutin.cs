/*
 * Plays the skill cut-in. Init records the attacker and builds a timeline from the current timer.
 * It then turns on the cut-in objects, fills in the pilot face, the unit's part textures and the
 * skill's name and text, plays a sound, and lowers the status display. Do is called each frame and
 * slides two screens across in three phases, the second trailing the first by 0.2 s. Once the
 * second screen's timeline has ended, Do hides the cut-in, restores the status position and
 * returns NEXT.
 */
using UnityEngine;

public class QuestShowArmSkillCutin
{	
	// ------------------------------以下、プレイヤー/エネミー共通
	private static float[] m_fCutinAppearStartSec;
	private static float[] m_fCutinAppearEndSec;
	private static float[] m_fCutinSlowMoveEndSec;
	private static float[] m_fCutinDisppearEndSec;
	
	private static int m_iSrcSide;
	private static int m_iSrcZenmaroidIdx;
    private static Q_SKILL m_skill;               //アイテムのスキルデータへの参照

    public static void Init( int iSrcSide, int iSrcZenmaroidIdx, Q_SKILL skill )
	{
		m_iSrcSide = iSrcSide;
		m_iSrcZenmaroidIdx = iSrcZenmaroidIdx;
        m_skill = skill;

		// The arrays are index 0 for the pilot screen and index 1 for the unit screen. For
		// example, with the timer at 10.0, screen 0 enters from 10.25 to 10.5, drifts until 11.5
		// and leaves by 11.75, while screen 1 uses 10.45, 10.7, 11.7 and 11.95.
		m_fCutinAppearStartSec = new float[2];
		m_fCutinAppearEndSec = new float[2];
		m_fCutinSlowMoveEndSec = new float[2];
		m_fCutinDisppearEndSec = new float[2];

		m_fCutinAppearStartSec[0] = QuestCommon.m_fTimerSec + 0.25f;
		m_fCutinAppearEndSec[0] = m_fCutinAppearStartSec[0] + 0.25f;
		m_fCutinSlowMoveEndSec[0] = m_fCutinAppearEndSec[0] + 1.00f;
		m_fCutinDisppearEndSec[0] = m_fCutinSlowMoveEndSec[0] + 0.25f;

        //２枚目のスクリーンは0.2秒遅れて動かす
        m_fCutinAppearStartSec[1] = m_fCutinAppearStartSec[0] + 0.2f;
        m_fCutinAppearEndSec[1] = m_fCutinAppearEndSec[0] + 0.2f;
        m_fCutinSlowMoveEndSec[1] = m_fCutinSlowMoveEndSec[0] + 0.2f;
        m_fCutinDisppearEndSec[1] = m_fCutinDisppearEndSec[0] + 0.2f;


        QuestObj.goPanelCutin.SetActive(true);

		
		QuestObj.goCutinSkillBase.SetActive( true );

        // Enemy cut-ins mirror the screen base horizontally with an x scale of -1.
        if( m_iSrcSide == 0 )
        {
            oCommon.SetObjectScale(QuestObj.goCutinSkillScreenBase, 1f, 1f, 1f);
        }
        else
        {
            oCommon.SetObjectScale (QuestObj.goCutinSkillScreenBase, -1f, 1f, 1f);
        }

        //プレイヤー側、または最終ステージでパイロット名があるエネミーの場合のみキャラ表示
        if ( ( m_iSrcSide == 0) || (m_iSrcSide == 1 && QuestCommon.m_iStage == QuestData.stages.Count - 1 && string.IsNullOrEmpty(QuestData.stages[QuestCommon.m_iStage].pilot_name) == false ) )
        {
            // Screen 0 starts off to the right at x 1500, the same point Do's entry phase eases
            // from.
            QuestObj.goCutinSkillScreen[0].SetActive(true);
            oCommon.SetObjectPos(QuestObj.goCutinSkillScreen[0], +1500f, QuestObj.posCutinSkillScreen[0].y);

            string strPath;

            if (iSrcSide == 0)
            {
                strPath = QuestData.pilot_graphic_skill;
            }
            else
            {
                strPath = QuestData.stages[QuestCommon.m_iStage].pilot_graphic;

            }

            // With an empty path the face is hidden. If the path's resource is not Complete, the
            // face keeps whatever texture and visibility it already had.
            if ( string.IsNullOrEmpty( strPath ) == false )
            {
                LateResource resTemp = new LateResource( strPath );
				
                if ( resTemp.Complete )
                {
                    //キャラ画像表示
                    QuestObj.goCutinSkillFace.GetComponent<UITexture>().mainTexture = (Texture)resTemp.GetGraphic();
                    QuestObj.goCutinSkillFace.SetActive(true);
                }
			}
            else
            {
                QuestObj.goCutinSkillFace.SetActive(false);

            }
		}
        else
        {
            QuestObj.goCutinSkillScreen[0].SetActive(false);
           
        }
        QuestObj.goCutinSkillScreen[1].SetActive( true );
		oCommon.SetObjectPos( QuestObj.goCutinSkillScreen[1], 1500, QuestObj.posCutinSkillScreen[1].y );
		// Copies the four part textures and their depths from the attacking unit, so the cut-in
		// shows its current look and layering.
		for ( int i1 = 0; i1 < 4; i1++ )
		{
            //ゼンマロイドパーツ取得
			UITexture srcTexture = QuestObj.goZenmaroidParts[m_iSrcSide,m_iSrcZenmaroidIdx,i1].GetComponent<UITexture>();
			UITexture dstTexture = QuestObj.goCutinSkillParts[i1].GetComponent<UITexture>();

			dstTexture.mainTexture = srcTexture.mainTexture;
			dstTexture.depth = srcTexture.depth;
		}

		QuestObj.goCutinSkillNoticeBase.SetActive( true );
		oCommon.SetUILabelText( QuestObj.goCutinSkillNoticeName, m_skill.skill_name );
		oCommon.SetUILabelText( QuestObj.goCutinSkillNoticeDetail, m_skill.skill_explain );
		ManagerSFX.Play( DataSFX.content.s17_cutin );
		//カットイン表示中はステータス表示を下に移動させる
		QuestCommon.ShowZenmaroidStatusPos( false );
	}

	//アップデート
	//★戻り値				状態
	public static Q_GAME_STATE_RET Do()
	{
        //CONTINUEで継続、NEXTで終了
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;
		for ( int i1 = 0; i1 < 2; i1++ )
		{
			if ( QuestTimer.IsBetween( m_fCutinAppearStartSec[i1],m_fCutinAppearEndSec[i1] ) )
			{
				//イージングで移動
				float fX = oCommon.GetPercent( QuestCommon.m_fTimerSec, m_fCutinAppearStartSec[i1], m_fCutinAppearEndSec[i1], oCommon.ACCEL.REDUCE, 1 );
				// Phase 1 eases the screen from x 1500 to 10, phase 2 drifts it at constant speed
				// from 10 to -10, and phase 3 eases it out to -1500.
				oCommon.MoveObject( QuestObj.goCutinSkillScreen[i1], fX, 1500, QuestObj.posCutinSkillScreen[i1].y, 10, QuestObj.posCutinSkillScreen[i1].y  );
				
			}
			else if ( QuestTimer.IsBetween( m_fCutinAppearEndSec[i1], m_fCutinSlowMoveEndSec[i1] ) )
			{
				//等速で移動
				float fX = oCommon.GetPercent( QuestCommon.m_fTimerSec, m_fCutinAppearEndSec[i1], m_fCutinSlowMoveEndSec[i1], oCommon.ACCEL.NONE, 0 );
				oCommon.MoveObject( QuestObj.goCutinSkillScreen[i1], fX, 10, QuestObj.posCutinSkillScreen[i1].y, -10, QuestObj.posCutinSkillScreen[i1].y );
			}
			else if ( QuestTimer.IsBetween(m_fCutinSlowMoveEndSec[i1], m_fCutinDisppearEndSec[i1] ) )
			{
				//イージングで移動
				float fX = oCommon.GetPercent( QuestCommon.m_fTimerSec, m_fCutinSlowMoveEndSec[i1], m_fCutinDisppearEndSec[i1], oCommon.ACCEL.GAIN, 1 );
				oCommon.MoveObject( QuestObj.goCutinSkillScreen[i1], fX, -10, QuestObj.posCutinSkillScreen[i1].y, -1500, QuestObj.posCutinSkillScreen[i1].y );
			}
		}

		// Completion depends only on screen 1's end time, since it finishes 0.2 s after screen 0.
		if ( QuestTimer.IsBetween( m_fCutinDisppearEndSec[1] ) )
		{
			QuestObj.goCutinSkillBase.SetActive( false );
			
			QuestObj.goPanelCutin.SetActive(false);
			
			
			// Undoes the status-position change that Init made for the duration of the cut-in.
			QuestCommon.ShowZenmaroidStatusPos( true );

			//終了
			eRet = Q_GAME_STATE_RET.NEXT;
		}
		
		return eRet;
	}
}
