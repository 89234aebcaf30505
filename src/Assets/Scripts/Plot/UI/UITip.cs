/*
 * Shows a tutorial hint bubble beside a pointing arrow and makes the arrow bob. The constructor
 * reads the arrow, bubble, label and sprite from components on the given transform and sets the
 * translated text. It then sizes the sprite around the label, places the bubble on the side given
 * by the direction, and pulls it back inside the screen bounds. UITipDefine holds the shared
 * per-direction offsets, the bounds that UITipMono fills in, and the one arrow tween that each new
 * tip stops first.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;
public class UITip
{
    #region 参数
    /// <summary>
    /// Padding added on each side of the label to size the bubble sprite: a 200 by 40 label gives a
    /// 236 by 72 sprite.
    /// </summary>
    const float m_Sprite_x = 18;
    const float m_Sprite_y = 16;
    /// <summary>
    /// The arrow moves this far and back, one way every 0.4 seconds.
    /// </summary>
    const float m_ArrowMovePix = 10;
    const float m_AnimTime = 0.4f;

    Transform m_TutorialsTrans;
    Transform m_TipTrans;
    Transform m_ArrowTrans;
    UISprite m_Sprite;
    UILabel m_Label;
    string m_Text;
    ArrowDirection m_Direct;
    #endregion

    public UITip(Transform pTutorials,string pText,int pDirect)
    {
        // Only one arrow animation runs at a time, because every tip stores its tween in the same
        // static field.
        if (UITipDefine.Arrow_Tweener != null)
        {
            UITipDefine.Arrow_Tweener.Kill();
        }
        // An @ in the translated text becomes a line break.
        pText = LanguageManager.Instance.GetText(pText).Replace("@","\n");
        m_TutorialsTrans = pTutorials;
        m_Text = pText;
        m_Direct = (ArrowDirection)pDirect;
        // The order matters: the sprite must be sized before SetTipTransVec reads its size, and
        // SetContentOffset needs the final position and size.
        LoadTipTrans();
        SetText(m_Label, pText);
        SetContentScale();
        SetTipTransVec();
        SetContentOffset();
    }
    void LoadTipTrans()
    {
        ArrowHint AH = m_TutorialsTrans.GetComponent<ArrowHint>();
        // Without an ArrowHint or a UITipMono the method returns early and leaves these fields
        // null.
        if (!AH)
        {
            return;
        }

        if (AH.arrow)
        {
            m_ArrowTrans = AH.arrow.transform;
        }

        UITipMono Mono = AH.transform.GetComponent<UITipMono>();
        if (!Mono)
        {
            return;
        }
        if (Mono.TipTrans)
        {
            m_TipTrans = Mono.TipTrans;
        }
        if (Mono.TipLabel)
        {
            m_Label = Mono.TipLabel;
        }
        if (Mono.TipSprite)
        {
            m_Sprite = Mono.TipSprite;
        }

        // An empty translated text hides the bubble. Any other text makes sure the bubble is
        // visible.
        if (string.IsNullOrEmpty(m_Text))
        {
            Mono.TipTrans.gameObject.SetActive(false);
        }
        else
        {
            if (!(Mono.TipTrans.gameObject.activeSelf))
            {
                Mono.TipTrans.gameObject.SetActive(true);
            }
        }
    }
    void SetTipTransVec()
    {
        switch (m_Direct)
        {
            case ArrowDirection.Left:
                // The sprite is pivoted on the side facing the arrow so that it grows away from
                // it. With a 236-wide sprite the label sits at x = 118, the sprite's centre.
                m_Sprite.pivot = UIWidget.Pivot.Left;
                m_TipTrans.localPosition = m_ArrowTrans.localPosition + UITipDefine.UITipInfoDict[ArrowDirection.Left].Offset;
                float temp_x = m_Sprite.localSize.x / 2;
                m_Label.transform.localPosition = new Vector3(temp_x, 0, 0);

                // The arrow is reset to its current position and yoyos 10 units to the left. The
                // other three cases do the same along their own axis.
                Vector3 Right_y_endvec = new Vector3(m_ArrowTrans.transform.localPosition.x - m_ArrowMovePix,
                                                    m_ArrowTrans.transform.localPosition.y,
                                                    m_ArrowTrans.transform.localPosition.z);
                Vibrate(m_ArrowTrans, m_ArrowTrans.transform.localPosition, Right_y_endvec, m_AnimTime);

                break;
            case ArrowDirection.Right:
                m_Sprite.pivot = UIWidget.Pivot.Right;
                m_TipTrans.localPosition = m_ArrowTrans.localPosition + UITipDefine.UITipInfoDict[ArrowDirection.Right].Offset;
                temp_x = m_Sprite.localSize.x / 2;
                m_Label.transform.localPosition = new Vector3(-temp_x, 0, 0);

                Right_y_endvec = new Vector3(m_ArrowTrans.transform.localPosition.x + m_ArrowMovePix,
                                                    m_ArrowTrans.transform.localPosition.y,
                                                    m_ArrowTrans.transform.localPosition.z);
                Vibrate(m_ArrowTrans, m_ArrowTrans.transform.localPosition, Right_y_endvec, m_AnimTime);
                
                break;
            case ArrowDirection.Bottom:
                m_Sprite.pivot = UIWidget.Pivot.Bottom;
                m_TipTrans.localPosition = m_ArrowTrans.localPosition + UITipDefine.UITipInfoDict[ArrowDirection.Bottom].Offset;
                // For vertical directions the label is moved by half the sprite height, adjusted
                // by the label's line spacing.
                float temp_y = m_Sprite.localSize.y / 2 - m_Label.spacingY;
                m_Label.transform.localPosition = new Vector3(0, temp_y, 0);

                Vector3 Buttom_x_endvec = new Vector3(m_ArrowTrans.transform.localPosition.x,
                                                    m_ArrowTrans.transform.localPosition.y - m_ArrowMovePix,
                                                    m_ArrowTrans.transform.localPosition.z);
                Vibrate(m_ArrowTrans, m_ArrowTrans.transform.localPosition, Buttom_x_endvec, m_AnimTime);
                
                break;
            case ArrowDirection.Top:
                m_Sprite.pivot = UIWidget.Pivot.Top;
                m_TipTrans.localPosition = m_ArrowTrans.localPosition + UITipDefine.UITipInfoDict[ArrowDirection.Top].Offset;
                temp_y = m_Sprite.localSize.y / 2 + m_Label.spacingY;
                m_Label.transform.localPosition = new Vector3(0, -temp_y, 0);

                Buttom_x_endvec = new Vector3(m_ArrowTrans.transform.localPosition.x,
                                                    m_ArrowTrans.transform.localPosition.y + m_ArrowMovePix,
                                                    m_ArrowTrans.transform.localPosition.z);
                Vibrate(m_ArrowTrans, m_ArrowTrans.transform.localPosition, Buttom_x_endvec, m_AnimTime);
                
                break;
            default:
                break;
        }
    }
    void SetText(UILabel pLabel, string pText)
    {
        pLabel.text = LanguageManager.Instance.GetText(pText);
    }
    void SetContentOffset()
    {
        // Box of half the sprite size on each side of the tip position: a tip at x = 100 with
        // width 236 spans x from -18 to 218.
        float Min_x = m_TipTrans.localPosition.x - m_Sprite.localSize.x / 2;
        float Max_x = m_TipTrans.localPosition.x + m_Sprite.localSize.x / 2;

        float Min_y = m_TipTrans.localPosition.y - m_Sprite.localSize.y / 2;
        float Max_y = m_TipTrans.localPosition.y + m_Sprite.localSize.y / 2;
        // Left and right tips move only along y, and top and bottom tips only along x, so the
        // bubble keeps its distance from the arrow.
        if (m_Direct == ArrowDirection.Left || m_Direct == ArrowDirection.Right)
        {
            if (Min_y < UITipDefine.Buttom_y)
            {
                float offseat_y = Mathf.Abs(Min_y) - Mathf.Abs(UITipDefine.Top_Y) + m_TipTrans.localPosition.y;
                m_TipTrans.localPosition = new Vector3(m_TipTrans.localPosition.x, offseat_y, m_TipTrans.localPosition.z);
            }
            if (Max_y > UITipDefine.Top_Y)
            {
                float offseat_y = -(Mathf.Abs(Max_y) - Mathf.Abs(UITipDefine.Top_Y)) + m_TipTrans.localPosition.y;
                m_TipTrans.localPosition = new Vector3(m_TipTrans.localPosition.x, offseat_y, m_TipTrans.localPosition.z);
            }
        }
        else if (m_Direct == ArrowDirection.Top || m_Direct == ArrowDirection.Bottom)
        {
            if (Min_x < UITipDefine.Left_X)
            {
                float offseat_x = Mathf.Abs(Min_x) - Mathf.Abs(UITipDefine.Left_X) + m_TipTrans.localPosition.x;
                m_TipTrans.localPosition = new Vector3(offseat_x, m_TipTrans.localPosition.y, m_TipTrans.localPosition.z);
            }
            if (Max_x > UITipDefine.Right_X)
            {
                float offseat_x = -(Mathf.Abs(Max_x) - Mathf.Abs(UITipDefine.Left_X)) + m_TipTrans.localPosition.x;
                m_TipTrans.localPosition = new Vector3(offseat_x, m_TipTrans.localPosition.y, m_TipTrans.localPosition.z);
            }
        }
    }
    void SetContentScale()
    {
        // The label already holds its text at this point, so its size reflects the wrapped
        // content.
        float label_x = m_Label.localSize.x;
        float label_y = m_Label.localSize.y;
        float sprite_x = label_x + 2 * m_Sprite_x;
        float sprite_y = label_y + 2 * m_Sprite_y;

        m_Sprite.SetRect(0, 0, sprite_x, sprite_y);
    }
    public void SetContentActive(bool pActive)
    {
        // Does nothing when no bubble transform was found.
        if (!m_TipTrans)
        {
            return;
        }
        m_TipTrans.gameObject.SetActive(pActive);
    }
    void Vibrate(Transform pTrans, Vector3 pStartVec, Vector3 pEndVec, float pAnimTime = 0.1f)
    {
        pTrans.localPosition = pStartVec;
        // The tween is stored in UITipDefine so the next tip can kill it. 10000 yoyo loops of 0.4
        // seconds keep it running for about 66 minutes.
        UITipDefine.Arrow_Tweener = HOTween.To(pTrans,
                    pAnimTime,//动画时间
                    new TweenParms().Prop("localPosition", pEndVec)
                        .AutoKill(true)
                        .Loops(10000,LoopType.Yoyo)); 
    }
}

/// <summary>
/// Data shared by all tips. The bounds stay 0 until UITipMono.SetPoint records them.
/// </summary>
public class UITipDefine
{
    public static Dictionary<ArrowDirection, UITipInfo> UITipInfoDict;
    public static float Top_Y;
    public static float Buttom_y;
    public static float Left_X;
    public static float Right_X;
    public static Tweener Arrow_Tweener;
    static UITipDefine()
    {
        Dictionary<ArrowDirection, UITipInfo> temp = new Dictionary<ArrowDirection, UITipInfo>();
        // Left puts the bubble 50 units to the right of the arrow, Top puts it 50 below, and so
        // on.
        temp.Add(ArrowDirection.Left, new UITipInfo(new Vector3(50, 0, 0)));
        temp.Add(ArrowDirection.Right, new UITipInfo(new Vector3(-50, 0, 0)));
        temp.Add(ArrowDirection.Bottom, new UITipInfo(new Vector3(0, 50, 0)));
        temp.Add(ArrowDirection.Top, new UITipInfo(new Vector3(0, -50, 0)));
        UITipInfoDict = temp;
    }
}

/// <summary>
/// Offset of the bubble from the arrow for one direction.
/// </summary>
public class UITipInfo
{
    public Vector3 Offset;
    public UITipInfo(Vector3 pOffset)
    {
        this.Offset = pOffset;
    }
}
