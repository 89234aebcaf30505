/*
 * Pops up a combo count at a horizontal position. Show sets the text and x and marks the state
 * Show. Update then restarts a paused HOTween scale tween from a flat, wide scale up to one, waits
 * stayTime on the clock, and plays the tween backwards to hide the hint. OnLoad must run first
 * because it builds the tween and the clock.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class OvertakeHint : MonoBehaviour {
    enum HintState {
        Show, Stay, Hide
    }

    const float Half = 0.5f;
    public UILabel comboLabel;
    public float animTime = 0.3f;
    public float stayTime = 1;
    public Vector2 boundry = new Vector2(-0.4f, 0.4f);
    Tweener anim;
    static Vector3 SrcScale = new Vector3(10, 0, 0);
    HintState state = HintState.Hide;
    Clock clock;
    Transform trans;
    TweenVar tween;

    public void OnLoad() {
        state = HintState.Hide;
        trans = transform; trans.localScale = SrcScale;
        anim = HOTween.To(trans, animTime, new TweenParms()
            .Prop("localScale", Vector3.one)
            .AutoKill(false)
            .Ease(EaseType.EaseInCubic));
        anim.Pause();
        clock = new Clock();
        gameObject.SetActive(true);
    }

    public void Show(int combo, float x) {
        if (state == HintState.Stay) {
            clock.Clear();
        }
        if (HOTween.IsTweening(anim.id)) {
            anim.GoTo(0);
        }
        state = HintState.Show;
        comboLabel.text = combo.ToString();
        // x is clamped to -0.5..0.5 and doubled, and Mathf.Lerp clamps its t to 0..1. So 0.25
        // becomes 0.5 and lands in the middle of boundry, which is 0 with the defaults, while any
        // x at or below 0 lands at boundry.x.
        x = Mathf.Clamp(x, -Half, Half);
        x /= Half;
        x = Mathf.Lerp(boundry.x, boundry.y, x);
        Vector3 pos = trans.localPosition;
        pos.x = x * UIManager.activeWidth;
        trans.localPosition = pos;
    }

    void Update() {
        switch (state) {
            case HintState.Show:
                // The tween is restarted one frame after Show, and the state moves on at once so
                // it plays only once per Show.
                anim.Restart();
                state = HintState.Stay; break;
            case HintState.Stay:
                if (clock.isDone(ref stayTime)) {
                    clock.Clear();
                    anim.PlayBackwards();
                    state = HintState.Hide;
                } break;
        }
    }

    public void Reset() {
        if (HOTween.IsTweening(anim.id)) {
            anim.GoTo(0);
        }
        state = HintState.Hide;
        trans.localScale = SrcScale;
    }
}
