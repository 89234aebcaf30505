using UnityEngine;

/// <summary>
/// 按键操作(遥控器/键盘): 方向键、确定键和返回键交给TVController
/// </summary>
public class Test : MonoBehaviour
{
    /// <summary>
    /// 锁住按键(剧情中等NPC追上时)
    /// </summary>
    public static bool lockInput = false;

    private bool m_LeftHeld;
    private bool m_RightHeld;

    void Update()
    {
        if (lockInput)
        {
            // 锁住时松开按住的左右键
            if (m_LeftHeld)
            {
                TVController.ReleaseLeftArrow();
            }
            if (m_RightHeld)
            {
                TVController.ReleaseRightArrow();
            }
            m_LeftHeld = m_RightHeld = false;
            return;
        }

        // 按住时持续按下,TVController按时间重复
        bool left = Input.GetKey(KeyCode.LeftArrow);
        if (left)
        {
            TVController.PressLeftArrow();
        }
        else if (m_LeftHeld)
        {
            TVController.ReleaseLeftArrow();
        }
        m_LeftHeld = left;

        bool right = Input.GetKey(KeyCode.RightArrow);
        if (right)
        {
            TVController.PressRightArrow();
        }
        else if (m_RightHeld)
        {
            TVController.ReleaseRightArrow();
        }
        m_RightHeld = right;

        if (Input.GetKey(KeyCode.UpArrow))
        {
            TVController.PressUpArrow();
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            TVController.PressDownArrow();
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            TVController.PressOK();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TVController.PressBack();
        }
    }
}
