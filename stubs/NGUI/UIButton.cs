// Stand-in for NGUI's UIButton (Tasharen Entertainment): runs its onClick list when its object gets the OnClick message, if enabled; swaps the sprite by state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    // The button whose onClick list is running.
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string disabledSprite;

    string mNormalSprite;
    bool mIsEnabled = true;
    State mState = State.Normal;

    // Follows the collider when there is one (a disabled collider takes no taps).
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            if (col != null) return col.enabled;
            return mIsEnabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            mIsEnabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    public void SetState(State state, bool immediate)
    {
        if (mNormalSprite == null)
        {
            // The sprite shown before any state change is the normal one.
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) mNormalSprite = sprite.spriteName;
        }
        mState = state;
        if (state == State.Normal) SetSprite(mNormalSprite);
        else if (state == State.Disabled) SetSprite(disabledSprite);
    }

    void SetSprite(string sp)
    {
        if (string.IsNullOrEmpty(sp)) return;
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.spriteName = sp;
    }

    // NGUI's tap message.
    void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try { EventDelegate.Execute(onClick); }
            finally { current = null; }
        }
    }
}
