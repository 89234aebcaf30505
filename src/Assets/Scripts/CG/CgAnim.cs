using UnityEngine;

//CG动画信息(播放对象,动画序列,事件:0开始,1切换下一段,2结束)
public class CgAnimInfo
{
    public GameObject AnimObj;
    public AniData[] AniDatas;
    public CgEventHandle[] EventHandles;

    public CgAnimInfo(GameObject pAnimObj, AniData[] pAniDatas, CgEventHandle[] pEventHandles)
    {
        AnimObj = pAnimObj;
        AniDatas = pAniDatas;
        EventHandles = pEventHandles;
    }
}

//CG动画:按序列设置动画控制参数,每段播放animTime秒,全部播完后回调
public class CgAnim
{
    private CgAnimInfo m_CgAnimInfo;
    private TimerEndHandle m_EndHandle;
    private Animator m_Animator;
    private GameObject m_TimerObj;
    private int m_AnimIndex;

    public CgAnim(CgAnimInfo pCgAnimInfo, TimerEndHandle pEndHandle)
    {
        m_CgAnimInfo = pCgAnimInfo;
        m_EndHandle = pEndHandle;
    }

    public void Play()
    {
        m_Animator = m_CgAnimInfo.AnimObj.GetComponentInChildren<Animator>();
        m_TimerObj = TimerManager.CreateTimer();
        m_AnimIndex = 0;
        DoEvent(0);
        PlayNext();
    }

    private void PlayNext(params object[] pArgs)
    {
        if (m_AnimIndex >= m_CgAnimInfo.AniDatas.Length)
        {
            GameObject.Destroy(m_TimerObj);
            DoEvent(2);
            m_EndHandle();
            return;
        }
        if (m_AnimIndex > 0)
        {
            DoEvent(1);
        }

        AniData _AniData = m_CgAnimInfo.AniDatas[m_AnimIndex];
        m_AnimIndex++;
        SetAnim(_AniData);
        m_TimerObj.GetComponent<Timer>().StartTimer(_AniData.animTime, PlayNext);
    }

    //设置动画控制参数
    private void SetAnim(AniData pAniData)
    {
        if (m_Animator == null)
        {
            return;
        }
        AnimInfo _AnimInfo = CgDispose.CgAnimCtrlDict[pAniData.cgAnimType];
        m_Animator.speed = pAniData.Speed;
        switch (_AnimInfo.AnimType)
        {
            case CtrlType.Bool:
                m_Animator.SetBool(_AnimInfo.AnimCtrlName, (int)_AnimInfo.Value == 1);
                break;
            case CtrlType.Int:
                m_Animator.SetInteger(_AnimInfo.AnimCtrlName, (int)_AnimInfo.Value);
                break;
            case CtrlType.Float:
                m_Animator.SetFloat(_AnimInfo.AnimCtrlName, (float)_AnimInfo.Value);
                break;
            case CtrlType.Trigger:
                m_Animator.SetTrigger(_AnimInfo.AnimCtrlName);
                break;
        }
    }

    private void DoEvent(int pIndex)
    {
        if (pIndex < m_CgAnimInfo.EventHandles.Length && m_CgAnimInfo.EventHandles[pIndex] != null)
        {
            m_CgAnimInfo.EventHandles[pIndex]();
        }
    }
}
