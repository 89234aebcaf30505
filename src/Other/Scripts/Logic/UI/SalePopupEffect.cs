/*
 * Waits effectDelay seconds after each enable. It then loops a yoyo scale pulse on song and plays
 * the flash particle under each widget in turn, moving it every flashDuration seconds.
 */
using UnityEngine;
using Holoville.HOTween;

class SalePopupEffect:MonoBehaviour
{
    public Transform song;
    public ParticleSystem flash;
    private Transform flashTrans;
    public float songBounceTime = 2f;
    public float flashDuration = 1f;
    public float effectDelay = 3f;
    public UIWidget[] widgets;
    private Vector3[] flashPoints;
    private float next;
    private int index;
    private float past;

    private bool isEnable = false;

    /// <summary>
    /// Flash points are computed once: each widget's local position is lowered by half its height
    /// and keeps the flash's z. widgets is then dropped, so later calls only restart the tween.
    /// </summary>
    void Begin()
    {
        if (flashTrans == null)
        {
            flashTrans = flash.transform;
            flashPoints = new Vector3[widgets.Length];
            float z = flash.transform.localPosition.z;
            for (int i = 0; i < flashPoints.Length; i++)
            {
                flashPoints[i] = widgets[i].transform.localPosition;
                flashPoints[i]+= (widgets[i].height / 2) * Vector3.down;
                flashPoints[i].z = z;
            }
            widgets = null;
        }
        songPopAnim = HOTween.To(song, songBounceTime, new TweenParms()
                .Ease(EaseType.EaseInOutSine)
            .Prop("localScale", Vector3.one * 1.2f)
            .Loops(-1, LoopType.Yoyo)
            .AutoKill(false));
    }

    public void OnEnable()
    {
        // Resetting the countdown on every enable makes the delay repeat; OnDisable kills the
        // tween and clears isEnable so Begin runs again.
        past = effectDelay;
    }
    public void OnDisable()
    {
        isEnable = false;
        if(songPopAnim!=null)
        {
            songPopAnim.Kill();
            songPopAnim = null;
        }
    }

    Tweener songPopAnim;
    void Update()
    {
        if(past>0f)
        {
            past -= Time.deltaTime;
            return;
        }
        if(isEnable==false)
        {
            isEnable = true;
            Begin();
        }
        // With flashDuration 1 the flash moves once per second, and the modulo wraps index back to
        // the first point.
        if (Time.time > next)
        {
            next = Time.time + flashDuration;
            flashTrans.localPosition = flashPoints[index];
            flash.Play(true);
            index++;
            index %= flashPoints.Length;
        }
    }
}
