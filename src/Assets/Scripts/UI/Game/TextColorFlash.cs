/*
 * Pulses a set of labels between their original color and a target color while enabled, driven by
 * an outside Update call each frame; Stop restores the original color.
 */
using UnityEngine;
using Holoville.HOTween;

public class TextColorFlash
{
    UILabel[] lbs;
    TweenVar anim;
    float t;
    Color src;
    Color des;
    int dir = 1;

    /// <summary>
    /// Cycles below 0.1 are raised to 0.1, and the tween spans half a cycle. src comes from the
    /// first label, so labels must not be empty.
    /// </summary>
    public TextColorFlash(UILabel[] labels, float flashCycle, Color targetColor)
    {
        flashCycle = Mathf.Clamp(flashCycle, 0.1f, flashCycle);
        des = targetColor;
        anim = new TweenVar(0, 1, flashCycle / 2);
        anim.easeType = EaseType.EaseInOutSine;
        enabled = false;

        lbs = labels;
        src = lbs[0].color;
    }

    public EaseType ease
    {
        set
        {
            anim.easeType = value;
        }

    }

    public bool enabled
    {
        get; private set;
    }

    /// <summary>
    /// t ramps up and down between about 0 and 1 using deltaTime, reversing at each end, and the
    /// eased ratio mixes src toward des.
    /// </summary>
    public void Update()
    {
        if (enabled)
        {
            t += dir * Time.deltaTime;
            if (t >= 1 && dir > 0)
            {
                dir = -1;
            }

            if (t <= 0 && dir < 0)
            {
                dir = 1;
            }

            float ratio = anim.Update(t);
            Color result = Color.Lerp(src, des, ratio);
            for (int i = 0; i < lbs.Length; i++)
            {
                lbs[i].color = result;
            }
        }
    }

    public void Play()
    {
        enabled = true;
    }

    /// <summary>
    /// Resets t and direction so the next Play starts again from the original color.
    /// </summary>
    public void Stop()
    {
        enabled = false;
        t = 0;
        dir = 1;
        for (int i = 0; i < lbs.Length; i++)
        {
            lbs[i].color = src;
        }
    }
}
