/*
 * Holds static references to the NGUI objects of the quest battle screen so that other code can
 * reach them directly, with no search at run time. Setup runs in three stages that share these
 * fields. Init1_LoadingScreen finds the four panels, caches the menubar, overlay roots and
 * background, and hides them. Init2_Main turns those roots back on, builds the 2×6 unit grids by
 * cloning each side's slot-0 template, works out layout positions, caches arms, menu, cutin and
 * tutorial objects, and then calls Hide to set the starting visibility. Init3_Result loads the
 * result prefabs under goPanelGame's parent, so Init1 must run before Init2 and before Init3.
 */
using UnityEngine;

/**
 * Questのページ全体に配置するGameObject
 */
public class QuestObj {
    /// <summary>
    /// Horizontal distance between a unit's slot and its back position. Init2 adds it on side 0 and
    /// subtracts it on side 1. For example, side 0 slot 0 at x=160 gets a back x of 310. It is also
    /// the x offset of the middle row of status panels.
    /// </summary>
    public const float MECH_BACK_LEN = 150.0f;

    // PanelGame
    public static GameObject goPanelGame = null;
    public static GameObject goPanelUI;
    public static GameObject goPanelBG;
    public static GameObject goPanelCutin;
    public static GameObject goPanelResult;
    public static GameObject goPanelResultCoins;
    public static GameObject goPanelResultBack;

    // BG
    public static GameObject goBG;
    public static GameObject goBGGroundBase;
    /// <summary>
    /// Two ground tiles, filled by Init1 from bg_low_a and bg_low_b.
    /// </summary>
    public static GameObject[] goBGGround;
    public static GameObject goBGSkyBase;
    public static GameObject goBGSky;
    /// <summary>
    /// Local position of the ground container, read in Init1 before goBG is disabled.
    /// </summary>
    public static Vector2 posBGGroundBase;
    /// <summary>
    /// Local position of the sky container, read at the same point in Init1 as the ground position.
    /// </summary>
    public static Vector2 posBGSkyBase;

    // Zenmaroid
    public static GameObject[] goZenmaroidSide;
    /// <summary>
    /// Indexed [side, slot] with 6 slots per side. Slot 0 is the object found in the scene; slots
    /// 1–5 are clones of it made in Init2.
    /// </summary>
    public static GameObject[,] goZenmaroidBase;
    public static GameObject[,] goZenmaroid;
    public static GameObject[,] goZenmaroidOverall;
    /// <summary>
    /// Indexed [side, slot, part]. Parts 1–3 are Arm1, Arm2 and Arm3 under Container.
    /// </summary>
    public static GameObject[,,] goZenmaroidParts;
    public static GameObject[,] goZenmaroidLoadingIcon;
    public static GameObject[,] goZenmaroidNo_Debug;
    public static GameObject[,] goZenmaroidShadow;
    /// <summary>
    /// Local position of each side container. It is added to a slot's position to get the
    /// panel-space coordinates used for posSight.
    /// </summary>
    public static Vector2[] posZenmaroidSide;
    /// <summary>
    /// Fixed starting layout for each [side, slot]. Init2 copies it into posZenmaroidBase and
    /// applies it to the slot objects.
    /// </summary>
    public static Vector2[,] posZenmaroidBaseInit;
    /// <summary>
    /// Per-slot position that starts equal to posZenmaroidBaseInit.
    /// </summary>
    public static Vector2[,] posZenmaroidBase;
    /// <summary>
    /// Per-slot front position. Init2 gives every slot of a side the same value, (124, 0) for side
    /// 0 and (-124, 0) for side 1.
    /// </summary>
    public static Vector2[,] posZenmaroidBaseFront;
    /// <summary>
    /// Per-slot back position. Hide moves every unit here, so slots 3–5 share the back positions of
    /// slots 0–2.
    /// </summary>
    public static Vector2[,] posZenmaroidBaseBack;
    public static GameObject goZenmaroidStatusBase;
    public static GameObject[,] goZenmaroidStatus;
    /// <summary>
    /// The "posByOrder" child of each status panel. Its local position is set from
    /// posZenmaroidStatusPosByOrder using the slot's row.
    /// </summary>
    public static GameObject[,] goZenmaroidStatusPosByOrder;
    /// <summary>
    /// Status offsets indexed [side, row] for rows 0–2. Slot i uses row i mod 3, and both sides
    /// hold the same values.
    /// </summary>
    public static Vector2[,] posZenmaroidStatusPosByOrder;
    public static GameObject[,] goHPBar;
    public static GameObject[,] goHPNum;
    public static GameObject[,] goDamageNumBase;
    public static GameObject[,] goDamageNum;
    /// <summary>
    /// Sight buttons exist only on side 1, so this array is indexed by slot alone (0–5).
    /// </summary>
    public static GameObject[] goBtnSight;

    // HitCombo
    public static GameObject goHitComboBase;
    public static GameObject goHitNum;
    public static GameObject goHitNumFlash;
    public static GameObject goComboNum;

    // NormalAttack
    public static GameObject goIconNormalAttackBase;
    public static GameObject goIconNormalAttackFlash;
    public static GameObject goIconNormalAttackAirAssault;
    public static GameObject goIconNormalAttackOverCrush;
    public static GameObject goIconNormalAttackFinishShot;
    public static GameObject goIconTeaming;
    public static GameObject goIconTeamingNameBase;
    public static GameObject goIconTeamingName;
    public static GameObject[,] goZenmaroidColorMaskBase;
    public static GameObject[,,] goZenmaroidColorMaskParts;
    /// <summary>
    /// Panel-space positions of side 1 slots 0–2, each the side container's position plus the
    /// slot's position.
    /// </summary>
    public static Vector2[] posSight;
    public static GameObject goDarkForBossBG;
    public static GameObject goDarkForFinishShot;

    // Condition
    public static GameObject[,,] goCondition;
    public static GameObject[,,] goConditionDebugInfo;
    /// <summary>
    /// X offsets for condition icons, indexed [side, condition]. The two sides are filled in
    /// opposite orders.
    /// </summary>
    public static Vector2[,] posCondition;

    // IntervalPrize
    public static GameObject goIntervalPrizeBase;
    public static GameObject goIntervalPrizeCoinBase;
    public static GameObject goIntervalPrizeCoinIcon;
    public static GameObject goIntervalPrizeCoinNum;
    public static GameObject goIntervalPrizeCardBase;
    /// <summary>
    /// Twelve card objects, found under the card base by two-digit padded index names.
    /// </summary>
    public static GameObject[] goIntervalPrizeCard;
    public static GameObject goIntervalPrizeDark;

    // Arms
    public static GameObject goPosPanelGame;
    public static GameObject goSight;
    public static GameObject goArms;
    public static GameObject[] goArmBar;
    /// <summary>
    /// Indexed [bar, column]. Each entry comes from QuestArmsView.armList at index bar*3+column, so
    /// [1,2] reads armList[5].
    /// </summary>
    public static GameObject[,] goBtnArm;
    public static GameObject[,] goBtnUsedArm;
    public static GameObject[,] goBtnUnableArm;
    public static GameObject[,] goBtnSkillFlashArm;
    public static GameObject[,] goArmBulletsCircle;
    public static GameObject[,] goArmBullets;
    public static GameObject[,] goArmBulletsInfinite;
    public static GameObject[,] goArmDebugHitNum;
    public static GameObject goArmDark;
    public static GameObject goArmMiss;
    /// <summary>
    /// UILabel components cached from goArmDebugHitNum so that no GetComponent call is needed
    /// later.
    /// </summary>
    public static UILabel[,] uilabelArmDebugHitNum;
    /// <summary>
    /// Holds the position of the arms view after Init2 forces it to (702, -300).
    /// </summary>
    public static Vector2 posArms;

    // MenuBar
    public static GameObject goMenuBarBase;
    public static GameObject goBtnMenu;
    public static GameObject goBtnStart;
    public static GameObject goBtnLimitBreak;
    public static GameObject goLimitBreakGauge;
    public static GameObject goLimitBreakNum;
    public static GameObject goStageNum;
    public static GameObject goStageMax;
    public static GameObject goTurnNum;
    public static GameObject goSupporterFace;
    public static GameObject goUIDark;
    public static GameObject goLoadingScreen;

