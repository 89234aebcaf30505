using UnityEngine;

//剧情镜头震动:先下沉pDown再上抬pTop,同时左右摆动pAngles度,共pLoop次,每次pEachTime秒,完后回调
public class CgCameraShake : MonoBehaviour
{
    private static CgCameraShake m_Instance = null;

    private float m_Down;
    private float m_Top;
    private float m_Angles;
    private int m_Loop;
    private float m_EachTime;
    private TimerEndHandle m_EndHandle;

    private float m_Time;
    private float m_LastHeight;
    private float m_LastAngle;

    public static void StartShake(Transform pTrans, float pDown, float pTop, float pAngles, int pLoop, float pEachTime, TimerEndHandle pEndHandle)
    {
        StopShake();
        m_Instance = pTrans.gameObject.GetComponent<CgCameraShake>();
        if (m_Instance == null)
        {
            m_Instance = pTrans.gameObject.AddComponent<CgCameraShake>();
        }
        m_Instance.m_Down = pDown;
        m_Instance.m_Top = pTop;
        m_Instance.m_Angles = pAngles;
        m_Instance.m_Loop = pLoop;
        m_Instance.m_EachTime = pEachTime;
        m_Instance.m_EndHandle = pEndHandle;
        m_Instance.m_Time = 0;
        m_Instance.m_LastHeight = 0;
        m_Instance.m_LastAngle = 0;
        m_Instance.enabled = true;
    }

    //停止震动,镜头复位
    public static void StopShake()
    {
        if (m_Instance == null)
        {
            return;
        }
        m_Instance.SetShake(0, 0);
        m_Instance.enabled = false;
        m_Instance = null;
    }

    void Update()
    {
        m_Time += Time.deltaTime;
        if (m_Time >= m_EachTime * m_Loop)
        {
            TimerEndHandle _EndHandle = m_EndHandle;
            StopShake();
            _EndHandle();
            return;
        }

        float _Sin = -Mathf.Sin(m_Time / m_EachTime * 2 * Mathf.PI);
        float _Height = _Sin < 0 ? _Sin * m_Down : _Sin * m_Top;
        SetShake(_Height, _Sin * m_Angles);
    }

    //按与上一帧的差值偏移,不影响其他对摄像机的移动
    private void SetShake(float pHeight, float pAngle)
    {
        transform.position += Vector3.up * (pHeight - m_LastHeight);
        transform.Rotate(0, 0, pAngle - m_LastAngle);
        m_LastHeight = pHeight;
        m_LastAngle = pAngle;
    }
}
