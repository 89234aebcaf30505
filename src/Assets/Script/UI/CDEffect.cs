/*
 * Radial cooldown mask: once Play is called, Update drains mask.fillAmount from 1 to 0 over
 * duration seconds and then calls Stop.
 */
using UnityEngine;
using Holoville.HOTween;

class CDEffect : MonoBehaviour {
    public float duration = 1f;
    public UISprite mask;
    protected float passed;
    protected bool mPlaying;

    public bool isPlaying {
        get { return mPlaying; }
    }

    public float left {
        get { return duration - passed; }
    }

    void Update() {
        if (mPlaying) {
            passed += Time.deltaTime;
            mask.fillAmount = 1 - passed / duration;
            if (passed >= duration) { Stop(); }
        }
    }

    public void Play() {
        mPlaying = true;
    }

    public void Stop() {
        if (mPlaying) { mask.fillAmount = 0; }
        // Stop zeroes duration as well, so duration must be set again before the next Play.
        passed = duration = 0;
        mPlaying = false;
    }
}
