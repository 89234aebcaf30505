/*
 * Bounces a car in place with a paused HOTween tweener built in Awake; pressing Space replays it
 * whenever it is paused or has completed.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CarBounce : MonoBehaviour
{
    public Transform car;
    public float jitterOffset = 0.2f;
    public float duration = 1;
    public EaseType ease = EaseType.EaseOutBounce;
    private Tweener jitterAnim;

    private void Awake()
    {
        if (car == null)
            car = transform;

        var vec = jitterOffset * Vector3.up;

        // AutoKill(false) keeps the tweener alive after it completes so that Update can restart
        // it; the six yoyo loops alternate direction, so the car rises and falls three times.
        jitterAnim = HOTween.To(car, duration,
             new TweenParms().
             AutoKill(false).
             Prop("position", vec, true)//true就是相对位置，false是绝对位置
             .Ease(ease)
             .Loops(6, LoopType.Yoyo)
           );

        jitterAnim.Pause();

    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (jitterAnim.isComplete || jitterAnim.isPaused)
            {
                jitterAnim.Restart();
            }
           
        }
    }
}
