using System.Collections.Generic;

/// <summary>
/// 一个事件的回调列表和上次保存的参数
/// </summary>
public class EventData
{
    /// <summary>
    /// 上次保存的参数,注册时立即执行的回调用它
    /// </summary>
    public object[] args;

    public List<EventHandle> eventHandleList;

    public EventData()
    {
        eventHandleList = new List<EventHandle>();
    }

    /// <summary>
    /// 触发事件,依次执行回调
    /// </summary>
    public void TriggerEvent(object[] pArgs, bool pSaveLastArgs)
    {
        if (pSaveLastArgs)
        {
            args = pArgs;
        }

        // 回调中可能注册或删除回调
        EventHandle[] handles = eventHandleList.ToArray();
        foreach (EventHandle handle in handles)
        {
            handle(pArgs);
        }
    }
}
