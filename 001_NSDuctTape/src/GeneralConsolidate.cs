/*
 * Runs the screen that enhances a base part (the "eater") with chosen material parts, evolves it,
 * or builds a part from a print, depending on StateParams["mode"]. Start downloads the player's
 * solids and a UnitCarding recipe for that mode. It hands the base to GeneralConsolidateEater and
 * the recipe to GeneralConsolidateRecipe, whose result enables Submit. Picking materials goes to
 * the UnitChoice room, which returns here through the back history with new "choices".
 * SubmitClicked posts the request for the mode, and the callback re-downloads solids and passes
 * before and after data to ConsolidationScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralConsolidate : GeneralRoom
{
    public GameObject ThumbnailPrefab;

    /// <summary>
    /// Set in Start and read again in ConsolidationComplete_, where its data is sent as the
    /// pre-operation "eater" and, for enhance, stored as "before".
    /// </summary>
    private FuzzyValue eater;
    private FuzzyValue materials;

    public IEnumerator Start()
    {
        // Both objects are created before the wait, and their data is read only after
        // WaitForDownloads completes.
        PlayerSolids solids = new PlayerSolids(true);
        UnitCarding info = new UnitCarding(StateParams["mode"], StateParams["eater"], StateParams["choices"].ToArray<int>());
        yield return StartCoroutine(ServerData.WaitForDownloads());

        eater = solids.Data[StateParams["eater"]];
        // "before" is the eater snapshot that ConsolidationComplete_ stores after an enhance. The
        // eater panel compares against it to mark changed values in red, and it is removed below
        // so later visits do not compare against it.
        transform
            .Find("Eater").GetComponent<GeneralConsolidateEater>()
            .Show(eater, StateParams["before"]);
        // False when a recipe slot has no solid, when no materials are chosen, or when gold is
        // below the cost.
        bool executable =
            transform
            .Find("Recipe").GetComponent<GeneralConsolidateRecipe>()
            .Show(info.Data, StateParams["choices"], solids.Data);
        transform.Find("Command/Submit").GetComponent<UIButton>().isEnabled = executable;
        stateParams.Remove("before");

        // A mode other than these three leaves the caption and navigation text as they were.
        switch ((string)StateParams["mode"])
        {
            case "enhance":
                GeneralTop.Instance.RoomCaption = "パーツ強化";
                GeneralTop.Instance.NavigationText = "パーツ選択ボタンをタップして、素材にするパーツを選んでください。";
                break;
            case "evolve":
                GeneralTop.Instance.RoomCaption = "パーツ改造";
                GeneralTop.Instance.NavigationText = "LvMAXの素材とコインがそろっていれば改造を開始できます。";
                break;
            case "build":
                GeneralTop.Instance.RoomCaption = "パーツ開発";
                GeneralTop.Instance.NavigationText = "LvMAXの素材とコインがそろっていれば開発を開始できます。";
                break;
        }

        OpenControl();

        if ((string)StateParams["mode"] == "enhance")
        {
            // The notice only appears in enhance mode, when level_no has reached level_limit and
            // no materials have been chosen yet.
            if ((int)eater["level"]["level_no"] == (int)eater["level"]["level_limit"])
            {
                        if (StateParams["choices"].IsNull())
                        {
                            string message = "[999900]最大レベルです！[-]\n\n[999900]同じカード同士を合成[-]すると、\n[999900]スキル[-]使用に必要な\n[999900]武器使用回数[-]が減ることがあります。\n（スキルを持っているパーツに限ります）";
                            GeneralTop.Veil.PopupMessage(message, "normal");
                        }
            }
        }
    }

    public void FeedsChoiceClicked()
    {
        // The null entry is what GeneralUnitChoice.DecideClicked pops to come back here with its
        // "choices" filled in.
        GeneralTop.Backer.PushBackHistory(null);
        ManagerSFX.Play(DataSFX.content.s01_btn);
        // "except" carries the base part's id so the picker refuses it as a material.
        GeneralTop.Instance.ChangeRoom(Room.UnitChoice, new object[] { "mode", StateParams["mode"].Value, "choices", StateParams["choices"].Value, "except", (int)StateParams["eater"] });
    }
    public void SubmitClicked()
    {
        ManagerSFX.Play(DataSFX.content.s01_btn);
        var p = new Dictionary<string, object>();
        switch ((string)StateParams["mode"])
        {
            case "enhance":
            p["solid"] = (int)StateParams["eater"];
            // Material ids go as one comma-separated string; for example, choices 12 and 30 become
            // "12,30".
            p["materials"] = string.Join(",", StateParams["choices"].ToArray<string>()); 
            ApiConnector.getInstance().Post("UnitEnhance", p, ConsolidationComplete);
                break;
            case "evolve":
                p["solid"] = (int)StateParams["eater"];
                ApiConnector.getInstance().Post("UnitEvolve", p, ConsolidationComplete);
                break;
            case "build":
                // Build sends the eater id under "print" instead of "solid".
                p["print"] = (int)StateParams["eater"];
                ApiConnector.getInstance().Post("UnitBuild", p, ConsolidationComplete);
                break;
        }
        SealControl();
    }
    private void ConsolidationComplete(ApiConnector.Response response)
    {
        StartCoroutine(ConsolidationComplete_(new FuzzyValue(response.data)));
    }
    private IEnumerator ConsolidationComplete_(FuzzyValue response)
    {
        // Read from the recipe panel before solids are refreshed, so it lists the parts the
        // operation used.
        FuzzyValue materials =
            transform
            .Find("Recipe").GetComponent<GeneralConsolidateRecipe>()
            .GetMaterials();

        PlayerSolids solids = new PlayerSolids(true);
        // Re-downloading gives the post-operation data for the eater or the crafted part.
        yield return StartCoroutine(solids);

        Dictionary<string, object> pars = new Dictionary<string, object>();
        pars["mode"] = (string)StateParams["mode"];
        pars["eater"] = eater.Value;
        pars["materials"] = materials.Value;
        // Enhance returns to this same room. Its choices are dropped, the old eater becomes
        // "before" for comparison, and "happy" is true only when the result string is "happy".
        if ((string)StateParams["mode"] == "enhance")
        {
            stateParams.Remove("choices");
            stateParams["before"] = eater.Value;
            pars["after"] = solids[(int)StateParams["eater"]];
            pars["happy"] = (string)response["result"] == "happy";
            pars["state"] = stateParams;
        }
        else
        {
            // Evolve and build produce the part named by craft_id, and the next state opens
            // UnitDetail on it with the is_new flag as its new mark.
            var state = new Dictionary<string, object>();
            state["room"] = Room.UnitDetail;
            state["info"] = solids[(int)response["craft_id"]].Value;
            state["mark_new"] = (bool)response["is_new"];
            pars["after"] = solids[(int)response["craft_id"]].Value;
            pars["is_new"] = (bool)response["is_new"];
            pars["state"] = state;
        }
        ConsolidationScene.GotoConsolidation(pars);
    }
    public void CancelClicked()
    {
        GeneralTop.Backer.ExecuteBack();
        ManagerSFX.Play(DataSFX.content.s01_btn);
    }
}
