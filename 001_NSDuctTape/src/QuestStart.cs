/*
 * Drives the quest's opening sequence. Init assigns the right ground texture, positions the
 * background, starts coroutine loads of the main BGM and, if it differs, the boss BGM, and arms
 * the state machine. Do then advances one state per call: it hides the loading screen, runs
 * Init_AfterLoadingScreenEnd and requests every ally image, polls until all of them report set,
 * and waits for the sound load counter to reach its maximum before playing the main BGM and
 * returning NEXT. Init_AfterLoadingScreenEnd allocates the per-side arrays and lists in
 * QuestCommon that QuestStageStart and QuestTurnStart index into.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestStart
{
    public static int m_iZenmaroidIdx;

    private enum STATE
    {
        DISAPPEAR_LOADINGSCREEN,
        SET_ZENMAROID_IMAGE,
        WAITING_ZENMAROID_IMAGE_SET,
        WAITING_ALL_SOUND_LOAD_DONE,
    }

    /// <summary>
    /// Current step of Do's sequence; Init sets it to DISAPPEAR_LOADINGSCREEN.
    /// </summary>
    private static STATE m_sState;
    public static float m_fStartSec;
    public static float m_fEndSec;
    /// <summary>
    /// One flag per hero, allocated in SET_ZENMAROID_IMAGE. Once a flag is true it stays true, so
    /// IsZenmaroidImageSet is not queried again for that hero.
    /// </summary>
    private static bool[] m_bZenmaroidImageSetDone;

    public static void Init()
    {
        LateResource late_resource_landR = new LateResource(QuestData.image_landR);
        // The texture is assigned only when the resource reports Complete; otherwise the ground
        // keeps the texture it already had.
        if (late_resource_landR.Complete)
        {
            QuestObj.goBGGround[1].GetComponent<UITexture>().mainTexture = (UnityEngine.Texture)late_resource_landR.GetGraphic();
        }

        // The ground base is shifted left by 1024 and ground[1] is placed at 1023;
        // Init_AfterLoadingScreenEnd later re-places ground[0] at 0 and ground[1] at 1024.
        oCommon.SetObjectPos(QuestObj.goBGGroundBase, QuestObj.posBGGroundBase.x - 1024.0f, QuestObj.posBGGroundBase.y);
        oCommon.SetObjectPos(QuestObj.goBGGround[1], 1023.0f, 0.0f);
        QuestObj.goBG.SetActive(true);
        QuestObj.goBGGround[1].SetActive(true);

        QuestCommon.m_contentMainBGM = QuestCommon.GetBGM(QuestData.music_skirmish);
        // The load runs as a coroutine on m_cQuestMain and so spreads over frames; the
        // WAITING_ALL_SOUND_LOAD_DONE state is what waits for it.
        QuestCommon.m_cQuestMain.StartCoroutine(QuestCommon.LoadBGM(QuestCommon.m_contentMainBGM, false));
        QuestCommon.m_contentBossBGM = QuestCommon.GetBGM(QuestData.music_boss);
        // The boss track is loaded only when it is different content from the main track, so the
        // same BGM is not loaded twice.
        if (QuestCommon.m_contentBossBGM != QuestCommon.m_contentMainBGM)
        {
            QuestCommon.m_cQuestMain.StartCoroutine(QuestCommon.LoadBGM(QuestCommon.m_contentBossBGM, false));
        }

        m_iZenmaroidIdx = 0;
        m_sState = STATE.DISAPPEAR_LOADINGSCREEN;
    }

    /// <summary>
    /// Called by Do in the SET_ZENMAROID_IMAGE state, after the loading screen has been hidden and
    /// QuestObj.Init2_Main has run.
    /// </summary>
    public static void Init_AfterLoadingScreenEnd()
    {
        QuestShowShake.Init();
        QuestShowBlink.Init();
        QuestShowUpNum.Init();
        QuestTutorial.Start();

        QuestData.InitCurrentValues();

        QuestCommon.m_iLaunchedAttackTurnList = new List<int>();

        // Two lists, one per side. The ally list is filled here as 0 up to the hero count minus 1;
        // the side 1 list is filled by QuestStageStart.Init.
        QuestCommon.m_iZenmaroidOrderList = new List<int>[2];
        for (int side = 0; side < QuestCommon.m_iZenmaroidOrderList.Length; side++)
        {
            QuestCommon.m_iZenmaroidOrderList[side] = new List<int>();
        }
        // ゼンマロイドの並び順
        for (int i = 0; i < QuestData.heroes.Count; i++)
        {
            QuestCommon.m_iZenmaroidOrderList[(int)SIDE.ALLY].Add(i);
        }

        // These per-side arrays of 2 are reset each turn by QuestTurnStart.Init;
        // m_iTargetZenmaroidIdx is set to -1 by QuestStageStart.Init.
        QuestCommon.m_iAttackTurn = new int[2];

        QuestCommon.m_iTargetZenmaroidIdx = new int[2];

        QuestCommon.m_sSelectedArm = new List<QuestCommon.SELECTED_ARM>[2];
        for (int side = 0; side < QuestCommon.m_sSelectedArm.Length; side++)
        {
            QuestCommon.m_sSelectedArm[side] = new List<QuestCommon.SELECTED_ARM>();
        }

        QuestCommon.m_iTurnHitNum = new int[2];
        QuestCommon.m_iTurnComboNum = new int[2];
        QuestCommon.m_fTeaming = new float[2];
        QuestCommon.m_bOverCrushNow = new bool[2];

        QuestBattleCommon.ClearLimitBreakGauge();

        // The running totals start from zero for the whole quest.
        QuestCommon.m_iTotalTurn = 0;
        QuestCommon.m_iTotalCombo = 0;
        QuestCommon.m_iTotalDeath = 0;
        QuestCommon.m_iTotalLB = 0;

        //-------------------------------------------
        {
            LateResource late_resource;

            // Same conditional pattern as in Init: the left ground and the sky get textures only
            // if their resources are Complete.
            late_resource = new LateResource(QuestData.image_landL);
            if (late_resource.Complete)
            {
                QuestObj.goBGGround[0].GetComponent<UITexture>().mainTexture = (UnityEngine.Texture)late_resource.GetGraphic();
            }
            late_resource = new LateResource(QuestData.image_sky);
            if (late_resource.Complete)
            {
                QuestObj.goBGSky.GetComponent<UITexture>().mainTexture = (UnityEngine.Texture)late_resource.GetGraphic();
            }
            QuestObj.goBG.SetActive(true);

            // 1024は設定したスプライトのサイズ
            oCommon.SetObjectPos(QuestObj.goBGGroundBase, QuestObj.posBGGroundBase.x - 1024.0f, QuestObj.posBGGroundBase.y);
            // ground[0] at 0 and ground[1] at 1024 sit edge to edge, given the 1024 sprite width
            // noted above.
            oCommon.SetObjectPos(QuestObj.goBGGround[0], 0.0f, 0.0f);
            oCommon.SetObjectPos(QuestObj.goBGGround[1], 1024.0f, 0.0f);
        }

        //-------------------------------------------
        // 最初は非表示にする
        oCommon.SetObjectPos(QuestObj.goZenmaroidSide[(int)SIDE.ALLY], QuestObj.posZenmaroidSide[(int)SIDE.ALLY].x, QuestObj.posZenmaroidSide[(int)SIDE.ALLY].y);

        // Hides all 6 bases and status objects on both sides first, so only the bases shown below
        // are visible.
        for (int side = 0; side < 2; side++)
        {
            for (int zenmaroidIdx = 0; zenmaroidIdx < 6; zenmaroidIdx++)
            {
                oCommon.HideObject(QuestObj.goZenmaroidBase[side, zenmaroidIdx]);
                QuestObj.goZenmaroidStatus[side, zenmaroidIdx].SetActive(false);
            }
        }
        QuestObj.goZenmaroidSide[(int)SIDE.ALLY].SetActive(true);

        for (int zenmaroidIdx = 0; zenmaroidIdx < QuestData.heroes.Count; zenmaroidIdx++)
        {
            if (zenmaroidIdx < QuestData.heroes.Count)
            {
                // Each hero's base is shown with a full HP gauge (1.0f).
                QuestCommon.ShowZenmaroidBase((int)SIDE.ALLY, zenmaroidIdx, true);
                QuestCommon.DrawHP((int)SIDE.ALLY, zenmaroidIdx, 1.0f);
            }
            else
            {
                QuestCommon.ShowZenmaroidBase((int)SIDE.ALLY, zenmaroidIdx, false);
            }
        }

        // The supporter face is shown only when a supporter exists, its graphic name is non-empty
        // and its resource is Complete.
        if (QuestData.supporter != null) {
            if (!string.IsNullOrEmpty(QuestData.supporter.graphic)) {
                LateResource late_resource;
                late_resource = new LateResource(QuestData.supporter.graphic);
                if (late_resource.Complete) {
                    QuestObj.goSupporterFace.GetComponent<UITexture>().mainTexture = (UnityEngine.Texture)late_resource.GetGraphic();
                    QuestObj.goSupporterFace.SetActive(true);
                }
            }
        }
        QuestCommon.SetZenmaroidDepth((int)SIDE.ALLY);
        QuestObj.goPanelUI.SetActive(true);

        // Stage max shows the stage count; stage and turn numbers stay blank until QuestStageStart
        // and QuestTurnStart set them.
        QuestUISpriteNumber.Set(QuestObj.goStageMax, QuestData.stages.Count);
        QuestUISpriteNumber.Clear(QuestObj.goStageNum);
        QuestUISpriteNumber.Clear(QuestObj.goTurnNum);

        QuestSkill.Init();
        QuestSkill.BulletsExtend((int)SIDE.ALLY, 0);
        QuestSkill.BulletsExtend((int)SIDE.ALLY, 6);

        QuestCommon.m_bBossBG = false;
        // Stage 0 is the first stage; QuestStageStart displays it as 1.
        QuestCommon.m_iStage = 0;
    }

    //----------------------------------------------------------------

	#region Do
    public static Q_GAME_STATE_RET Do()
    {
        Q_GAME_STATE_RET result = Q_GAME_STATE_RET.CONTINUE;
        switch (m_sState)
        {
        case STATE.DISAPPEAR_LOADINGSCREEN:
            // The loading screen is hidden one call before Init_AfterLoadingScreenEnd runs.
            QuestObj.goLoadingScreen.SetActive(false);
            QuestObj.Init2_Main();
            m_sState = STATE.SET_ZENMAROID_IMAGE;
            break;

        case STATE.SET_ZENMAROID_IMAGE:
            Init_AfterLoadingScreenEnd();
            // The flag array is sized to the hero count, and all image requests are issued in the
            // same call.
            m_bZenmaroidImageSetDone = new bool[QuestData.heroes.Count];
            for (int i = 0; i < QuestData.heroes.Count; i++)
            {
                m_bZenmaroidImageSetDone[i] = false;
                QuestCommon.SetZenmaroidImage((int)SIDE.ALLY, i);
            }
            m_sState = STATE.WAITING_ZENMAROID_IMAGE_SET;
            break;

        case STATE.WAITING_ZENMAROID_IMAGE_SET:
            // Counts the heroes whose image is done, querying only those not yet flagged. With 3
            // heroes, a poll finding 0 and 2 set gives 2 and stays. A later poll finding 1 counts
            // 0 and 2 through the else branch, reaches 3 and advances.
            int iZenmaroidImageSetDoneCount = 0;
            for (int i = 0; i < QuestData.heroes.Count; i++)
            {
                if (!m_bZenmaroidImageSetDone[i])
                {
                    m_bZenmaroidImageSetDone[i] = QuestCommon.IsZenmaroidImageSet((int)SIDE.ALLY, i);
                    if (m_bZenmaroidImageSetDone[i])
                    {
                        iZenmaroidImageSetDoneCount++;
                    }
                }
                else
                {
                    iZenmaroidImageSetDoneCount++;
                }
            }
            if (iZenmaroidImageSetDoneCount == QuestData.heroes.Count) {
                QuestCommon.SetZenmaroidDepth();
                m_sState = STATE.WAITING_ALL_SOUND_LOAD_DONE;
            }
            break;

        case STATE.WAITING_ALL_SOUND_LOAD_DONE:
            // Waits until the loaded sound counter equals its maximum, which the BGM loads started
            // in Init feed.
            if (QuestCommon.m_iLoadedSoundNum == QuestCommon.m_iLoadedSoundMax)
            {
                // ロードに失敗している可能性があるので
                // 強制でガベージコレクト
                System.GC.Collect();

                ManagerBGM.Play(QuestCommon.m_contentMainBGM);

                // ロード完了後の文字が動く演出をリセット
                QuestFX.Activate(QuestFX.goLoading, false);

                // The only place NEXT is returned; every other call returns CONTINUE.
                result = Q_GAME_STATE_RET.NEXT;
            }
            break;
        }
        return result;
    }
	#endregion
}
