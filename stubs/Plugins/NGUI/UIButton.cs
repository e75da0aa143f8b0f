// Stand-in for NGUI's UIButton (the real library is not in the repository).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A click runs onClick with UIButton.current set, unless the button is disabled. The sprite (or 2D sprite)
/// on the same object shows the name of the button's state, and the widget takes defaultColor.
/// </summary>
public class UIButton : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite, mHoverSprite, mPressedSprite, mDisabledSprite;
	// Not serialized here, so that a placeholder button gets no blank picture to put over its sprite.
	Sprite mNormalSprite2D;
	[SerializeField] Color mDefaultColor = Color.white;
	[SerializeField] bool mColorSet;
	State mState = State.Normal;
	bool mInit;

	/// <summary>False while the behaviour or its collider is disabled.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = Peek<Collider>(this);
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = Peek<Collider>(this);
			if (col != null) col.enabled = value; else enabled = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	public string normalSprite { get { Init(); return mNormalSprite; } set { Init(); mNormalSprite = value; if (mState == State.Normal) SetSprite(value); } }
	public string hoverSprite { get { return mHoverSprite; } set { mHoverSprite = value; if (mState == State.Hover) SetSprite(value); } }
	public string pressedSprite { get { return mPressedSprite; } set { mPressedSprite = value; if (mState == State.Pressed) SetSprite(value); } }
	public string disabledSprite { get { return mDisabledSprite; } set { mDisabledSprite = value; if (mState == State.Disabled) SetSprite(value); } }

	public Sprite normalSprite2D
	{
		get { Init(); return mNormalSprite2D; }
		set { Init(); mNormalSprite2D = value; if (mState == State.Normal) SetSprite(value); }
	}

	/// <summary>The colour of the widget in the normal state.</summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; mColorSet = true; if (mState == State.Normal) { UIWidget w = Peek<UIWidget>(this); if (w != null) w.color = value; } }
	}

	static T Peek<T>(Component c) where T : Component { return UIRect.Peek<T>(c); }

	// The normal look is whatever the object shows before the button first changes it.
	void Init()
	{
		if (mInit) return;
		mInit = true;
		UISprite sp = Peek<UISprite>(this);
		if (sp != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = sp.spriteName;
		UI2DSprite sp2 = Peek<UI2DSprite>(this);
		if (sp2 != null && mNormalSprite2D == null) mNormalSprite2D = sp2.sprite2D;
		UIWidget w = Peek<UIWidget>(this);
		if (w != null && !mColorSet) mDefaultColor = w.color;
	}

	protected virtual void SetState(State state)
	{
		Init();
		mState = state;
		string name = state == State.Hover ? mHoverSprite : state == State.Pressed ? mPressedSprite : state == State.Disabled ? mDisabledSprite : null;
		SetSprite(string.IsNullOrEmpty(name) ? mNormalSprite : name);
		if (state == State.Normal) SetSprite(mNormalSprite2D);
	}

	void SetSprite(string name)
	{
		UISprite sp = Peek<UISprite>(this);
		if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
	}

	void SetSprite(Sprite sprite)
	{
		UI2DSprite sp = Peek<UI2DSprite>(this);
		if (sp != null && sprite != null) sp.sprite2D = sprite;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal);
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); }
			finally { current = null; }
		}
	}
}
