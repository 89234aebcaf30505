// Stand-in for NGUI's UIRoot (Tasharen Entertainment): the UI's virtual screen height (fixed size) and Broadcast to every root.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    static List<UIRoot> mRoots = new List<UIRoot>();

    public int manualHeight = 720;

    // Fixed-size scaling: the UI is laid out for manualHeight pixels whatever the screen.
    public int activeHeight { get { return manualHeight; } }

    void OnEnable() { mRoots.Add(this); }

    void OnDisable() { mRoots.Remove(this); }

    public static void Broadcast(string funcName)
    {
        UIRoot[] roots = mRoots.ToArray();
        for (int i = 0; i < roots.Length; ++i)
        {
            UIRoot root = roots[i];
            if (root != null) root.BroadcastMessage(funcName, null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
