// Stand-in for NGUI's UISprite (Tasharen Entertainment): keeps its atlas and sprite name; there is no sprite art to measure.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    UIAtlas mAtlas;
    string mSpriteName = "";

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    // The sliced border comes from the atlas art, which is absent: none.
    public Vector4 border
    {
        get { return new Vector4(0f, 0f, 0f, 0f); }
    }

    // Would size the widget to its sprite's pixels; without art the size stays as set.
    public void MakePixelPerfect()
    {
    }
}
