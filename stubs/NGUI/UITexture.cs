// Stand-in for NGUI's UITexture (Tasharen Entertainment): a widget showing one texture, kept as a plain value.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    // Sizes the widget to the texture's pixels.
    public void MakePixelPerfect()
    {
        if (mTexture == null) return;
        width = mTexture.width;
        height = mTexture.height;
    }
}
