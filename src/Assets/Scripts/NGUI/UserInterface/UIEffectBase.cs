/*
 * Base for timed UI effects: the constructor builds a 0-to-1 TweenVar over the duration. Move
 * advances its own time on each Update, reads the tweened value and lerps a position between two
 * stored points.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public abstract class UIEffectBase
{
    protected TweenVar tween;
    protected float duration;
    protected float time;
    protected float interpolation;

    bool enabled;
    public UIEffectBase(float duration)
    {
        this.duration = duration;
        tween = new TweenVar(0f, 1f, duration);
    }

    public abstract void Update();

    public virtual void Play()
    {
        enabled = true;
    }

}

public class Move : UIEffectBase
{
    Transform obj;
    Vector3 first;
    Vector3 end;
    Vector3 pos;

    public Move(Transform obj, float duration)
        : base(duration)
    {
        this.obj = obj;
    }

    public override void Update()
    {
        time += Time.deltaTime;
        interpolation = tween.Update(time);
        pos = Vector3.Lerp(first, end, interpolation);
    }

    public void Play(Vector3 start, Vector3 end)
    {
        first = pos;
    }
}