    // Menu
    public static GameObject goMenuBase;
    public static GameObject[] goMenuPlayerFace;
    public static GameObject[] goMenuPlayerFaceEmpty;
    public static GameObject[] goMenuPlayerFaceGray;
    public static GameObject goMenuEnemyBase;
    public static GameObject[] goMenuEnemyIcon;
    public static GameObject[] goMenuEnemyGray;
    public static GameObject[] goMenuCard;
    public static GameObject goMenuTxtCoin;
    public static GameObject goMenuGiveUpBase;
    /// <summary>
    /// Local position of the enemy icon list, read in Init2.
    /// </summary>
    public static Vector2 posMenuEnemyBase;

    // Message
    public static GameObject goMessageBase;
    public static GameObject goMessageDark;
    public static GameObject goMessage;
    public static GameObject goMessageFlash;

    // GameOver
    public static GameObject goGameOverBase;
    public static GameObject goGameOverContinueBase;
    public static GameObject goGameOverBtnContinueYes;
    public static GameObject goGameOverBtnContinueNo;
    public static GameObject goGameOverContinueCubeNum;
    public static GameObject goGameOverGiveUpBase;
    public static GameObject goGameOverBtnGiveUpYes;
    public static GameObject goGameOverBtnGiveUpNo;
    public static GameObject goGameOverNotEnoughCubeBase;

    // Cutin LimitBreak
    public static GameObject goCutinLBBase;
    public static GameObject goCutinLBScreenBase;
    public static GameObject[] goCutinLBScreen;
    public static GameObject goCutinLBLogoLB;
    public static GameObject goCutinLBLogoLBFlash;
    public static GameObject goCutinLBLogoSLB;
    public static GameObject[,] goCutinLBParts;
    public static GameObject goCutinLBFace;
    public static GameObject[] goCutinLBWhite;
    public static GameObject[] goCutinLBShattered;
    public static GameObject[] goCutinLBBG;
    public static GameObject[] goCutinLBBGSuper;
    /// <summary>
    /// Resting local positions of the four limit-break cutin screens, read in Init2.
    /// </summary>
    public static Vector2[] posCutinLBScreen;
    /// <summary>
    /// Start positions for each limit-break screen, 500 units diagonally away from its resting
    /// position.
    /// </summary>
    public static Vector2[] posCutinLBScreenStart;

    // Cutin Skill
    public static GameObject goCutinSkillBase;
    public static GameObject goCutinSkillScreenBase;
    public static GameObject[] goCutinSkillScreen;
    public static GameObject goCutinSkillFace;
    public static GameObject[] goCutinSkillParts;
    public static GameObject goCutinSkillNoticeBase;
    public static GameObject goCutinSkillNoticeName;
    public static GameObject goCutinSkillNoticeDetail;
    /// <summary>
    /// Resting local positions of the two skill cutin screens.
    /// </summary>
    public static Vector2[] posCutinSkillScreen;

    // Cutin Warning
    public static GameObject goCutinWarningBase;
    public static GameObject goCutinWarningBack;
    public static GameObject[] goCutinWarningWindowFrame;
    public static GameObject goCutinWarningWindowString;
    public static GameObject goCutinWarningWindowBack;
    /// <summary>
    /// Local positions of the two warning window frames, read in Init2.
    /// </summary>
    public static Vector2[] posCutinWarningWindowFrame;

    // Cutin Boss
    public static GameObject goCutinBossDramaTheater;
    public static GameObject goCutinBossBase;
    public static GameObject goCutinBossScreenBase;
    public static GameObject goCutinBossStand;
    public static GameObject goCutinBossScreen;
    public static GameObject goCutinBossZenmaroid;
    public static GameObject[] goCutinBossZenmaroidParts;
    public static GameObject goCutinBossTxtZenmaroidName;
    public static GameObject goCutinBossTxtName;
    public static GameObject goCutinBossTxtPosition;
    /// <summary>
    /// Local positions of the boss cutin elements, read in Init2 before any of them are moved.
    /// </summary>
    public static Vector2 posCutinBossStand;
    public static Vector2 posCutinBossZenmaroid;
    public static Vector2 posCutinBossTxtZenmaroidName;
    public static Vector2 posCutinBossTxtName;
    public static Vector2 posCutinBossTxtPosition;

    // SkillNotice
    public static GameObject goSkillNoticeBase;
    public static GameObject goSkillNoticeName;
    public static GameObject goSkillNoticeDetail;
    public static GameObject goSkillNoticeRestReload;
    public static GameObject goSkillNoticeExecuteBtn;
    public static Vector2 posSkillNoticeBase;

    // Result
    public static GameObject goResultBgScreen1;
    public static GameObject goResultBgScreen2;
    public static GameObject goResultQuestCategory;
    public static GameObject goResultQuestName;
    public static GameObject goResultCardsBase;
    public static GameObject goResultCharacterBase;
    public static GameObject goResultCharacterName;
    public static GameObject goResultCharacterFace;
    public static GameObject goResultSpeakBase;
    public static GameObject goResultSpeak;
    public static GameObject goResultBonusBase;
    public static GameObject[] goResultCardBase;
    public static GameObject[] goResultCardReverse;
    public static GameObject[] goResultCardBack;
    public static GameObject[] goResultCardFrame;
    public static GameObject[] goResultCardUnitVisual;
    public static GameObject goResultBonusTurn;
    public static GameObject goResultBonusCombo;
    public static GameObject goResultBonusKilled;
    public static GameObject goResultBonusRate;
    public static GameObject goResultBonusExp;
    public static GameObject goResultBonusCoin;
    /// <summary>
    /// Local scale of each result card back, read in Init3.
    /// </summary>
    public static Vector2[] scaleResultCard;
    public static GameObject goResultBonuslblExp;
    public static GameObject goResultBonuslblCoin;
    public static GameObject goResultCoinFXFrame;
    public static GameObject goResultGainedCoins;
    public static GameObject goBtnResultScreen;
    public static GameObject goBtnResultNext;

    // Tutorial
    public static GameObject goTutorial;
    public static GameObject[] goTutorialDramaTheater;
    public static GameObject[] goTutorialThumb;
    public static GameObject goTutorialSpotLight;
    public static GameObject goTutorialSpotLight_March1NoBullet;

    public static GameObject goBlackForBGFX;
    public static GameObject goScreenLog;

