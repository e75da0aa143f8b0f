/*
 * Plays a launch-up sequence over time. The targeted enemy on side 1 is raised 200 units, tilted
 * and brought back down, while the sky and ground backgrounds scroll down by one launch level.
 * Init fetches the alive regular enemies, stores start positions on the first level and schedules
 * each phase as an absolute time on QuestCommon.m_fTimerSec. Do is called repeatedly and picks
 * phases by comparing the timer with those stored times. Once the end time is reached it returns
 * NEXT and increments m_iLaunchLevelNow. When the normal attack icon is the air assault icon, an
 * icon drop-and-flash phase extends the sequence from 1.5 to 3.5 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestShowLaunchUp {

    /// <summary>
    /// Phase boundaries as absolute timer values, all written by Init. The icon times are assigned
    /// only on the air assault branch, and Do reads them only under that same condition.
    /// </summary>
    private static float m_fEnemyMoveUpStartSec, m_fEnemyMoveUpEndSec, m_fEnemyMoveDownEndSec, m_fBGMoveStartSec, m_fBGMoveEndSec, m_fIconAppearStartSec, m_fIconAppearEndSec, m_fIconFlashEndSec, m_fEndSec;
    //落ちてくるアイコン、フラッシュの表示演出を一回行ったか
    private static bool m_bNormalAttackIconRaysDone;
    //各ゼンマロイの初期座標
    public static Vector2[,] m_posZenmaroidStart;
    /// <summary>
    /// The array is allocated once, and each Init replaces both per-side lists.
    /// </summary>
    public static List<int>[] m_iAliveRegularList = null;
    /// <summary>
    /// Sky Y offset per launch level. Do reads entries [level] and [level+1], so with three entries
    /// only levels 0 and 1 stay in range. For example, level 0 scrolls from +0 to -640 and level 1
    /// from -640 to -1280.
    /// </summary>
    public static float[] m_fBGSkyAddY = new float[] {
        0.0f,
        -640.0f,
        -1280.0f
    };
    /// <summary>
    /// Ground Y offset per launch level, indexed like the sky table. At level 0 the [level+1] entry
    /// also shifts the non-target enemies, so they move down with the ground.
    /// </summary>
    public static float[] m_fBGGroundAddY = new float[] {
        0.0f,
        -640.0f,
        -1280.0f
    };
    /// <summary>
    /// Local position of the effect base after Init snaps it onto the target. Do slides it down
    /// from here by up to 2 units.
    /// </summary>
    public static Vector3 posLaunchUpBase;
    
//	===================================================================

    public static void Init() {
        //レギュラー敵の生存者リストはLaunchUp演出中に変動しないので、ここで取得する
        if (m_iAliveRegularList == null) {
            m_iAliveRegularList = new List<int>[ 2 ];
        }
        for (int id = 0; id < 2; id++) {
            m_iAliveRegularList[ id ] = QuestCommon.GetAliveList(id, true, QuestCommon.CHECK_ORDER.REGULAR);
        }

        // Positions are captured before anything has moved on the first launch. Taking them again
        // at a later level would bake in the -640 shift already applied to the other enemies.
        if (QuestCommon.m_iLaunchLevelNow == 0) {
            BackupZenmaroidStartPos();
        }

        // With timer t: enemy rises from t to t+0.2 and falls until t+1.0, background scrolls from
        // t+0.2 to t+1.5, icon appears until t+2.0 and flashes until t+2.5, and the sequence ends
        // at t+3.5 (or t+1.5 without the icon).
        m_fEnemyMoveUpStartSec = QuestCommon.m_fTimerSec;
        m_fEnemyMoveUpEndSec = QuestCommon.m_fTimerSec + 0.2f;
        m_fEnemyMoveDownEndSec = QuestCommon.m_fTimerSec + 1.0f;
        m_fBGMoveStartSec = QuestCommon.m_fTimerSec + 0.2f;
        m_fBGMoveEndSec = QuestCommon.m_fTimerSec + 1.5f;
        if (QuestShow1WeaponAttack.m_goNormalAttackIcon == QuestObj.goIconNormalAttackAirAssault) {
            // Resetting the flag lets the rays and flash sound fire once per sequence.
            m_bNormalAttackIconRaysDone = false;
            m_fIconAppearStartSec = QuestCommon.m_fTimerSec + 1.5f;
            m_fIconAppearEndSec = QuestCommon.m_fTimerSec + 2.0f;
            m_fIconFlashEndSec = QuestCommon.m_fTimerSec + 2.5f;
            m_fEndSec = QuestCommon.m_fTimerSec + 3.5f;
        } else {
            //通常攻撃アイコンが演出アイコンでない場合は、演出が短い
            m_fEndSec = QuestCommon.m_fTimerSec + 1.5f;
        }

        Debug.Log("QuestShowLaunchUp.Do() FX start. timer=" + QuestCommon.m_fTimerSec);

        // Snaps the effect base onto the targeted side-1 enemy in world space, then caches its
        // local position so Do can offset from it.
        QuestFX.goLaunchUpBase.transform.position = QuestObj.goZenmaroid[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].transform.position;
        posLaunchUpBase = QuestFX.goLaunchUpBase.transform.localPosition;
        QuestFX.Activate(QuestFX.goLaunchUpJump, true);

        // The left, right and dot jump effects are shown only on the first launch.
        if (QuestCommon.m_iLaunchLevelNow == 0) {
            QuestFX.goLaunchUpJumpLeft.SetActive(true);
            QuestFX.goLaunchUpJumpRight.SetActive(true);
            QuestFX.goLaunchUpJumpDot.SetActive(true);
        } else {
            QuestFX.goLaunchUpJumpLeft.SetActive(false);
            QuestFX.goLaunchUpJumpRight.SetActive(false);
            QuestFX.goLaunchUpJumpDot.SetActive(false);
        }

        ManagerSFX.Play(DataSFX.content.s14_airAssaultUp);
    }

    /// <summary>
    /// Three independent blocks (enemy, background, icon) each run at most one branch per call,
    /// chosen by the timer. The end check is separate, so the enemy and background blocks keep
    /// reapplying their final settle branches until the sequence ends.
    /// </summary>
    public static Q_GAME_STATE_RET Do() {
        Q_GAME_STATE_RET ret = Q_GAME_STATE_RET.CONTINUE;

        //ゼンマロイ、BGを動かす前半
        if (QuestTimer.IsBetween(m_fEnemyMoveUpStartSec, m_fEnemyMoveUpEndSec)) {
            //影を表示しない
            QuestObj.goZenmaroidShadow[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].SetActive(false);
            // Eased with REDUCE. It is used as a 0..1 fraction, since the tilt 20 * fPercent
            // reaches the 20 degrees the next phase holds.
            float fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fEnemyMoveUpStartSec, m_fEnemyMoveUpEndSec, oCommon.ACCEL.REDUCE, 1);
            if (QuestCommon.m_iLaunchLevelNow == 0) {
                // On the first launch the target rises from its own start position to 200 units
                // above it.
                oCommon.MoveObject(QuestObj.goZenmaroidBase[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ], fPercent,
                    m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].x, m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].y,
                    m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].x, m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].y + 200.0f);
                oCommon.SetObjectRotation(QuestObj.goZenmaroid[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ], 0.0f, 0.0f, 20.0f * fPercent);
                // The hit combo number is repositioned every frame so it follows the moving enemy.
                QuestBattleCommon.SetHitComboNumPos(1, QuestCommon.m_iTargetZenmaroidIdx[1]);
            } else {
                // On later launches the X comes from the target's own start, but the Y base comes
                // from slot [1, 1]'s start.
                oCommon.MoveObject(QuestObj.goZenmaroidBase[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ], fPercent,
                    m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].x, m_posZenmaroidStart[ 1, 1 ].y,
                    m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].x, m_posZenmaroidStart[ 1, 1 ].y + 200.0f);
                oCommon.SetObjectRotation(QuestObj.goZenmaroid[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ], 0.0f, 0.0f, 20.0f * fPercent);
                QuestBattleCommon.SetHitComboNumPos(1, QuestCommon.m_iTargetZenmaroidIdx[1]);
            }
            QuestCommon.SetZenmaroidStatusPos();
        //ゼンマロイ、BGを動かす後半
        } else if (QuestTimer.IsBetween(m_fEnemyMoveUpEndSec, m_fEnemyMoveDownEndSec)) {
            // The tilt is held at its full 20 degrees while the enemy comes back down.
            oCommon.SetObjectRotation(QuestObj.goZenmaroid[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ], 0.0f, 0.0f, 20.0f);
            float fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fEnemyMoveUpEndSec, m_fEnemyMoveDownEndSec, oCommon.ACCEL.REDUCE, 1);
            if (QuestCommon.m_iLaunchLevelNow == 0) {
                oCommon.MoveObject(QuestObj.goZenmaroidBase[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ], fPercent,
                    m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].x, m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].y + 200.0f,
                    m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].x, m_posZenmaroidStart[ 1, 1 ].y);
                QuestBattleCommon.SetHitComboNumPos(1, QuestCommon.m_iTargetZenmaroidIdx[1]);
            } else {
                oCommon.MoveObject(QuestObj.goZenmaroidBase[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ], fPercent,
                    m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].x, m_posZenmaroidStart[ 1, 1 ].y + 200.0f,
                    m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].x, m_posZenmaroidStart[ 1, 1 ].y);
                QuestBattleCommon.SetHitComboNumPos(1, QuestCommon.m_iTargetZenmaroidIdx[1]);
            }
            QuestCommon.SetZenmaroidStatusPos();
        //ゼンマロイを初期座標に戻す
        } else if (QuestTimer.IsBetween(m_fEnemyMoveDownEndSec)) {
            // Settles the target at its own start X and slot [1, 1]'s start Y, whatever frame
            // timing left it at.
            oCommon.SetObjectPos(QuestObj.goZenmaroidBase[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ], m_posZenmaroidStart[ 1, QuestCommon.m_iTargetZenmaroidIdx[1] ].x, m_posZenmaroidStart[ 1, 1 ].y);
            QuestBattleCommon.SetHitComboNumPos(1, QuestCommon.m_iTargetZenmaroidIdx[1]);
            QuestCommon.SetZenmaroidStatusPos();
        }
        
        //BGを動かす前半
        if (QuestTimer.IsBetween(m_fBGMoveStartSec, m_fBGMoveEndSec)) {
            // Checking activeSelf sets the rotation and activates the air effect only once, on the
            // first frame of the background phase.
            if (!QuestFX.goLaunchUpJumpAir.activeSelf) {
                oCommon.SetObjectRotation(QuestFX.goLaunchUpJumpAir, 90.0f, 180.0f, 0.0f);
                QuestFX.Activate(QuestFX.goLaunchUpJumpAir, true);
            }
            float fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fBGMoveStartSec, m_fBGMoveEndSec, oCommon.ACCEL.REDUCE, 1);
            // At level 0 the sky moves from base Y + 0 to base Y - 640. The ground follows its own
            // table in the same way.
            oCommon.MoveObject(QuestObj.goBGSkyBase, fPercent, QuestObj.posBGSkyBase.x, QuestObj.posBGSkyBase.y + m_fBGSkyAddY[ QuestCommon.m_iLaunchLevelNow + 0 ], QuestObj.posBGSkyBase.x, QuestObj.posBGSkyBase.y + m_fBGSkyAddY[ QuestCommon.m_iLaunchLevelNow + 1 ]);
            oCommon.MoveObject(QuestObj.goBGGroundBase, fPercent, QuestObj.posBGGroundBase.x, QuestObj.posBGGroundBase.y + m_fBGGroundAddY[ QuestCommon.m_iLaunchLevelNow + 0 ], QuestObj.posBGGroundBase.x, QuestObj.posBGGroundBase.y + m_fBGGroundAddY[ QuestCommon.m_iLaunchLevelNow + 1 ]);

            //Launch 1Levelなら敵を下に降ろす
            if (QuestCommon.m_iLaunchLevelNow == 0) {
                for (int side = 0; side < 2; side++) {
                    for (int i = 0; i < m_iAliveRegularList[ side ].Count; i++) {
                        int tmpIdx = m_iAliveRegularList[ side ][ i ];
                        // The target is skipped because the enemy block above already controls its
                        // position.
                        if (side == 1 && tmpIdx == QuestCommon.m_iTargetZenmaroidIdx[1]) {
                            continue;
                        }
                        oCommon.MoveObject(QuestObj.goZenmaroidBase[ side, tmpIdx ], fPercent, m_posZenmaroidStart[ side, tmpIdx ].x, m_posZenmaroidStart[ side, tmpIdx ].y, m_posZenmaroidStart[ side, tmpIdx ].x, m_posZenmaroidStart[ side, tmpIdx ].y + m_fBGGroundAddY[ QuestCommon.m_iLaunchLevelNow + 1 ]);
                    }
                }
            }

            // The effect base sinks 2 units over the background phase.
            QuestFX.goLaunchUpBase.transform.localPosition = new Vector2(posLaunchUpBase.x, posLaunchUpBase.y - (2.0f * fPercent));

        //BGを動かす後半
        } else  if (QuestTimer.IsBetween(m_fBGMoveEndSec)) {
            // Snaps the backgrounds exactly to the next level's offsets so the final position does
            // not depend on the last eased frame.
            oCommon.SetObjectPos(QuestObj.goBGSkyBase, QuestObj.posBGSkyBase.x, QuestObj.posBGSkyBase.y + m_fBGSkyAddY[ QuestCommon.m_iLaunchLevelNow + 1 ]);
            oCommon.SetObjectPos(QuestObj.goBGGroundBase, QuestObj.posBGGroundBase.x, QuestObj.posBGGroundBase.y + m_fBGGroundAddY[ QuestCommon.m_iLaunchLevelNow + 1 ]);
            //Launch 1Levelなら敵を下に降ろす
            if (QuestCommon.m_iLaunchLevelNow == 0) {
                for (int side = 0; side < 2; side++) {
                    for (int i = 0; i < m_iAliveRegularList[ side ].Count; i++) {
                        int tmpIdx = m_iAliveRegularList[ side ][ i ];
                        if (side == 1 && tmpIdx == QuestCommon.m_iTargetZenmaroidIdx[1]) {
                            continue;
                        }
                        oCommon.SetObjectPos(QuestObj.goZenmaroidBase[ side, tmpIdx ], m_posZenmaroidStart[ side, tmpIdx ].x, m_posZenmaroidStart[ side, tmpIdx ].y + m_fBGGroundAddY[ QuestCommon.m_iLaunchLevelNow + 1 ]);
                    }
                }
            }
            // The air and jump effects are turned off once the scroll has finished.
            QuestFX.Activate(QuestFX.goLaunchUpJumpAir, false);
            QuestFX.Activate(QuestFX.goLaunchUpJump, false);
        }

        if (QuestShow1WeaponAttack.m_goNormalAttackIcon == QuestObj.goIconNormalAttackAirAssault) {
            //リソグラを降らせる
            if (QuestTimer.IsBetween(m_fIconAppearStartSec, m_fIconAppearEndSec)) {
                QuestShow1WeaponAttack.m_goNormalAttackIcon.SetActive(true);
                // The icon grows with GAIN easing, scaled by (1, fPercent) over half a second.
                float fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fIconAppearStartSec, m_fIconAppearEndSec, oCommon.ACCEL.GAIN, 2);
                oCommon.SetObjectScale(QuestShow1WeaponAttack.m_goNormalAttackIcon, 1.0f, fPercent);

            //フラッシュさせる
            } else if (QuestTimer.IsBetween(m_fIconAppearEndSec, m_fIconFlashEndSec)) {
                QuestShow1WeaponAttack.m_goNormalAttackIcon.SetActive(true);
                // The flag makes the rays effect and flash sound start only on the first frame of
                // this phase.
                if (!m_bNormalAttackIconRaysDone) {
                    //フラッシュ演出をONにする
                    m_bNormalAttackIconRaysDone = true;
                    QuestFX.Activate(QuestFX.goNormalAttackIconRays, true);
                    ManagerSFX.Play(DataSFX.content.s13_flash);
                }
                oCommon.SetObjectScale(QuestShow1WeaponAttack.m_goNormalAttackIcon, 1.0f, 1.0f);
                float fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fIconAppearEndSec, m_fIconFlashEndSec, oCommon.ACCEL.NONE, 0);

                QuestObj.goIconNormalAttackFlash.SetActive(true);
                // The flash overlay fades linearly from alpha 1 to 0 across the phase, while the
                // icon is kept fully opaque.
                oCommon.SetUISpriteColor(QuestObj.goIconNormalAttackFlash, 1.0f, 1.0f, 1.0f, 1.0f - fPercent);
                oCommon.SetUISpriteColor(QuestShow1WeaponAttack.m_goNormalAttackIcon, 1.0f, 1.0f, 1.0f, 1.0f);

            //フラッシュを消す
            } else if (QuestTimer.IsBetween(m_fIconFlashEndSec, m_fEndSec)) {
                QuestShow1WeaponAttack.m_goNormalAttackIcon.SetActive(true);
                QuestObj.goIconNormalAttackFlash.SetActive(false);

            //AirAssaultIconを消す
            } else if (QuestTimer.IsBetween(m_fEndSec)) {
                QuestObj.goIconNormalAttackFlash.SetActive(false);
                QuestShow1WeaponAttack.m_goNormalAttackIcon.SetActive(false);
            }
        }

        // Incrementing the level here makes the next Init and Do read the next pair of background
        // offsets.
        if (QuestTimer.IsBetween(m_fEndSec)) {
            QuestCommon.m_iLaunchLevelNow++;
            
            ret = Q_GAME_STATE_RET.NEXT;
        }

        return ret;
    }

    /// <summary>
    /// Allocates a new 2 by 6 array and copies every enemy base's local position into it.
    /// goZenmaroidBase must cover those indices.
    /// </summary>
    private static void BackupZenmaroidStartPos() {
        m_posZenmaroidStart = new Vector2[ 2, 6 ];
        for (int side = 0; side < m_posZenmaroidStart.GetLength(0); side++) {
            for (int zenmaroidIdx = 0; zenmaroidIdx < m_posZenmaroidStart.GetLength(1); zenmaroidIdx++) {
                m_posZenmaroidStart[ side, zenmaroidIdx ] = QuestObj.goZenmaroidBase[ side, zenmaroidIdx ].transform.localPosition;
            }
        }
    }


}
