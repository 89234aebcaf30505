// Stand-in for NGUI's UIProgressBar (Tasharen Entertainment): keeps its value between 0 and 1.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
