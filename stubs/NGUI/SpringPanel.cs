// Stand-in for NGUI's SpringPanel (Tasharen Entertainment): while enabled, eases the panel toward target (clip offset following), then disables itself and runs onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        float k = 1f - (float)System.Math.Exp(-strength * Time.unscaledDeltaTime);
        Vector3 after = Vector3.Lerp(before, target, k);
        bool done = false;
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            done = true;
        }
        t.localPosition = after;

        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= after.x - before.x;
            co.y -= after.y - before.y;
            panel.clipOffset = co;
        }

        if (done && onFinished != null) onFinished();
    }
}
