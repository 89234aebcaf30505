using UnityEngine;

/// <summary>
/// 头顶的buff图标(挂在UI相机下)
/// </summary>
public class HUDRoot
{
    private static GameObject m_BuffIcon;

    public static GameObject BuffIcon
    {
        get
        {
            if (m_BuffIcon == null)
            {
                m_BuffIcon = new GameObject("BuffIcon");
                m_BuffIcon.AddComponent<UISprite>();
                Transform trans = m_BuffIcon.transform;
                trans.parent = GameObject.Find("UI Root/Camera").transform;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                m_BuffIcon.SetActive(false);
            }
            return m_BuffIcon;
        }
    }

    /// <summary>
    /// 设置图标图片
    /// </summary>
    public static void SetIconSprite(string pSpriteName)
    {
        BuffIcon.GetComponent<UISprite>().spriteName = pSpriteName;
    }

    /// <summary>
    /// 把图标放到目标(车)在屏幕上的位置
    /// </summary>
    public static void SetIconInfo(Transform pTarget)
    {
        Transform trans = BuffIcon.transform;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(pTarget.position);
        screenPos.z = 0f;
        trans.position = trans.parent.GetComponent<Camera>().ScreenToWorldPoint(screenPos);
    }
}
