// Stand-in for EasyTouch 3 (Hedgehog Team): Gesture, the data of one touch gesture, filled by whoever raises it.
using UnityEngine;

public class Gesture
{
    public Vector2 position;
    public Vector2 deltaPosition;
    public EasyTouch.SwipeType swipe;
    public GameObject pickObject;
}