    /**
     * ローディング画面の初期化
     * QuestPageQuestCode.cs(Start)から一度だけ読み込まれる
     * SE/MUSは読み込んでいない
     */
    public static void Init1_LoadingScreen() {
        // The four panels are looked up by name. Every later lookup in this class runs relative to
        // one of them, so these lines must come first.
        goPanelGame = ManagerNGUI.Find("PanelGame");
        goPanelUI = ManagerNGUI.Find("PanelUI");
        goPanelBG = ManagerNGUI.Find("PanelBG");
        goPanelCutin = ManagerNGUI.Find("PanelCutin");

        // The game and cutin panels are hidden while loading. Init2 turns them back on as its
        // first step.
        goPanelGame.SetActive(false);
        goPanelCutin.SetActive(false);

        { // QuestNGUI.cs
            // The menubar children are cached through paths under the menubar, such as
            // limitBreak/LimitBreakGauge.
            goMenuBarBase = oCommon.FindChild(goPanelUI, "menubar");
            goBtnLimitBreak = oCommon.FindChild(goMenuBarBase, "limitBreak/btnMenubarLimitBreak");
            goLimitBreakGauge = oCommon.FindChild(goMenuBarBase, "limitBreak/LimitBreakGauge");
            goLimitBreakNum = oCommon.FindChild(goMenuBarBase, "limitBreak/LimitBreakNum");
            goStageNum = oCommon.FindChild(goMenuBarBase, "stageNum");
            goStageMax = oCommon.FindChild(goMenuBarBase, "stageMax");
            goTurnNum = oCommon.FindChild(goMenuBarBase, "turnNum");
            goBtnMenu = oCommon.FindChild(goMenuBarBase, "btnMenubarMenu");
            goBtnStart = oCommon.FindChild(goMenuBarBase, "btnMenubarStart");
            goSupporterFace = oCommon.FindChild(goMenuBarBase, "supporter/UnitVisual");
            goUIDark = oCommon.FindChild(goMenuBarBase, "dark");

            // All three menubar buttons start disabled. Hide disables them again at the end of
            // Init2.
            QuestCommon.EnableBtn(goBtnLimitBreak, false);
            QuestCommon.EnableBtn(goBtnMenu, false);
            QuestCommon.EnableBtn(goBtnStart, false);
            goSupporterFace.SetActive(false);
            goUIDark.SetActive(false);

            // Roots of the overlay groups under the UI panel. Init2 reactivates the same set
            // before it searches inside them.
            goSkillNoticeBase = oCommon.FindChild(goPanelUI, "skillNameAndDetail");
            goMessageBase = oCommon.FindChild(goPanelUI, "message");
            goGameOverBase = oCommon.FindChild(goPanelUI, "gameover");
            goHitComboBase = oCommon.FindChild(goPanelUI, "hitCombo");
            goIconNormalAttackBase = oCommon.FindChild(goPanelUI, "iconNormalAttack");
            goMenuBase = oCommon.FindChild(goPanelUI, "menu");
            goZenmaroidStatusBase = oCommon.FindChild(goPanelUI, "zenmaroidStatus");
            goIntervalPrizeBase = oCommon.FindChild(goPanelUI, "intervalPrize");
            goPosPanelGame = oCommon.FindChild(goPanelUI, "posPanelGame");
            goTutorial = oCommon.FindChild(goPanelUI, "tutorial");

            // Every overlay root is hidden during loading. The menubar itself stays visible with
            // its buttons disabled.
            goSkillNoticeBase.SetActive(false);
            goMessageBase.SetActive(false);
            goGameOverBase.SetActive(false);
            goHitComboBase.SetActive(false);
            goIconNormalAttackBase.SetActive(false);
            goMenuBase.SetActive(false);
            goZenmaroidStatusBase.SetActive(false);
            goIntervalPrizeBase.SetActive(false);
            goPosPanelGame.SetActive(false);
            goTutorial.SetActive(false);
        }

        // The QuestFX asset setup runs between the UI lookups and the background lookups.
        QuestFX.Init1_Asset();

        { //QuestFX.cs
            goBG = oCommon.FindChild(goPanelBG, "bg");
            // The ground and sky bases sit under "bg". The tiles and sky sprite are found inside
            // them.
            goBGGroundBase = oCommon.FindChild(goBG, "groundBase");
            goBGGround = new GameObject[2];
            goBGGround[0] = oCommon.FindChild(goBGGroundBase, "bg_low_a"); //Bgフロア スクロール処理用に、二つ置く QuestFX.csにて読み込み
            goBGGround[1] = oCommon.FindChild(goBGGroundBase, "bg_low_b");

            goBGSkyBase = oCommon.FindChild(goBG, "skyBase");
            goBGSky = oCommon.FindChild(goBGSkyBase, "bg"); //Bg空 QuestFX.csにて読み込み
            // The base positions are read before goBG is disabled on the last line of this block.
            posBGGroundBase = goBGGroundBase.transform.localPosition;
            posBGSkyBase = goBGSkyBase.transform.localPosition;

            goBG.SetActive(false);
        }

        { // QuestPageQuestCode.cs
            // The loading screen is placed at the panel origin, given an opaque white sprite tint,
            // and left inactive.
            goLoadingScreen = oCommon.FindChild(goPanelUI, "loadingScreen");
            oCommon.SetObjectPos(goLoadingScreen, 0.0f, 0.0f);
            oCommon.SetUISpriteColor(goLoadingScreen, 1.0f, 1.0f, 1.0f, 1.0f);
            goLoadingScreen.SetActive(false);
        }
    }

