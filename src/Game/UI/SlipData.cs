/*
 * Slides one UI transform away from its resting place as a progress value changes. Init resolves
 * the transform by uiName when none is assigned and records the starting position. Update offsets
 * the transform by progress times px along the set direction, and Reset returns it to the start.
 * Init must run before the other two.
 */
using UnityEngine;
using System;

/// <summary>
/// 界面滑动切换时单个UI的位移数据
/// </summary>
[Serializable]
public class SlipData {

    public Transform ui;
    public string uiName;
    public ArrowDirection direction;

    Vector3 start;

    /// <summary>
    /// This is the offset at progress 1. For example, progress 0.5 with px 100 moves the transform
    /// 50 units.
    /// </summary>
    public float px = 100f;

    public void Init()
    {
        if (ui == null)
        {
            if (string.IsNullOrEmpty(uiName))
            {
                // Only a log is written when neither ui nor uiName is set.
                ToolLog.Log(LogUser.MIVIVEX, "滑动切换动画没有指定对象");
            }
            else
            {
                ui = UIManager.GetUIObject(uiName).transform;
            }
        }

        start = ui.localPosition;
    }

    /// <summary>
    /// progress is passed by ref but never changed here. A direction not listed leaves the position
    /// untouched.
    /// </summary>
    public void Update(ref float progress)
    {
        switch (direction)
        {
            case ArrowDirection.Left:
                ui.localPosition = start - Vector3.right * progress * px;
                break;
            case ArrowDirection.Right:
                ui.localPosition = start + Vector3.right * progress * px;
                break;
            case ArrowDirection.Top:
                ui.localPosition = start + Vector3.up * progress * px;
                break;
            case ArrowDirection.Bottom:
                ui.localPosition = start - Vector3.up * progress * px;
                break;
        }
    }

    public void Reset()
    {
        ui.localPosition = start;
    }

}
