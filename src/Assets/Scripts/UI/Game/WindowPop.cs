/*
 * Keeps a stack of popup windows that share one dimming mask. PopIn shows a window, pushes it and
 * shrinks it from an enlarged scale back to its own size over the tween. PopOut hides the top
 * window, drops any already inactive windows below it and moves the mask to the new top. The
 * poping callback reports true when the first popup opens and false when the last one closes.
 * Awake must run first since it builds the stack and finds the mask sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class WindowPop : MonoBehaviour
{
    const int MaskNormalDepth = 30;

    public static WindowPop instance = null;

    TweenVar anim;
    public EaseType ease
    {
        set
        {
            anim.easeType = value;
        }

    }

    void Awake()
    {
        instance = this;
        anim = new TweenVar(0, 1, 0.3f);
        anim.easeType = EaseType.EaseOutQuad;
        pops = new Stack<GameObject>();
        maskTrans = mask.transform;
        maskSprite = maskTrans.GetComponent<UISprite>();
    }

    /// <summary>
    /// Parents the mask under the popup; a popup with its own UIPanel gets depth -1, otherwise the
    /// fixed depth 30.
    /// </summary>
    void ResetMask(GameObject popup)
    {
        maskTrans.parent = popup.transform;
        if (popup.GetComponent<UIPanel>() != null)
        {
            maskSprite.depth = -1;
        }
        else
        {
            maskSprite.depth = MaskNormalDepth;
        }
    }
    GameObject window;
    Transform trans;
    float time;
    float interpolation;
    float src;
    float des;
    float temp;
    bool isPlaying;
    Stack<GameObject> pops;

    public GameObject mask;
    UISprite maskSprite;
    Transform maskTrans;

    public Action<bool> poping;

    public void PopIn(GameObject target)
    {
        PopIn(target, 1.2f, 0.3f);
    }

    /// <summary>
    /// Pushing the current top window again is ignored. The mask moves to the new window unless the
    /// new one has no UIPanel while the old one does, or both have panels and the new one is not
    /// deeper. Example: scale 1 with factor 1.2 starts at 1.2 and eases back to 1.
    /// </summary>
    public void PopIn(GameObject target, float scaleFactor, float duration)
    {
        if (window == target) { return; }
        if (pops.Count <= 0)
        {
            if (poping != null)
            {
                poping(true);
            }
        }

        bool sameLevel = true;
        if (window != null)
        {
            UIPanel old = window.GetComponent<UIPanel>();
            UIPanel aim = target.GetComponent<UIPanel>();
            if (aim == null && old != null)
            {
                sameLevel = false;
            }
            if (aim != null && old != null)
            {
                sameLevel = aim.depth > old.depth;
            }
        }
        if (sameLevel)
        {
            ResetMask(target);
        }
        mask.SetActive(true);
        window = target;
        pops.Push(target);
        trans = target.transform;
        src = trans.localScale.x;
        Vector3 result = trans.localScale * scaleFactor;
        trans.localScale = result;
        des = result.x;
        anim.duration = duration;
        UIBase ui = target.GetComponent<UIBase>();
        if (ui != null)
        {
            ui.Show();
        }
        else
        {
            window.SetActive(true);
        }
        isPlaying = true;
    }

    /// <summary>
    /// Uses NGUI's RealTime.deltaTime, which ignores Time.timeScale; the lerp runs from des, the
    /// enlarged scale, back to src.
    /// </summary>
    void Update()
    {
        if (isPlaying)
        {
            time += RealTime.deltaTime;
            interpolation = anim.Update(time);
            temp = Mathf.Lerp(des, src, interpolation);
            trans.localScale = temp * Vector3.one;
            if (interpolation >= 1)
            {
                isPlaying = false;
                time = 0;
            }
        }
    }

    public void PopOut()
    {
        CloseWindow();
    }

    /// <summary>
    /// Windows below the top that were deactivated elsewhere are discarded so the mask never lands
    /// on a hidden window.
    /// </summary>
    void CloseWindow()
    {
        if (pops.Count <= 0)
        {
            return;
        }
        GameObject last = pops.Pop();
        UIBase ui = last.GetComponent<UIBase>();
        if (ui != null)
        {
            ui.Hide();
        }
        else
        {
            last.SetActive(false);
        }

        if (pops.Count <= 0)
        {
            AllPopOut();
        }
        else
        {
            while (pops.Count > 0)
            {
                GameObject temp = pops.Peek();
                if (!temp.activeSelf) { pops.Pop(); continue; }
                break;
            }
            if (pops.Count <= 0)
            {
                AllPopOut();
            }
            else
            {
                window = pops.Peek();
                ResetMask(window);
            }
        }
    }

    /// <summary>
    /// Clearing window lets the next PopIn treat the stack as freshly opened.
    /// </summary>
    void AllPopOut()
    {
        if (poping != null)
        {
            poping(false);
        }
        mask.SetActive(false);
        window = null;
    }

    /// <summary>
    /// Lets callers show or hide the mask directly; target is used only when showing.
    /// </summary>
    public void ShowMask(bool value, GameObject target)
    {
        if (value)
        {
            ResetMask(target);
        }
        mask.SetActive(value);
    }
}
