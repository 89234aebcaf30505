/*
 * Shows a navigation girl as a UITexture, forwarding fades to the base class while tinting the
 * texture.
 */
using UnityEngine;

public class FrameNaviGirl : NaviGirlbase
{
    public override Color color
    {
        get
        {
            return texture.color;
        }
    }

    UITexture texture;

    void Awake()
    {

    }

    public override void Fade(Color value)
    {
        base.Fade(value);
        texture.color = value;
    }

    /// <summary>
    /// texture is fetched lazily here, so color and Fade need Load to have run first;
    /// MakePixelPerfect resizes the widget to match its texture.
    /// </summary>
    public override void Load()
    {
        base.Load();
        if (texture == null)
        {
            texture = GetComponent<UITexture>();
        }
        texture.MakePixelPerfect();
    }
}
