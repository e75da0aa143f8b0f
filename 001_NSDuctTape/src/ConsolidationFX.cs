/*
 * Plays a timed fusion effect as a state machine. Static Start finds the component on "UI Root
 * (2D)" and calls _Init, which caches the scene objects and rest positions and enters
 * FEEDS_APPEAR. Update adds frame time to m_fTimerSec and handles the current state. Each state
 * animates while the timer is inside its window, then snaps to its final values and moves to the
 * next state once the timer is past it. At whiteout it calls ConsolidationScene.OnWhiteout, whose
 * result picks which markers slide in, and at the end it calls OnAnimationEnd.
 */
using UnityEngine;

public class ConsolidationFX : MonoBehaviour
{
    /// <summary>
    /// The states run in this order. LEVELUP has no case in Update, so once it is reached only the
    /// timer keeps changing.
    /// </summary>
    enum STATE
    {
        FEEDS_APPEAR,         // Feeds出現
        FEEDS_TO_LIGHT,       // 光になる
        FEEDS_DISAPPEAR,      // Eaterに吸い込まれて消える
        FLASH_WHITEOUT,       // ホワイトアウト
        RESULT_APPEAR,        // 結果出現
        LEVELUP               // レベルアップ開始
    }

    private STATE m_eState;

    private ConsolidationScene m_clsConsolidationScene;

    private GameObject m_goFeeds;

    /// <summary>
    /// These four lists are filled together, one entry per feed, so index i names the same feed in
    /// each. Update indexes them all with one loop counter.
    /// </summary>
    private System.Collections.Generic.List<GameObject> m_goFeedList;
    private System.Collections.Generic.List<GameObject> m_goFeedGraphicList;
    private System.Collections.Generic.List<Vector3> m_posFeedList;
    private GameObject m_goEater;
    private GameObject m_goFusion_A;
    private GameObject m_goFusion_A2;
    private GameObject m_goFusion_B;

    private System.Collections.Generic.List<GameObject> m_goFusion_CList;
    private GameObject m_goFusion_WhiteOut;

    private GameObject m_goSpriteWhiteOut;

    private Vector2 m_posFeeds;

    private GameObject m_goAfter;

    /// <summary>
    /// Distance the markers slide. Right-board markers move left by it and the result marker moves
    /// right.
    /// </summary>
    private float MARKER_SLIDE_X = 610;

    private GameObject m_goMarkerNew;
    private GameObject m_goMarkerName;
    private GameObject m_goMarkerRarity;
    private GameObject m_goMarkerResult;
    private Vector2 m_posMarkerNew;
    private Vector2 m_posMarkerName;
    private Vector2 m_posMarkerRarity;
    private Vector2 m_posMarkerResult;

    private ParticleSystem m_psFusion_A;
    private ParticleSystem m_psFusion_B;

    /// <summary>
    /// Times are seconds since _Init and the windows join end to start: appear 0.5–1, to light
    /// 1–1.5, disappear 1.5–3.5, whiteout at 4.5, result 4.5–5.5, markers 5.5–6.5.
    /// </summary>
    private float FEEDS_APPEAR_START_SEC = 0.5f;
    private float FEEDS_APPEAR_END_SEC = 1f;
    private float FEEDS_TO_LIGHT_START_SEC = 1.0f;
    private float FEEDS_TO_LIGHT_END_SEC = 1.5f;
    private float FEEDS_DISAPPEAR_START_SEC = 1.5f;
    private float FEEDS_DISAPPEAR_END_SEC = 3.5f;
    private float WHITEOUT_FEEDS_DEACTIVE_SEC = 4.5f;
    private float RESULT_APPEAR_END_SEC = 5.5f;
    private float MARKER_APPEAR_START_SEC = 5.5f;
    private float MARKER_APPEAR_END_SEC = 6.5f;

    private float m_fTimerSec;
    private bool m_bInitDone;
    /// <summary>
    /// Result of OnWhiteout. A value of 1 slides only the result marker.
    /// </summary>
    private int m_iOnWhiteoutRet;

    /// <summary>
    /// Update does nothing until _Init has run through this call.
    /// </summary>
    public static void Start()
    {
        GameObject goUIRoot = GameObject.Find("/" + "UI Root (2D)");
        ConsolidationFX clsSelf = goUIRoot.GetComponent<ConsolidationFX>();
        clsSelf._Init();
    }

