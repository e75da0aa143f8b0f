/*
 * Computes a unit's battle figures for a quest: attack, finishing-shot attack, supporter attack,
 * current and maximum durability, resilience, graspability, and extra limit-break seconds. Each
 * figure starts from a stat read off the unit's body or arm through QuestCommon. Each is then
 * adjusted step by step by a teaming factor, arm-to-body colour affinity, leader and supporter
 * skill coefficients from QuestSkill, and active cheer or jeer conditions. The result is rounded
 * up with Mathf.CeilToInt. When QuestDebug.logCoef is on, every step is appended to one shared
 * static log string and written to the Unity console.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestCalcCoef
{
    /// <summary>
    /// Shared log buffer for every method here. InitLog replaces it, AddLog appends to it and
    /// ShowLog prints it. Because it is static and shared, calling one calculation from inside
    /// another mixes their log text. Teaming, for example, appends and prints into whatever log its
    /// caller has started.
    /// </summary>
    static string m_strLog;

    //--------------------------------------------------------------------

    // 攻撃力
    public static long Attack( int iSrcSide
                              ,int iSrcZenmaroidIdx
                              ,int iSrcArmIdx
                              ,bool bEnemyCornered
                              ,int iDstSide
                              ,int iDstZenmaroidIdx
                              )
    {
        // Starts a fresh log for this call and discards anything a previous calculation left in
        // the shared buffer.
        InitLog("Attack(" + iSrcSide + "," + iSrcZenmaroidIdx + "," + iSrcArmIdx + "," + bEnemyCornered + "," + iDstSide + "," + iDstZenmaroidIdx + ")");
        float fAttack;
        float fAttackBase;
        float fCoef;
        float fCheer;
        Q_ZENMAROID_ARM zenmaroidArm = QuestCommon.GetZenmaroidArm(  iSrcSide
                                                                    ,iSrcZenmaroidIdx
                                                                    ,iSrcArmIdx
                                                                    );
        // Both the running value and the logged base start at 6% of the arm's attack stat. For
        // example, attack 1000 gives 60. The later factors multiply the running value only.
        fAttack = 
        fAttackBase = ((float)zenmaroidArm.attack) * 0.06f;
        AddLog(" fAttackBase=" + fAttackBase + "\n");
        // Teaming returns 1 unless the side's three living regulars share a body feature. With no
        // boost skills it returns 1.1, so in the example 60 becomes 66.
        fCoef = Teaming(iSrcSide);
        fAttack *= fCoef;
        AddLog("fAttack=" + fAttack + " fCoef=" + fCoef + " <-Teaming(" + iSrcSide + ")\n");

        Q_ZENMAROID_BODY dstBody = QuestCommon.GetZenmaroidBody( iDstSide
                                                                ,iDstZenmaroidIdx
                                                                );
        // The colour affinity is between the attacking arm's colour and the defender's body
        // colour. A red arm against a green body gives 2, so 66 becomes 132.
        fCoef = ColorArmToColorBody( zenmaroidArm.color_code
                                    ,dstBody.color_code
                                    );
        fAttack *= fCoef;
        AddLog("fAttack=" + fAttack + " fCoef=" + fCoef + " <-ColorArmToColorBody(" + zenmaroidArm.color_code + "->" + dstBody.color_code + ")\n");

        // The burn-up factor is read straight from a per-side, per-unit table kept by QuestSkill.
        // It is multiplied in as is, not as 1 plus a coefficient.
        fAttack *= QuestSkill.m_fBurnupAttackCoef[iSrcSide, iSrcZenmaroidIdx];
        AddLog("fAttack=" + fAttack + " fCoef=" + QuestSkill.m_fBurnupAttackCoef[iSrcSide, iSrcZenmaroidIdx] + " <-burnup-attack\n");

        // 増強率（リーダースキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.increase_attack
                                    ,iSrcSide
                                    ,(int)Q_ZENMAROID_ID.leader
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,bEnemyCornered
                                    ,iSrcSide
                                    ,iSrcZenmaroidIdx
                                    ,iSrcArmIdx 
                                    ,0f
                                    ,out fCheer
                                    );
        // Skill coefficients are bonuses on top of 1. A returned 0.2 makes the value 20% larger,
        // and 0 leaves it unchanged. The leader and supporter bonuses compound, so 0.2 and 0.1
        // give a factor of 1.2 × 1.1 = 1.32.
        fAttack *= (1f + fCoef);
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-increase_attack(leader)\n");

        // 増強率（サポートスキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.increase_attack
                                    ,iSrcSide
                                    ,(int)Q_ZENMAROID_ID.supporter
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,bEnemyCornered
                                    ,iSrcSide
                                    ,iSrcZenmaroidIdx
                                    ,iSrcArmIdx 
                                    ,0f
                                    ,out fCheer
                                    );
        fAttack *= (1f + fCoef);
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-increase_attack(supporter)\n");

        // The grasping boost from both leader and supporter skills applies only while the current
        // launch level is above zero. At level 0 or below, these two factors are skipped entirely.
        if(0 < QuestCommon.m_iLaunchLevelNow) {
            // 増強率（リーダースキル）
            fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.boost_grasping
                                        ,iSrcSide
                                        ,(int)Q_ZENMAROID_ID.leader
                                        ,(int)Q_ZENMAROID_JOB.NUM
                                        ,bEnemyCornered
                                        ,iSrcSide
                                        ,iSrcZenmaroidIdx
                                        ,iSrcArmIdx 
                                        ,0f
                                        ,out fCheer
                                        );
            fAttack *= (1f + fCoef);
            AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-boost_grasping(leader)\n");

            // 増強率（サポートスキル）
            fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.boost_grasping
                                        ,iSrcSide
                                        ,(int)Q_ZENMAROID_ID.supporter
                                        ,(int)Q_ZENMAROID_JOB.NUM
                                        ,bEnemyCornered
                                        ,iSrcSide
                                        ,iSrcZenmaroidIdx
                                        ,iSrcArmIdx 
                                        ,0f
                                        ,out fCheer
                                        );
            fAttack *= (1f + fCoef);
            AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-boost_grasping(supporter)\n");
        }

        // 檄
        fCoef = QuestSkill.GetCondition( iSrcSide
                                        ,iSrcZenmaroidIdx
                                        ,Q_CONDITION_TYPE.cheer_attack
                                        ,Q_COLOR_CODE.none
                                        );
        // A cheer on the attacker raises the value by its condition amount. For example, 0.3 gives
        // a factor of 1.3.
        fAttack *= (1f + fCoef);
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-cheer_attack\n");


        // 野次
        fCoef = QuestSkill.GetCondition( iSrcSide
                                        ,iSrcZenmaroidIdx
                                        ,Q_CONDITION_TYPE.jeer_attack
                                        ,Q_COLOR_CODE.none
                                        );
        // A jeer on the attacker lowers the value by its amount. If the amount is above 1 the
        // factor turns negative, so the value is clamped to 0 instead of flipping sign.
        fAttack *= (1f - fCoef);
        if(fAttack < 0f) {
            fAttack = 0f;
        }
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f - fCoef) + " <-jeer_attack\n");

        // 色野次
        fCoef = QuestSkill.GetCondition( iSrcSide
                                        ,iSrcZenmaroidIdx
                                        ,Q_CONDITION_TYPE.jeer_color_attack
                                        ,Q_COLOR_CODE.none
                                        );
        fAttack *= (1f - fCoef);
        if(fAttack < 0f) {
            fAttack = 0f;
        }
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f - fCoef) + " <-jeer_color_attack\n");

        // 檄(防御)
        fCoef = QuestSkill.GetCondition( iDstSide
                                        ,iDstZenmaroidIdx
                                        ,Q_CONDITION_TYPE.cheer_defence
                                        ,Q_COLOR_CODE.none
                                        );
        // Defensive conditions are read from the defender, not the attacker. A cheer on the
        // defender reduces the attack by its amount and is clamped at 0 like the jeers.
        fAttack *= (1f - fCoef);
        if(fAttack < 0f) {
            fAttack = 0f;
        }
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-cheer_defence\n");

        // 野次(防御)
        fCoef = QuestSkill.GetCondition( iDstSide
                                        ,iDstZenmaroidIdx
                                        ,Q_CONDITION_TYPE.jeer_defence
                                        ,Q_COLOR_CODE.none
                                        );
        // A jeer on the defender increases the attack by its amount. No clamp is needed because
        // the factor stays above 1 for a non-negative amount.
        fAttack *= (1f + fCoef);
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-jeer_defence\n");


        ShowLog();
        // The value is rounded up, never down, so any fractional damage counts as a whole point.
        // For example, 132.01 returns 133.
        return (long)(Mathf.CeilToInt(fAttack));
    }

    // 最終撃ちの攻撃力
    public static long FinishShotAttack( int iSrcSide
                                        ,int iSrcZenmaroidIdx
                                        ,int iSrcArmIdx
                                        ,int iHitSum
                                        ,int iDstSide
                                        ,int iDstZenmaroidIdx
                                        )
    {
        // The arm is fetched here for its raw attack stat, which feeds the per-hit bonus below.
        Q_ZENMAROID_ARM zenmaroidArm = QuestCommon.GetZenmaroidArm(  iSrcSide
                                                                    ,iSrcZenmaroidIdx
                                                                    ,iSrcArmIdx
                                                                    );
        // The finishing shot builds on the full ordinary attack against the same target, always
        // evaluated with the cornered flag off. Its rounded result becomes this method's base.
        float fAttackBase = Attack( iSrcSide
                                    ,iSrcZenmaroidIdx
                                    ,iSrcArmIdx
                                    ,false // bEnemyCornered = false
                                    ,iDstSide
                                    ,iDstZenmaroidIdx
                                    );
        // The log is restarted only after Attack returns. Attack starts and prints its own log, so
        // restarting earlier would have its text overwrite this one.
        InitLog("FinishShotAttack(" + iSrcSide + "," + iSrcZenmaroidIdx + "," + iSrcArmIdx + "," + iHitSum + "," + iDstSide + "," + iDstZenmaroidIdx + ")");

        // Each hit adds 1% of the arm's raw attack on top of the ordinary attack. For example,
        // base 133 with attack 1000 and 20 hits gives 133 + 1000 × 20 × 0.01 = 333.
        float fAttack = fAttackBase + ((float)zenmaroidArm.attack) * ((float)iHitSum) * 0.01f;
        AddLog(" fAttackBase=" + fAttackBase + "\n");
        float fCoef = Teaming(iSrcSide);
        fAttack *= fCoef;
        AddLog("fAttack=" + fAttack + " fCoef=" + fCoef + " <-Teaming(" + iSrcSide + ")\n");

        float fCheer;
        // 増強率（リーダースキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.boost_finishshot
                                    ,iSrcSide
                                    ,(int)Q_ZENMAROID_ID.leader
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,QuestCommon.m_bEnemyCornered
                                    ,iSrcSide
                                    ,iSrcZenmaroidIdx
                                    ,iSrcArmIdx 
                                    ,0f
                                    ,out fCheer
                                    );
        // The finishing-shot boosts use the global cornered flag from QuestCommon, not a
        // parameter. The leader and supporter bonuses compound as 1 plus each coefficient.
        fAttack *= (1f + fCoef);
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-boost_finishshot(leader)\n");

        // 増強率（サポートスキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.boost_finishshot
                                    ,iSrcSide
                                    ,(int)Q_ZENMAROID_ID.supporter
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,QuestCommon.m_bEnemyCornered
                                    ,iSrcSide
                                    ,iSrcZenmaroidIdx
                                    ,iSrcArmIdx 
                                    ,0f
                                    ,out fCheer
                                    );
        fAttack *= (1f + fCoef);
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-boost_finishshot(supporter)\n");

        ShowLog();
        return (long)(Mathf.CeilToInt(fAttack));
    }

    /// <summary>
    /// Attack of the supporter against one unit on side 1. The base comes from the supporter record
    /// in QuestData rather than from an arm. No teaming, burn-up or condition factors are applied.
    /// </summary>
    public static long SupporterAttack(int iDstZenmaroidIdx)
    {
        // With no supporter loaded the attack is 0. In that case no log is started and nothing
        // further is looked up.
        if(null == QuestData.supporter) {
            return 0;
        }
        InitLog("SupporterAttack(" + iDstZenmaroidIdx + ")");

        float fAttack;
        float fAttackBase;
        float fCoef;
        float fCheer;
        // The base is 6% of the supporter's attack stat, the same scale Attack uses for arms.
        fAttack = 
        fAttackBase = (float)(QuestData.supporter.attack) * 0.06f;
        AddLog(" fAttackBase=" + fAttackBase + "\n");

        // The target is always looked up on side 1, whatever side the caller has in mind.
        Q_ZENMAROID_BODY dst = QuestCommon.GetZenmaroidBody( 1
                                                            ,iDstZenmaroidIdx
                                                            );
        // The supporter's own attack colour takes the place of an arm colour in the affinity
        // table.
        fCoef = ColorArmToColorBody( QuestData.supporter.attack_color
                                    ,dst.color_code
                                    );
        fAttack *= fCoef;
        AddLog("fAttack=" + fAttack + " fCoef=" + fCoef + " <-ColorArmToColorBody(" + QuestData.supporter.attack_color + "->" + dst.color_code + ")\n");

        // 増強率（リーダースキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.increase_attack
                                    ,0
                                    ,(int)Q_ZENMAROID_ID.leader
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,false
                                    ,0
                                    ,(int)Q_ZENMAROID_ID.supporter
                                    ,0 
                                    ,0f
                                    ,out fCheer
                                    );
        // Skills are looked up for side 0 with the supporter index as the acting unit and arm 0,
        // with the cornered flag off. Each coefficient compounds as 1 plus its value.
        fAttack *= (1f + fCoef);
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-increase_attack(leader)\n");

        // 増強率（サポートスキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.increase_attack
                                    ,0
                                    ,(int)Q_ZENMAROID_ID.supporter
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,false
                                    ,0
                                    ,(int)Q_ZENMAROID_ID.supporter
                                    ,0 
                                    ,0f
                                    ,out fCheer
                                    );
        fAttack *= (1f + fCoef);
        AddLog("fAttack=" + fAttack + " fCoef=" + (1f + fCoef) + " <-increase_attack(leader)\n");

        ShowLog();
        return (long)(Mathf.CeilToInt(fAttack));
    }

    // 耐久力
    public static void DurabilityNowAndMax( int iSrcSide
                                           ,int iSrcZenmaroidIdx
                                           ,out float fDulabilityNow
                                           ,out float fDulabilityMax
                                           )
    {
        // Produces two results from one body: a current and a maximum durability. Both are scaled
        // by exactly the same factors, so their ratio is kept.
        InitLog("DurabilityNowAndMax(" + iSrcSide + "," + iSrcZenmaroidIdx + ")");

        float fDulability;
        float fDulabilityBase;
        float fCoef;
        float fCheer;
        Q_ZENMAROID_BODY srcBody = QuestCommon.GetZenmaroidBody(  iSrcSide
                                                                ,iSrcZenmaroidIdx
                                                                );
        // The current value is the body's base durability scaled by the stored now/max ratio. For
        // example, base 500 with now 300 of max 600 gives 500 × 0.5 = 250. The maximum starts at
        // the base, 500.
        fDulability = srcBody._durability * (srcBody._durability_now / srcBody._durability_max);
        fDulabilityBase = srcBody._durability;
        AddLog(" dulabilityBase=" + fDulability + "/" + fDulabilityBase + "\n");
        // The same teaming factor is applied to both values. In the example, 1.1 turns 250/500
        // into 275/550.
        fCoef = Teaming(iSrcSide);
        fDulability *= fCoef;
        fDulabilityBase *= fCoef;
        AddLog("dulability=" + fDulability + "/" + fDulabilityBase + " fCoef=" + fCoef + " <-Teaming(" + iSrcSide + ")\n");

        // 増強率（リーダースキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.increase_durability
                                    ,iSrcSide
                                    ,(int)Q_ZENMAROID_ID.leader
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,QuestCommon.m_bEnemyCornered
                                    ,iSrcSide
                                    ,iSrcZenmaroidIdx
                                    ,(int)Q_ZENMAROID_JOB.NUM 
                                    ,0f
                                    ,out fCheer
                                    );
        // The leader bonus compounds into both current and maximum as 1 plus the coefficient.
        fDulability   *= (1f + fCoef);
        fDulabilityBase   *= (1f + fCoef);
        AddLog("dulability=" + fDulability + "/" + fDulabilityBase + " fCoef=" + fCoef + " <-increase_durability(leader)\n");

        // 増強率（サポートスキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.increase_durability
                                    ,iSrcSide
                                    ,(int)Q_ZENMAROID_ID.supporter
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,QuestCommon.m_bEnemyCornered
                                    ,iSrcSide
                                    ,iSrcZenmaroidIdx
                                    ,(int)Q_ZENMAROID_JOB.NUM 
                                    ,0f
                                    ,out fCheer
                                    );
        // The supporter bonus follows the leader bonus. Both multiply, so their order does not
        // change the result.
        fDulability   *= (1f + fCoef);
        fDulabilityBase   *= (1f + fCoef);
        AddLog("dulability=" + fDulability + "/" + fDulabilityBase + " fCoef=" + fCoef + " <-increase_durability(supporter)\n");

        ShowLog();
        // Both outputs are rounded up to whole numbers before being stored in the float out
        // parameters. For example, 275.2 becomes 276.
        fDulabilityNow = (long)(Mathf.CeilToInt(fDulability));
        fDulabilityMax = (long)(Mathf.CeilToInt(fDulabilityBase));
    }

    // 気合
    public static long Resilience( int iSide
                                  ,int iZenmaroidIdx
                                  )
    {
        // Resilience uses only the body's base stat, teaming, and a resilience cheer. It has no
        // skill coefficients or colour affinity.
        InitLog("Resilience(" + iSide + "," + iZenmaroidIdx + ")");
        float fValue;
        float fValueBase;
        float fCoef;
        Q_ZENMAROID_BODY body = QuestCommon.GetZenmaroidBody(  iSide
                                                              ,iZenmaroidIdx
                                                              );
        fValue = 
        fValueBase = body.resilience;
        AddLog(" fValueBase=" + fValueBase + "\n");
        fCoef = Teaming(iSide);
        fValue *= fCoef;
        AddLog("fValue=" + fValue + " fCoef=" + fCoef + " <-Teaming(" + iSide + ")\n");

        // 檄
        fCoef = QuestSkill.GetCondition( iSide
                                        ,iZenmaroidIdx
                                        ,Q_CONDITION_TYPE.cheer_resilience
                                        ,Q_COLOR_CODE.none
                                        );
        // A resilience cheer raises the value by its amount. For example, base 40 with teaming 1.1
        // and cheer 0.25 gives 40 × 1.1 × 1.25 = 55.
        fValue *= (1f + fCoef);
        AddLog("fValue=" + fValue + " fCoef=" + (1f + fCoef) + " <-cheer_resilience\n");

        ShowLog();
        return (long)(Mathf.CeilToInt(fValue));
    }

    // 掴みやすさ
    public static long Graspability(int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx)
    {
        // The arm is needed twice: for its graspability stat and, later, for its colour when
        // looking up the cheer condition.
        Q_ZENMAROID_ARM zenmaroidArm = QuestCommon.GetZenmaroidArm(  iSrcSide
                                                                    ,iSrcZenmaroidIdx
                                                                    ,iSrcArmIdx
                                                                    );
        InitLog("Graspability(" + iSrcSide + "," + iSrcZenmaroidIdx + "," + iSrcArmIdx + ")");
        float fGraspability;
        float fGraspabilityBase;
        float fCoef;
        float fCheer;
        // Graspability starts from the arm's raw stat with no scaling.
        fGraspability = 
        fGraspabilityBase = zenmaroidArm.graspability;
        AddLog(" fGraspabilityBase=" + fGraspabilityBase + "\n");
        fCoef = Teaming(iSrcSide);
        fGraspability *= fCoef;
        AddLog("fGraspability=" + fGraspability + " fCoef=" + fCoef + " <-Teaming(" + iSrcSide + ")\n");

        // 増強率（リーダースキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.increase_graspability
                                    ,iSrcSide
                                    ,(int)Q_ZENMAROID_ID.leader
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,QuestCommon.m_bEnemyCornered
                                    ,iSrcSide
                                    ,iSrcZenmaroidIdx
                                    ,iSrcArmIdx
                                    ,0f
                                    ,out fCheer
                                    );
        // Unlike the other figures, the graspability skill coefficients are added to the value
        // rather than multiplied in. For example, 10 after teaming plus a leader coefficient of 2
        // gives 12.
        fGraspability += fCoef;
        AddLog("fGraspability=" + fGraspability + " fCoef=" + fCoef + " <-increase_graspability(leader)\n");

        // 増強率（サポートスキル）
        fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.increase_graspability
                                    ,iSrcSide
                                    ,(int)Q_ZENMAROID_ID.supporter
                                    ,(int)Q_ZENMAROID_JOB.NUM
                                    ,QuestCommon.m_bEnemyCornered
                                    ,iSrcSide
                                    ,iSrcZenmaroidIdx
                                    ,iSrcArmIdx 
                                    ,0f
                                    ,out fCheer
                                    );
        // The supporter coefficient is also added, on top of the leader's contribution.
        fGraspability += fCoef;
        AddLog("fGraspability=" + fGraspability + " fCoef=" + fCoef + " <-increase_graspability(supporter)\n");

        // 檄
        fCoef = QuestSkill.GetCondition( iSrcSide
                                        ,iSrcZenmaroidIdx
                                        ,Q_CONDITION_TYPE.cheer_graspability
                                        ,zenmaroidArm.color_code
                                        );
        // The cheer amount counts double here. For example, a cheer of 1.5 adds 3.
        fGraspability += fCoef * 2f;
        AddLog("fGraspability=" + fGraspability + " fCoef=" + fCoef*2f + " <-cheer_graspability\n");

        ShowLog();
        // Rounded up like the other figures, so 12.3 returns 13.
        return (long)(Mathf.CeilToInt(fGraspability));
    }

    /// <summary>
    /// Convenience form for callers that need only the factor, not the name of the shared feature.
    /// </summary>
    public static float Teaming(int iSide)
    {
        string strTeamingName;
        return Teaming(iSide, out strTeamingName);
    }

    /// <summary>
    /// Returns the side's teaming multiplier and, through strTeamingName, the name of the body
    /// feature all three living regulars share. The name is empty when there is no teaming. It
    /// appends to and prints the caller's shared log.
    /// </summary>
    public static float Teaming(int iSide, out string strTeamingName)
    {
        AddLog("Teaming(" + iSide + ")");
        strTeamingName = string.Empty;
        float fCoef;
        float fCoefBase = 1f;
        int i, j, k;
        int iAliveCnt;
        int iMatchCnt;
        Q_ZENMAROID_BODY body1;
        Q_ZENMAROID_BODY body2;
        // Only living regular units count. The list holds unit indexes for the side.
        List<int> liAlive = QuestCommon.GetAliveList(  iSide
                                                      ,true
                                                      ,QuestCommon.CHECK_ORDER.REGULAR
                                                      );
        iMatchCnt = 0;
        // Teaming is possible only with exactly three living regulars. With two or four, iMatchCnt
        // stays 0 and the factor is 1.
        if(3 == liAlive.Count) {
            // Any two of the alive regulars sharing both zenmaroid_name and body colour stop
            // teaming.
            if(!(IsSameZenmaroidNameAndBodyColor(iSide, liAlive[0], liAlive[1])
             ||  IsSameZenmaroidNameAndBodyColor(iSide, liAlive[0], liAlive[2])
             ||  IsSameZenmaroidNameAndBodyColor(iSide, liAlive[1], liAlive[2])
             )) {
                // 先頭のぜんまろいどのスキルを確認
                body1 = QuestCommon.GetZenmaroid(  iSide
                                                  ,liAlive[0] 
                                                ).body;
                // 指定身体の部位数分ループ
                for(i=0; i<Q_BODY_FEATURE.NAME.Length; i++) {
                    // The outer loop walks feature names in table order. The first name in that
                    // order that all three bodies share is therefore the one reported.
                    string strTemp = Q_BODY_FEATURE.NAME[i];
                    // 指定身体の特徴の数だけループ
                    for(j=0; j<body1.features.Count; j++) {
                        // The out name is set for every feature examined, not only a match. If no
                        // match is found, the else branch below clears it again.
                        strTeamingName = Q_BODY_FEATURE.NAME[(int)(body1.features[j])];
                        // チーミング条件に一致した場合
                        if(strTeamingName == strTemp) {
                            // 1体一致
                            iMatchCnt = 1;
                            // 先頭以外のぜんまろいどと照合
                            for(k=1; k<liAlive.Count; k++) {
                                body2 = QuestCommon.GetZenmaroid(  iSide
                                                                  ,liAlive[k] 
                                                                ).body;
                                // 指定身体の特徴の数だけループ
                                for(iAliveCnt=0; iAliveCnt<body2.features.Count; iAliveCnt++) {
                                    // Features are compared by value, while the outer loop
                                    // compared by name. Both lead back to the same feature table.
                                    if(body1.features[j] == body2.features[iAliveCnt]) {
                                        iMatchCnt++;
                                    }
                                }
                            }
                            // 生存体数一致
                            if(iMatchCnt == 3) {
                                // ループ脱出
                                break;
                            }
                        }
                    }
                    // 生存体数一致
                    if(iMatchCnt == 3) {
                        // ループ脱出
                        break;
                    }
                }
            }
        }
        // iMatchCnt is 3 only when a shared feature was found. Otherwise it holds 0 or a leftover
        // partial count.
        AddLog(" fValueBase=" + fCoefBase + " iMatchCnt=" + iMatchCnt + "\n");
        if(iMatchCnt == 3) {
            // リーダースキルでチーミング増強
            fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.boost_teaming
                                       ,iSide
                                       ,(int)Q_ZENMAROID_ID.leader
                                       ,(int)Q_ZENMAROID_JOB.NUM
                                       ,QuestCommon.m_bEnemyCornered
                                       ,0
                                       ,0
                                       ,0 
                                       ,1f
                                       );
            // The teaming boost coefficients are multiplied in directly, not as 1 plus the
            // coefficient. For example, a leader value of 1.5 and a supporter value of 1 give 1.5.
            fCoefBase *= fCoef;
            AddLog("fValue=" + fCoefBase + " fCoef=" + fCoef + " <-boost_teaming(leader)\n");
            // サポートスキルでチーミング増強
            fCoef = QuestSkill.GetCoef( Q_SKILL.TYPE.boost_teaming
                                       ,iSide
                                       ,(int)Q_ZENMAROID_ID.supporter
                                       ,(int)Q_ZENMAROID_JOB.NUM
                                       ,QuestCommon.m_bEnemyCornered
                                       ,0
                                       ,0
                                       ,0 
                                       ,1f
                                       );
            fCoefBase *= fCoef;
            AddLog("fValue=" + fCoefBase + " fCoef=" + fCoef + " <-boost_teaming(supporter)\n");
            // When the two boost values multiply to exactly 1, the default teaming factor 1.1 is
            // used instead. This covers the case where neither skill boosts teaming, and it also
            // covers pairs such as 2 and 0.5.
            if(fCoefBase == 1f) {
                fCoefBase = 1.1f;
                AddLog("fValue=" + fCoefBase + " no boost_teaming\n");
            }
        }
        else{
            // Without a full three-way match, the feature name is reset to empty. This undoes the
            // name the search loop may have left behind.
            strTeamingName = string.Empty;
        }
        ShowLog();
        return fCoefBase;
    }

    /// <summary>
    /// Two units count as duplicates only when both their zenmaroid_name and their body colour are
    /// equal. The same name with a different body colour does not block teaming.
    /// </summary>
    static bool IsSameZenmaroidNameAndBodyColor(int iSide
                                               ,int iZenmaroidIdx1
                                               ,int iZenmaroidIdx2
                                               )
    {
        Q_ZENMAROID zenmaroid1 = QuestCommon.GetZenmaroid(  iSide
                                                           ,iZenmaroidIdx1
                                                         );
        Q_ZENMAROID zenmaroid2 = QuestCommon.GetZenmaroid(  iSide
                                                           ,iZenmaroidIdx2
                                                         );
        // Names are compared with string equality, so two null names are also treated as equal.
        if(zenmaroid1.zenmaroid_name == zenmaroid2.zenmaroid_name
         &&zenmaroid1.body.color_code == zenmaroid2.body.color_code
           ) {
            return true;
        }
        return false;
        
    }

    // リミットブレイク延長時間
    public static long LimitBreakPlusSec()
    {
        // Extra limit-break seconds from side 0's leader and supporter skills. Each contributes
        // only if its skill type is extend_lb, and both contributions are summed.
        long lPlusSec = 0;
        Q_SKILL skill;

        // リーダースキルでリミットブレイク延長
        skill = QuestSkill.Get(0 ,(int)Q_ZENMAROID_ID.leader ,(int)Q_ZENMAROID_JOB.NUM ,false);
        // A skill of any other type adds nothing, so with neither skill matching the result is 0.
        if(Q_SKILL.TYPE.extend_lb == skill.skill_type) {
            // The first parameter is parsed as an integer count of seconds. int.Parse throws a
            // FormatException if it is not an integer string.
            lPlusSec += int.Parse(skill.param[0]);
        }
        // サポートスキルでリミットブレイク延長
        skill = QuestSkill.Get(0 ,(int)Q_ZENMAROID_ID.supporter ,(int)Q_ZENMAROID_JOB.NUM ,false);
        if(Q_SKILL.TYPE.extend_lb == skill.skill_type) {
            lPlusSec += int.Parse(skill.param[0]);
        }

        return lPlusSec;
    }

    // 武器体の関係からダメージの決定
    public static float ColorArmToColorBody(Q_COLOR_CODE colorArm
                                           ,Q_COLOR_CODE colorBody
                                           )
    {
        // Any colour pair not listed below keeps the neutral factor of 1. This includes
        // same-colour pairs and the none colour.
        float fRet = 1f;

        // Red, blue and green form a cycle. Red beats green, green beats blue and blue beats red
        // for a factor of 2, and the reverse pairs give 0.5. Any of the three against a black body
        // gives 0.8.
        switch(colorArm) {
            case(Q_COLOR_CODE.red): {
                switch(colorBody) {
                    case(Q_COLOR_CODE.blue): {
                        fRet = 0.5f;
                    }
                    break;
                    case(Q_COLOR_CODE.green): {
                        fRet = 2f;
                    }
                    break;
                    case(Q_COLOR_CODE.black): { // 黒追加対応
                        fRet = 0.8f;
                    }
                    break;
                }
            }
            break;
            case(Q_COLOR_CODE.blue): {
                switch(colorBody) {
                    case(Q_COLOR_CODE.red): {
                        fRet = 2f;
                    }
                    break;
                    case(Q_COLOR_CODE.green): {
                        fRet = 0.5f;
                    }
                    break;
                    case(Q_COLOR_CODE.black): { // 黒追加対応
                        fRet = 0.8f;
                    }
                    break;
                }
            }
            break;
            case(Q_COLOR_CODE.green): {
                switch(colorBody) {
                    case(Q_COLOR_CODE.red): {
                        fRet = 0.5f;
                    }
                    break;
                    case(Q_COLOR_CODE.blue): {
                        fRet = 2f;
                    }
                    break;
                    case(Q_COLOR_CODE.black): { // 黒追加対応
                        fRet = 0.8f;
                    }
                    break;
                }
            }
            break;
            // A yellow arm is strong only against a black body, giving 2. Against every other body
            // colour it stays at 1.
            case(Q_COLOR_CODE.yellow): {
                if(Q_COLOR_CODE.black == colorBody) {
                    fRet = 2f;
                }
            }
            break;
            // 黒追加対応
            case(Q_COLOR_CODE.black): {
                // A black arm gives 1.8 against red, blue or green and 0.5 against yellow. Against
                // black it stays at 1.
                switch(colorBody) {
                    case(Q_COLOR_CODE.red): {
                        fRet = 1.8f;
                    }
                    break;
                    case(Q_COLOR_CODE.blue): {
                        fRet = 1.8f;
                    }
                    break;
                    case(Q_COLOR_CODE.green): {
                        fRet = 1.8f;
                    }
                    break;
                    case(Q_COLOR_CODE.yellow): {
                        fRet = 0.5f;
                    }
                    break;
                }
            }
            break;
        }
        return fRet;
    }

    /// <summary>
    /// Every log helper does nothing unless coefficient logging is switched on in QuestDebug, so
    /// the string building only matters in that mode.
    /// </summary>
    static void InitLog(string strLog)
    {
        if(QuestDebug.logCoef) {
            m_strLog = strLog;
        }
    }
    /// <summary>
    /// Appends without a separator, so callers include their own spaces and newlines.
    /// </summary>
    static void AddLog(string strLog)
    {
        if(QuestDebug.logCoef) {
            m_strLog += strLog;
        }
    }
    /// <summary>
    /// Prints the whole accumulated buffer but does not clear it. A later AddLog continues the same
    /// string, so the next print repeats the earlier text.
    /// </summary>
    static void ShowLog()
    {
        if(QuestDebug.logCoef) {
            Debug.Log(m_strLog);
        }
    }
}
