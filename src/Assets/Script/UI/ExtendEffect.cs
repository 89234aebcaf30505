/*
 * Plays a three-stage popup on a widget. It grows from a flat, wide scale to scaleStart, stays for
 * showTime seconds, then moves from srcPos to desPos while shrinking to scaleEnd and fading out,
 * raising finished at the end. The stage is an ExtendStep value advanced by NextStep. Each tweened
 * stage takes its duration and easing from the tps entry with the same step. Hide can cut the
 * popup short at any stage.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

[System.Serializable]
public class TweenParams {
    public ExtendStep step = ExtendStep.None;
    public EaseType ease = EaseType.EaseInSine;
    public float duration;
}

public class ExtendEffect : MonoBehaviour {
    public UIWidget widget;
    Transform trans;
    public TweenParams[] tps;
    ExtendStep step;
    TweenVar tween;
    public float showTime = 1f, bubbleOutScale = 1.5f;
    Vector3 scaleStart;
    Vector3 scaleEnd;
    /// <summary>
    /// Start scale of the In stage: ten units wide and zero high, so the widget opens out of a
    /// line.
    /// </summary>
    Vector3 inSrcScale = new Vector3(10, 0, 0);
    public Vector2 scaleChange = new Vector2(1, 0.3f);
    public Vector3 srcPos, desPos;
    float past, temp;
    bool isEnd;

    public event Action finished;

    public bool isPlaying {
        get { return step != ExtendStep.None; }
    }

    void Awake() {
        step = ExtendStep.None;
        trans = widget.transform;
        // One TweenVar is reused for every stage; SetTweenParam swaps in each stage's duration and
        // ease.
        tween = new TweenVar(0,1, 10);
        scaleStart = Vector3.one * scaleChange.x;
        scaleEnd = Vector3.one * scaleChange.y;
    }

    public void Play() {
        widget.alpha = 1;
        trans.localScale = inSrcScale;
        trans.localPosition = srcPos;
        past = 0; step = ExtendStep.In;
        SetTweenParam(step);
        widget.gameObject.SetActive(true);
    }

    public void Update() {
        UpdateState();
    }

    void UpdateState() {
        switch (step) {
            case ExtendStep.In:
                Tweening(ref temp);
                trans.localScale = Vector3.Lerp(inSrcScale, scaleStart, temp);
                if (isEnd) { NextStep(); }
                break;
            case ExtendStep.Stay1:
                past += Time.deltaTime;
                if (past >= showTime) { NextStep(); }
                break;
            case ExtendStep.Move:
                Tweening(ref temp);
                trans.localPosition = Vector3.Lerp(srcPos, desPos, temp);
                trans.localScale = Vector3.Lerp(scaleStart, scaleEnd, temp);
                widget.alpha = 1 - temp;
                if (isEnd) {
                    NextStep();
                    if (finished != null) { finished(); }
                } break;
        }
    }

    void NextStep() {
        // past is zeroed because each stage times itself from zero.
        isEnd = false; past = 0;
        step++;
        SetTweenParam(step);
    }

    void SetTweenParam(ExtendStep step) {
        // If no entry matches, the tween keeps the previous stage's settings; if several match,
        // the last one wins.
        for (int i = 0; i < tps.Length; i++) {
            if (tps[i].step == step) {
                tween.duration = tps[i].duration;
                tween.easeType = tps[i].ease;
            }
        }
    }

    void Tweening(ref float interpolation) {
        past += Time.deltaTime;
        interpolation = tween.Update(past);
        // The stage ends once the eased value reaches the tween's end value.
        isEnd = interpolation >= tween.endVal;
    }

    public void Hide() {
        step = ExtendStep.None;
        widget.gameObject.SetActive(false);
    }
}