    //==============================================
    /*!
    @brief 初期化
    */
    public void _Init()
    {
        // A second call returns here, so the timer, state and saved positions are not reset.
        if( m_bInitDone )
        {
            return;
        }

        m_bInitDone = true;

        Debug.Log("ConsolidationFX.Init()");

        GameObject goUIRoot = GameObject.Find("/" + "UI Root (2D)");
        GameObject goUIRootInfrontFX = GameObject.Find("/" + "UI Root (2D) infront of FX");

        m_clsConsolidationScene = goUIRoot.GetComponent<ConsolidationScene>();

        m_goFeeds = goUIRoot.transform.FindChild("Feeds").gameObject;

        m_goEater = goUIRoot.transform.FindChild("Eater").gameObject;
        m_goFusion_A = GameObject.Find("/FX_Fusion_A");
        m_goFusion_A2 = GameObject.Find("/FX_Fusion_A02");
        m_goFusion_B = m_goFeeds.transform.FindChild("FX_Fusion_B").gameObject;

        m_goFeedList = new System.Collections.Generic.List<GameObject>();
        m_posFeedList = new System.Collections.Generic.List<Vector3>();

        m_goFeedGraphicList = new System.Collections.Generic.List<GameObject>();
        m_goFusion_CList = new System.Collections.Generic.List<GameObject>();

        int i;
        // Looks for children Feed0 to Feed4.
        for( i=0;i<5;i++ )
        {
            GameObject goFeed = m_goFeeds.transform.FindChild("Feed" + i).gameObject;
            if( goFeed != null )
            {
                m_goFeedList.Add( goFeed );
                // The start position is kept because FEEDS_DISAPPEAR measures each feed's distance
                // to the eater from it.
                m_posFeedList.Add( goFeed.transform.localPosition );

                GameObject goFeedGraphic = goFeed.transform.FindChild("Graphic").gameObject;
                m_goFeedGraphicList.Add( goFeedGraphic );

                GameObject goFusion_C = goFeed.transform.FindChild("FX_Fusion_C").gameObject;
                // The per-feed light effect stays hidden until FEEDS_TO_LIGHT turns it on.
                goFusion_C.SetActive(false);
                m_goFusion_CList.Add( goFusion_C );
            }
        }

        m_goFusion_WhiteOut = GameObject.Find("/FX_Fusion_WhiteOut");
        m_goSpriteWhiteOut = goUIRootInfrontFX.transform.FindChild("SpriteWhiteOut").gameObject;

        // FEEDS_APPEAR moves the feeds from this y to y = 0, keeping x.
        m_posFeeds = m_goFeeds.transform.localPosition;

        m_goFusion_WhiteOut.SetActive(false);
        m_goSpriteWhiteOut.SetActive(false);

        {
            // マーカー関係
            m_goMarkerNew = goUIRoot.transform.FindChild("Board_right/MarkerNew").gameObject;
            m_goMarkerName = goUIRoot.transform.FindChild("Board_right/MarkerName").gameObject;
            m_goMarkerRarity = goUIRoot.transform.FindChild("Board_right/MarkerRarity").gameObject;
            m_goMarkerResult = goUIRoot.transform.FindChild("Board_left/MarkerResult").gameObject;

            // Rest positions are saved so that the slide targets are offsets from them.
            m_posMarkerNew = m_goMarkerNew.transform.localPosition;
            m_posMarkerName = m_goMarkerName.transform.localPosition;
            m_posMarkerRarity = m_goMarkerRarity.transform.localPosition;
            m_posMarkerResult = m_goMarkerResult.transform.localPosition;
        }

        m_goAfter = goUIRootInfrontFX.transform.FindChild("After").gameObject;

        m_fTimerSec = 0;
        m_eState = STATE.FEEDS_APPEAR;
    }
    