    /**
     * 戦闘シーンの初期化
     * QuestPageQuestCode.cs(LoadPanelBG)から読み込まれる
     */
    public static void Init2_Main() {
        // The panels and overlay roots hidden by Init1 are turned on before anything under them is
        // looked up or cloned. Hide resets visibility at the end.
        goPanelGame.SetActive(true);
        goPanelCutin.SetActive(true);

        goMenuBarBase.SetActive(true);
        goSkillNoticeBase.SetActive(true);
        goMessageBase.SetActive(true);
        goGameOverBase.SetActive(true);
        goHitComboBase.SetActive(true);
        goIconNormalAttackBase.SetActive(true);
        goMenuBase.SetActive(true);
        goZenmaroidStatusBase.SetActive(true);
        goIntervalPrizeBase.SetActive(true);
        goPosPanelGame.SetActive(true);
        goTutorial.SetActive(true);
        /* QuestNGUI.cs (Start()) */
        {
            // Every unit array is sized [2 sides, 6 slots]. The part arrays add 4 parts, and the
            // condition arrays add 9 entries.
            goZenmaroidSide = new GameObject[2];
            posZenmaroidSide = new Vector2[ 2 ];
            goZenmaroidBase = new GameObject[2,6];
            goZenmaroid = new GameObject[2,6];
            goZenmaroidParts = new GameObject[2,6,4]; //[,,0]はBody
            goZenmaroidLoadingIcon = new GameObject[2,6];
            goZenmaroidNo_Debug = new GameObject[2,6];
            goZenmaroidShadow = new GameObject[2,6];
            goZenmaroidStatus = new GameObject[2,6];
            goZenmaroidStatusPosByOrder = new GameObject[2,6];
            goHPBar = new GameObject[2,6];
            goHPNum = new GameObject[2,6];
            goDamageNumBase = new GameObject[2,6];
            goDamageNum = new GameObject[2,6];
            goBtnSight = new GameObject[ 6 ];
            goCondition = new GameObject[2,6,9];
            goConditionDebugInfo = new GameObject[2,6,9];
            goZenmaroidOverall = new GameObject[2,6];

            posZenmaroidBaseInit = new Vector2[ 2,6 ];
            // Side 0 layout. Slots 0–2 form a staggered column at x 160/130/100 with y -130/0/130.
            // Slots 3–5 repeat those heights 420 further right, at 580/550/520.
            posZenmaroidBaseInit[0,0] = new Vector2( 160f, -130f );
            posZenmaroidBaseInit[0,1] = new Vector2( 130f ,   0f );
            posZenmaroidBaseInit[0,2] = new Vector2( 100f,  130f );

            posZenmaroidBaseInit[0,3] = new Vector2( 580f, -130f );
            posZenmaroidBaseInit[0,4] = new Vector2( 550f ,   0f );
            posZenmaroidBaseInit[0,5] = new Vector2( 520f,  130f );

            // Side 1 mirrors side 0 with negated x values. For example, slot 4 is at (-550, 0).
            posZenmaroidBaseInit[1,0] = new Vector2(-160f, -130f );
            posZenmaroidBaseInit[1,1] = new Vector2(-130f ,   0f );
            posZenmaroidBaseInit[1,2] = new Vector2(-100f,  130f );

            posZenmaroidBaseInit[1,3] = new Vector2(-580f, -130f );
            posZenmaroidBaseInit[1,4] = new Vector2(-550f ,   0f );
            posZenmaroidBaseInit[1,5] = new Vector2(-520f,  130f );

            posZenmaroidBase = new Vector2[2,6];
            posZenmaroidBaseFront = new Vector2[2,6];
            posZenmaroidBaseBack = new Vector2[2,6];
            posZenmaroidStatusPosByOrder = new Vector2[ 2,3 ];
            // Row offsets for the posByOrder child of each status panel. The middle row's x is
            // MECH_BACK_LEN, which is 150.
            posZenmaroidStatusPosByOrder[0,0] = new Vector2( 120f, 16f );
            posZenmaroidStatusPosByOrder[0,1] = new Vector2( QuestObj.MECH_BACK_LEN, 36f );
            posZenmaroidStatusPosByOrder[0,2] = new Vector2( 180f, 56f );

            posZenmaroidStatusPosByOrder[1,0] = new Vector2( 120f, 16f );
            posZenmaroidStatusPosByOrder[1,1] = new Vector2( QuestObj.MECH_BACK_LEN, 36f );
            posZenmaroidStatusPosByOrder[1,2] = new Vector2( 180f, 56f );

            for( int side = 0; side < 2; side++ )
            {
                // Side containers are named zenmaroidSide0 and zenmaroidSide1. Their local
                // positions are kept for the sight math below.
                goZenmaroidSide[side] = oCommon.FindChild( goPanelGame, "zenmaroidSide"+side );
                posZenmaroidSide[ side ] = goZenmaroidSide[side].transform.localPosition;
                for( int i = 0; i < 6; i++ ){
                    // i == 0 : 基準
                    // i != 0 : iから複製
                    if( i == 0 )
                    {
                        // The slot-0 template for each side is found by name, for example
                        // zenmaroidBase10 for side 1.
                        goZenmaroidBase[side,i] = oCommon.FindChild( goZenmaroidSide[side], "zenmaroidBase"+side+"0" );
                    }
                    else
                    {
                        // Slots 1–5 are cloned from the side's template under the same container
                        // and given the name zenmaroidBase plus side and slot. For example, side 1
                        // slot 4 becomes zenmaroidBase14.
                        goZenmaroidBase[side,i] = oCommon.CloneObject( goZenmaroidSide[side], "zenmaroidBase"+side+"0", "zenmaroidBase" + @side+""+i );
                    }
                    // The layout position is applied to the object and recorded in
                    // posZenmaroidBase, so both start equal.
                    goZenmaroidBase[side,i].transform.localPosition = posZenmaroidBaseInit[side,i];
                    posZenmaroidBase[side,i] = posZenmaroidBaseInit[side,i];

                    // Each clone's inner unit still carries the template's name, zenmaroid{side}0,
                    // so it is found by that name. It is then renamed so that every slot gets a
                    // distinct name.
                    goZenmaroid[side,i] = oCommon.FindChild( goZenmaroidBase[side,i], "zenmaroid"+side+"0" );
                    if( i != 0 )
                    {
                        goZenmaroid[side,i].name = "zenmaroid"+ @side+""+i;
                    }
                    // Parts and the loading indicator are reached through fixed paths under
                    // ZenmaroidOverall, in the order Body, Arm1, Arm2, Arm3.
                    goZenmaroidOverall[side,i] = oCommon.FindChild( goZenmaroid[side,i], "ZenmaroidOverall" );
                    goZenmaroidParts[side,i,0] = oCommon.FindChild( goZenmaroidOverall[side,i], "Container/Body" );
                    goZenmaroidParts[side,i,1] = oCommon.FindChild( goZenmaroidOverall[side,i], "Container/Arm1" );
                    goZenmaroidParts[side,i,2] = oCommon.FindChild( goZenmaroidOverall[side,i], "Container/Arm2" );
                    goZenmaroidParts[side,i,3] = oCommon.FindChild( goZenmaroidOverall[side,i], "Container/Arm3" );
                    goZenmaroidLoadingIcon[side,i] = oCommon.FindChild( goZenmaroidOverall[side,i], "Container/LoadingIndicator" );

                    if( i == 0 )
                    {
                        // Status panels follow the same template pattern under
                        // goZenmaroidStatusBase. They are named only by side and slot, for example
                        // "03" for side 0 slot 3.
                        goZenmaroidStatus[side,i] = oCommon.FindChild( goZenmaroidStatusBase, ""+side+"0" );
                    }
                    else
                    {
                        goZenmaroidStatus[side,i] = oCommon.CloneObject( goZenmaroidStatusBase, ""+side+"0", ""+@side+""+i );
                    }
                    goZenmaroidStatusPosByOrder[side,i] = oCommon.FindChild( goZenmaroidStatus[side,i], "posByOrder" );
                    // Slots 3–5 reuse the row offsets of slots 0–2. For example, slot 4 uses row
                    // 1, which is (150, 36).
                    if( i < 3 )
                    {
                        goZenmaroidStatusPosByOrder[side,i].transform.localPosition = posZenmaroidStatusPosByOrder[side,i];
                    }
                    else
                    {
                        goZenmaroidStatusPosByOrder[side,i].transform.localPosition = posZenmaroidStatusPosByOrder[side,i-3];
                    }
                    goHPBar[side,i] = oCommon.FindChild( goZenmaroidStatusPosByOrder[side,i], "hpBar" );
                    goHPNum[side,i] = oCommon.FindChild( goZenmaroidStatusPosByOrder[side,i], "hpNum" );
                    goDamageNumBase[side,i] = oCommon.FindChild( goZenmaroidStatusPosByOrder[side,i], "damageNumBase" );
                    // The leader marker is copied into every clone, so it is hidden on every slot
                    // except 0.
                    GameObject goLeader = oCommon.FindChild( goZenmaroidStatusPosByOrder[side,i], "leader" );
                    if( i != 0 )
                    {
                        goLeader.SetActive( false );
                    }

                    goDamageNum[side,i] = oCommon.FindChild( goDamageNumBase[side,i], "damageNum" );
                    goZenmaroidNo_Debug[side,i] = oCommon.FindChild( goZenmaroidStatusPosByOrder[side,i], "noDebug" );
                    // The debug label shows side and slot, for example "15" for side 1 slot 5.
                    oCommon.SetUILabelText( goZenmaroidNo_Debug[side,i], ""+side+""+i );
                    for( int k = 0; k < (int)Q_CONDITION_TYPE.END; k++ )
                    {
                        // Condition children are named "condition/" plus the index, an underscore,
                        // and the enum value's name, so the hierarchy must match
                        // Q_CONDITION_TYPE's order and names.
                        goCondition[side,i,k] = oCommon.FindChild( goZenmaroidStatusPosByOrder[side,i], "condition/"+k+"_"+(Q_CONDITION_TYPE)k );
                        goConditionDebugInfo[side,i,k] = oCommon.FindChild( goCondition[side,i,k], "debugInfo" );
                    }

                    // Only side 1 slots carry a sight button. Clones are renamed like the units,
                    // for example btnSight13.
                    if( side == 1 )
                    {
                        goBtnSight[ i ] = oCommon.FindChild( goZenmaroidBase[side,i], "btnSight"+side+"0" );
                        if( i != 0 )
                        {
                            goBtnSight[ i ].name = "btnSight"+ @side+""+i;
                        }
                    }
                    goZenmaroidShadow[side, i] = oCommon.FindChild( goZenmaroid[side,i], "shadow" );
                }

                // Back and front positions are computed per row and written to both slot i and
                // slot i+3. This means slots 3–5 take row i's values, not their own layout
                // positions.
                for( int i = 0; i < 3; i++ )
                {
                    if( side == 0 )
                    {
                        //自軍のフロントポジションは zenmaroid[0,1] に合わせて高さを統一しておく
                        //自軍のフロントポジション + MECH_BACK_LEN が[,X] のポジション + MECH_BACK_LEN
                        posZenmaroidBaseFront[side,i] = new Vector2( 124f, goZenmaroidBase[side,1].transform.localPosition.y );
                        // Side 0 back position is slot i's current x plus 150 at the same y. For
                        // slot 0 at (160, -130), this gives (310, -130), and slot 3 receives the
                        // same value.
                        posZenmaroidBaseBack[side,i] = new Vector2( goZenmaroidBase[side,i].transform.localPosition.x + QuestObj.MECH_BACK_LEN, goZenmaroidBase[side,i].transform.localPosition.y );

                        posZenmaroidBaseFront[side,i+3] = new Vector2( 124f, goZenmaroidBase[side,1].transform.localPosition.y );
                        posZenmaroidBaseBack[side,i+3] = new Vector2( goZenmaroidBase[side,i].transform.localPosition.x + QuestObj.MECH_BACK_LEN, goZenmaroidBase[side,i].transform.localPosition.y );
                    }
                    else
                    {
                        // Side 1 uses the mirrored front x of -124, and its back x is slot i's x
                        // minus 150. For slot 1 at (-130, 0), this gives (-280, 0).
                        posZenmaroidBaseFront[side,i] = new Vector2( -124f, goZenmaroidBase[side,1].transform.localPosition.y );
                        posZenmaroidBaseBack[side,i] = new Vector2( goZenmaroidBase[side,i].transform.localPosition.x - QuestObj.MECH_BACK_LEN, goZenmaroidBase[side,i].transform.localPosition.y );

                        posZenmaroidBaseFront[side,i+3] = new Vector2( -124f, goZenmaroidBase[side,1].transform.localPosition.y );
                        posZenmaroidBaseBack[side,i+3] = new Vector2( goZenmaroidBase[side,i].transform.localPosition.x - QuestObj.MECH_BACK_LEN, goZenmaroidBase[side,i].transform.localPosition.y );
                    }
                }
            }
            posCondition = new Vector2[ 2,9 ];

            // Condition icons are spaced 36 apart. On side 0, index j sits at -36*(END-1-j), so
            // the last index is at 0. On side 1, index 0 is at 0 and later ones move left.
            for( int j = 0; j < (int)Q_CONDITION_TYPE.END ; j++ )
            {
                posCondition[0,j] = new Vector2( -36.0f * ( (int)Q_CONDITION_TYPE.END -1 -j) ,
                                                   0 );
                posCondition[1,j] = new Vector2( -36.0f * j,
                                                   0 );

            }
            // World-space distance between slot 0 of each side. It uses transform.position, not
            // the local positions used elsewhere in this method.
            QuestFX.m_fWorldDistance00to10 = oCommon.Get2PosDistance(goZenmaroidBase[0,0].transform.position, goZenmaroidBase[1,0].transform.position);

            {//QuestShot.cs
                goSight = oCommon.FindChild( goPosPanelGame, "sight" );

                posSight = new Vector2[3];
                for( int j = 0; j < 3; j++ )
                {
                    // Sight j is the side 1 container position plus slot j's position. For
                    // example, slot 0 adds (-160, -130) to the container position.
                    posSight[j] = new Vector2(posZenmaroidSide[1].x + posZenmaroidBase[1,j].x, posZenmaroidSide[1].y + posZenmaroidBase[1,j].y);
                 }
            }

            goIconNormalAttackAirAssault = oCommon.FindChild( goIconNormalAttackBase, "airAssault" );
            goIconNormalAttackFlash = oCommon.FindChild( goIconNormalAttackBase, "flash" );
            goIconNormalAttackOverCrush = oCommon.FindChild( goIconNormalAttackBase, "overCrush" );
            goIconNormalAttackFinishShot = oCommon.FindChild( goIconNormalAttackBase, "finishShot" );

            goIconTeaming = oCommon.FindChild( goIconNormalAttackBase, "teaming" );
            goIconTeamingNameBase = oCommon.FindChild( goIconNormalAttackBase, "teamingName" );
            goIconTeamingName = oCommon.FindChild( goIconTeamingNameBase, "name" );

            // Color masks mirror the unit grid. Each [side, n] is found at
            // FX/zenmaroidColorMask/{side}/{n}, with parts body and arm1–arm3 in the same index
            // order as goZenmaroidParts.
            goZenmaroidColorMaskBase = new GameObject[2, 6];
            goZenmaroidColorMaskParts = new GameObject[2, 6, 4];

            for( int side = 0; side < goZenmaroidColorMaskParts.GetLength(0) ; side++ )
            {
                for( int n = 0; n < goZenmaroidColorMaskParts.GetLength(1) ; n++ )
                {
                    goZenmaroidColorMaskBase[side,n] = oCommon.FindChild( goPanelGame, "FX/zenmaroidColorMask/"+side+"/"+n );
                    goZenmaroidColorMaskParts[side, n, 0] = oCommon.FindChild( goZenmaroidColorMaskBase[side,n], "body" );
                    goZenmaroidColorMaskParts[side, n, 1] = oCommon.FindChild( goZenmaroidColorMaskBase[side,n], "arm1" );
                    goZenmaroidColorMaskParts[side, n, 2] = oCommon.FindChild( goZenmaroidColorMaskBase[side,n], "arm2" );
                    goZenmaroidColorMaskParts[side, n, 3] = oCommon.FindChild( goZenmaroidColorMaskBase[side,n], "arm3" );
                }
            }
            goDarkForBossBG = oCommon.FindChild(goPanelGame, "darkForBossBG");
            goDarkForFinishShot = oCommon.FindChild(goPanelGame, "darkForFinishShot");

            goArms = oCommon.FindChild( goPosPanelGame, "QuestArmsView" );
            // Assigning a Vector2 to localPosition sets z to 0. posArms is read back afterwards,
            // so it holds exactly (702, -300).
            goArms.transform.localPosition = new Vector2(702f, -300f);
            posArms = goArms.transform.localPosition;

            goArmBar = new GameObject[ 3 ];

            goBtnArm = new GameObject[3,3];
            goBtnUsedArm = new GameObject[3,3];
            goBtnUnableArm = new GameObject[3,3];
            goBtnSkillFlashArm = new GameObject[ 3,3 ];
            goArmBulletsCircle = new GameObject[ 3,3 ];
            goArmBullets = new GameObject[ 3,3 ];
            goArmBulletsInfinite = new GameObject[3,3];
            goArmDebugHitNum = new GameObject[3,3];
            uilabelArmDebugHitNum = new UILabel[3,3];

            // The arms view's component supplies the buttons directly through armList, which is
            // flattened row by row: 3 bars of 3 entries each.
            QuestArmsView questArmsView = goArms.GetComponent<QuestArmsView>();
            for( int q = 0; q < 3;q++ )
            {
                goArmBar[q] = oCommon.FindChild( goArms, "bar"+q );

                for( int w = 0; w < 3;w++ )
                {
                    goBtnArm[q,w] = questArmsView.armList[q*3+w].goBtnArm;
                    goBtnUsedArm[q,w] = questArmsView.armList[q*3+w].goBtnUsed;
                    goBtnUnableArm[q,w] = questArmsView.armList[q*3+w].goBtnUnable;
                    goBtnSkillFlashArm[q,w] = questArmsView.armList[q*3+w].goBtnSkillFlash;
                    goArmBulletsCircle[q,w] = questArmsView.armList[q*3+w].goBulletCircle;
                    goArmBullets[q,w] = questArmsView.armList[q*3+w].goBulletNum;
                    goArmBulletsInfinite[q,w] = questArmsView.armList[q*3+w].goInfinite;
                    goArmDebugHitNum[q,w] = questArmsView.armList[q*3+w].goDebugHitNum;
                    uilabelArmDebugHitNum[q,w] = goArmDebugHitNum[q,w].GetComponent<UILabel>(); 
                }
            }
            goArmDark = questArmsView.goDark;
            goArmMiss = oCommon.FindChild(goArms, "miss");

            // The arms dark sprite is resized to 1000×1000 after its reference is taken from
            // QuestArmsView.
            UISprite uisArmDark = goArmDark.GetComponent<UISprite>();
            uisArmDark.width = 1000;
            uisArmDark.height = 1000;

            // Called after every arms reference has been cached from the view.
            questArmsView.UseForQuest();

            goMenuPlayerFace = new GameObject[ 6 ];
            goMenuPlayerFaceEmpty = new GameObject[ 6 ];
            goMenuPlayerFaceGray = new GameObject[ 6 ];

            for( int i = 0; i < 6; i++ )
            {
                // Each of the six menu entries has face, empty and gray variants under
                // playerFaceList/{i}.
                goMenuPlayerFace[i] = oCommon.FindChild( goMenuBase, "playerFaceList/"+i+"/face" );
                goMenuPlayerFaceEmpty[i] = oCommon.FindChild( goMenuBase, "playerFaceList/"+i+"/empty" );
                goMenuPlayerFaceGray[i] = oCommon.FindChild( goMenuBase, "playerFaceList/"+i+"/gray" );
            }
            goMenuEnemyBase = oCommon.FindChild( goMenuBase, "enemyIconList" );
            posMenuEnemyBase = goMenuEnemyBase.transform.localPosition;
            goMenuEnemyIcon = new GameObject[ 6 ];
            goMenuEnemyGray = new GameObject[ 6 ];

            for( int i = 0; i < 6; i++ )
            {
                goMenuEnemyIcon[i] = oCommon.FindChild( goMenuEnemyBase, ""+i+"/icon" );
                goMenuEnemyGray[i] = oCommon.FindChild( goMenuEnemyBase, ""+i+"/gray" );
            }

            // Twelve prize cards, named with Get0PaddingNumber(i, 2) under prize/cardList.
            goMenuCard = new GameObject[ 12 ];

            for( int i = 0; i < 12; i++ )
            {
                goMenuCard[i] = oCommon.FindChild( goMenuBase, "prize/cardList/"+oCommon.Get0PaddingNumber( i,2 ));
            }
            goMenuTxtCoin = oCommon.FindChild( goMenuBase, "prize/txtCoin" );
            goMenuGiveUpBase = oCommon.FindChild( goMenuBase, "giveup" );

            goHitNum = oCommon.FindChild( goHitComboBase, "hitNum" );
            goHitNumFlash = oCommon.FindChild( goHitComboBase, "hitNumFlash" );
            goComboNum = oCommon.FindChild( goHitComboBase, "comboNum" );

            goIntervalPrizeCoinBase = oCommon.FindChild( goIntervalPrizeBase, "coin" );
            goIntervalPrizeCoinIcon = oCommon.FindChild( goIntervalPrizeCoinBase, "icon" );
            goIntervalPrizeCoinNum = oCommon.FindChild( goIntervalPrizeCoinBase, "num" );
            goIntervalPrizeCardBase = oCommon.FindChild( goIntervalPrizeBase, "card" );
            goIntervalPrizeCard = new GameObject[12];
            for( int i = 0; i < 12; i++ )
            {
                goIntervalPrizeCard[i] = oCommon.FindChild( goIntervalPrizeCardBase, ""+oCommon.Get0PaddingNumber( i, 2 ));
            }
            goIntervalPrizeDark = oCommon.FindChild( goIntervalPrizeBase, "dark" );

            goMessageDark = oCommon.FindChild(goMessageBase, "dark");
            goMessage = oCommon.FindChild(goMessageBase, "message");
            goMessageFlash = oCommon.FindChild(goMessageBase, "messageFlash");

            // The continue and give-up dialogs are children of the game-over root. The cube count
            // sits under the Yes button of the continue dialog.
            goGameOverContinueBase = oCommon.FindChild( goGameOverBase, "continue" );
            goGameOverBtnContinueYes = oCommon.FindChild( goGameOverContinueBase, "btnGameOverContinueYes" );
            goGameOverBtnContinueNo = oCommon.FindChild( goGameOverContinueBase, "btnGameOverContinueNo" );
            goGameOverContinueCubeNum = oCommon.FindChild( goGameOverBtnContinueYes, "cubeNum" );
            goGameOverGiveUpBase = oCommon.FindChild( goGameOverBase, "giveup" );
            goGameOverBtnGiveUpYes = oCommon.FindChild( goGameOverGiveUpBase, "btnGameOverGiveupYes" );
            goGameOverBtnGiveUpNo = oCommon.FindChild( goGameOverGiveUpBase, "btnGameOverGiveupNo" );
            goGameOverNotEnoughCubeBase = oCommon.FindChild( goGameOverBase, "notEnoughCube" );
        }

        { //QuestLimitBreakCutin.cs, QuestSkillCutin.cs
            goCutinLBLogoLB = oCommon.FindChild(goPanelCutin, "limitBreak/logo/lb");
            goCutinLBLogoLBFlash = oCommon.FindChild(goPanelCutin, "limitBreak/logo/lbFlash");
            goCutinLBLogoSLB = oCommon.FindChild(goPanelCutin, "limitBreak/logo/slb");
            goCutinLBScreen = new GameObject[ 4 ];
            goCutinLBParts = new GameObject[ 3,4 ];
            goCutinLBWhite = new GameObject[ 4 ];
            goCutinLBShattered = new GameObject[ 4 ];
            goCutinLBBG = new GameObject[ 4 ];
            goCutinLBBGSuper = new GameObject[ 4 ];
            posCutinLBScreen = new Vector2[ 4 ];

            goCutinLBBase = oCommon.FindChild(goPanelCutin, "limitBreak");
            goCutinLBScreenBase = oCommon.FindChild(goCutinLBBase, "screenBase");

            for( int i = 0; i < 4; i++ )
            {
                goCutinLBScreen[i] = oCommon.FindChild(goCutinLBScreenBase, "screen" + i);
                posCutinLBScreen[i] = goCutinLBScreen[i].transform.localPosition;
            }
            posCutinLBScreenStart = new Vector2[ 4 ];
            // Each limit-break screen starts 500 units off along a diagonal. Screen 0 starts
            // up-left, screen 1 down-left, screen 2 up-right and screen 3 down-right. A screen
            // resting at (0, 0) would start at (-500, 500) for index 0.
            posCutinLBScreenStart[0] = new Vector2( goCutinLBScreen[0].transform.localPosition.x-500f, goCutinLBScreen[0].transform.localPosition.y+500f );
            posCutinLBScreenStart[1] = new Vector2( goCutinLBScreen[1].transform.localPosition.x-500f, goCutinLBScreen[1].transform.localPosition.y-500f );
            posCutinLBScreenStart[2] = new Vector2( goCutinLBScreen[2].transform.localPosition.x+500f, goCutinLBScreen[2].transform.localPosition.y+500f );
            posCutinLBScreenStart[3] = new Vector2( goCutinLBScreen[3].transform.localPosition.x+500f, goCutinLBScreen[3].transform.localPosition.y-500f );

            // goCutinLBParts has 3 rows, so studios 0–2 supply unit parts. Studio 3 supplies the
            // face instead.
            for( int i = 0; i < goCutinLBParts.GetLength(0); i++ )
            {
                goCutinLBParts[i,0] = oCommon.FindChild( goCutinLBBase, "studioBase/studio"+i+"/center/zenmaroid/Body" );
                goCutinLBParts[i,1] = oCommon.FindChild( goCutinLBBase, "studioBase/studio"+i+"/center/zenmaroid/Arm1" );
                goCutinLBParts[i,2] = oCommon.FindChild( goCutinLBBase, "studioBase/studio"+i+"/center/zenmaroid/Arm2" );
                goCutinLBParts[i,3] = oCommon.FindChild( goCutinLBBase, "studioBase/studio"+i+"/center/zenmaroid/Arm3" );
            }
            goCutinLBFace = oCommon.FindChild( goCutinLBBase, "studioBase/studio3/center/face" );
            // The white, shattered and background objects are cached for all four studios.
            for( int i = 0; i < 4; i++ )
            {
                goCutinLBWhite[i] = oCommon.FindChild( goCutinLBBase, "studioBase/studio"+i+"/center/white" );
                goCutinLBShattered[i] = oCommon.FindChild( goCutinLBBase, "studioBase/studio"+i+"/center/FX_LB_Shattered" );
                goCutinLBBG[i] = oCommon.FindChild( goCutinLBBase, "studioBase/studio"+i+"/center/bg" );
                goCutinLBBGSuper[i] = oCommon.FindChild( goCutinLBBase, "studioBase/studio"+i+"/center/bgSuper" );
            }

            goCutinSkillBase = oCommon.FindChild(goPanelCutin, "skill");
            goCutinSkillScreenBase = oCommon.FindChild(goCutinSkillBase, "screenBase");
            goCutinSkillScreen = new GameObject[ 2 ];
            posCutinSkillScreen = new Vector2[ 2 ];

            for( int i = 0; i < goCutinSkillScreen.Length; i++ )
            {
                goCutinSkillScreen[i] = oCommon.FindChild(goCutinSkillScreenBase, "screen" + i);
                posCutinSkillScreen[i] = goCutinSkillScreen[i].transform.localPosition;
            }
            // In the skill cutin, studio0 holds the face and studio1 holds the unit parts.
            goCutinSkillFace = oCommon.FindChild( goCutinSkillBase, "studioBase/studio0/center/face" );

            goCutinSkillParts = new GameObject[ 4 ];
            goCutinSkillParts[0] = oCommon.FindChild( goCutinSkillBase, "studioBase/studio1/center/zenmaroid/Body" );
            goCutinSkillParts[1] = oCommon.FindChild( goCutinSkillBase, "studioBase/studio1/center/zenmaroid/Arm1" );
            goCutinSkillParts[2] = oCommon.FindChild( goCutinSkillBase, "studioBase/studio1/center/zenmaroid/Arm2" );
            goCutinSkillParts[3] = oCommon.FindChild( goCutinSkillBase, "studioBase/studio1/center/zenmaroid/Arm3" );

            goCutinSkillNoticeBase = oCommon.FindChild( goCutinSkillBase, "skillNameAndDetail" );
            goCutinSkillNoticeName = oCommon.FindChild( goCutinSkillNoticeBase, "name" );
            goCutinSkillNoticeDetail = oCommon.FindChild( goCutinSkillNoticeBase, "detail" );
            // The skill notice position comes from goSkillNoticeBase, which was found in Init1 and
            // reactivated at the start of this method.
            posSkillNoticeBase = goSkillNoticeBase.transform.localPosition;
            goSkillNoticeName = oCommon.FindChild( goSkillNoticeBase, "name" );
            goSkillNoticeDetail = oCommon.FindChild( goSkillNoticeBase, "detail" );

            goSkillNoticeRestReload = oCommon.FindChild( goSkillNoticeBase, "restReload" );
            goSkillNoticeExecuteBtn = oCommon.FindChild( goSkillNoticeBase, "btnExecuteSkill" );
            goCutinWarningBase = oCommon.FindChild(goPanelCutin, "warning");
            goCutinWarningBack = oCommon.FindChild(goCutinWarningBase, "back");
            goCutinWarningWindowFrame = new GameObject[2];
            posCutinWarningWindowFrame = new Vector2[2];
            for( int i = 0; i < 2; i++ )
            {
                // Both warning frames are found under "window" and their starting local positions
                // are stored.
                goCutinWarningWindowFrame[i] = oCommon.FindChild(goCutinWarningBase, "window/frame"+i);
                posCutinWarningWindowFrame[i] = goCutinWarningWindowFrame[i].transform.localPosition;
            }
            goCutinWarningWindowString = oCommon.FindChild(goCutinWarningBase, "window/text");
            goCutinWarningWindowBack = oCommon.FindChild(goCutinWarningBase, "window/back");

            // The boss talk theater sits under bossTalk, apart from the boss cutin root.
            goCutinBossDramaTheater = oCommon.FindChild( goPanelCutin, "bossTalk/DramaTheater" );
            goCutinBossBase = oCommon.FindChild( goPanelCutin, "boss" );
            goCutinBossScreenBase = oCommon.FindChild( goCutinBossBase, "screen" );
            goCutinBossStand = oCommon.FindChild( goCutinBossScreenBase, "stand" );
            posCutinBossStand = goCutinBossStand.transform.localPosition;
            goCutinBossScreen = oCommon.FindChild( goCutinBossScreenBase, "screen" );
            goCutinBossZenmaroid = oCommon.FindChild( goCutinBossBase, "studio/center/zenmaroid" );
            posCutinBossZenmaroid = goCutinBossZenmaroid.transform.localPosition;

            // Four boss unit parts, in the same Body, Arm1, Arm2, Arm3 order as the other part
            // arrays.
            goCutinBossZenmaroidParts = new GameObject[4];
            for( int i = 0; i < goCutinBossZenmaroidParts.GetLength(0); i++ )
            {
                goCutinBossZenmaroidParts[0] = oCommon.FindChild( goCutinBossBase, "studio/center/zenmaroid/Body" );
                goCutinBossZenmaroidParts[1] = oCommon.FindChild( goCutinBossBase, "studio/center/zenmaroid/Arm1" );
                goCutinBossZenmaroidParts[2] = oCommon.FindChild( goCutinBossBase, "studio/center/zenmaroid/Arm2" );
                goCutinBossZenmaroidParts[3] = oCommon.FindChild( goCutinBossBase, "studio/center/zenmaroid/Arm3" );
            }
            goCutinBossTxtZenmaroidName = oCommon.FindChild( goCutinBossBase, "txtZenmaroidName" );
            goCutinBossTxtName = oCommon.FindChild( goCutinBossBase, "txtName" );
            goCutinBossTxtPosition = oCommon.FindChild( goCutinBossBase, "txtPosition" );

            posCutinBossTxtZenmaroidName = goCutinBossTxtZenmaroidName.transform.localPosition;
            posCutinBossTxtName = goCutinBossTxtName.transform.localPosition;
            posCutinBossTxtPosition = goCutinBossTxtPosition.transform.localPosition;
        }

        { // QuestTutorial.cs
            // Twelve talk objects. Index 0 is found by the name of TALK_STATE value 0. Indexes
            // 1–11 are cloned from the object named after March1Start and named after their own
            // TALK_STATE value.
            goTutorialDramaTheater = new GameObject[ 12 ];

            for( int i = 0; i < 12; i++ )
            {
                if( i == 0 )
                {
                    goTutorialDramaTheater[i] = oCommon.FindChild( goTutorial, "DramaTheater"+(QuestTutorial.TALK_STATE)i );
                }
                else
                {
                    goTutorialDramaTheater[i] = oCommon.CloneObject( goTutorial, "DramaTheater"+(QuestTutorial.TALK_STATE.March1Start).ToString(), "DramaTheater"+((QuestTutorial.TALK_STATE)i).ToString() );
                }
            }
            goTutorialThumb = new GameObject[ 3 ];
            for( int i = 0; i < 3; i++ )
            {
                if( i == 0 )
                {
                    goTutorialThumb[i] = oCommon.FindChild( goTutorial, "FX_Thumb0" );
                }
                else
                {
                    // Thumb effects 1 and 2 are clones of FX_Thumb0 under the tutorial root.
                    goTutorialThumb[i] = oCommon.CloneObject( goTutorial, "FX_Thumb0", "FX_Thumb"+i );
                }
            }
            // The spotlights are found from the UI panel through the tutorial path, not from
            // goTutorial.
            goTutorialSpotLight = oCommon.FindChild( goPanelUI, "tutorial/TutorialSpotLight" );
            goTutorialSpotLight_March1NoBullet = oCommon.FindChild( goPanelUI, "tutorial/TutorialSpotLight_March1NoBullet" );

        }

        { // QuestFX.cs
            // Looked up with oCommon.Find from a path beginning /_Assets, not with FindChild under
            // a panel.
            goBlackForBGFX = oCommon.Find( "/_Assets/FX/BG/BlackForBGFX" );
        }
        goScreenLog = oCommon.FindChild(goPanelUI, "screenLog");

        // QuestFX panel setup runs after every reference above is set and before Hide.
        QuestFX.Init2_Panel();

        // Hide runs last, so the visibility set while caching ends up as the starting state.
        Hide();
    }

