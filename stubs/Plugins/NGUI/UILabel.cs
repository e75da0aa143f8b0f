// Stand-in for NGUI's UILabel (the real library is not in the repository). The text is kept, not drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent }

	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineCount = 0;

	public Overflow overflowMethod = Overflow.ShrinkContent;
	public int spacingX = 0;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>True unless the label is limited to one line.</summary>
	public bool multiLine { get { return mMaxLineCount != 1; } set { mMaxLineCount = value ? 0 : 1; } }
}
