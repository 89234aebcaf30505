/*
 * Shows a countdown on a label and fades and scales each number from the source to the destination
 * scale over one second, using an eased 0-to-1 tween. It is not a component, so its owner must
 * call Update every frame. Play starts a run, Pause freezes it and Stop hides the label. When the
 * count drops below one, the run stops and raises finished.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

public class TextCd {
    UILabel label;
    Vector3 srcScale;
    Vector3 desScale;
    Transform trans;
    TweenVar anim;
    public event Action finished;
    public EaseType ease {
        set {
            anim.easeType = value;
        }
    }

    float past;
    float factor;
    float sec, last;
    bool enabled = false;

    public TextCd(UILabel label ,Vector3 src ,Vector3 des) {
        this.label = label;
        srcScale = src;
        trans = label.transform;
        trans.localScale = src;
        anim = new TweenVar(0f, 1f, 1f);
        anim.easeType = EaseType.EaseInSine;
        desScale = des;
    }
	
    /// <summary>
    /// Ignored while a countdown is already running.
    /// </summary>
    public void Play(int secs) {
        if (!enabled) {
            last = sec = (float)secs;
            label.text = secs.ToString();
            trans.localScale = srcScale;
            SetVisible(true);
            past = 0;
        }
    }
    public void Pause(bool value) {
        enabled = !value;
    }

	// Update is called once per frame
	public void Update () {
        if (enabled) {
            sec -= RealTime.deltaTime;
            past += RealTime.deltaTime;
            factor = anim.Update(past);
            label.alpha = 1 - factor;
            trans.localScale = Vector3.Lerp(srcScale, desScale, factor);
            // A new number is shown once a full second has passed since the last one, rounded to
            // the nearest whole. Example: Play(3) shows 3, then 2 when sec reaches about 2, 1 at
            // about 1, and at about 0 it rounds to 0 and finishes.
            if (last - sec >= 1) {
                int current = (int)(sec + 0.5f);
                last = (float)current;
                past = 0;
                if (current < 1) {
                    Stop();
                    if (finished != null) {
                        finished();
                    }
                    return;
                }
                label.text = current.ToString();
            }
        }
    }

    public void Stop() {
        SetVisible(false);
    }

    void SetVisible(bool value) {
        enabled = value;
        trans.gameObject.SetActive(value);
    }
}
