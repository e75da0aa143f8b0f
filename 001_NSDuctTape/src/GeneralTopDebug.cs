/*
 * Drives a debug panel whose buttons are told apart by object name and whose results go to a
 * "Message" label. It can wipe the image and sound cache folders, toggle the memory checker, show
 * notification timing values, start the tutorial quests or the prologue and epilogue scenes, open
 * a drama chosen by number, and request an error response from the server. Start shows the
 * persistent and temporary data paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GeneralTopDebug : MonoBehaviour {

    // Use this for initialization
    void Start () {
        OutputResult (string.Format ("persPath={0}\ntempPath={1}",
            MyApplication.persistentDataPath,
            MyApplication.temporaryCachePath
        ));
    }

    public void OnButtonClick()
    {
        switch (UIButton.current.name) {
            case "ResetCache":
                OutputResult ("削除中...");
                // Deleted one tick later so the "deleting" text can render first. A missing folder
                // is skipped.
                this.CallDelayed (() => {
                    // Folder names are appended directly to temporaryCachePath, so that path is
                    // expected to end with a separator.
                    foreach (string dir in new[] { "img", "sound" })
                        if (System.IO.Directory.Exists (MyApplication.temporaryCachePath + dir)) System.IO.Directory.Delete (MyApplication.temporaryCachePath + dir, true);
                    OutputResult ("削除しました");
                }, 1);
                break;
            case "MemoryCheck":
                MemoryChecker.Toggle ();
                break;
            case "NotifyCheck":
                // The "s" format specifier is applied to both timing values.
                string str = string.Format ("スタミナ:{0:s}, ランダム:{1:s}",
                    PlayerStatus.StaminaRecoverTime,
                    PlayerStatus.PhantomAppearTime
                );
                OutputResult(str);
                break;
            case "Tutorial1":
                MyApplication.QuestReturn = Room.Home;
                // Tutorial quests use negative ids; QuestReturn makes the quest come back to Home.
                MyApplication.GotoQuest(-1);
                break;
            case "Tutorial2":
                MyApplication.QuestReturn = Room.Home;
                MyApplication.GotoQuest(-2);
                break;
            case "Prologue":
            case "Epilogue":
                // Destroying the audio manager and clearing the flag makes GeneralTop.Start set
                // audio up again on the next menu visit.
                Destroy(GameObject.Find("_ManagerCore"));
                BgmSup.set_home_bgm_flag = false;
                // The button name doubles as the scene name.
                MyApplication.LoadLevel(UIButton.current.name);
                break;
            case "DramaCheck":
                DramaCheck();
                break;
            case "Something":
                Error();
                break;
        }
    }

    void OutputResult(string message)
    {
        transform.Find("Message").GetComponent<UILabel>().text = message;
    }

    void DramaCheck(){
        // The number comes from the "InputField" child of the pressed button.
        string dramaIdStr = UIButton.current.transform.Find ("InputField").GetComponent<UIInput> ().value.Trim();

        // Blank or non-numeric input is ignored.
        int dramaId;
        if (int.TryParse (dramaIdStr, out dramaId)) {
            // Audio is reset the same way as for the prologue before the drama scene loads with
            // test land and sky images.
            Destroy(GameObject.Find("_ManagerCore"));
            BgmSup.set_home_bgm_flag = false;
            MyApplication.LoadLevel("AfterDrama",
                dramaId,
                "img/land/test_land_1-L.png",
                "img/sky/test_sky_1-L.png",
                null
            );
        }
    }


    void Error(){
        // Calls the "Echo" API with mode "error" and no callback.
        ApiConnector.getInstance().Get(
            "Echo",
            new Dictionary<string, object>() {{"mode", "error"}},
            null
        );
    }
}
