// Stand-in for NGUI's UIInput (the real library is not in the repository). There is no keyboard: the value is set by code or by the player's `type` command.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>A text field: value is filtered by validation and cut to characterLimit, shown on label, and reported through onChange; Submit runs onSubmit.</summary>
public class UIInput : MonoBehaviour
{
	public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }

	public static UIInput current;

	// The IME composition last seen while typing.
	protected static string mLastIME = "";

	public UILabel label;
	public Validation validation = Validation.None;
	public int characterLimit = 0;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";
	protected string mDefaultText = "";
	bool mInit;

	public string value
	{
		get { Init(); return mValue; }
		set
		{
			Init();
			value = Validate(value);
			// The label shows what was typed even when the value stays (the code may have written the label itself).
			if (mValue == value) { UpdateLabel(); return; }
			mValue = value;
			UpdateLabel();
			if (current == null)
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}

	// The label's text at start is the hint shown while the value is empty. Without a label of its own
	// (none, or a blank placeholder outside the scene), the input uses the first label below it.
	void Init()
	{
		if (mInit) return;
		mInit = true;
		UILabel[] labels = GetComponentsInChildren<UILabel>();
		bool blank = label == null || (label.gameObject.isPlaceholder && !label.gameObject.activeInHierarchy && label.transform.parent == null);
		if (blank && labels.Length > 0) label = labels[0];
		if (label != null) mDefaultText = label.text;
	}

	protected void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}

	protected string Validate(string val)
	{
		if (string.IsNullOrEmpty(val)) return "";
		StringBuilder sb = new StringBuilder(val.Length);
		foreach (char ch in val)
		{
			char c = validation == Validation.None ? ch : Validate(sb.ToString(), sb.Length, ch);
			if (c != 0) sb.Append(c);
		}
		if (characterLimit > 0 && sb.Length > characterLimit) sb.Length = characterLimit;
		return sb.ToString();
	}

	/// <summary>The character to put at pos, or 0 to drop it.</summary>
	protected virtual char Validate(string text, int pos, char ch)
	{
		switch (validation)
		{
			case Validation.Integer:
				return char.IsDigit(ch) || (ch == '-' && pos == 0 && !text.Contains("-")) ? ch : (char)0;
			case Validation.Float:
				return char.IsDigit(ch) || (ch == '-' && pos == 0 && !text.Contains("-")) || (ch == '.' && !text.Contains(".")) ? ch : (char)0;
			case Validation.Alphanumeric:
				return (ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') ? ch : (char)0;
			case Validation.Username:
				return (ch >= 'A' && ch <= 'Z') ? (char)(ch - 'A' + 'a') : (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') ? ch : (char)0;
			case Validation.Name:
				bool wordStart = pos == 0 || text[pos - 1] == ' ';
				if (char.IsLetter(ch)) return wordStart ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
				return ch == ' ' && !wordStart ? ch : (char)0;
		}
		return ch;
	}

	/// <summary>Adds text at the end (there is no caret), through the same filter as value.</summary>
	protected virtual void Insert(string text)
	{
		value = value + text;
	}

	public void Submit()
	{
		if (!gameObject.activeInHierarchy) return;
		if (current == null)
		{
			current = this;
			try { EventDelegate.Execute(onSubmit); }
			finally { current = null; }
		}
	}

	/// <summary>Handles one key event: Backspace deletes, Enter adds a line on a multi-line label or submits. True when handled.</summary>
	protected virtual bool ProcessEvent(Event ev)
	{
		if (label == null) return false;
		switch (ev.keyCode)
		{
			case KeyCode.Backspace:
				ev.Use();
				if (value.Length > 0) value = value.Substring(0, value.Length - 1);
				return true;
			case KeyCode.Return:
			case KeyCode.KeypadEnter:
				ev.Use();
				if (label.multiLine && (ev.modifiers & EventModifiers.Control) == 0 && label.overflowMethod != UILabel.Overflow.ClampContent && validation == Validation.None) Insert("\n");
				else
				{
					UICamera.currentKey = ev.keyCode;
					Submit();
					UICamera.currentKey = KeyCode.None;
				}
				return true;
		}
		return false;
	}
}
