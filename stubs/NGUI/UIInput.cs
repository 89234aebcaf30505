// Stand-in for NGUI's UIInput (Tasharen Entertainment): a text field whose label shows the value, or the default text when empty.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    // PlayerPrefs key that SaveValue writes to; empty saves nothing.
    public string savedAs;

    string mValue = "";
    string mDefaultText = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            UpdateLabel();
        }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    public void SaveValue()
    {
        if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, mValue);
    }

    void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }
}
