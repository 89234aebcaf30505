/*
 * Singleton that owns every level object and tracks the one being played. Init builds a dictionary
 * keyed by Level table id from the Task/<id>.xml assets that have finished loading. It skips ids
 * whose asset is missing or whose XML gives no root, then subscribes to timer, race-start,
 * overtake and progress events. EnterGK sets the current level and calls its EnterGK, and the
 * static wrappers and event handlers forward to that object while it is set. LeaveGK and StopCurGK
 * clear the current level and save. Pause state is kept per instance and exposed through
 * GKInPause.
 */
using System.Collections.Generic;
using UnityEngine;

public class GKManager : ManagerBase
{
    public static readonly GKManager Instance = new GKManager();
    /// <summary>
    /// Set true in LeaveGK and set back to false when the DoStopMove callback scheduled there runs.
    /// </summary>
    public static bool InRevive = false;
    Dictionary<int, GKObject> m_GKDict;

  

    GKObject m_CurGKObject;

    public override void Init()
    {
        base.Init();

        m_GKDict = new Dictionary<int, GKObject>();
        Dictionary<int, Level> _levelDict = CsvTable<Level>.GetTable();

        foreach (KeyValuePair<int, Level> _kv in _levelDict)
        {
            // For example, id 1001 gives "Task/1001.xml".
            string _gkAssetName = "Task/" + _kv.Key.ToString() + ".xml";
            AssetResout _assetResout = AssetManager.GetFinishLoadAsset(_gkAssetName);
            if (_assetResout == null)
            {
                continue;
            }
            string _gkContent = _assetResout.GetText();
            System.Xml.XmlNode _gkNode = XMLManager.GetRootNode(_gkContent);
            if (_gkNode == null)
            {
                ToolLog.LogError(LogUser.All, "xml error of ", _gkAssetName);
                continue;
            }
            GKObject _gkObject = new GKObject(_kv.Key, _gkNode);
            // Dictionary.Add throws on a duplicate key. The keys come from the table dictionary,
            // so each id appears only once.
            m_GKDict.Add(_kv.Key, _gkObject);
        }

        EventManager.RegisterEvent(EventKey.TimeOver, TimeOverCallBack, false);
        EventManager.RegisterEvent(EventKey.BeginRace, Start, false);

        EventManager.RegisterEvent(EventKey.OverTake, AfterOverTake, false);
        EventManager.RegisterEvent(EventKey.GKProgress, DoEachSeconds, false);
    }

    public static GKObject CurGKObject()
    {
        return Instance.m_CurGKObject;
    }

    public static int CurGKId()
    {
        if (Instance.m_CurGKObject == null)
        {
            return 0;
        }
        return Instance.m_CurGKObject.gkId;
    }

    public static GKObject GetGKObject(int pGKId)
    {
        GKObject _gkObject = null;
        Instance.m_GKDict.TryGetValue(pGKId, out _gkObject);
        return _gkObject;
    }

    public static void EnterGK(int pGKId)
    {
        Instance.m_GKIsPause = false;
        MissionManager.Instance.ShowMissionList.Clear();

        // GetGKObject returns null for an unknown id, and the next line calls through the result,
        // so callers must pass a loaded id.
        Instance.m_CurGKObject = GetGKObject(pGKId);
        Instance.m_CurGKObject.EnterGK();
    }

    public static void FinishGK(GKRewardLevel pRewardLevel, string pGradeMsg, float pCurGrade, bool pIsMaxLevel)
    {
        if (Instance.m_CurGKObject == null)
        {
            return;
        }

        // Match achievements are refreshed only for a result better than notPass.
        if (pRewardLevel != GKRewardLevel.notPass)
            AchDispose.RefreshMacthAch(Instance.m_CurGKObject.gkId, Instance.m_CurGKObject.gkType);
        PlayerDrift.SendDrift();
        MissionDispose.RefreshAllMission();
        MPControl.instance.WillPresent(MissionManager.Instance.ShowMissionList);
        // SetMaxLevel keeps the higher of the stored and new levels. maxGrade is overwritten only
        // when the caller reports a new best.
        Instance.m_CurGKObject.SetMaxLevel(pRewardLevel);
        if (pIsMaxLevel)
        {
            Instance.m_CurGKObject.maxGrade = pCurGrade;
        }   

        Instance.m_CurGKObject.reward.DoReward(pRewardLevel, pGradeMsg, pIsMaxLevel);
    }

    public static void SetGKActive(int gkID)
    {
        GKObject _GKObject = GetGKObject(gkID);
        if (_GKObject != null)
        {
            // Goes through the active setter, so the first activation sends the gk_ event.
            _GKObject.active = true;
        }
    }

