using UnityEngine;

//CG对象路径动画监听:开始播放路径,走完后结束移动事件
public class CameraPathEventListener : MonoBehaviour
{
    public ActCgMove CgAction;
    public CameraPathAnimator animator;

    void Start()
    {
        animator.AnimationFinishedEvent += OnAnimationFinished;
        animator.Play();
    }

    void OnAnimationFinished()
    {
        animator.AnimationFinishedEvent -= OnAnimationFinished;
        StoryManager.FinishAction(CgAction, 0);
    }

    void OnDestroy()
    {
        if (animator != null)
        {
            animator.AnimationFinishedEvent -= OnAnimationFinished;
        }
    }
}
