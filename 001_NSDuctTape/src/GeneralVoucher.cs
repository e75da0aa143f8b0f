/*
 * Lets the player submit a voucher code. The submit button is enabled only while the input holds
 * text, and a click posts the code and shows a message for the server's result.
 */
using System.Collections.Generic;

public class GeneralVoucher : GeneralRoom
{
  private UIInput input;
  private UIButton button;

  private void Awake()
  {
	input = gameObject.GetComponentInChildren<UIInput>();
	button = gameObject.GetComponentInChildren<UIButton>();

	if (input != null)
	{
	  // 事前にイベントから呼び出すメソッドを登録しておく
	  EventDelegate.Add(input.onChange, OnChange);
	}
	// Called once here so the button starts disabled when the input is empty.
	OnChange();
  }

  private void OnDestroy()
  {
	if (input != null)
	{
	  //登録したメソッドを削除する
	  EventDelegate.Remove(input.onChange, OnChange);
	}
  }

  public void OnClick()
  {
	if (input != null)
	{
	  SubmitCode(input.value);
	}
  }

  private void OnChange()
  {
	if (input != null && button != null)
	{
	  if (input.value.Length > 0)
	  {
		// Line breaks are stripped and the label is updated to match, so a code pasted with
		// newlines is sent as one line.
		input.value = input.value.Replace("\n", string.Empty).Replace("\r", string.Empty);
		input.label.text = input.value;
		button.isEnabled = true;
	  }
	  else
	  {
		button.isEnabled = false;
	  }
	}
  }

	private void SubmitCode(string code)
	{
		var post = new Dictionary<string, string>
		{
			{ "code", code }
		};

		// Controls are sealed for the request and opened again in the callback before the result
		// is shown.
		SealControl();
		ApiConnector.getInstance().Post("VoucherPunch", post, (ApiConnector.Response response) =>
		{
		var fRes = new FuzzyValue(response.data);
		OpenControl();
		// A result outside these five cases shows no popup. Only ok clears the input.
		switch ((string)fRes["result"]) {
			case "invalid":
				GeneralTop.Veil.PopupMessage("コードが間違っています。\nコードを確認してもう一度入力してください。", "warning", null);
				break;
			case "expired":
				GeneralTop.Veil.PopupMessage("コードの期限が切れています。", "warning", null);
				break;
			case "punched":
				GeneralTop.Veil.PopupMessage("このシリアルコードはすでに入力されています。", "warning", null);
				break;
			case "multi":
				GeneralTop.Veil.PopupMessage("別のシリアルコードをすでに入力されています。", "warning", null);
				break;
			case "ok":
				GeneralTop.Veil.PopupMessage("シリアルコードを受け付けました。\nプレゼントボックスに対象アイテムが入っています。", "normal", null);
			input.value = string.Empty;
				break;
			}
		});
	}
}
