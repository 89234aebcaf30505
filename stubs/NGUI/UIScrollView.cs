// Stand-in for NGUI's UIScrollView (Tasharen Entertainment): drags (OnDrag messages) move the panel's content; release after a drag runs onDragFinished.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public OnDragNotification onDragFinished;

    bool mDragged = false;

    // Content bounds are not measured here, so nothing ever lies outside them: no move.
    public bool RestrictWithinBounds(bool instant)
    {
        return false;
    }

    // Moves the panel by the drag along the allowed axes; its clip offset moves the other way.
    void OnDrag(Vector2 delta)
    {
        if (!enabled) return;
        if (movement == Movement.Horizontal) delta.y = 0f;
        else if (movement == Movement.Vertical) delta.x = 0f;
        mDragged = true;
        Transform t = transform;
        Vector3 pos = t.localPosition;
        pos.x += delta.x;
        pos.y += delta.y;
        t.localPosition = pos;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= delta.x;
            co.y -= delta.y;
            panel.clipOffset = co;
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed || !mDragged) return;
        mDragged = false;
        if (enabled && onDragFinished != null) onDragFinished();
    }
}
