/*
 * Plays a fade-in and slide on a sprite with HOTween. Start builds two paused tweens with
 * auto-kill turned off: one takes the sprite colour to opaque white, and one moves the widget to
 * start plus direction times distance. Play restarts both from the beginning, so it needs Start to
 * have run.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class UIFlipIn : MonoBehaviour
{
    public Transform widget;

    UISprite sprite;
    Tweener alphaTween;
    Tweener moveTween;

    public Vector3 start = Vector3.zero;
    public Vector3 direction = Vector3.zero;
    public float distance = 5f;
    public float duration = 1f;

    void Awake()
    {
        if (widget == null)
        {
            widget = transform;
        }
        sprite = widget.GetComponent<UISprite>();
    }

    void Start()
    {
        alphaTween = HOTween.To(sprite, duration, new TweenParms().AutoKill(false).Prop("color", new Color(1, 1, 1, 1)));
        alphaTween.Pause();

        Vector3 end = start + direction * distance;
        moveTween = HOTween.To(widget, duration, new TweenParms().Prop("position", end).AutoKill(false));
        moveTween.Pause();
    }

    public void Play()
    {
        alphaTween.Restart();
        moveTween.Restart();
    }
}
