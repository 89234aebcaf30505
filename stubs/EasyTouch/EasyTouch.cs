// Stand-in for EasyTouch 3 (Hedgehog Team): the static gesture events the game subscribes to, raised by
// a caller (host or test) through the Raise methods, and the Gesture they carry. Nothing reads the screen.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public enum SwipeType
    {
        None,
        Left,
        Right,
        Up,
        Down
    }

    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);

    public static event SimpleTapHandler On_SimpleTap;
    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;
    public static event DragStartHandler On_DragStart;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;

    public static void RaiseSimpleTap(Gesture pGesture)
    {
        if (On_SimpleTap != null) On_SimpleTap(pGesture);
    }

    public static void RaiseSwipeStart(Gesture pGesture)
    {
        if (On_SwipeStart != null) On_SwipeStart(pGesture);
    }

    public static void RaiseSwipe(Gesture pGesture)
    {
        if (On_Swipe != null) On_Swipe(pGesture);
    }

    public static void RaiseSwipeEnd(Gesture pGesture)
    {
        if (On_SwipeEnd != null) On_SwipeEnd(pGesture);
    }

    public static void RaiseDragStart(Gesture pGesture)
    {
        if (On_DragStart != null) On_DragStart(pGesture);
    }

    public static void RaiseDrag(Gesture pGesture)
    {
        if (On_Drag != null) On_Drag(pGesture);
    }

    public static void RaiseDragEnd(Gesture pGesture)
    {
        if (On_DragEnd != null) On_DragEnd(pGesture);
    }
}
