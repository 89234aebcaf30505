using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 计时回调管理: 过一段游戏时间后回调(暂停时不计时)
/// </summary>
public class TimeManager : ManagerBase
{
    public static readonly TimeManager Instance = new TimeManager();

    private List<TimeBack> m_TimeBackList;

    public override void Init()
    {
        base.Init();
        m_TimeBackList = new List<TimeBack>();

        // 每帧计时
        Camera.main.gameObject.AddComponent<TimeRun>();
    }

    /// <summary>
    /// 添加计时回调
    /// pStartTime 开始计时前的等待时间
    /// pTimeDis 每次回调的间隔(第一次回调在pStartTime+pTimeDis之后)
    /// pCount 回调次数
    /// </summary>
    public static void AddTimeBack(TimeBackHandle pTimeBackHandle, float pStartTime, float pTimeDis, int pCount = 1, params object[] pArgs)
    {
        TimeBack timeBack = new TimeBack();
        timeBack.handle = pTimeBackHandle;
        timeBack.time = pStartTime + pTimeDis;
        timeBack.timeDis = pTimeDis;
        timeBack.count = pCount;
        timeBack.args = pArgs;
        Instance.m_TimeBackList.Add(timeBack);
    }

    /// <summary>
    /// 删除这个回调的所有计时
    /// </summary>
    public static void RemoveTimeBack(TimeBackHandle pTimeBackHandle)
    {
        Instance.m_TimeBackList.RemoveAll(timeBack => timeBack.handle == pTimeBackHandle);
    }

    /// <summary>
    /// 计时,到时的回调
    /// </summary>
    public void UpdateTime(float pDeltaTime)
    {
        TimeBack[] timeBacks = m_TimeBackList.ToArray();
        foreach (TimeBack timeBack in timeBacks)
        {
            // 已被前面的回调删除
            if (!m_TimeBackList.Contains(timeBack))
            {
                continue;
            }

            timeBack.time -= pDeltaTime;
            if (timeBack.time > 0)
            {
                continue;
            }

            timeBack.count--;
            if (timeBack.count <= 0)
            {
                m_TimeBackList.Remove(timeBack);
            }
            else
            {
                timeBack.time += timeBack.timeDis;
            }
            timeBack.handle(timeBack.args);
        }
    }

    private class TimeBack
    {
        public TimeBackHandle handle;
        public float time;
        public float timeDis;
        public int count;
        public object[] args;
    }
}

/// <summary>
/// 驱动TimeManager的计时
/// </summary>
public class TimeRun : MonoBehaviour
{
    void Update()
    {
        TimeManager.Instance.UpdateTime(Time.deltaTime);
    }
}
