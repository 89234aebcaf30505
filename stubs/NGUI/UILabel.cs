// Stand-in for NGUI's UILabel (Tasharen Entertainment): keeps its text and font settings; nothing is printed.
using UnityEngine;

public class UILabel : UIWidget
{
    string mText = "";
    int mFontSize = 16;
    int mSpacingX = 0;
    int mSpacingY = 0;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set { mSpacingX = value; }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set { mSpacingY = value; }
    }

    // No font to measure with: the printed text fills the label's rectangle.
    public Vector2 printedSize
    {
        get { return localSize; }
    }
}
