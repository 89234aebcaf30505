// Stand-in for NGUI's UIWidget (Tasharen Entertainment): a rectangle with color, alpha, depth, size and pivot kept as plain values.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    Color mColor = Color.white;
    Pivot mPivot = Pivot.Center;
    int mWidth = 100;
    int mHeight = 100;
    int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    // Where the pivot sits in the rectangle: (0,0) bottom-left .. (1,1) top-right.
    Vector2 pivotOffset
    {
        get
        {
            float x = 0.5f;
            float y = 0.5f;
            if (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) x = 0f;
            else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) x = 1f;
            if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) y = 0f;
            else if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) y = 1f;
            return new Vector2(x, y);
        }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    // The rectangle's centre in the widget's own space.
    public Vector3 localCenter
    {
        get
        {
            Vector2 po = pivotOffset;
            return new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, 0f);
        }
    }

    // Places the rectangle's bottom-left corner at (x, y) in the parent's space and sets its size.
    public void SetRect(float x, float y, float width, float height)
    {
        Vector2 po = pivotOffset;
        this.width = Mathf.RoundToInt(width);
        this.height = Mathf.RoundToInt(height);
        Transform t = transform;
        Vector3 pos = t.localPosition;
        pos.x = x + po.x * this.width;
        pos.y = y + po.y * this.height;
        t.localPosition = pos;
    }

    // Fits the object's box collider, if any, to the rectangle.
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        box.center = localCenter;
        box.size = new Vector3(mWidth, mHeight, box.size.z);
    }
}
