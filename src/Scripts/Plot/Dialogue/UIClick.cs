/*
 * Places a click hint to the right of a label and bobs its arrow up and down. The constructor
 * finds the child named arrowSprite, SetUIVec positions the hint from the label width, Play starts
 * the tween and KillTweener stops it.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIClick
{
    public UILabel Label;
    public Transform ClickTrans;
    Transform ArrowTrans;

    private float m_Offset = 28f;
    private float m_Pix = 2;
    private float m_Move_y = 4;
    float m_AnimTime = 0.3f;

    Tweener m_Tweener;

    public UIClick(Transform pClickTrans)
    {
        ClickTrans = pClickTrans;
        // If the child is missing, ArrowTrans stays unset.
        Transform pArrow = pClickTrans.FindChild("arrowSprite");
        if (!pArrow)
        {
            return;
        }
        ArrowTrans = pArrow;
    }

    public void SetUIVec(UILabel pLabel)
    {
        Label = pLabel;
        // x = (width / 56 + 2) * 28, which is half the label width plus 56: a 112-wide label gives
        // x = 112.
        float multiple = Label.localSize.x / (m_Offset * 2) + m_Pix;
        ClickTrans.localPosition = new Vector3(multiple * m_Offset, ClickTrans.localPosition.y, ClickTrans.localPosition.z);
    }

    public void Play()
    {
        Vector3 Start_vec = ArrowTrans.localPosition;
        // The arrow yoyos 4 units up every 0.3 seconds.
        Vector3 End_vec = new Vector3(ArrowTrans.localPosition.x, 
                                            ArrowTrans.localPosition.y + m_Move_y,
                                            ArrowTrans.localPosition.z);
        PlayAnim(ArrowTrans, Start_vec, End_vec, m_AnimTime);
    }
    void PlayAnim(Transform pTrans, Vector3 pStartVec, Vector3 pEndVec, float pAnimTime = 0.1f)
    {
        pTrans.localPosition = pStartVec;
        m_Tweener = HOTween.To(pTrans ,
                    pAnimTime,//动画时间
                    new TweenParms().Prop("localPosition", pEndVec)
                        .AutoKill(true)
                        .Loops(1000000, LoopType.Yoyo)); ;
    }
    public void KillTweener()
    {
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }
    }

}
