/*
 * NGUI input field that enables SubmitButton only while the sanitized text is non-empty,
 * rechecking on Start and after every change. It also overrides Enter handling so that a submit
 * first switches the current control scheme to Controller.
 */
using UnityEngine;

public class ImeInput : UIInput {
//////////////////////////////////////////////////////////////////////////////
//
//public 変数
//
//////////////////////////////////////////////////////////////////////////////
	public UIButton SubmitButton;
//////////////////////////////////////////////////////////////////////////////
//
//public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	protected void Start()
	{
		// Sets the button state for the initial value before any change event fires.
		RefreshButton();

		// value が変化したとき毎回 RefreshButton() を呼び出すデリゲート（イベントハンドラ）を登録
		onChange.Add( new EventDelegate( RefreshButton ) );
	}

//////////////////////////////////////////////////////////////////////////////
//
//     protected メソッド
//
//////////////////////////////////////////////////////////////////////////////
	void RefreshButton()
	{
		if( SubmitButton != null )
		{
			// Sanitize()した結果が空でない場合のみ SubmitButton を有効にする
			SubmitButton.isEnabled =  MyUtil.Sanitize( value ).Length > 0;
		}
	}
	

	// UIInputのProcessEventに手を加える
	// ControlSchemeをボタンによる選択状態ののみを認めていたが、
	// ControlSchemeをControllerにするようにする
    protected override bool ProcessEvent (Event ev)
    {
        if (label == null) return false;
        // Ctrl+Enter always submits, even in multi-line fields.
        bool controlKey = (ev.modifiers & EventModifiers.Control) != 0;

        if (ev.keyCode == KeyCode.KeypadEnter || ev.keyCode == KeyCode.Return)
        {
            // Consumes the key so no other handler processes this Enter.
            ev.Use();

            if (label.multiLine && !controlKey && label.overflowMethod != UILabel.Overflow.ClampContent && this.validation == Validation.None)
            {
                // If the IME composition equals the last one seen, Enter inserts a newline;
                // otherwise it commits that pending composition text.
                if (mLastIME == Input.compositionString)
                    Insert("\n");
                else Insert(mLastIME);
            }
            else
            {
            	UICamera.currentScheme = UICamera.ControlScheme.Controller;// ControlScheme修正
                UICamera.currentKey = ev.keyCode;
                Submit();
                // Clears currentKey after Submit, so the Enter key code is set only while submit
                // callbacks run.
                UICamera.currentKey = 0;
            }
            return true;
        }
        return base.ProcessEvent(ev);
    }
	
}
