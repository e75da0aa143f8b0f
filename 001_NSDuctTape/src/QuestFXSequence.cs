/*
 * Drives one step of a quest attack effect: each instance holds inspector-set timing, placement,
 * rotation and sound settings for a pre, shot or impact particle effect, and works on data it
 * shares with its QuestFXSequencer. Init links the sequencer and hides the template object, and
 * InitClone gives a clone its shot index, moves its startSec by the summed shot intervals or by
 * the paired shot's start plus an impact delay, then resets it. Do takes a free clone of the
 * template from the sequencer's pool, places and rotates it from the attacker and target positions
 * and per-order angle tables, applies color and mirroring details down the hierarchy, plays it and
 * queues its sounds. Stop halts the particles, hands the clone back to the pool, marks the
 * sequence DONE and cancels its sounds, while IsPlaying reports whether the clone still runs. Init
 * must come first, because every helper reads the sequencer reference it stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//====================================================
//
// FX処理専用
//
//====================================================

[Serializable]
public class QuestFXSequence
{
    /// <summary>
    /// The _clone variants are what the lookup helpers search for in the sequencer's _seqList:
    /// GetPreSeq matches pre_clone, the shot lookups match shot_clone, and InitClone only changes
    /// timing for shot_clone and impact_clone.
    /// </summary>
    public enum TYPE
    {
        none = 0,
        pre,
        shot,
        impact,
        pre_clone,
        shot_clone,
        impact_clone,
    };

    /// <summary>
    /// Chooses where Do places the clone: the attacker position, the target position, or
    /// relyOnShot, which offsets from the target by the same amount the paired shot clone sits from
    /// the attacker. With none, Do sets no position. relyOnShot also makes InitClone time the
    /// impact from the shot's startSec.
    /// </summary>
    public enum POS_SET
    {
        none = 0,
        attack,
        target,
        relyOnShot,
    };

    /// <summary>
    /// Picks which Euler axis of rotationBase (or of revRotationBase when attackSide is not 0)
    /// receives the computed angle in Do; none keeps the base rotation unchanged.
    /// </summary>
    public enum ROTATION_SET
    {
        none = 0,
        xPlus,
        zPlus,
        xMinus,
    };

    /// <summary>
    /// Reset sets NOTYET and Stop sets DONE; StopOldSeq counts any state other than DONE as still
    /// playing.
    /// </summary>
    public enum STATE
    {
        NOTYET = 0,
        DOING,
        DONE,
    };

    // Particle処理
    public string strGo;                        // インスペクタ設定用
    public GameObject go;                       // 該当GameObject
    public TYPE type;                           // 種類
    /// <summary>
    /// Set by InitClone. Shot and impact clones are paired by an equal shotIdx, and it indexes the
    /// interval and rotation-offset lists cyclically.
    /// </summary>
    public int shotIdx;                         // それぞれのShot順
    /// <summary>
    /// The pooled instance taken in Do. Stop returns it to the pool without clearing this
    /// reference, so IsPlaying also checks activeSelf.
    /// </summary>
    public GameObject _goClone;                // Clone後のGameObject
    /// <summary>
    /// ParticleSystem on the clone root, fetched in Do. If the clone has none, Do skips Play and
    /// IsPlaying returns false.
    /// </summary>
    private ParticleSystem ps;                  // Particle
    public POS_SET posSet;
    public ROTATION_SET rotationSet;
    public Vector3 rotationBase;                // 基礎角度
    public ROTATION_SET revRotationSet;
    public Vector3 revRotationBase;                // 基礎角度
    /// <summary>
    /// Shots whose shotIdx is at or above this value get the rotation offset and position jitter in
    /// Do; 0 applies them to every shot.
    /// </summary>
    public int randStartShot;                   // このShot以降で乱数による回転と位置の揺らぎを適用
    /// <summary>
    /// Half-width of the random offset on each axis; a component of 0 or less turns jitter off on
    /// that axis.
    /// </summary>
    public Vector2 randPosRange;                // 発生位置に乱数で揺らぎ
    /// <summary>
    /// Fixed per-shot rotation offsets in degrees, read by shotIdx modulo the count; an empty list
    /// means no offset.
    /// </summary>
    public List<float> randRotationList;       // 回転の揺らぎ
    /// <summary>
    /// For shot clones InitClone adds the sum of the earlier intervals, so shot n starts at
    /// startSec plus the first n gaps.
    /// </summary>
    public float startSec;                      // 開始時間
    /// <summary>
    /// Gaps between consecutive shots, reused cyclically when there are more shots than entries:
    /// [0.1, 0.2] gives shot 3 an offset of 0.1+0.2+0.1 = 0.4.
    /// </summary>
    public List<float> intervalSecList;         // 次の発動までの時間
    /// <summary>
    /// InitClone lengthens this and forceOKToEndSec on the shot_clone with shotIdx 0 for each
    /// non-relyOnShot impact_clone it sets up while multiShotType is gainForceStopSec; each further
    /// InitClone call adds again.
    /// </summary>
    public float forceStopSec;                  // この時間到達で抜ける
    public float forceOKToEndSec;               // この時間到達で抜ける
    /// <summary>
    /// Read on the shot sequence when its paired impact_clone runs Do; if true, that shot clone is
    /// stopped and returned to the pool then.
    /// </summary>
    public bool deleteWhenImpact;               // Impactが来たらShotを消す
    /// <summary>
    /// Zero or less turns the limit off in StopOldSeq. Otherwise it is compared with the count of
    /// earlier same-type sequences that are not DONE.
    /// </summary>
    public float maxObjects;                    // 同時に再生するClone数の上限

    // SFX処理
    public List<DataSFX.content> SfxList;       // SFXのリスト
    /// <summary>
    /// Delay for each SfxList entry at the same index; an entry past the end of this list means no
    /// delay.
    /// </summary>
    public List<float> SfxDelaySecList;         // 順次SFX発動のディレイ秒リスト

    /// <summary>
    /// Owning sequencer. It holds the shared sequence list, the clone pool, attacker and target
    /// data and the angle and delay tables; set by Init and read by almost every method.
    /// </summary>
    private QuestFXSequencer _sequencer;

    // 実行時管理
    public STATE state;

    private Dictionary<int, QuestFX_TransformBackup> baseTransform;    // お片づけで戻すTransform記録

    /// <summary>
    /// IDs returned by the sequencer's AddSFX for sounds started in Do; Stop hands each one to
    /// RemoveSFX and clears the list. Init creates it, so Init must run before Do or Stop.
    /// </summary>
    private List<int> m_iSfxIdList;     // 再生中管理用SFXのID

    /// <summary>
    /// Links the sequencer and creates the SFX ID list, then hides the template, since Do shows
    /// pooled clones rather than the template itself.
    /// </summary>
    public void Init(QuestFXSequencer sequencer)
    {
        _sequencer = sequencer;
        m_iSfxIdList = new List<int>();

        if (go != null)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Sums the intervals that lead up to shot iShotIdx; shot 0 gets 0. With list [0.5], shot 2
    /// gives 0.5+0.5 = 1.0.
    /// </summary>
    private float CalcIntervalSec(int iShotIdx)
    {
        float fIntervalSec = 0.0f;

        for (int i = 0; i < iShotIdx; i++)
        {
            fIntervalSec += GetIntervalSec(i + 1);
        }
        return fIntervalSec;
    }

    /// <summary>
    /// Takes a 1-based next-shot index and wraps it cyclically over the list. Index 0 maps to -1
    /// and returns 0, as does an empty list.
    /// </summary>
    private float GetIntervalSec(int iNextShotIdx)
    {
        if (intervalSecList.Count == 0)
        {
            return 0.0f;
        }
        int iIntervalIdx = iNextShotIdx - 1;
        while (iIntervalIdx >= intervalSecList.Count)
        {
            iIntervalIdx -= intervalSecList.Count;
        }
        if (iIntervalIdx < 0)
        {
            return 0.0f;
        }
        return intervalSecList[iIntervalIdx];
    }

    /// <summary>
    /// Same cyclic lookup as GetIntervalSec but 0-based on shotIdx: with three entries, shot 4
    /// reads entry 1. It returns a stored value and generates no random number.
    /// </summary>
    private float GetRandomRotation(int iShotIdx)
    {
        if (randRotationList.Count == 0)
        {
            return 0.0f;
        }
        int iRandomRotationIdx = iShotIdx;
        while (iRandomRotationIdx >= randRotationList.Count)
        {
            iRandomRotationIdx -= randRotationList.Count;
        }
        if (iRandomRotationIdx < 0)
        {
            return 0.0f;
        }
        return randRotationList[iRandomRotationIdx];
    }

    // 撃発着弾にて遅延秒数値取得
    private float GetLaunchImpactDelaySec(int iZenmaroidOrder)
    {
        // Cyclic lookup of the launch impact delay by target order; an empty table gives 0.
        if (_sequencer.launchImpactDelaySecList.Count == 0)
        {
            return 0.0f;
        }
        int iLaunchImpactDelaySecIdx = iZenmaroidOrder;
        while (iLaunchImpactDelaySecIdx >= _sequencer.launchImpactDelaySecList.Count)
        {
            iLaunchImpactDelaySecIdx -= _sequencer.launchImpactDelaySecList.Count;
        }
        if (iLaunchImpactDelaySecIdx < 0)
        {
            return 0.0f;
        }
        return _sequencer.launchImpactDelaySecList[iLaunchImpactDelaySecIdx];
    }

    // 撃発ElementArrow用に追加角度を取得
    private float GetLaunchAddAngle(int iZenmaroidOrder)
    {
        // Degrees that Do adds to the attacker-to-target angle for launch attacks, looked up
        // cyclically by target order.
        if (_sequencer.launchAddAngleList.Count == 0)
        {
            return 0.0f;
        }
        int iLaunchAddAngleIdx = iZenmaroidOrder;
        while (iLaunchAddAngleIdx >= _sequencer.launchAddAngleList.Count)
        {
            iLaunchAddAngleIdx -= _sequencer.launchAddAngleList.Count;
        }
        if (iLaunchAddAngleIdx < 0)
        {
            return 0.0f;
        }
        return _sequencer.launchAddAngleList[iLaunchAddAngleIdx];
    }

    // 攻撃側から被攻撃側にElementArrow用に追加角度を割り当て
    private float GetAttackerToTargetAddAngle(int iAttackSide, int iAttackZenmaroidOrder, int iTargetZenmaroidOrder)
    {
        // The row is picked cyclically by attacker order and the column by target order (0, 1, and
        // any other value uses To2). When attackSide is not 0 the value is negated, matching the
        // mirrored rotation Do builds for that side.
        if (_sequencer.AttackerToTargetAddAngleList.Count == 0)
        {
            return 0.0f;
        }
        int iAttackerToTargetAddAngleIdx = iAttackZenmaroidOrder;
        while (iAttackerToTargetAddAngleIdx >= _sequencer.AttackerToTargetAddAngleList.Count)
        {
            iAttackerToTargetAddAngleIdx -= _sequencer.AttackerToTargetAddAngleList.Count;
        }
        if (iAttackerToTargetAddAngleIdx < 0)
        {
            return 0.0f;
        }
        if (iAttackSide == 0)
        {
            switch (iTargetZenmaroidOrder)
            {
                case 0: return _sequencer.AttackerToTargetAddAngleList[iAttackerToTargetAddAngleIdx].To0;
                case 1: return _sequencer.AttackerToTargetAddAngleList[iAttackerToTargetAddAngleIdx].To1;
                default: return _sequencer.AttackerToTargetAddAngleList[iAttackerToTargetAddAngleIdx].To2;
            }
        }
        else
        {
            switch (iTargetZenmaroidOrder)
            {
                case 0: return -_sequencer.AttackerToTargetAddAngleList[iAttackerToTargetAddAngleIdx].To0;
                case 1: return -_sequencer.AttackerToTargetAddAngleList[iAttackerToTargetAddAngleIdx].To1;
                default: return -_sequencer.AttackerToTargetAddAngleList[iAttackerToTargetAddAngleIdx].To2;
            }
        }
    }

    // 支援着弾にて遅延秒数値取得
    private float GetSupporterImpactDelaySec(int iZenmaroidOrder)
    {
        // Cyclic lookup of the supporter impact delay by target order; an empty table gives 0.
        if (_sequencer.supporterImpactDelaySecList.Count == 0)
        {
            return 0.0f;
        }
        int iSupporterImpactDelaySecIdx = iZenmaroidOrder;
        while (iSupporterImpactDelaySecIdx >= _sequencer.supporterImpactDelaySecList.Count)
        {
            iSupporterImpactDelaySecIdx -= _sequencer.supporterImpactDelaySecList.Count;
        }
        if (iSupporterImpactDelaySecIdx < 0)
        {
            return 0.0f;
        }
        return _sequencer.supporterImpactDelaySecList[iSupporterImpactDelaySecIdx];
    }

    // 支援ElementArrow用に追加角度を取得
    private float GetSupporterAddAngle(int iZenmaroidOrder)
    {
        // Degrees that Do adds to the base angle for supporter attacks, looked up cyclically by
        // target order.
        if (_sequencer.supporterAddAngleList.Count == 0)
        {
            return 0.0f;
        }
        int iSupporterAddAngleIdx = iZenmaroidOrder;
        while (iSupporterAddAngleIdx >= _sequencer.supporterAddAngleList.Count)
        {
            iSupporterAddAngleIdx -= _sequencer.supporterAddAngleList.Count;
        }
        if (iSupporterAddAngleIdx < 0)
        {
            return 0.0f;
        }
        return _sequencer.supporterAddAngleList[iSupporterAddAngleIdx];
    }

    /// <summary>
    /// Sets this clone's timing and then Reset. Shot clones start after the sum of the earlier
    /// intervals. relyOnShot impact clones start at their shot's startSec plus the sequencer's
    /// impactSec, plus a per-target delay for launch or supporter attacks, so the shot_clone with
    /// the same shotIdx must already be in _seqList and set up.
    /// </summary>
    public void InitClone(int iShotIdx)
    {
        this.shotIdx = iShotIdx;

        QuestFXSequence seqShot = GetShotSeqFromImpactSeq(this.shotIdx);

        switch (type)
        {
            case TYPE.shot_clone:
                // startSec 0.2 with intervals [0.1] makes shot 2 start at 0.2+0.1+0.1 = 0.4.
                startSec += CalcIntervalSec(shotIdx);
                break;

            case TYPE.impact_clone:
                switch (posSet)
                {
                    case POS_SET.relyOnShot:
                        seqShot = GetShotSeqFromImpactSeq(shotIdx);
                        // Replaces this impact's own startSec with the shot's start, which already
                        // contains that shot's interval offset.
                        startSec = seqShot.startSec + _sequencer.impactSec;

                        switch (_sequencer.attackFromType)
                        {
                            case QuestFXSequencer.ATTACK_FROM_TYPE.launch:
                                {
                                    // For both launch and supporter attacks the target order is
                                    // computed with the side fixed at 1.
                                    int iZenmaroidOrder = QuestCommon.GetZenmaroidOrderFromIdx(1, _sequencer.targetZenmaroidIdx);
                                    float fLaunchImpactDelaySec = GetLaunchImpactDelaySec(iZenmaroidOrder);
                                    startSec += fLaunchImpactDelaySec;
                                }
                                break;
                            case QuestFXSequencer.ATTACK_FROM_TYPE.supporter:
                                {
                                    int iZenmaroidOrder = QuestCommon.GetZenmaroidOrderFromIdx(1, _sequencer.targetZenmaroidIdx);
                                    float fSupporterImpactDelaySec = GetSupporterImpactDelaySec(iZenmaroidOrder);
                                    startSec += fSupporterImpactDelaySec;
                                }
                                break;
                        }
                        break;

                    default:
                        // Without relyOnShot the impact keeps its own startSec plus the same
                        // interval sum its shot received.
                        startSec += CalcIntervalSec(shotIdx);

                        // impactがshotを破壊する場合
                        if (_sequencer.multiShotType == QuestFXSequencer.MULTI_SHOT_TYPE.gainForceStopSec)
                        {
                            // Each such impact lengthens shot 0's forceStopSec and forceOKToEndSec
                            // by the gap that leads into its own shot (0 for shot 0). With
                            // intervals [0.3] and impacts 0 to 2, both grow by 0+0.3+0.3 = 0.6.
                            seqShot = GetShotSeqFromImpactSeq(0);
                            seqShot.forceStopSec += GetIntervalSec(shotIdx);
                            seqShot.forceOKToEndSec += GetIntervalSec(shotIdx);
                        }
                        break;
                }
                break;
        }

        Reset();
    }

    // pre単体データを取得
    private QuestFXSequence GetPreSeq()
    {
        // Returns the first pre_clone in the sequencer's list, or null.
        for (int i = 0; i < _sequencer._seqList.Count; i++)
        {
            if (_sequencer._seqList[i].type == TYPE.pre_clone)
            {
                return _sequencer._seqList[i];
            }
        }
        return null;
    }

    // 親からクローンして、使用中要素を返す
    private GameObject CloneFX(GameObject goBaseFX)
    {
        // Pool lookup by name. A free clone is named base + "_clone" and is inactive, and taking
        // one appends "_using" so the name stops matching. If none is free, a new clone is made,
        // hidden, marked in use and added to the shared pool.
        GameObject goCloneFX;

        for (int i = 0; i < _sequencer.cloneFXList.Count; i++)
        {
            goCloneFX = _sequencer.cloneFXList[i];
            // A clone in use carries the _using suffix, so it fails this name test before
            // activeSelf is checked.
            if (goCloneFX.name == goBaseFX.name + "_clone")
            {
                if (!goCloneFX.activeSelf)
                {
                    goCloneFX.name += "_using";
                    return goCloneFX;
                }
            }
        }

        // 無いのでクローンして、使用中要素を返す
        goCloneFX = oCommon.CloneObject(goBaseFX);
        goCloneFX.name = goBaseFX.name + "_clone";
        // Kept inactive here; Do turns it on only after position and rotation are set.
        goCloneFX.SetActive(false);
        goCloneFX.name += "_using";
        _sequencer.cloneFXList.Add(goCloneFX);
        return goCloneFX;
    }

    // 使用中のクローン要素を解放する
    private void ReleaseFX(GameObject goCloneFX)
    {
        // Only objects found in the pool are changed: the clone is hidden and given the free name
        // built from this sequence's template, so CloneFX can hand it out again.
        for (int i = 0; i < _sequencer.cloneFXList.Count; i++)
        {
            if (_sequencer.cloneFXList[i] == goCloneFX)
            {
                goCloneFX.SetActive(false);
                goCloneFX.name = go.name + "_clone";
            }
        }
    }

    // impactシーケンスデータからshotシーケンスデータを取得
    private QuestFXSequence GetShotSeqFromImpactSeq(int iShotIdx)
    {
        // Pairs an impact with its shot by shotIdx and returns the first shot_clone with that
        // index, or null.
        QuestFXSequence seq;
        for (int i = 0; i < _sequencer._seqList.Count; i++)
        {
            seq = _sequencer._seqList[i];
            if (seq.type == TYPE.shot_clone && seq.shotIdx == iShotIdx)
            {
                return seq;
            }
        }
        return null;
    }

    // impactシーケンスデータからshotシーケンスデータを取得
    private QuestFXSequence GetShotSeqFromImpactSeq(QuestFXSequence seqImpact)
    {
        // Same search, keyed by the shotIdx of the given sequence.
        QuestFXSequence seq;
        for (int i = 0; i < _sequencer._seqList.Count; i++)
        {
            seq = _sequencer._seqList[i];
            if (seq.type == TYPE.shot_clone && seq.shotIdx == seqImpact.shotIdx)
            {
                return seq;
            }
        }
        return null;
    }

    // 同時再生数の上限を超えた古いシーケンスを止める
    private void StopOldSeq()
    {
        // Counts earlier (lower shotIdx) same-type sequences that are not DONE, then stops the
        // oldest from index 0 upward until the count drops below maxObjects. With maxObjects 2 and
        // shots 0, 1 and 2 playing when shot 3 starts, the count is 3, so 0 and 1 are stopped and
        // 2 and 3 are left.
        if (maxObjects <= 0.0f)
        {
            return;
        }

        int iPlayingSeq = 0;
        QuestFXSequence seq;

        for (int i = 0; i < _sequencer._seqList.Count; i++)
        {
            seq = _sequencer._seqList[i];
            if (seq.type == type && seq.shotIdx < shotIdx && (seq.state != STATE.DONE))
            {
                iPlayingSeq++;
            }
        }

        // The count test sits in the loop condition, so stopping ends as soon as there is room;
        // the bound on i keeps the loop to earlier shots.
        for (int i = 0; iPlayingSeq >= maxObjects && i < shotIdx; i++)
        {
            seq = GetSeq(type, i);
            if (seq.state != STATE.DONE)
            {
                seq.Stop();
                iPlayingSeq--;
            }
        }
    }

    // 同じtype,shotIdxの情報を取得
    private QuestFXSequence GetSeq(TYPE type, int iShotIdx)
    {
        // Returns the first entry that matches both type and shotIdx, or null.
        for (int i = 0; i < _sequencer._seqList.Count; i++)
        {
            if (_sequencer._seqList[i].type == type && _sequencer._seqList[i].shotIdx == iShotIdx)
            {
                return _sequencer._seqList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Order matters: older clones are stopped first so the pool can return one, the clone is
    /// placed and rotated while inactive and then turned on, and SetParticleDetail may turn it off
    /// again by color before the particles play and sounds are queued.
    /// </summary>
    public void Do()
    {
        StopOldSeq();

        _goClone = CloneFX(go);
        // Supporter attacks are drawn on the 2D GUI Renderer layer; all other attack types use
        // Particle.
        if (_sequencer.attackFromType != QuestFXSequencer.ATTACK_FROM_TYPE.supporter)
        {
            _goClone.SetLayerRecursive(LayerMask.NameToLayer("Particle"));
        }
        else
        {
            _goClone.SetLayerRecursive(LayerMask.NameToLayer("2D GUI Renderer"));
        }
        ps = _goClone.GetComponent<ParticleSystem>();

        // 位置の作成
        switch (posSet)
        {
            case POS_SET.attack:
                _goClone.transform.position = _sequencer.attackWorldPos;
                break;
            case POS_SET.target:
                _goClone.transform.position = _sequencer.targetWorldPos;
                break;
            case POS_SET.relyOnShot:
                QuestFXSequence seq = GetShotSeqFromImpactSeq(this.shotIdx);
                // Copies the shot's offset from the attacker onto the target: a shot at (3,1), an
                // attacker at (1,1) and a target at (10,0) put the impact at (12,0). Building a
                // Vector2 sets z to 0.
                _goClone.transform.position = new Vector2(_sequencer.targetWorldPos.x + (seq._goClone.transform.position.x - _sequencer.attackWorldPos.x), _sequencer.targetWorldPos.y + (seq._goClone.transform.position.y - _sequencer.attackWorldPos.y));
                break;
        }

        // 回転の作成
        float fAngle = Mathf.Rad2Deg * (float)oCommon.Get2PosRadian(_sequencer.targetWorldPos, _sequencer.attackWorldPos);
        // fAngle starts as the angle oCommon.Get2PosRadian returns for the target and attacker
        // positions, in degrees. It then gains a per-order offset: from the launch or supporter
        // table by target order, otherwise from the attacker-to-target table.
        switch (_sequencer.attackFromType)
        {
            case QuestFXSequencer.ATTACK_FROM_TYPE.launch:
                {
                    int iZenmaroidOrder = QuestCommon.GetZenmaroidOrderFromIdx(1, _sequencer.targetZenmaroidIdx);
                    float fLaunchAddAngle = GetLaunchAddAngle(iZenmaroidOrder);
                    fAngle += fLaunchAddAngle;
                }
                break;
            case QuestFXSequencer.ATTACK_FROM_TYPE.supporter:
                {
                    int iZenmaroidOrder = QuestCommon.GetZenmaroidOrderFromIdx(1, _sequencer.targetZenmaroidIdx);
                    float fSupporterAddAngle = GetSupporterAddAngle(iZenmaroidOrder);
                    fAngle += fSupporterAddAngle;
                }
                break;
            default:
                {
                    int iAttackZenmaroidOrder = QuestCommon.GetZenmaroidOrderFromIdx(_sequencer.attackSide, _sequencer.attackZenmaroidIdx);
                    // The target is on the opposite side, hence 1 - attackSide.
                    int iTargetZenmaroidOrder = QuestCommon.GetZenmaroidOrderFromIdx(1 - _sequencer.attackSide, _sequencer.targetZenmaroidIdx);
                    fAngle += GetAttackerToTargetAddAngle(_sequencer.attackSide, iAttackZenmaroidOrder, iTargetZenmaroidOrder);
                }
                break;
        }


        // The offset comes from randRotationList, not from a random generator; shots below
        // randStartShot get 0.
        float fRandomRotation = 0.0f;
        if (this.shotIdx >= this.randStartShot)
        {
            fRandomRotation = GetRandomRotation(this.shotIdx);
        }

        Vector3 rotation;
        // Side 0 adds the angle to the chosen axis of rotationBase. The other side starts from
        // revRotationBase and uses 180 minus the angle, so an angle of 30 becomes 150 on that
        // axis.
        if (_sequencer.attackSide == 0)
        {
            rotation = rotationBase;
            switch (rotationSet)
            {
                case ROTATION_SET.xPlus:
                    rotation.x += fAngle + fRandomRotation;
                    break;
                case ROTATION_SET.zPlus:
                    rotation.z += fAngle + fRandomRotation;
                    break;
                case ROTATION_SET.xMinus:
                    rotation.x -= fAngle + fRandomRotation;
                    break;
            }
        }
        else
        {
            rotation = revRotationBase;
            switch (revRotationSet)
            {
                case ROTATION_SET.xPlus:
                    rotation.x += 180.0f - (fAngle + fRandomRotation);
                    break;
                case ROTATION_SET.zPlus:
                    rotation.z += 180.0f - (fAngle + fRandomRotation);
                    break;
                case ROTATION_SET.xMinus:
                    rotation.x -= 180.0f - (fAngle + fRandomRotation);
                    break;
            }
        }
        // Applied as a local rotation, while the position above is set in world space.
        _goClone.transform.localRotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);

        // Position jitter: a random offset within ±randPosRange becomes an angle and a length, and
        // the clone is moved by oCommon.GetPos using fAngle in radians plus that angle.
        if (this.shotIdx >= this.randStartShot)
        {
            Vector2 randomPos = new Vector2(0.0f, 0.0f);

            if (randPosRange.x > 0.0f)
            {
                randomPos.x = UnityEngine.Random.Range(-randPosRange.x, randPosRange.x);
            }

            if (randPosRange.y > 0.0f)
            {
                randomPos.y = UnityEngine.Random.Range(-randPosRange.y, randPosRange.y);
            }

            float fRandomAngle = (float)oCommon.Get2PosRadian(new Vector2(0.0f, 0.0f), randomPos);
            float fRamdomDistance = (float)oCommon.Get2PosDistance(new Vector2(0.0f, 0.0f), randomPos);
            _goClone.transform.position = oCommon.GetPos(_goClone.transform.position, (float)(Mathf.Deg2Rad * fAngle) + fRandomAngle, fRamdomDistance);
        }

        // Turned on only after position and rotation are final.
        _goClone.SetActive(true);

        // 属性色、角度、鏡像が徹底できないので、手動で策定。
        SetParticleDetail(_sequencer, go, _goClone, fAngle + fRandomRotation);

        // ps belongs to the clone root; a clone without a ParticleSystem is still shown but not
        // played here.
        if (ps)
        {
            ps.Play();
        }

        // ShotがImpactで消される場合
        if (type == TYPE.impact_clone)
        {
            // When an impact fires it stops its paired shot if that shot has deleteWhenImpact set;
            // a missing shot is ignored.
            QuestFXSequence seq = GetShotSeqFromImpactSeq(this.shotIdx);
            if (seq != null)
            {
                if (seq.deleteWhenImpact)
                {
                    seq.Stop();
                }
            }
        }

        // Each sound other than NONE is queued on the sequencer with the delay at the same index.
        // The returned ID is kept so Stop can cancel it, and IDs from repeated Do calls pile up
        // until Stop clears them.
        for (int i = 0; i < SfxList.Count; i++)
        {
            if (SfxList[i] != DataSFX.content.NONE)
            {
                // IDを管理して、ループで発せられているものに関しては消滅を目指す。
                float fSfxDelaySec = 0.0f;
                if (SfxDelaySecList.Count > i)
                {
                    fSfxDelaySec = SfxDelaySecList[i];
                }

                // QuestFXSequencer内の再生中管理用リストにSFXのIDを追加
                m_iSfxIdList.Add(_sequencer.AddSFX(SfxList[i], fSfxDelaySec));
            }
        }
    }

    /// <summary>
    /// Hides the template and resets state only when go exists; without go the state is left as it
    /// was.
    /// </summary>
    private void Reset()
    {
        if (go)
        {
            go.SetActive(false);
            state = STATE.NOTYET;
        }
    }

    /// <summary>
    /// Stops the clone, returns it to the pool and marks DONE. If Do never ran, only a log line is
    /// written and the state is unchanged. Sounds are removed in both cases.
    /// </summary>
    public void Stop()
    {
        if (_goClone != null)
        {
            if (ps)
            {
                ps.Stop();
            }
            ReleaseFX(_goClone);
            state = STATE.DONE;
        }
        else
        {
            Debug.Log("QuestFXSequence.Stop(" + go.name + ") _goClone==null shotIdx=" + shotIdx + " state=" + state);
        }

        // 再生中管理用SFXのIDを削除
        for (int i = 0; i < m_iSfxIdList.Count; i++)
        {
            _sequencer.RemoveSFX(m_iSfxIdList[i]);
        }
        m_iSfxIdList.Clear();
    }

    /// <summary>
    /// With no cutoff this simply reports the clone's ParticleSystem isPlaying.
    /// </summary>
    public bool IsPlaying()
    {
        return IsPlaying(-1.0f);
    }

    /// <summary>
    /// A positive fForceOKToEndSec also ends playback once the particle system's time reaches it:
    /// with 1.5, a system at time 1.6 counts as not playing. A released or inactive clone, or one
    /// without a ParticleSystem, reports false.
    /// </summary>
    public bool IsPlaying(float fForceOKToEndSec)
    {
        if (_goClone && _goClone.activeSelf && ps)
        {
            if (fForceOKToEndSec > 0.0f)
            {
                if (ps.isPlaying && ps.time < fForceOKToEndSec)
                {
                    return true;
                }
            }
            else
            {
                return ps.isPlaying;
            }
        }
        return false;
    }

    /// <summary>
    /// Rotates go about the given point and axis, then repeats the call for each child and its
    /// descendants; a null go does nothing.
    /// </summary>
    public static void RotateAround(ref GameObject go, Vector3 point, Vector3 axis, float angle)
    {
        if (go)
        {
            go.transform.RotateAround(point, axis, angle);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject childGo = go.transform.GetChild(i).gameObject;
                RotateAround(ref childGo, point, axis, angle);
            }
        }
    }

    /// <summary>
    /// Rotates the current clone; does nothing before Do has assigned one.
    /// </summary>
    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        RotateAround(ref _goClone, point, axis, angle);
    }

    /// <summary>
    /// Walks the template and clone hierarchies in parallel. On each clone node it applies the
    /// attack color, texture rotation or mirroring for the attack side, visibility by color and
    /// launch type, and the sorting order from QuestFXAttackDetail. A node without a ParticleSystem
    /// on either side, or without a QuestFXAttackDetail, only gets the color change.
    /// </summary>
    private static void SetParticleDetail(QuestFXSequencer sequencer, GameObject goBase, GameObject goClone, float fAngle)
    {
        if (goBase != null && goClone != null)
        {
            ParticleSystem baseParticle = goBase.GetComponent<ParticleSystem>();
            ParticleSystem cloneParticle = goClone.GetComponent<ParticleSystem>();
            QuestFXAttackColor cloneColor = goClone.GetComponent<QuestFXAttackColor>();
            if (cloneColor != null)
            {
                cloneColor.Change(sequencer.m_eColorCode);
            }
            QuestFXAttackDetail d = goClone.GetComponent<QuestFXAttackDetail>();
            if (baseParticle && cloneParticle && d != null)
            {
                // startRotation is in radians, so fAngle is converted and subtracted from the
                // template's value. Starting from the template, not the clone's current value,
                // stops a reused pooled clone from building up rotation.
                if (d.relyTextureAngle)
                {
                    if (sequencer.attackSide == 0)
                    {
                        cloneParticle.startRotation = baseParticle.startRotation - Mathf.Deg2Rad * fAngle;
                    }
                    else
                    {
                        cloneParticle.startRotation = baseParticle.startRotation - Mathf.Deg2Rad * fAngle;
                    }
                }

                // Runs after relyTextureAngle, so when both flags are set this one decides. The
                // other side adds PI, a half turn.
                if (d.reverseTextureAngle)
                {
                    if (sequencer.attackSide == 0)
                    {
                        cloneParticle.startRotation = baseParticle.startRotation;
                    }
                    else
                    {
                        cloneParticle.startRotation = baseParticle.startRotation + Mathf.PI;  // 180度回転
                    }
                }

                // A negative x scale mirrors the texture horizontally for the other side. Side 0
                // sets it back to 1, since a pooled clone may have been mirrored on an earlier
                // use.
                if (d.reverseTextureScale)
                {
                    if (sequencer.attackSide == 0)
                    {
                        goClone.renderer.material.mainTextureScale = new Vector2(1.0f, 1.0f);
                    }
                    else
                    {
                        goClone.renderer.material.mainTextureScale = new Vector2(-1.0f, 1.0f);
                    }
                }

                // 条件で不必要ならdisableをしておく
                bool biDisable = true;
                // biDisable holds the active state passed to SetActive. It starts true and turns
                // false when disableWhenLaunch is set under a launch attack, or when showByColor
                // names a color other than the sequencer's: showByColor red with a blue attack
                // hides the node.
                if (d.disableWhenLaunch && sequencer.attackFromType == QuestFXSequencer.ATTACK_FROM_TYPE.launch)
                {
                    biDisable = false;
                }
                if (biDisable)
                {
                    switch (d.showByColor)
                    {
                        case QuestFXAttackDetail.SHOW_BY_COLOR.red:
                            if (sequencer.m_eColorCode != Q_COLOR_CODE.red)
                            {
                                biDisable = false;
                            }
                            break;
                        case QuestFXAttackDetail.SHOW_BY_COLOR.green:
                            if (sequencer.m_eColorCode != Q_COLOR_CODE.green)
                            {
                                biDisable = false;
                            }
                            break;
                        case QuestFXAttackDetail.SHOW_BY_COLOR.blue:
                            if (sequencer.m_eColorCode != Q_COLOR_CODE.blue)
                            {
                                biDisable = false;
                            }
                            break;
                        case QuestFXAttackDetail.SHOW_BY_COLOR.yellow:
                            if (sequencer.m_eColorCode != Q_COLOR_CODE.yellow)
                            {
                                biDisable = false;
                            }
                            break;
                        case QuestFXAttackDetail.SHOW_BY_COLOR.black:
                            if (sequencer.m_eColorCode != Q_COLOR_CODE.black)
                            {
                                biDisable = false;
                            }
                            break;
                    }
                }
                // Children are still processed after a node is hidden.
                goClone.SetActive(biDisable);

                // -1 leaves the clone's sorting order as it is.
                if (d.rendererSortingOrder != -1)
                {
                    cloneParticle.renderer.sortingOrder = d.rendererSortingOrder;
                }
            }
            // Children are paired by index, so the clone must have the same child count and order
            // as the template.
            for (int i = 0; i < goBase.transform.childCount; i++)
            {
                GameObject bChildGo = goBase.transform.GetChild(i).gameObject;
                GameObject cChildGo = goClone.transform.GetChild(i).gameObject;
                SetParticleDetail(sequencer, bChildGo, cChildGo, fAngle);
            }
        }
    }
}
