// Stand-in for NGUI's UICamera (Tasharen Entertainment): names the UI camera; no input processing (taps arrive as messages).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera = null;

    void Awake() { TakeCamera(); }

    void Update() { TakeCamera(); }

    void TakeCamera()
    {
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        if (currentCamera != null && currentCamera.gameObject == gameObject) currentCamera = null;
    }

    // No touch is tracked here: nothing is ever held down.
    public static bool IsPressed(GameObject go)
    {
        return false;
    }
}
