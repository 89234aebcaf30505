/*
 * Runs a repeating chase of arrow sprites. On first enable, each arrow is wrapped in an Anim that
 * places it one widget width to the side, with the side chosen by the widget's pivot. Every
 * duration seconds, Update starts the next arrow in turn. Each started Anim slides movePx pixels
 * back toward the widget while its alpha fades from 1 to 0 over alphaTime seconds.
 */
using UnityEngine;
using Holoville.HOTween;

class Spawner {
    public UISprite[] arrows;
    public Vector3 dir;
    public float px = 10f;
    public float duration = 0.3f;
}

class FlowArrow : MonoBehaviour {
    public class Anim {
        UISprite sprite;
        Transform trans;
        TweenVar anim;
        bool enable;
        float temp;
        Vector3 start;
        float distance;

        public Anim(UISprite tex, Vector3 start, float pxInDistance, float duration) {
            anim = new TweenVar(0, 1, duration);
            sprite = tex; trans = sprite.transform;
            this.start = start; trans.localPosition = start;
            sprite.alpha = 0;
            distance = pxInDistance;
            // The ease comes from the static FlowArrow.ease field, so all arrows share one easing
            // curve.
            anim.easeType = ease;
        }

        public void play() {
            temp = 0;
            enable = true;
        }

        public void Update() {
            if (enable) {
                temp += Time.deltaTime;
                float value = anim.Update(temp);
                // The alpha jumps to full on the first frame after play and then fades as the
                // eased value climbs toward 1.
                sprite.alpha = 1 - value;
                trans.localPosition = start + Vector3.right * distance * value;
            }
        }

        public void Stop() {
            temp = 0; sprite.alpha = anim.startVal;
            enable = false;
        }
    }

    public float alphaTime = 0.2f;
    public float movePx = 10f;
    public float duration = 0.3f;
    public UISprite[] arrows;
    Anim[] flashes;
    public static EaseType ease = EaseType.EaseOutCubic;
    float next;
    bool isCached;
    int index;

    void OnEnable() {
        if (!isCached) {
            if (arrows == null || arrows.Length <= 0) {
                // arrows falls back to every UISprite under this object, inactive ones included.
                arrows = gameObject.GetComponentsInChildren<UISprite>(true);
            }
            UIWidget widget = GetComponent<UIWidget>();
            UIWidget.Pivot pivot = widget.pivot;
            Vector3 direction; int dir = 1;
            // With a Left pivot, arrows start one width to the right and, with dir set to -1, move
            // left; otherwise they start one width to the left and move right.
            if (pivot == UIWidget.Pivot.Left) {
                direction = Vector3.right * widget.width; dir = -1;
            } else {
                direction = -Vector3.right * widget.width;
            }
            // The slide is kept between 0 and the widget width.
            movePx = Mathf.Clamp(movePx, 0, widget.width);
            flashes = new Anim[arrows.Length];
            for (int i = 0; i < arrows.Length; i++) {
                flashes[i] = new Anim(arrows[i], direction, movePx * dir, alphaTime);
            }
            // arrows is dropped after caching, and isCached stops the setup from running on later
            // enables.
            arrows = null; isCached = true;
        }
    }


    void Update() {
        if (isCached) {
            // next is a Time.time deadline: with a duration of 0.3, a new arrow starts about every
            // 0.3 s, and the modulo wraps back to the first arrow.
            if (Time.time > next) {
                next = Time.time + duration;
                flashes[index].play(); index++;
                index %= flashes.Length;
            }
            for (int i = 0; i < flashes.Length; i++) {
                flashes[i].Update();
            }
        }
    }

    void Disable() {
        flashes[index].Stop(); index = 0;
    }
}
