/*
 * Provides a global event bus keyed by EventKey, reached through static wrappers over the single
 * Instance. Each key owns an EventData holding its handler list and last arguments, created on
 * first use by trigger or registration. Registration rejects duplicate handlers and can run the
 * handler at once with stored or default arguments.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager : ManagerBase
{
    public static readonly EventManager Instance = new EventManager();

    private Dictionary<EventKey, EventData> m_EventDict;


    public EventManager()
    {
        m_EventDict = new Dictionary<EventKey, EventData>();
    }

    public override void Init()
    {
        base.Init();

        // 注册事件
        EventDispose.RegisterEvent();
    }

    public static void TriggerEvent(EventKey pEventKey, bool pSaveLastArgs = false, params object[] pArgs)
    {
        Instance._TriggerEvent(pEventKey, pSaveLastArgs, pArgs);
    }

    public static void RegisterEvent(EventKey pEventKey, EventHandle pEventHandle, bool pTriggerRightNow = false, params object[] pDefault)
    {
        Instance._RegisterEvent(pEventKey, pEventHandle, pTriggerRightNow, pDefault);
    }

    public static void RemoveEvent(EventKey pEventKey, EventHandle pEventHandle)
    {
        Instance._RemoveEvent(pEventKey, pEventHandle);
    }

    /// <summary>
    /// Triggering an unknown key still creates its entry, so a later registration finds it and
    /// reads its stored arguments.
    /// </summary>
    private void _TriggerEvent(EventKey pEventKey, bool pSaveLastArgs, object[] pEventArgs)
    {
        EventData eventData = null;
        m_EventDict.TryGetValue(pEventKey, out eventData);

        if (eventData == null)
        {
            eventData = new EventData();
            m_EventDict.Add(pEventKey, eventData);
        }
        eventData.TriggerEvent(pEventArgs, pSaveLastArgs);
    }

    /// <summary>
    /// A null handler is ignored; when the key already exists its stored args replace pDefault, so
    /// defaults apply only to a never-seen key.
    /// </summary>
    private void _RegisterEvent(EventKey pEventKey, EventHandle pEventHandle, bool pTriggerRightNow, object[] pDefault)
    {
        if (pEventHandle == null)
        {
            return;
        }

        EventData eventData = null;
        m_EventDict.TryGetValue(pEventKey, out eventData);

        if (eventData != null)
        {
            // 获取上次参数
            pDefault = eventData.args;
        }
        else
        {
            eventData = new EventData();
            m_EventDict.Add(pEventKey, eventData);
        }

        if (eventData.eventHandleList.Contains(pEventHandle))
        {
            Debug.LogError("不能重复注册事件回调函数:EventKey = " + pEventKey.ToString() + ", Class = " + pEventHandle.Target.ToString());
            return;
        }
        else
        {
            eventData.eventHandleList.Add(pEventHandle);
        }

        // 直接执行
        if (!pTriggerRightNow)
        {
            return;
        }
        // Runs after the handler is added, with stored or default arguments.
        pEventHandle(pDefault);
    }

    /// <summary>
    /// Removing from an unknown key does nothing.
    /// </summary>
    private void _RemoveEvent(EventKey pEventKey, EventHandle pEventHandle)
    {
        EventData eventData = null;
        m_EventDict.TryGetValue(pEventKey, out eventData);

        if (eventData == null)
        {
            return;
        }
        eventData.eventHandleList.Remove(pEventHandle);
    }
}
