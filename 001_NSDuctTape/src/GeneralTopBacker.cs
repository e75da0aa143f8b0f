/*
 * Keeps the back button's history of room states and sends the top screen back to the latest one.
 * Targets are pushed either as a ready state dictionary or as a room plus key/value pairs, and
 * popping an empty history yields a Home state. The stack is static, so every instance shares it
 * and it survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
戻るボタンの戻る機能の管理
 */
public class GeneralTopBacker : MonoBehaviour
{
    static Stack<Dictionary<string, object>> backHistory
        = new Stack<Dictionary<string, object>> ();
    
    /// <summary>
    /// 戻る場所を登録します
    /// </summary>
    /// <param name="state">ルームの状態</param>
    public void PushBackHistory(Dictionary<string, object> state = null)
    {
        // With no argument the current room's own state parameters are saved, so going back
        // rebuilds that room as it was.
        backHistory.Push (state ?? GeneralTop.Instance.CurrentRoom.stateParams);
    }

    /// <summary>
    /// 戻る場所を登録します
    /// </summary>
    /// <param name="state">ルームの状態</param>
    public void PushBackHistory(Room room, params object[] pars)
    {
        Dictionary<string, object> state = new Dictionary<string, object> ();
        state ["room"] = room;
        // pars alternate key and value, the same layout as GeneralTop.ChangeRoom.
        for (int i = 0; i < pars.Length; i += 2) {
            state [(string)pars [i]] = pars [i + 1];
        }

        PushBackHistory (state);
    }

    /// <summary>
    /// 戻る場所を取り出し、その状態を返す。
    /// </summary>
    /// <returns>戻る場所</returns>
    public Dictionary<string, object> PopBackHistory()
    {
        // An empty history never fails: it falls back to a fresh Home state.
        if (backHistory.Count <= 0) {
            // 戻る場所がない場合は、ホームに戻る
            return new Dictionary<string, object> () {
                {"room", Room.Home}
            };
        }

        return backHistory.Pop ();
    }

    /// <summary>
    /// 戻る場所の履歴を削除する
    /// </summary>
    public void ClearHistory()
    {
        backHistory.Clear ();
    }

    /// <summary>
    /// 戻る機能を実行する
    /// </summary>
    public void ExecuteBack()
    {
        //戻る基地を呼び出す
        GeneralTop.Instance.ChangeRoom (PopBackHistory ());
    }

    //戻るボタンが押されたらOnBackを呼び出して
    //trueの場合はルームのもつ戻る場所へ帰ります
    public void OnBackButtonClick()
    {
        //効果音とBGMの再生（キャンセル系）
        ManagerSFX.Play( DataSFX.content.s01_btn );
        
        // The current room's OnBack decides; only true moves back, so a room can handle the button
        // itself.
        if (GeneralTop.Instance.CurrentRoom.OnBack ()) {
            ExecuteBack();
        }
    }
}
