/*
 * Stat bars that draw a value as a sprite width. The base class finds the Foreground and Increment
 * child sprites and scales values to pixels. CarPropertyBar also shows the current and maximum
 * numbers, and hides the increment sprite once the current value reaches the maximum. Load must
 * run before any update.
 */
using UnityEngine;

public class PropertyBar : MonoBehaviour
{
    protected UISprite foreground;
    protected UISprite hint;
    protected bool isMax;
    public int pxLength = 130;
    public int full = 1000;

    public virtual void Load()
    {
        foreground = transform.Find("Foreground").GetComponent<UISprite>();
        hint = transform.Find("Increment").GetComponent<UISprite>();
    }

    public void SetHintVisible(bool value)
    {
        hint.gameObject.SetActive(value);
    }

    /// <summary>
    /// Scales a value against full into pixels, truncating toward zero: with full 1000 and pxLength
    /// 130, a value of 500 gives 65.
    /// </summary>
    protected int logicToPx(int value)
    {
        float percent = (float)value / (float)full;
        return (int)(percent * pxLength);
    }
}

public class CarPropertyBar : PropertyBar
{
    UILabel maxLabel;
    UILabel curLabel;

    public override void Load()
    {
        base.Load();
        maxLabel = transform.Find("Max").GetComponent<UILabel>();
        curLabel = transform.Find("Cur").GetComponent<UILabel>();
    }

    public void UpdateProgress(int cur, int max)
    {
        isMax = cur >= max;

        maxLabel.text = max.ToString();
        curLabel.text = cur.ToString();

        foreground.width = logicToPx(cur);
        if (!isMax)
        {
            hint.width = logicToPx(max);
        }

        SetHintVisible(!isMax);
    }
}
