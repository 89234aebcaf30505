/*
 * Lays out two widgets horizontally between optional anchor widgets. Load must run first to cache
 * the two transforms that SetPos moves. SetRelative works out an x for each side and places both
 * widgets at y 0.
 */
using UnityEngine;

/// <summary>
/// 界面上所有设置中按扭的位置布局
/// </summary>
public class SwitchBtnLayout : MonoBehaviour {

    public UIWidget left;
    [HideInInspector]
    public Transform leftTrans;

    public UIWidget right;
    [HideInInspector]
    public Transform rightTrans;

    public GameObject group;

    /// <summary>
    /// This property is write-only and toggles the whole group object.
    /// </summary>
    public bool isVisible
    {
        set
        {
            group.SetActive(value);
        }
    }


    public void Load()
    {
        leftTrans = left.transform;
        rightTrans = right.transform;
    }

    private void SetPos(float l, float r)
    {
        leftTrans.localPosition = new Vector3(l, 0, 0);
        rightTrans.localPosition = new Vector3(r, 0, 0);
    }

    /// <summary>
    /// 设置左右相对位置
    /// </summary>
    public void SetRelative(UIWidget leftAnchor, UIWidget rightAnchor)
    {
        float l = 0;
        float r = 0;

        int activeWidth = UIManager.activeWidth;

        if (leftAnchor == null)
        {
            // With no left anchor, the left edge of the active width is used. For example, width
            // 1280 gives -640.
            l = -activeWidth / 2;
        }
        else
        {
            // Only Left and BottomLeft pivots move l. Any other pivot leaves it at 0.
            if (leftAnchor.pivot == UIWidget.Pivot.Left ||
                leftAnchor.pivot == UIWidget.Pivot.BottomLeft)
            {
                // Places the left widget at the anchor's right edge: its x plus its width.
                l = leftAnchor.transform.localPosition.x + leftAnchor.width;
            }
        }

        if (rightAnchor == null)
        {
            // With no right anchor, the right edge of the active width is used. For example, width
            // 1280 gives 640.
            r = activeWidth / 2;
        }
        else
        {
            // Only Right and TopRight pivots move r. Any other pivot leaves it at 0.
            if (rightAnchor.pivot == UIWidget.Pivot.Right ||
                rightAnchor.pivot == UIWidget.Pivot.TopRight)
            {
                r = rightAnchor.transform.localPosition.x - rightAnchor.width;
            }
        }

        SetPos(l, r);
    }

}
