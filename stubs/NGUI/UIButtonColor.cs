// Stand-in for NGUI's UIButtonColor (Tasharen Entertainment): the base of UIButton, here only its State enum.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }
}
