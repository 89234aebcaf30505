// Stand-in for NGUI's UIPanel (Tasharen Entertainment): alpha, depth and a clipping rectangle whose offset moves as the content scrolls.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    // Runs whenever clipOffset changes.
    public OnClippingMoved onClipMove;

    float mAlpha = 1f;
    int mDepth = 0;
    Vector2 mClipOffset = Vector2.zero;
    Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    // Centre (x, y) and size (z, w) of the clipping rectangle in the panel's space.
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
    }

    // Corners of the visible rectangle in world space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] worldCorners
    {
        get
        {
            float x0 = mClipOffset.x + mClipRange.x - 0.5f * mClipRange.z;
            float y0 = mClipOffset.y + mClipRange.y - 0.5f * mClipRange.w;
            float x1 = x0 + mClipRange.z;
            float y1 = y0 + mClipRange.w;
            Transform t = transform;
            return new Vector3[]
            {
                t.TransformPoint(new Vector3(x0, y0, 0f)),
                t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y0, 0f)),
            };
        }
    }
}