    /**
     * 戦闘クリア画面の初期化
     */
    public static void Init3_Result()
    {
        // The three result prefabs are placed under goPanelGame's parent at (-480, 320, 0). This
        // requires Init1 to have set goPanelGame.
        goPanelResult = oCommon.LoadPrefab("Quest/Result/PanelResult", goPanelGame.transform.parent.gameObject, -480.0f, 320.0f, 0.0f);
        goPanelResultCoins = oCommon.LoadPrefab("Quest/Result/PanelResultCoinFX", goPanelGame.transform.parent.gameObject, -480.0f, 320.0f, 0.0f);
        goPanelResultBack = oCommon.LoadPrefab("Quest/Result/PanelResultBack", goPanelGame.transform.parent.gameObject, -480.0f, 320.0f, 0.0f);

        goResultBgScreen1 = oCommon.FindChild(goPanelResult, "bg_screen1");
        goResultBgScreen2 = oCommon.FindChild(goPanelResult, "bg_screen2");
        goResultQuestCategory = oCommon.FindChild(goPanelResult, "titleL/txtQuestCategory");
        goResultQuestName = oCommon.FindChild(goPanelResult, "titleL/txtQuestName");
        goResultCharacterBase = oCommon.FindChild(goPanelResult, "character");
        goResultCharacterName = oCommon.FindChild(goResultCharacterBase, "name");
        goResultCharacterFace = oCommon.FindChild(goResultCharacterBase, "faceUnitVisual");
        goResultSpeakBase = oCommon.FindChild(goPanelResult, "speak");
        goResultSpeak = oCommon.FindChild(goResultSpeakBase, "text");

        goResultCardsBase = oCommon.FindChild(goPanelResult, "cards");

        // The card count of 12 is fixed here, and every other card array takes its length from
        // this one.
        goResultCardBase = new GameObject[12];
        goResultCardReverse = new GameObject[goResultCardBase.Length];
        goResultCardBack = new GameObject[goResultCardBase.Length];
        goResultCardFrame = new GameObject[goResultCardBase.Length];
        goResultCardUnitVisual = new GameObject[goResultCardBase.Length];
        scaleResultCard = new Vector2[ goResultCardBase.Length ];
        for( int i = 0; i < goResultCardBase.Length; i++ )
        {
            // Cards are named cardBase with a two-digit padded index, each with reverse, back,
            // frame and unit visual children.
            goResultCardBase[i] = oCommon.FindChild(goResultCardsBase, "cardBase" + oCommon.Get0PaddingNumber(i, 2));
            goResultCardReverse[i] = oCommon.FindChild(goResultCardBase[i], "cardReverse");
            goResultCardBack[i] = oCommon.FindChild(goResultCardBase[i], "cardBack");
            goResultCardFrame[i] = oCommon.FindChild(goResultCardBase[i], "cardFrame");
            goResultCardUnitVisual[i] = oCommon.FindChild(goResultCardBase[i], "cardUnitVisual");
            // The back's scale is read right after loading, before anything changes it.
            scaleResultCard[i] = goResultCardBack[i].transform.localScale;
        }
 
        goResultBonusBase = oCommon.FindChild(goPanelResult, "bonus");
        goResultBonusTurn = oCommon.FindChild(goResultBonusBase, "txtTurn");
        goResultBonusCombo = oCommon.FindChild(goResultBonusBase, "txtCombo");
        goResultBonusKilled = oCommon.FindChild(goResultBonusBase, "txtKilled");
        goResultBonusRate = oCommon.FindChild(goResultBonusBase, "rate");
        goResultBonusExp = oCommon.FindChild(goResultBonusBase, "txtExp");
        goResultBonusCoin = oCommon.FindChild(goResultBonusBase, "txtCoin");
        goResultBonuslblExp = oCommon.FindChild(goResultBonusBase, "lblExp");
        goResultBonuslblCoin = oCommon.FindChild(goResultBonusBase, "lblCoin");
        goResultCoinFXFrame = oCommon.FindChild(goPanelResult, "coinFX/coinFXFrame");
        // The coin counter lives in the separate coin-effect panel, not in PanelResult.
        goResultGainedCoins = oCommon.FindChild(goPanelResultCoins, "gaindCoinsBase/gaindCoins");

        goBtnResultScreen = oCommon.FindChild(goPanelResult, "btnResultScreen");
        goBtnResultNext = oCommon.FindChild(goPanelResult, "btnResultNext");

        // QuestFX result setup runs after all result references are set.
        QuestFX.LoadResult();

        // All three result panels start inactive.
        goPanelResult.SetActive(false);
        goPanelResultCoins.SetActive(false);
        goPanelResultBack.SetActive(false);
    }

