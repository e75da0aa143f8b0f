/*
 * Builds static quest state from a parsed march-begin payload stored in cMarchBegin: the hero
 * party, an optional supporter, the stages with their enemies and prizes, and the presentation
 * assets. SetMarchBeginToQuestData reads the payload top-down and calls getZenmaroidData for each
 * mech and getSkillData for each skill slot. InitCurrentValues must run after that load, because
 * it walks the heroes and stages lists to reset gauges, ammo and skill states. Check writes the
 * loaded data into the shared m_strWork buffer through AddLog and prints it in one Debug.Log call
 * through ShowLog. All fields are static, so a later load overwrites the previous march's state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestData
{
    /// <summary>
    /// Payload that SetMarchBeginToQuestData reads from; it has to be assigned before that method
    /// runs, since every field below is taken from it.
    /// </summary>
    public static FuzzyValue cMarchBegin = null;
    public static FuzzyValue cClear = null;
    public static FuzzyValue cGameOver = null;

    /// <summary>
    /// Taken from the payload's "march_id" entry on each load.
    /// </summary>
    public static long march_id;
    /// <summary>
    /// Rebuilt as a new list on each load; it holds only the non-empty hero entries, in payload
    /// order.
    /// </summary>
    public static List<Q_ZENMAROID> heroes;
    /// <summary>
    /// Stays null when the payload's supporter entry is empty, so readers must check it for null
    /// before use.
    /// </summary>
    public static Q_SUPPORTER supporter;
    /// <summary>
    /// One entry per payload stage, in payload order, so stages[j] matches payload stage j.
    /// </summary>
    public static List<Q_STAGE> stages;
    /// <summary>
    /// Read from "lb_quickly" with the other presentation settings at the end of the load.
    /// </summary>
    public static bool lb_quickly;

    public static string image_landR;   // 右側の地形画像
    public static string image_landL;   // 左側の地形画像
    public static string image_sky;   // 空の画像
    public static string music_boss;   // ボスBGM
    public static string music_skirmish;   // 通常BGM
    public static string boss_face;   // 演技用BOSS顔グラフィック
    public static long initial_target = 0;   // 初期ターゲット 0=HERO、1=DEFENSE

    public static string pilot_graphic_skill;   // スキル演出用パイロット画像パス
    public static string pilot_graphic_lb;   // ラストブラスト演出用パイロット画像パス
    public static long credit = 0;   // クレジット値

    #region メソッド
    /// <summary>
    /// Text buffer that AddLog appends to and ShowLog prints; Check clears it first, so each check
    /// prints only its own output.
    /// </summary>
    private static string m_strWork = string.Empty;

    // クエストデータをセットする
    public static void SetMarchBeginToQuestData()
    {
        // Reads the payload's "march_id" and stores it through an explicit cast to long.
        march_id = (long)cMarchBegin["march_id"]; // 出征ID

        #region Q_ZENMAROID_BODYをセット
        // A fresh list is made here so heroes from an earlier load are dropped, not appended to.
        heroes = new List<Q_ZENMAROID>();
        for (int i = 0; i < cMarchBegin["heroes"].Count; i++)
        {
            // Hero slots whose string form is null or empty are skipped. With payload heroes [A,
            // empty, B], the list becomes [A, B], and B sits at index 1, not 2.
            if (!string.IsNullOrEmpty((string)cMarchBegin["heroes"][i]))
            {
                Q_ZENMAROID heroData = getZenmaroidData(cMarchBegin["heroes"][i]);
                heroes.Add(heroData);
            }
        }

        // A supporter is built only when its payload node has a non-empty string form.
        if (!string.IsNullOrEmpty((string)cMarchBegin["supporter"]))
        {
            supporter = new Q_SUPPORTER();
            supporter.unit_id = (long)cMarchBegin["supporter"]["unit_id"];
            // Enum.Parse runs with ignoreCase true, so case differences in the colour name are
            // accepted. A name that is not a member throws, which stops the load partway through.
            supporter.body_color = (Q_COLOR_CODE)Enum.Parse(typeof(Q_COLOR_CODE), (string)cMarchBegin["supporter"]["body_color"], true);
            supporter.attack = (long)cMarchBegin["supporter"]["attack"];
            supporter.attack_color = (Q_COLOR_CODE)Enum.Parse(typeof(Q_COLOR_CODE), (string)cMarchBegin["supporter"]["attack_color"], true);
            // May be null, because getSkillData returns null for an empty skill entry.
            supporter.skill = getSkillData(cMarchBegin["supporter"]["skill"]);
            supporter.graphic = (string)cMarchBegin["supporter"]["graphic"];
        }
        else
        {
            // Set to null on purpose so that a supporter from an earlier load does not carry over
            // to this march.
            supporter = null;
        }
        #endregion

        #region ステージ情報をセット
        stages = new List<Q_STAGE>();
        for (int j = 0; j < cMarchBegin["stages"].Count; j++)
        {
            Q_STAGE tmpStage = new Q_STAGE();
            tmpStage.pilot_name = (string)cMarchBegin["stages"][j]["pilot_name"];
            tmpStage.pilot_graphic = (string)cMarchBegin["stages"][j]["pilot_graphic"];
            // A missing or empty open_drama is stored as -1, so readers can tell an absent drama
            // from a real id.
            if (!string.IsNullOrEmpty((string)cMarchBegin["stages"][j]["open_drama"]))
            {
                tmpStage.open_drama = (long)cMarchBegin["stages"][j]["open_drama"];
            }
            else
            {
                tmpStage.open_drama = -1;
            }


            // 敵のQ_ZENMAROIDセット
            tmpStage.enemies = new List<Q_ZENMAROID>();
            // Empty enemy slots are skipped, the same way as empty hero slots, so enemy indices
            // can shift.
            for (int i = 0; i < cMarchBegin["stages"][j]["enemies"].Count; i++)
            {
                if (!string.IsNullOrEmpty((string)cMarchBegin["stages"][j]["enemies"][i]))
                {
                    Q_ZENMAROID enemyData = getZenmaroidData(cMarchBegin["stages"][j]["enemies"][i]);
                    tmpStage.enemies.Add(enemyData);
                }
            }

            // Q_STAGE.GetAimingStrategyNo turns the payload string into a number, which is then
            // cast to the AIMING_STRATEGY enum.
            tmpStage.aiming_strategy =
            (Q_STAGE.AIMING_STRATEGY)Q_STAGE.GetAimingStrategyNo((string)cMarchBegin["stages"][j]["aiming_strategy"]);

            #region 報酬情報をセット
            tmpStage.prizes = new List<Q_PRIZE>();
            // Each prize takes a class parsed without regard to case and a rarity read as a long,
            // kept in payload order.
            for (int k = 0; k < cMarchBegin["stages"][j]["prizes"].Count; k++)
            {
                Q_PRIZE tmpPrize = new Q_PRIZE();
                tmpPrize._class =
                (Q_PRIZE.CLASS)Enum.Parse(typeof(Q_PRIZE.CLASS), (string)cMarchBegin["stages"][j]["prizes"][k]["class"], true);
                tmpPrize.rarity = (long)cMarchBegin["stages"][j]["prizes"][k]["rarity"];
                tmpStage.prizes.Add(tmpPrize);
            }
            #endregion

            // The stage is added only after its enemies and prizes are filled, so each stored
            // stage is complete.
            stages.Add(tmpStage);
        }
        #endregion

        #region 演出系をセット
        // These presentation values are read without any emptiness check, unlike the hero,
        // supporter and skill entries.
        lb_quickly = (bool)cMarchBegin["lb_quickly"];
        image_landL = (string)cMarchBegin["image_landL"];
        image_landR = (string)cMarchBegin["image_landR"];
        image_sky = (string)cMarchBegin["image_sky"];
        music_boss = (string)cMarchBegin["music_boss"];
        music_skirmish = (string)cMarchBegin["music_skirmish"];
        boss_face = (string)cMarchBegin["boss_face"];
        initial_target = (long)cMarchBegin["initial_target"];
        pilot_graphic_skill = (string)cMarchBegin["pilot_graphic_skill"];
        pilot_graphic_lb = (string)cMarchBegin["pilot_graphic_lb"];
        #endregion
    }

    // Q_ZENMAROID取得メソッド
    private static Q_ZENMAROID getZenmaroidData(FuzzyValue cZenmaroid)
    {
        // Builds one mech from its payload node: a body and then its arms. The same builder is
        // used for heroes and for enemies.
        Q_ZENMAROID tmpZenmaroid = new Q_ZENMAROID();
        tmpZenmaroid.zenmaroid_name = (string)cZenmaroid["zenmaroid_name"];

        #region ボディセット
        tmpZenmaroid.body = new Q_ZENMAROID_BODY();
        tmpZenmaroid.body.unit_id = (long)cZenmaroid["body"]["unit_id"];
        tmpZenmaroid.body.color_code = (Q_COLOR_CODE)Enum.Parse(typeof(Q_COLOR_CODE), (string)cZenmaroid["body"]["color_code"], true);

        // Does the same test as string.IsNullOrEmpty. A blank serve_type falls back to
        // Q_BODY_TYPE.none, not to a parse error.
        if ((string)cZenmaroid["body"]["serve_type"] != null && (string)cZenmaroid["body"]["serve_type"] != string.Empty)
        {
            tmpZenmaroid.body.type = (Q_BODY_TYPE)Enum.Parse(typeof(Q_BODY_TYPE), (string)cZenmaroid["body"]["serve_type"], true);
        }
        else
        {
            tmpZenmaroid.body.type = Q_BODY_TYPE.none;
        }

        tmpZenmaroid.body.features = new List<Q_BODY_FEATURE.TYPE>();
        for (int i = 0; i < cZenmaroid["body"]["features"].Count; i++)
        {
            // Q_BODY_FEATURE.GetType maps each feature name to its enum value. Names that map to
            // unknown are dropped, so three payload features with one unrecognised name give a
            // list of two.
            Q_BODY_FEATURE.TYPE bodyFeature = Q_BODY_FEATURE.GetType((string)cZenmaroid["body"]["features"][i]);
            if (bodyFeature != Q_BODY_FEATURE.TYPE.unknown)
            {
                tmpZenmaroid.body.features.Add(bodyFeature);
            }
        }

        // This loaded durability is the base value that InitCurrentValues copies into both
        // _durability_max and _durability_now.
        tmpZenmaroid.body._durability = (float)cZenmaroid["body"]["durability"];
        tmpZenmaroid.body.resilience = (long)cZenmaroid["body"]["resilience"];
        tmpZenmaroid.body.skill = new Q_SKILL();
        // The body skill ends up as whatever getSkillData returns, which is null when the payload
        // skill entry is empty. Later code checks for null before touching it.
        tmpZenmaroid.body.skill = getSkillData(cZenmaroid["body"]["skill"]);
        tmpZenmaroid.body.graph_overall = (string)cZenmaroid["body"]["graph_overall"];
        #endregion

        #region アームセット
        // Arms are stored in payload order. InitCurrentValues reads indices 0 through 2, so each
        // mech needs at least three arms.
        tmpZenmaroid.arms = new List<Q_ZENMAROID_ARM>();
        for (int i = 0; i < cZenmaroid["arms"].Count; i++)
        {
            Q_ZENMAROID_ARM tmpArm = new Q_ZENMAROID_ARM();
            tmpArm.unit_id = (long)cZenmaroid["arms"][i]["unit_id"];
            tmpArm.color_code = (Q_COLOR_CODE)Enum.Parse(typeof(Q_COLOR_CODE), (string)cZenmaroid["arms"][i]["color_code"], true);
            // A blank arm serve_type becomes Q_WEAPON_TYPE.none, just as the body's blank type
            // becomes none.
            if (!string.IsNullOrEmpty((string)cZenmaroid["arms"][i]["serve_type"]))
            {
                tmpArm.type = (Q_WEAPON_TYPE)Enum.Parse(typeof(Q_WEAPON_TYPE), (string)cZenmaroid["arms"][i]["serve_type"], true);
            }
            else
            {
                tmpArm.type = Q_WEAPON_TYPE.none;
            }
            tmpArm.rarity_no = (long)cZenmaroid["arms"][i]["rarity_no"];
            tmpArm.shots = (long)cZenmaroid["arms"][i]["shots"];
            // bullets is the loaded capacity; InitCurrentValues copies it into bullets_now to
            // refill the magazine.
            tmpArm.bullets = (long)cZenmaroid["arms"][i]["bullets"];
            tmpArm.attack = (long)cZenmaroid["arms"][i]["attack"];
            tmpArm.graspability = (long)cZenmaroid["arms"][i]["graspability"];
            tmpArm.skill = new Q_SKILL();
            tmpArm.skill = getSkillData(cZenmaroid["arms"][i]["skill"]);
            tmpArm.cornered_skill = new Q_SKILL();
            // The cornered skill can be null, the same as the normal arm skill. InitCurrentValues
            // resets only the normal skill's state and counters.
            tmpArm.cornered_skill = getSkillData(cZenmaroid["arms"][i]["cornered_skill"]);
            tmpArm.graph_overall = (string)cZenmaroid["arms"][i]["graph_overall"];
            tmpZenmaroid.arms.Add(tmpArm);
        }
        #endregion

        return tmpZenmaroid;
    }

    // Q_SKILL取得メソッド
    public static Q_SKILL getSkillData(FuzzyValue cSkill)
    {
        // Returns null when the skill node's string form is null or empty. Otherwise it returns a
        // skill whose param list holds four entries in the order param1 to param4.
        Q_SKILL skill = new Q_SKILL();
        if (!string.IsNullOrEmpty((string)cSkill))
        {
            if (!string.IsNullOrEmpty((string)cSkill["skill_type"]))
            {
                // Q_SKILL.GetTypeNo maps the type name to a number that is cast to TYPE. An empty
                // type name becomes TYPE.none, not a lookup.
                skill.skill_type = (Q_SKILL.TYPE)Q_SKILL.GetTypeNo((string)cSkill["skill_type"]);
            }
            else
            {
                skill.skill_type = Q_SKILL.TYPE.none;
            }
            skill.skill_name = (string)cSkill["skill_name"];
            skill.skill_explain = (string)cSkill["skill_explain"];
            // The loaded preparation count; InitCurrentValues uses it as prepare_count_max and
            // starts prepare_count_now at 0.
            skill.prepare_count = (long)cSkill["prepare_count"];
            skill.param = new List<string>();
            // Param order matters: param[0] is param1 and param[3] is param4, whatever those
            // strings hold.
            skill.param.Add((string)cSkill["param1"]);
            skill.param.Add((string)cSkill["param2"]);
            skill.param.Add((string)cSkill["param3"]);
            skill.param.Add((string)cSkill["param4"]);
        }
        else
        {
            skill = null;
        }
        return skill;
    }

    // ログメソッド
    private static void AddLog( string str )
    {
        // Each entry ends with a newline, so the buffer builds up a multi-line report without
        // printing anything yet.
        m_strWork += str + "\n";
    }
    private static void ShowLog()
    {
        // Prints the whole buffer as a single console message, not one message per line.
        Debug.Log( m_strWork );
    }

    // check
    private static void Check()
    {
        // Clearing the buffer first keeps output from an earlier Check out of this report.
        m_strWork = string.Empty;
        AddLog("check start");

        #region 初期パーティチェック
        int mechNum = 0;
        AddLog("march_id : " + march_id);

        // Needs heroes to be loaded; the loop reads body, features, skill and arms of each hero in
        // list order.
        foreach (Q_ZENMAROID hero in heroes)
        {
            AddLog("mechNum=" + mechNum);
            AddLog(hero.zenmaroid_name);
            AddLog("body id : " + hero.body.unit_id);
            AddLog("body color : " + hero.body.color_code);
            AddLog("body type : " + hero.body.type);
            int bodyFeatureNum = 0;
            foreach (Q_BODY_FEATURE.TYPE bodyFeature in hero.body.features)
            {
                AddLog("body feature" + (bodyFeatureNum) + " : " + bodyFeature);
                bodyFeatureNum++;
            }
            AddLog("body durablity : " + hero.body._durability);
            AddLog("body resilience : " + hero.body.resilience);

            // Skills may be null after loading, so each skill block checks first and logs "null"
            // when absent.
            if (hero.body.skill != null)
            {
                AddLog("body skill type : " + hero.body.skill.skill_type);
                AddLog("body skill name : " + hero.body.skill.skill_name);
                AddLog("body skill explain : " + hero.body.skill.skill_explain);
                AddLog("body skill prepare count : " + hero.body.skill.prepare_count);
                int bodySkillParamNum = 0;
                foreach (string bodySkillParam in hero.body.skill.param)
                {
                    AddLog("body skill param" + (bodySkillParamNum) + " : " + bodySkillParam);
                    bodySkillParamNum++;
                }
            }
            else
            {
                AddLog("body skill : null");
            }

            // Arm labels add the arm index, so the first arm logs as "arm id0 : ...".
            int armNum = 0;
            foreach (Q_ZENMAROID_ARM arm in hero.arms)
            {
                AddLog("arm id" + armNum + " : " + arm.unit_id);
                AddLog("arm color" + armNum + " : " + arm.color_code);
                AddLog("arm type" + armNum + " : " + arm.type);
                AddLog("arm rarity" + armNum + " : " + arm.rarity_no);
                AddLog("arm shots" + armNum + " : " + arm.shots);
                AddLog("arm bullets" + armNum + " : " + arm.bullets);
                AddLog("arm attack" + armNum + " : " + arm.attack);
                AddLog("arm graspability" + armNum + " : " + arm.graspability);

                if (arm.skill != null)
                {
                    AddLog("arm skill type" + armNum + " : " + arm.skill.skill_type);
                    AddLog("arm skill name" + armNum + " : " + arm.skill.skill_name);
                    AddLog("arm skill explain" + armNum + " : " + arm.skill.skill_explain);
                    AddLog("arm skill prepare count" + armNum + " : " + arm.skill.prepare_count);
                    int armSkillParamNum = 0;
                    foreach (string armSkillParam in arm.skill.param)
                    {
                        AddLog("arm skill param" + (armSkillParamNum) + " : " + armSkillParam);
                        armSkillParamNum++;
                    }
                }
                else
                {
                    AddLog("arm skill" + armNum + " : null");
                }
                if (arm.cornered_skill != null)
                {
                    AddLog("arm cornered skill type" + armNum + " : " + arm.cornered_skill.skill_type);
                    AddLog("arm cornered skill name" + armNum + " : " + arm.cornered_skill.skill_name);
                    AddLog("arm cornered skill explain" + armNum + " : " + arm.cornered_skill.skill_explain);
                    AddLog("arm cornered skill prepare count" + armNum + " : " + arm.cornered_skill.prepare_count);
                    int armCorneredSkillParamNum = 0;
                    foreach (string armCorneredSkillParam in arm.cornered_skill.param)
                    {
                        AddLog("arm cornered skill param" + (armCorneredSkillParamNum) + " : " + armCorneredSkillParam);
                        armCorneredSkillParamNum++;
                    }
                }
                else
                {
                    AddLog("arm cornered skill" + armNum + " : null");
                }

                armNum++;
            }
            
            mechNum++;
        }

        // Follows the load rule that an empty payload supporter leaves this field null.
        if (supporter != null)
        {
            AddLog("supporter id : " + supporter.unit_id);
            AddLog("supporter body color : " + supporter.body_color);
            AddLog("supporter attack : " + supporter.attack);
            AddLog("supporter attack color : " + supporter.attack_color);
            if (supporter.skill != null)
            {
                AddLog("supporter skill type : " + supporter.skill.skill_type);
                AddLog("supporter skill name : " + supporter.skill.skill_name);
                AddLog("supporter skill explain : " + supporter.skill.skill_explain);
                AddLog("supporter skill prepare count : " + supporter.skill.prepare_count);
                int supporterSkillParamNum = 0;
                foreach (string supporterSkillParam in supporter.skill.param)
                {
                    AddLog("supporter skill param" + (supporterSkillParamNum) + " : " + supporterSkillParam);
                    supporterSkillParamNum++;
                }
            }
            else
            {
                AddLog("supporter skill : null");
            }
        }
        else
        {
            AddLog("supporter : null");
        }
        #endregion

        #region ステージ情報チェック
        // stageNum counts stages from 0 and is added to stage-level labels such as "pilot name0".
        int stageNum = 0;
        foreach (Q_STAGE stage in stages)
        {
            AddLog("pilot name" + stageNum + " : " + stage.pilot_name);
            AddLog("pilot graphic" + stageNum + " : " + stage.pilot_graphic);
            AddLog("open drama" + stageNum + " : " + stage.open_drama);

            #region ステージ敵チェック
            // mechNum is reused from the hero section and reset here, so enemy numbering starts at
            // MECH0 in every stage.
            mechNum = 0;
            foreach (Q_ZENMAROID enemy in stage.enemies)
            {
                AddLog("MECH" + mechNum);
                AddLog(enemy.zenmaroid_name);

                AddLog("body id : " + enemy.body.unit_id);
                AddLog("body color : " + enemy.body.color_code);
                AddLog("body type : " + enemy.body.type);
                int bodyFeatureNum = 0;
                foreach (Q_BODY_FEATURE.TYPE bodyFeature in enemy.body.features)
                {
                    AddLog("body feature" + (bodyFeatureNum) + " : " + bodyFeature);
                    bodyFeatureNum++;
                }
                AddLog("body durablity : " + enemy.body._durability);
                AddLog("body resilience : " + enemy.body.resilience);

                if (enemy.body.skill != null)
                {
                    AddLog("body skill type : " + enemy.body.skill.skill_type);
                    AddLog("body skill name : " + enemy.body.skill.skill_name);
                    AddLog("body skill explain : " + enemy.body.skill.skill_explain);
                    AddLog("body skill prepare count : " + enemy.body.skill.prepare_count);
                    int bodySkillParamNum = 0;
                    foreach (string bodySkillParam in enemy.body.skill.param)
                    {
                        AddLog("body skill param" + (bodySkillParamNum) + " : " + bodySkillParam);
                        bodySkillParamNum++;
                    }
                }
                else
                {
                    AddLog("body skill : null");
                }

                int armNum = 0;
                foreach (Q_ZENMAROID_ARM arm in enemy.arms)
                {
                    AddLog("arm id" + armNum + " : " + arm.unit_id);
                    AddLog("arm color" + armNum + " : " + arm.color_code);
                    AddLog("arm type" + armNum + " : " + arm.type);
                    AddLog("arm rarity" + armNum + " : " + arm.rarity_no);
                    AddLog("arm shots" + armNum + " : " + arm.shots);
                    AddLog("arm bullets" + armNum + " : " + arm.bullets);
                    AddLog("arm attack" + armNum + " : " + arm.attack);
                    AddLog("arm graspability" + armNum + " : " + arm.graspability);

                    if (arm.skill != null)
                    {
                        AddLog("arm skill type" + armNum + " : " + arm.skill.skill_type);
                        AddLog("arm skill name" + armNum + " : " + arm.skill.skill_name);
                        AddLog("arm skill explain" + armNum + " : " + arm.skill.skill_explain);
                        AddLog("arm skill prepare count" + armNum + " : " + arm.skill.prepare_count);
                        int armSkillParamNum = 0;
                        foreach (string armSkillParam in arm.skill.param)
                        {
                            AddLog("arm skill param" + (armSkillParamNum) + " : " + armSkillParam);
                            armSkillParamNum++;
                        }
                    }
                    else
                    {
                        AddLog("arm skill" + armNum + " : null");
                    }
                    if (arm.cornered_skill != null)
                    {
                        AddLog("arm cornered skill type" + armNum + " : " + arm.cornered_skill.skill_type);
                        AddLog("arm cornered skill name" + armNum + " : " + arm.cornered_skill.skill_name);
                        AddLog("arm cornered skill explain" + armNum + " : " + arm.cornered_skill.skill_explain);
                        AddLog("arm cornered skill prepare count" + armNum + " : " + arm.cornered_skill.prepare_count);
                        int armCorneredSkillParamNum = 0;
                        foreach (string armCorneredSkillParam in arm.cornered_skill.param)
                        {
                            AddLog("arm cornered skill param" + (armCorneredSkillParamNum) + " : " + armCorneredSkillParam);
                            armCorneredSkillParamNum++;
                        }
                    }
                    else
                    {
                        AddLog("arm cornered skill" + armNum + " : null");
                    }

                    armNum++;
                }

                mechNum++;
            }
            #endregion

            AddLog("aiming strategy" + stageNum + " : " + stage.aiming_strategy);

            #region 報酬チェック
            int prizeNum = 0;
            foreach (Q_PRIZE prize in stage.prizes)
            {
                // Prize labels join the stage and prize indices; the first prize of the second
                // stage logs as "prize class1 - 0".
                AddLog("prize class" + stageNum + " - " + prizeNum + " : " + prize._class);
                AddLog("prize rarity" + stageNum + " - " + prizeNum + " : " + prize.rarity);
                prizeNum++;
            }
            #endregion

            stageNum++;
        }
        #endregion

        #region 演出系チェック
        AddLog("lb : " + lb_quickly);
        AddLog("image_landL : " + image_landL);
        AddLog("image_landR : " + image_landR);
        AddLog("image_sky : " + image_sky);
        AddLog("music_boss : " + music_boss);
        AddLog("init target : " + initial_target);
        #endregion

        AddLog("check end");
        // The report is printed only once, after every section has been appended.
        ShowLog();
    }

    // 積んでるパートのゲージ値を初期化
    public static void InitCurrentValues()
    {
        // 味方チェック
        for (int i = 0; i < heroes.Count; i++)
        {
            // 本体の耐久値
            Q_ZENMAROID_BODY bd = heroes[i].body;

            // Max and current durability both start at the loaded value; a body loaded with 120
            // gets max 120 and now 120.
            bd._durability_max = bd._durability;
            bd._durability_now = bd._durability;
            if (bd.skill != null)
            {
                bd.skill.state = Q_SKILL.STATE.OFF; // スキル起動中か関係なくそのものの状態として
            }
            

            // The loop is fixed at three arms. A hero with fewer arms throws on the list index,
            // and any arms beyond the third are not reset.
            for (int j = 0; j < 3; j++)
            {
                // 武器の弾数
                Q_ZENMAROID_ARM ar = heroes[i].arms[j];
                // Refills ammo to the loaded capacity; an arm with bullets 6 starts with
                // bullets_now 6.
                ar.bullets_now = ar.bullets;
                if (ar.skill != null)
                {
                    ar.skill.state = Q_SKILL.STATE.OFF;
                    // The preparation gauge starts empty: a prepare_count of 4 gives
                    // prepare_count_max 4 and prepare_count_now 0.
                    ar.skill.prepare_count_max = ar.skill.prepare_count;
                    ar.skill.prepare_count_now = 0;
                }
            }

            
        }
        // For the supporter, only its skill state is reset; it has no durability or ammo fields to
        // reset here.
        if (supporter != null)
        {
            if (supporter.skill != null)
            {
                supporter.skill.state = Q_SKILL.STATE.OFF;
            }
            
        }
        // Enemies of every stage are reset in one pass, not only those of the first stage.
        for (int k = 0; k < stages.Count; k++)
        {
            // 敵チェック
            for (int i = 0; i < stages[k].enemies.Count; i++)
            {
                // 本体の耐久値
                Q_ZENMAROID_BODY bd = stages[k].enemies[i].body;

                // Enemy bodies start at full loaded durability, the same as hero bodies.
                bd._durability_max = bd._durability;
                bd._durability_now = bd._durability;
                if (bd.skill != null)
                {
                    bd.skill.state = Q_SKILL.STATE.OFF;
                }

                // Enemies have the same three-arm requirement as heroes.
                for (int j = 0; j < 3; j++)
                {
                    // 武器の弾数
                    Q_ZENMAROID_ARM ar = stages[k].enemies[i].arms[j];
                    // Enemy ammo is also refilled to the loaded capacity.
                    ar.bullets_now = ar.bullets;
                    if (ar.skill != null)
                    {
                        ar.skill.state = Q_SKILL.STATE.OFF;
                        // Enemy arm skills start with the same empty preparation gauge as hero arm
                        // skills.
                        ar.skill.prepare_count_max = ar.skill.prepare_count;
                        ar.skill.prepare_count_now = 0;
                    }
                }


            }
        }
    }
    #endregion
}
