using UnityEngine;

/// <summary>
/// 画面抖动(摆动), 挂在主相机上
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    private static ShakeCamera m_Instance;
    public static ShakeCamera instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = Camera.main.gameObject.AddComponent<ShakeCamera>();
            }
            return m_Instance;
        }
    }

    //抖动时长
    public float Duration;
    //抖动幅度
    public float Magnitude;

    private ChestShake m_Shake;

    /// <summary>
    /// 抖动pTrans
    /// </summary>
    public void Shake(Transform pTrans)
    {
        if (m_Shake != null)
        {
            m_Shake.Stop();
        }
        m_Shake = new ChestShake(pTrans, Duration, Magnitude);
        m_Shake.enabled = true;
    }

    void Update()
    {
        if (m_Shake != null)
        {
            m_Shake.Update();
        }
    }
}