    public static void PickupProp(int pPropId)
    {
        if (Instance.m_CurGKObject == null)
        {
            return;
        }
        Instance.m_CurGKObject.PickupProp(pPropId);
    }

    public static void FinishStory(int pStoryId, bool pFixFinish = false)
    {
        if (Instance.m_CurGKObject == null)
        {
            return;
        }
        Instance.m_CurGKObject.FinishStory(pStoryId, pFixFinish);
    }

    public static void GKStop(bool pCanRevive = true)
    {
        if (Instance.m_CurGKObject == null)
        {
            return;
        }

        // Without a revive option the level is left straight away. Otherwise the level decides
        // whether to offer a revive.
        if(!pCanRevive)
        {
            LeaveGK();
            return;
        }

        Instance.m_CurGKObject.TryRevive();
    }

    public static void LeaveGK()
    {
        InRevive = true;
        if (PlayerManager.GetPlayer() != null)
        {
            PlayerManager.GetPlayer().ReduceCurSpeed(0.1f);
        }   
        AudioManager.Instance.StopAudio(Config.DriftAudio);
        // Schedules DoStopMove, which stops the player and clears InRevive.
        TimeManager.AddTimeBack(DoStopMove, 0f, 1f, 1);
        if (Instance.m_CurGKObject != null)
        {
            // Ends the condition and the road-progress coroutine while the level is still current.
            Instance.m_CurGKObject.EndOfCondition();
        }
        // Cleared before props are destroyed and data is saved, so later event handlers find no
        // level and return early.
        Instance.m_CurGKObject = null;

        PBManager.DestroyAllProps();
        AudioManager.Instance.StopAudio(Config.DriftAudio);
        Save.SaveData();
    }

    public static void StopCurGK()
    {
        // Unlike LeaveGK, this stops the countdown and periodic timers but does not call
        // EndOfCondition or destroy props.
        GKTime.Stop();
        GKTime.StopUpdate();
        Instance.m_CurGKObject = null;
        PlayerDrift.SendDrift();

        Save.SaveData();
    }

    static void DoStopMove(object[] pArgs)
    {
        InRevive = false;
        if (PlayerManager.GetPlayer() != null)
        {
            PlayerManager.GetPlayer().StopMove();
        }
        AudioManager.Instance.StopAudio(Config.DriftAudio);
    }

    public static void SetRevive(bool pIsRevive)
    {
        // Unpauses in both branches before either leaving or reviving.
        Main.Puase(false);
        if (!pIsRevive)
        {
            LeaveGK();
            return;
        }
        if (Instance.m_CurGKObject != null)
        {
            Instance.m_CurGKObject.DoRevive();
        }
    }

    public static void GKPause(bool pIsPause, bool pIsLoad = false)
    {
        Instance.m_GKIsPause = pIsPause;
        PlayerManager.Puase(pIsPause);
        NPCManager.Pause(pIsPause, pIsLoad);
        UIManager.GetUI<UIGame>().TimerPause(pIsPause);
        GKTime.Puase(pIsPause);
    }

    public static void EndCountDown()
    {
        if (Instance.m_CurGKObject == null)
        {
            return;
        }
        NPCBirthMgr.SetInNpcBirth(true);
        StoryManager.EndCountDown();
    }

    bool m_GKIsPause;
    public static bool GKInPause()
    {
        return Instance.m_GKIsPause;
    }

    /// <summary>
    /// Unlike the other handlers this has no null check, so BeginRace must fire only while a level
    /// is current.
    /// </summary>
    void Start(object[] pArgs)
    {
        m_CurGKObject.Start();
    }

    void TimeOverCallBack(object[] pArgs)
    {
        GKStop();
    }

    void AfterOverTake(object[] pArgs)
    {
        if (m_CurGKObject == null)
        {
            return;
        }
        // The first event argument is the overtake count, unboxed as an int.
        int _count = (int)pArgs[0];
        m_CurGKObject.OverTake(_count);
    }

    void DoEachSeconds(object[] pArgs)
    {
        if (m_CurGKObject == null)
        {
            return;
        }
        m_CurGKObject.DoEachSeconds();
    }

    public void ResetCurCount(float pValue)
    {
        if (m_CurGKObject == null)
        {
            return;
        }
        m_CurGKObject.ResetCurCount(pValue);
    }

    public void HitNpc()
    {
        if (m_CurGKObject == null)
        {
            return;
        }
        m_CurGKObject.HitNpc();
    }

    public void DestoryNpc(CarType pCarType)
    {
        if (m_CurGKObject == null)
        {
            return;
        }
        m_CurGKObject.DestoryNpc(pCarType);
    }
}
