// Stand-in for NGUI's UITweener (Tasharen Entertainment): the base of TweenPosition/TweenAlpha; runs from 0 to 1 over duration on the frame loop, then stops and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor = 0f;

    protected void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + delta / duration) : 1f;
        OnUpdate(mFactor);
        if (mFactor >= 1f)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void ResetToBeginning()
    {
        mFactor = 0f;
        OnUpdate(0f);
    }

    // Sets the tweened value for factor 0 (from) .. 1 (to).
    protected abstract void OnUpdate(float factor);
}
