/*
 * Initializes the game subsystems in a fixed order through a private singleton. It also keeps a
 * queue of ManagerBase entries for deferred initialization, which DoManagerInit drains one entry
 * per call. InitManager must run before DoManagerInit because the queue list is only created
 * there.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// 所有Manager的管理器
/// </summary>
public class Manager
{
    /// <summary>
    /// 防止在不合理的地方初始化Managers
    /// </summary>
    private static readonly Manager m_Instance = new Manager();

    /// <summary>
    /// Created empty by InitManager; DoManagerInit removes entries from the front.
    /// </summary>
    private List<ManagerBase> m_WaitInitBaseList;

    /// <summary>
    /// 初始化Manager系统
    /// </summary>
    public static void Init()
    {
        m_Instance.InitManager();
    }

    public static void OnApplicationQuit()
    {
        m_Instance.ApplicationQuit();
    }

    void InitManager()
    {
        // 显示无关
        m_WaitInitBaseList = new List<ManagerBase>();
        HOTween.Init(true, true, true);
        LanguageManager.Instance.Init();
        CamerFollow.Init();
        CsvManager.Instance.Init();
        ChannelMgr.Instance.Init();
        CarTypeManager.Instance.Init();
        Save.Instance.Init();
        EncryptManager.Instance.Init();
        TimeManager.Instance.Init();
        EventManager.Instance.Init();
        PlayerManager.Instance.Init();
        PackManager.Instance.Init();
        NPCManager.Instance.Init();
        NPCBirthMgr.Instance.Init();
        BuffManager.Instance.Init();
        PBManager.Instance.Init();
        SceneManager.Instance.Init();
        GKManager.Instance.Init();
        AccountManager.Instance.Init();
        AchManager.Instance.Init();

        // Audio depend on Save
        AudioManager.Instance.Init();
        StoryManager.Instance.Init();
        CGManager.Instance.Init();
        DialogueManager.Instance.Init();

        CarSpeedChange.Instance.Init();

        PayData.Instance.Init();
        // UI loading starts here, so it begins before MissionManager.Init runs.
        Main.FinishManagerInit();
        MissionManager.Instance.Init();
    }

    void ApplicationQuit()
    {
        
    }

    /// <summary>
    /// Returns false when the queue is empty; otherwise removes the front entry, initializes it and
    /// returns true, so a caller can loop until false to run the queue in insertion order.
    /// </summary>
    public static bool DoManagerInit()
    {
        if (m_Instance.m_WaitInitBaseList.Count <= 0)
            return false;

        var waiting = m_Instance.m_WaitInitBaseList[0];
        m_Instance.m_WaitInitBaseList.RemoveAt(0);

        waiting.Init();

        return true;
    }
}