    //==============================================
    /*!
    @brief アップデート
    */
    void Update()
    {
        if( m_bInitDone )
        {
            m_fTimerSec += Time.deltaTime;

            if( Input.GetMouseButtonDown(0) )
            {
            }

            switch( m_eState )
            {
                case STATE.FEEDS_APPEAR:        // Feeds出現
                {
                    // Inside the window, GetPercent turns the timer's place between start and end
                    // into progress for the move.
                    if( m_fTimerSec > FEEDS_APPEAR_START_SEC && m_fTimerSec <= FEEDS_APPEAR_END_SEC )
                    {
                        float fPercent = oCommon.GetPercent( m_fTimerSec, FEEDS_APPEAR_START_SEC, FEEDS_APPEAR_END_SEC, oCommon.ACCEL.REDUCE, 1 );
                        oCommon.MoveObject( m_goFeeds, fPercent, m_posFeeds.x, m_posFeeds.y, m_posFeeds.x, 0 );
                    }
                    else if( m_fTimerSec > FEEDS_APPEAR_END_SEC )
                    {
                        oCommon.SetObjectPos( m_goFeeds, m_posFeeds.x, 0 );
                        m_eState = STATE.FEEDS_TO_LIGHT;
                    }
                    
                    break;
                }
                case STATE.FEEDS_TO_LIGHT:      // 光になる
                {
                    if( m_fTimerSec > FEEDS_TO_LIGHT_START_SEC && m_fTimerSec <= FEEDS_TO_LIGHT_END_SEC )
                    {
                        // Graphics shrink as 1 - fPercent, from full size toward zero, while each
                        // feed's light effect is switched on.
                        float fPercent = oCommon.GetPercent( m_fTimerSec, FEEDS_TO_LIGHT_START_SEC, FEEDS_TO_LIGHT_END_SEC, oCommon.ACCEL.GAIN, 4 );

                        int i;
                        for( i=0;i<m_goFeedList.Count;i++ )
                        {
                            m_goFusion_CList[i].SetActive(true);
                            
                            oCommon.SetObjectScale( m_goFeedGraphicList[i], 1-fPercent, 1-fPercent );
                        }
                    }
                    else if( m_fTimerSec > FEEDS_TO_LIGHT_END_SEC )
                    {
                        int i;
                        for( i=0;i<m_goFeedList.Count;i++ )
                        {
                            // Scale is set back to 1 before the graphic is hidden, so it is at
                            // normal size if it is shown again.
                            oCommon.SetObjectScale( m_goFeedGraphicList[i], 1, 1 );
                            m_goFeedGraphicList[i].SetActive(false);
                        }

                        m_eState = STATE.FEEDS_DISAPPEAR;

                        m_goFusion_B.SetActive(false);
                    }

                    break;
                }
                case STATE.FEEDS_DISAPPEAR:     // Eaterに吸い込まれて消える
                {
                    {
                        if( m_fTimerSec > FEEDS_DISAPPEAR_START_SEC && m_fTimerSec <= FEEDS_DISAPPEAR_END_SEC )
                        {
                            int i;
                            for( i=0;i<m_goFeedList.Count;i++ )
                            {
                                m_goFusion_CList[i].SetActive(true);

                                // The radius is the eater-to-start distance shrunk by (1 -
                                // fPercent). At fPercent 0.5 a feed sits halfway in.
                                float fDistance = oCommon.Get2PosDistance( m_goEater.transform.localPosition, m_posFeedList[i] );
                                float fPercent = oCommon.GetPercent( m_fTimerSec, FEEDS_DISAPPEAR_START_SEC, FEEDS_DISAPPEAR_END_SEC, oCommon.ACCEL.REDUCE, 1 );
                                fDistance *= ( 1 - fPercent );

                                // The angle is taken from the feed's current position and reduced
                                // by 0.05 radians each frame. Below -π it wraps by 2π, so the
                                // feeds circle the eater while drawing in.
                                float fRadian = oCommon.Get2PosRadian( m_goEater.transform.localPosition, m_goFeedList[i].transform.localPosition );
                                fRadian -= 0.05f;
                                if( fRadian < -Mathf.PI )
                                {
                                    fRadian += Mathf.PI*2;
                                }

                                m_goFeedList[i].transform.localPosition = oCommon.GetPos( m_goEater.transform.localPosition, fRadian, fDistance );
                            }
                        }
                        else if( m_fTimerSec > FEEDS_DISAPPEAR_END_SEC )
                        {
                            // Between 3.5 s and 4.5 s only this whiteout effect plays. The next
                            // state waits for 4.5 s.
                            m_goFusion_WhiteOut.SetActive(true);
                            m_eState = STATE.FLASH_WHITEOUT;
                        }
                    }

                    break;
                }
                case STATE.FLASH_WHITEOUT:      // ホワイトアウト
                {
                    if( m_fTimerSec > WHITEOUT_FEEDS_DEACTIVE_SEC )
                    {
                        // The feeds, the eater and the A effects are hidden behind the white
                        // screen before the scene builds its result.
                        m_goFeeds.SetActive(false);
                        m_goEater.SetActive(false);
                        m_goFusion_A.SetActive(false);
                        m_goFusion_A2.SetActive(false);

                        // ホワイトアウト
                        m_iOnWhiteoutRet = m_clsConsolidationScene.OnWhiteout();

                        // VIEWパーツの初期化
                        oCommon.SetObjectPos( m_goAfter, 0, 0 );
                        oCommon.SetObjectScale( m_goAfter, 0, 0 );

                        m_goFusion_WhiteOut.SetActive(false);
                        m_goSpriteWhiteOut.SetActive(true);
                        // The white sprite starts fully opaque and fades out in the next state.
                        oCommon.SetUISpriteColor( m_goSpriteWhiteOut, 1, 1, 1, 1 );
                        m_eState = STATE.RESULT_APPEAR;

                        ManagerSFX.Play(DataSFX.content.s36_gachaResult);
                    }

                    break;
                }
                case STATE.RESULT_APPEAR:       // 結果出現
                {
                    // From 4.5 s to 5.5 s the result view grows from 0 to 1 while the white
                    // sprite's alpha drops from 1 to 0.
                    if( m_fTimerSec > WHITEOUT_FEEDS_DEACTIVE_SEC && m_fTimerSec <= RESULT_APPEAR_END_SEC )
                    {
                        float fPercent = oCommon.GetPercent( m_fTimerSec, WHITEOUT_FEEDS_DEACTIVE_SEC, RESULT_APPEAR_END_SEC, oCommon.ACCEL.GAIN, 4 );

                        oCommon.SetObjectScale( m_goAfter, fPercent, fPercent );

                        oCommon.SetUISpriteColor( m_goSpriteWhiteOut, 1, 1, 1, 1-fPercent );
                    }
                    else if( m_fTimerSec > RESULT_APPEAR_END_SEC )
                    {
                        oCommon.SetObjectScale( m_goAfter, 1, 1 );
                        
                        m_goSpriteWhiteOut.SetActive(false);
                    }

                    // The marker slide is checked separately from the result growth above, because
                    // its window begins where the result window ends.
                    if( m_fTimerSec > MARKER_APPEAR_START_SEC && m_fTimerSec <= MARKER_APPEAR_END_SEC )
                    {
                        float fPercent = oCommon.GetPercent( m_fTimerSec, MARKER_APPEAR_START_SEC, MARKER_APPEAR_END_SEC, oCommon.ACCEL.REDUCE, 4 );

                        // With return 1 only the result marker slides right by 610. Otherwise the
                        // three right-board markers also slide left by 610, so a marker resting at
                        // x = 700 ends at x = 90.
                        if( m_iOnWhiteoutRet == 1 )
                        {
                            oCommon.MoveObject( m_goMarkerResult, fPercent, m_posMarkerResult.x, m_posMarkerResult.y, m_posMarkerResult.x + MARKER_SLIDE_X, m_posMarkerResult.y);
                        }
                        else
                        {
                            oCommon.MoveObject( m_goMarkerNew, fPercent, m_posMarkerNew.x, m_posMarkerNew.y, m_posMarkerNew.x - MARKER_SLIDE_X, m_posMarkerNew.y);
                            oCommon.MoveObject( m_goMarkerName, fPercent, m_posMarkerName.x, m_posMarkerName.y, m_posMarkerName.x - MARKER_SLIDE_X, m_posMarkerName.y);
                            oCommon.MoveObject( m_goMarkerRarity, fPercent, m_posMarkerRarity.x, m_posMarkerRarity.y, m_posMarkerRarity.x - MARKER_SLIDE_X, m_posMarkerRarity.y);
                            oCommon.MoveObject( m_goMarkerResult, fPercent, m_posMarkerResult.x, m_posMarkerResult.y, m_posMarkerResult.x + MARKER_SLIDE_X, m_posMarkerResult.y);
                        }
                    }
                    else if( m_fTimerSec > MARKER_APPEAR_END_SEC )
                    {
                        if( m_iOnWhiteoutRet == 1 )
                        {
                            oCommon.SetObjectPos( m_goMarkerResult, m_posMarkerResult.x + MARKER_SLIDE_X, m_posMarkerResult.y );
                        }
                        else
                        {
                            oCommon.SetObjectPos( m_goMarkerNew, m_posMarkerNew.x - MARKER_SLIDE_X, m_posMarkerNew.y );
                            oCommon.SetObjectPos( m_goMarkerName, m_posMarkerName.x - MARKER_SLIDE_X, m_posMarkerName.y );
                            oCommon.SetObjectPos( m_goMarkerRarity, m_posMarkerRarity.x - MARKER_SLIDE_X, m_posMarkerRarity.y );
                            oCommon.SetObjectPos( m_goMarkerResult, m_posMarkerResult.x + MARKER_SLIDE_X, m_posMarkerResult.y );
                        }

                        // The scene is notified once, and then the state leaves RESULT_APPEAR.
                        m_clsConsolidationScene.OnAnimationEnd();

                        m_eState = STATE.LEVELUP;
                    }
                    
                    break;
                }
            }
        }
    }
}
