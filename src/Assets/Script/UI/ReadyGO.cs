/*
 * Plays a countdown. Each picture in pics is shown with a sound effect, then after a 0.4 s delay a
 * HOTween squashes it to a thin, wide line. When the tween completes, it either queues the next
 * picture or, after the last one, hides the sprite, raises finished and tells GKManager the
 * countdown has ended. Update performs the Show step once per picture, then waits in Anim until
 * the tween calls Next.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class ReadyGO : MonoBehaviour {
    /// <summary>
    /// None-未开始动画，Show-播放声音和当前帖图，Anim-开始动画
    /// </summary>
    enum State {
        None, Show, Anim
    }
    /// <summary>
    /// One sound id per picture, read with the same index as pics, so pics must not have more
    /// entries than SEs.
    /// </summary>
    static int[] SEs = { 230, 229, 228, 225 };
    public string[] pics;
    public UISprite sprite;
    Transform spriteTrans;
    Tweener scaleTween;
    static Vector3 endScale = new Vector3(10, 0.01f, 0);
    static Vector3 srcScale = new Vector3(1, 1, 1);
    float scaleTime = 0.5f;
    State state;
    int index;
    bool isPlaying;
    public bool bStartTime = false;

    public event Action finished;

    void Start() {
        scaleTween = HOTween.To(sprite.transform, scaleTime, 
            new TweenParms().Prop("localScale", endScale)
            .AutoKill(false)
            .Ease(EaseType.EaseInCirc)
            .Delay(0.4f).OnComplete(Next));
        scaleTween.Pause();
        spriteTrans = sprite.transform;
    }

    private void Next() {
        // Update has already advanced index, so it equals pics.Length after the last picture's
        // tween.
        if(index >= pics.Length) {
            isPlaying = false;
            bStartTime = false;
            index = 0;
            sprite.gameObject.SetActive(false);
            if (finished != null) { finished(); }
            GKManager.EndCountDown();
        } else {
            state = State.Show;
        }
    }

    /// <summary>
    /// 开始播放
    /// </summary>
    public void Play() {
        if (!isPlaying) {
            isPlaying = true;
            state = State.Show;
            bStartTime = true;
        }
    }

    void Update() {
        if (isPlaying) {
            switch (state) {
                case State.Show:
                    sprite.spriteName = pics[index];
                    AudioManager.Instance.PlayAudio(SEs[index]);
                    //防止倒计时时，竞速数字、V8、冠军横幅发生错乱
                    spriteTrans.localScale = srcScale;
                    scaleTween.Restart();
                    state = State.Anim;
                    // The sprite is switched on only for the first picture and stays active until
                    // Next hides it.
                    if (index == 0) { sprite.gameObject.SetActive(true); }
                    index++;
                    //只在主倒计时数字动画开始时，bStartTime=true
                    bStartTime = true;
                    break;
            }
        }
    }
    /// <summary>
    /// 停止播放数字动画
    /// 重置参数
    /// </summary>
    public void Stop() {
        if (isPlaying) {
            isPlaying = false; index = 0;
            state = State.None;bStartTime = false;
        }
    }
}
