/*
 * Drives a short eased slide for a set of SlipData entries. An elapsed-time counter moves forward
 * while sliding in and backward while sliding out, and the eased value t is handed to every entry
 * each frame. Begin supplies the entries and an optional refresh callback, SlipIn or PingPong
 * start a run, and Stop rewinds everything. In a ping-pong run, reflesh fires at the top between
 * the in and out halves, and end fires when an out phase reaches zero. The last instance to run
 * Awake is reachable through the static instance field.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

public class SlipEffect : MonoBehaviour {

    public static SlipEffect instance = null;

    private TweenVar anim;
    private SlipData[] datas;
    private SlipType type;
    private float past, t;
    private SlipState state;
    /// <summary>
    /// Non-positive values fall back to 0.1 seconds.
    /// </summary>
    public float duration {
        set {
            if (value <= 0) value = 0.1f;
            anim.duration = value;
        }
    }
    public EaseType ease {
        set {
            anim.easeType = value;
        }
    }


    public Action reflesh;
    public Action end;

    void Awake() {
        instance = this;
        anim = new TweenVar(0f, 1f, 0);
        anim.easeType = EaseType.EaseOutQuad;
        duration = 0.18f;
    }

    public void Begin(SlipData[] datas) {
        this.datas = datas;
        reflesh = null;
    }
    public void Begin(SlipData[] datas ,Action reflesh) {
        this.datas = datas;
        this.reflesh = reflesh;
    }
    /// <summary>
    /// Passing false starts an out slide only when type is NoSlip; with any other type the call
    /// does nothing.
    /// </summary>
    public void SlipIn(bool value) {
        if (value) {
            type = SlipType.In;
            state = SlipState.In;
        } else if (type == SlipType.NoSlip) {
            type = SlipType.Out;
            state = SlipState.Out;
        }
    }
    public void PingPong() {
        state = SlipState.In;
        type = SlipType.PingPong;
    }
    void Update() {
        switch (state) {
            case SlipState.In:
                Animing(1);
                // With type In the state stays In after t reaches 1, so the tween keeps being
                // sampled every frame.
                if (t >= 1.0f) {
                    if (type == SlipType.NoSlip)
                        state = SlipState.None;
                    else if (type == SlipType.PingPong) {
                        state = SlipState.Out;
                        if (reflesh != null)
                            reflesh();
                    }
                }
                break;
            case SlipState.Out:
                Animing(-1);
                if (t <= 0) {
                    if (type == SlipType.Out || type == SlipType.PingPong) {
                        state = SlipState.None;
                    }
                    if (end != null) {
                        end();
                    }
                }
                break;
        }
    }

    public void Stop() {
        past = 0;
        t = 0;
        state = SlipState.None;
        reflesh = null;
        for (int i = 0; i < datas.Length; i++) {
            datas[i].Reset();
        }
    }

    void Animing(int dir) {
        // Entries receive t by ref, so a change made by one entry reaches the later entries and
        // the end checks in Update.
        past += dir * RealTime.deltaTime;
        t = anim.Update(past);
        for (int i = 0; i < datas.Length; i++) {
            datas[i].Update(ref t);
        }
    }

    enum SlipState {
        None, In, Out,
    }
}
