// Stand-in for NGUI's NGUITools (Tasharen Entertainment): the helpers the game calls (AddChild, FindInParents, SetActive, FindCameraForLayer).
using UnityEngine;

public static class NGUITools
{
    // Instantiates the prefab under the parent, reset to the parent's origin and layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // The first T on the object or on one of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        Transform t = go.transform;
        while (t != null)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
            t = t.parent;
        }
        return null;
    }

    // compatibilityMode also activates every child, as older NGUI did.
    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null) return;
        go.SetActive(state);
        if (state && compatibilityMode)
        {
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, true, true);
        }
    }

    // The main camera if it draws the layer, else the first camera that does.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera cam = Camera.main;
        if (cam != null && (cam.cullingMask & mask) != 0) return cam;
        Camera[] cameras = Object.FindObjectsOfType<Camera>();
        for (int i = 0; i < cameras.Length; ++i)
        {
            if ((cameras[i].cullingMask & mask) != 0) return cameras[i];
        }
        return null;
    }
}
