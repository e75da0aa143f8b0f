/*
 * A button that also fires onLongTap when it is held for longtapInterval seconds of real time
 * without being dragged. OnPress records the start, OnDrag adds up movement, and Update polls the
 * timer. Once the hold time passes, the click that follows on release is swallowed, even when the
 * long tap itself was cancelled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIButtonEx : UIButton
{
    bool longPress = false;
    /// <summary>
    /// 0 means "not being held". Update returns at once while it is 0.
    /// </summary>
    float pressedTime = 0;
    Vector2 moved;

    public float longtapInterval = 1f;
    public List<EventDelegate> onLongTap = new List<EventDelegate>();

    protected override void OnPress(bool pressed)
    {
        if (pressed)
        {
            pressedTime = Time.realtimeSinceStartup;
            moved = Vector2.zero;
            longPress = false;
        }
        else
        {
            pressedTime = 0;
        }
    }

    protected void OnDrag(Vector2 delta)
    {
        moved += delta;
    }

    public void Update()
    {
        if (pressedTime == 0) return;
        // Checked every frame. Resetting pressedTime means the long press fires at most once per
        // press.
        if (pressedTime + longtapInterval <= Time.realtimeSinceStartup)
        {
            pressedTime = 0;
            longPress = true;
            // Total drag of 5 or more cancels the long tap; the release click is still swallowed.
            if (Mathf.Abs(moved.x) + Mathf.Abs(moved.y) < 5f) OnLongTap();
        }
    }

    protected void OnLongTap()
    {
        // Runs only if no other button handler is running and this button is enabled.
        // UIButton.current is set so the handlers can see which button fired.
        if (UIButton.current == null && isEnabled)
        {
            UIButton.current = this;
            EventDelegate.Execute(onLongTap);
            UIButton.current = null;
        }
    }

    protected override void OnClick()
    {
        // Consumes the flag, so only the click right after a long press is skipped.
        if (longPress)
            longPress = false;
        else
            base.OnClick();
    }
}
