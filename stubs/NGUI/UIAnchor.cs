// Stand-in for NGUI's UIAnchor (Tasharen Entertainment): keeps its camera and side; with no screen to pin to it moves nothing. Awake/Start are public because the game calls them.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Camera uiCamera = null;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;

    public void Awake()
    {
    }

    public void Start()
    {
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        Update();
    }

    // A run-once anchor switches itself off after placing.
    void Update()
    {
        if (runOnlyOnce) enabled = false;
    }
}