    /**
     * 初期化時の状態にする
     * Init2の最後に呼び出される
     */
    private static void Hide() {
        // The game and UI panels stay on. Some overlay roots, such as goMessageBase,
        // goGameOverBase and goZenmaroidStatusBase, also stay active while their children are
        // hidden.
        goPanelGame.SetActive(true);
        // goHitComboBase, goIntervalPrizeBase, goMenuBase and goSkillNoticeBase were switched on
        // at the start of Init2 and are switched off again here.
        goHitComboBase.SetActive(false);
        goIconNormalAttackAirAssault.SetActive(false);
        goIconNormalAttackFlash.SetActive(false);
        goIconNormalAttackOverCrush.SetActive(false);
        goIconNormalAttackFinishShot.SetActive(false);
        goIconTeaming.SetActive(false);
        goIconTeamingNameBase.SetActive(false);
        goArms.SetActive(false);
        goArmDark.SetActive(false);
        goArmMiss.SetActive(false);
        goSupporterFace.SetActive(false);
        goUIDark.SetActive(false);
        goDarkForBossBG.SetActive(false);
        goDarkForFinishShot.SetActive(false);
        goMessageDark.SetActive(false);
        goMessage.SetActive(false);
        goMessageFlash.SetActive(false);
        goIntervalPrizeBase.SetActive(false);
        goMenuBase.SetActive(false);
        goGameOverContinueBase.SetActive(false);
        goGameOverGiveUpBase.SetActive(false);
        goGameOverNotEnoughCubeBase.SetActive(false);

        goPanelUI.SetActive(true);
        // All three menubar buttons are disabled again, as they were in Init1.
        QuestCommon.EnableBtn(goBtnMenu, false);
        QuestCommon.EnableBtn(goBtnLimitBreak, false);
        QuestCommon.EnableBtn(goBtnStart, false);

        // The cutin children are hidden first, and then the whole cutin panel is disabled.
        goCutinLBBase.SetActive(false);
        for( int i = 0; i < 4; i++ )
        {
            goCutinLBScreen[i].SetActive(false);
        }

        goCutinSkillBase.SetActive(false);

        goSkillNoticeBase.SetActive(false);
        goCutinWarningBase.SetActive(false);
        goCutinBossDramaTheater.SetActive(false);
        goCutinBossBase.SetActive(false);
        goCutinBossScreen.SetActive(false);
        goPanelCutin.SetActive(false);

        // Every unit slot is made active and moved to its back position. Side 0 slot 4 takes row
        // 1's back position, which is (280, 0). Shadows, debug numbers and all condition icons are
        // hidden.
        for( int i = 0; i < 2; i++ )
        {
            goZenmaroidSide[i].SetActive(true);
            for( int j = 0; j < 6; j++ )
            {
                goZenmaroidBase[i,j].SetActive(true);
                oCommon.SetObjectPos(goZenmaroidBase[i,j], posZenmaroidBaseBack[i,j].x, posZenmaroidBaseBack[i,j].y);
                goZenmaroidShadow[i, j].SetActive(false);
                goZenmaroidNo_Debug[i,j].SetActive(false);
                for( int k = 0; k < (int)Q_CONDITION_TYPE.END; k++ )
                {
                    goCondition[i,j,k].SetActive(false);
                    goConditionDebugInfo[i,j,k].SetActive(false);
                }
            }
        }
        goSight.SetActive( false );

        // Every color mask in the 2×6 grid is hidden, with loop bounds taken from the array's
        // size.
        for( int i = 0; i < goZenmaroidColorMaskParts.GetLength(0) ; i++ )
        {
            for( int n = 0; n < goZenmaroidColorMaskParts.GetLength(1) ; n++ )
            {
                goZenmaroidColorMaskBase[i,n].SetActive(false);
            }
        }

        // All 12 talk objects, the 3 thumb effects and both spotlights start hidden.
        for( int i = 0; i < 12; i++ )
        {
            goTutorialDramaTheater[i].SetActive(false);
        }
        for( int i = 0; i < 3; i++ )
        {
            goTutorialThumb[i].SetActive(false);
        }
        goTutorialSpotLight.SetActive(false);
        goTutorialSpotLight_March1NoBullet.SetActive(false);

        goScreenLog.SetActive(false);

    }

}
