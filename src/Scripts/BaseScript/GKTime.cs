/*
 * Coroutine timers held by a single component that is added lazily to the main camera. The first
 * counts a level countdown down once per second, the second calls a supplied callback at a fixed
 * interval, and the third refreshes the road-progress bar every 0.1 s. All three skip their work
 * but keep waiting while the shared pause flag is set. Coroutines are started and stopped by name,
 * so starting one first stops any running copy.
 */
using System.Collections;
using UnityEngine;

public class GKTime : MonoBehaviour
{
    #region Base
    static GKTime m_Instance;

    public static GKTime GetInstance()
    {
        if (m_Instance == null)
        {
            // Unity's null check is also true after the component is destroyed, so a new component
            // is then added to the current main camera.
            m_Instance = Camera.main.gameObject.AddComponent<GKTime>();
            m_Instance.Init();
        }

        return m_Instance;
    }

    void Init()
    {
        EventManager.RegisterEvent(EventKey.GKAddTime, AddTime, false);
    }
    #endregion

    #region 倒计时
    int m_CurTime;

    public static void Start(int pTime)
    {
        GetInstance().DoStart(pTime);
    }

    public static void Stop()
    {
        GetInstance().DoStop();
    }

    void DoStart(int pTime)
    {
        // A non-positive time keeps the remaining count, so Start(0) resumes a stopped countdown.
        if (pTime > 0)
        {
            m_CurTime = pTime;
        }
        StopCoroutine("DoDownTime");
        StartCoroutine("DoDownTime");
    }

    void DoStop()
    {
        StopCoroutine("DoDownTime");
    }

    IEnumerator DoDownTime()
    {
        // The count drops before each wait. For example, Start(3) reports 2, 1 and 0 at 0, 1 and 2
        // seconds, then GKStop runs at 3 seconds.
        while(m_CurTime>0)
        {
            if(!m_IsPuase)
            {
                m_CurTime--;
                // Every tick at 10 or below plays the warning sound.
                if (m_CurTime <= 10)
                {
                    AudioManager.Instance.PlayAudio(226);
                }
                StoryManager.RemainTime(m_CurTime);
                EventManager.TriggerEvent(EventKey.GKProgress, false, m_CurTime);
            }
            
            yield return new WaitForSeconds(1f);
        }

        GKManager.GKStop();
    }

    void AddTime(object[] pArgs)
    {
        float _time = (float)pArgs[0];
        // The argument must be a boxed float, and its fraction is truncated, so 2.7 adds 2.
        m_CurTime += (int)_time;
    }
    #endregion

    #region 通用
    bool m_InUpdate;
    float m_TimeDis;
    TimeUpdate m_TimeUpdateHandle;

    public static void StartUpdate(TimeUpdate pTimeUpdate, float pTimeDis)
    {
        GetInstance().m_InUpdate = true;
        GetInstance().m_TimeDis = pTimeDis;
        GetInstance().m_TimeUpdateHandle = pTimeUpdate;
        GetInstance().StopCoroutine("DoUpdateTime");
        GetInstance().StartCoroutine("DoUpdateTime");
    }

    public static void StopUpdate()
    {
        GetInstance().m_InUpdate = false;
        GetInstance().StopCoroutine("DoUpdateTime");
    }

    IEnumerator DoUpdateTime()
    {
        // Clearing m_InUpdate ends the loop after the current wait.
        while(m_InUpdate)
        {
            if (!m_IsPuase)
            {
                m_TimeUpdateHandle();
            }
            yield return new WaitForSeconds(m_TimeDis);
        }
    }

    public static void StartRunRoad()
    {
        GetInstance().StopCoroutine("DoRunRoad");
        GetInstance().StartCoroutine("DoRunRoad");
    }

    public static void StopRunRoad()
    {
        GetInstance().StopCoroutine("DoRunRoad");
    }

    IEnumerator DoRunRoad()
    {
        while(true)
        {
            PlayerObject _player = PlayerManager.GetPlayer();
            if (_player != null)
            {
                UIManager.GetUI<UIGame>().progress.OnUpdate(_player.GetPosition(), NPCManager.GetActorPointList());
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    #endregion

    bool m_IsPuase;
    public static void Puase(bool pIsPuase)
    {
        GetInstance().m_IsPuase = pIsPuase;
    }
}
