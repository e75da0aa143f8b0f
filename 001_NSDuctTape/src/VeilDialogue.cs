/*
 * Keeps a stack of popup windows parented under this veil object. Open shows the veil and pushes a
 * record. Close removes that record, destroys the window, hides the veil once the list is empty
 * and then calls onClose. PopupWindow clones a given object, while the message helpers build a
 * frame, a label and buttons at run time whose handlers call Close.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 画面を覆うヴェイルと、その上に出すポップアップ。
/// ポップアップは積み重なり、閉じるのは上から。何も出ていない間はヴェイルごと非表示。
/// ヴェイル自身をタップすると、一番上のポップアップが閉じてよいものなら閉じる。
/// </summary>
public class VeilDialogue : MonoBehaviour
{
	private class Popup
	{
		public GameObject window;
		public bool closable;
		public Action<GameObject> onClose;
	}

	/// <summary>
	/// Ordered oldest first; the last entry is the topmost popup, which ClosePopup and veil taps
	/// act on.
	/// </summary>
	private List<Popup> popups = new List<Popup>();

	void Start()
	{
		if (popups.Count == 0) gameObject.SetActive(false);
	}

	/// <summary>
	/// source の複製をヴェイルの上に出して返す。closable ならヴェイルのタップで閉じる。
	/// onClose は閉じた時に複製を受け取る。
	/// </summary>
	public GameObject PopupWindow(GameObject source, bool closable = true, Action<GameObject> onClose = null)
	{
		GameObject window = (GameObject)Instantiate(source);
		// Instantiate adds a "(Clone)" suffix to the copy's name, so the source name is put back
		// here.
		window.name = source.name;
		Open(window, closable, onClose);
		window.SetActive(true);
		return window;
	}

	/// <summary>
	/// OK だけのメッセージ。type は枠の種類 ("normal", "warning")。OK で閉じてから callback を呼ぶ。
	/// </summary>
	public void PopupMessage(string text, string type = "normal", Action<GameObject> callback = null)
	{
		GameObject window = MakeMessage(text, type);
		AddButton(window, "OK", "OK", new Vector3(0, -80, 0), delegate {
			Close(window);
			// The window is closed before the callback runs, so the callback receives a window
			// already queued for destruction.
			if (callback != null) callback(window);
		});
	}

	/// <summary>
	/// OK とキャンセルのメッセージ。OK で閉じてから onOk を呼ぶ。キャンセルは閉じるだけ。
	/// </summary>
	public void OkCancelMessage(string text, Action onOk, string type = "normal", string okCaption = "OK")
	{
		GameObject window = MakeMessage(text, type);
		AddButton(window, "OK", okCaption, new Vector3(-100, -80, 0), delegate {
			Close(window);
			onOk();
		});
		AddButton(window, "Cancel", "キャンセル", new Vector3(100, -80, 0), delegate { Close(window); });
	}

	/// <summary>
	/// 一番上のポップアップを閉じる。
	/// </summary>
	public void ClosePopup()
	{
		if (popups.Count > 0) Close(popups[popups.Count - 1].window);
	}

	/// <summary>
	/// ポップアップがすべて閉じるまで待つコルーチン。
	/// </summary>
	public IEnumerator WaitForClose()
	{
		while (popups.Count > 0) yield return null;
	}

	// ヴェイルのタップ
	void OnClick()
	{
		if (popups.Count > 0 && popups[popups.Count - 1].closable) ClosePopup();
	}

	private void Open(GameObject window, bool closable, Action<GameObject> onClose)
	{
		gameObject.SetActive(true);
		// Reparents the window under the veil, centres it at unit scale, then calls
		// SetLayerRecursive with the veil's layer.
		window.transform.parent = transform;
		window.transform.localPosition = Vector3.zero;
		window.transform.localScale = Vector3.one;
		window.SetLayerRecursive(gameObject.layer);
		popups.Add(new Popup { window = window, closable = closable, onClose = onClose });
	}

	private void Close(GameObject window)
	{
		Popup popup = popups.Find(p => p.window == window);
		// A window that is no longer in the list is ignored, so closing it a second time does
		// nothing and does not call its onClose again.
		if (popup == null) return;
		popups.Remove(popup);
		Destroy(window);
		if (popups.Count == 0) gameObject.SetActive(false);
		// onClose runs after the veil may have been hidden, so a callback that opens another popup
		// makes the veil active again through Open.
		if (popup.onClose != null) popup.onClose(window);
	}

	// メッセージ枠: 枠の絵と本文。ヴェイルのタップでは閉じない。
	private GameObject MakeMessage(string text, string type)
	{
		GameObject window = new GameObject("Message");
		Open(window, false, null);
		window.AddComponent<UISprite>().spriteName = "window_" + type;
		AddChild(window, "Text", Vector3.zero).AddComponent<UILabel>().text = text;
		return window;
	}

	private void AddButton(GameObject window, string name, string caption, Vector3 pos, EventDelegate.Callback onClick)
	{
		GameObject button = AddChild(window, name, pos);
		button.AddComponent<BoxCollider>();
		EventDelegate.Add(button.AddComponent<UIButton>().onClick, onClick);
		AddChild(button, "Label", Vector3.zero).AddComponent<UILabel>().text = caption;
	}

	private static GameObject AddChild(GameObject parent, string name, Vector3 pos)
	{
		GameObject child = new GameObject(name);
		// MakeMessage adds children after Open has already set the window's layer, so each child
		// copies its parent's layer here.
		child.layer = parent.layer;
		child.transform.parent = parent.transform;
		child.transform.localPosition = pos;
		child.transform.localScale = Vector3.one;
		return child;
	}
}
