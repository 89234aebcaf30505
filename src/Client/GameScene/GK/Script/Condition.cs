/*
 * Holds the level-goal rules and the data objects that travel with a level. CreateCondition picks
 * a Condition subclass by GKType, and each subclass reads its thresholds from XML through Init.
 * Gameplay hooks (PickupProp, OverTakeCar, DestoryNpc, HitNpc, ResetCurCount, FinishStory,
 * DoEachSeconds) update curCount. Grogress maps that value, or the elapsed race time, to a reward
 * level. Progress is broadcast with EventKey.GKProgress, and the ranking-based goals poll every
 * 0.5 s through GKTime. EndOfCondition fixes the final level, triggers an achievement check or
 * story failure, and hands level, grade text, value and max flag to GKManager.FinishGK.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 追击
/// </summary>
public class ChaseCtion : Condition
{
    /// <summary>
    /// 已完成
    /// </summary>
    bool m_HasFinish = false;

    /// <summary>
    /// Elapsed race seconds, truncated from UIGame.past; after the level ends EndOfCondition copies
    /// it into curCount so the grade shows time rather than rank.
    /// </summary>
    int m_allTime = 0;

    /// <summary>
    /// Cached result; once m_HasFinish is true Grogress returns this value without asking
    /// NPCManager again.
    /// </summary>
    GKRewardLevel m_GKRewardLevel;

    /// <summary>
    /// Rank seen at the last voiced check; starting at -1 makes the first real rank count as a
    /// change.
    /// </summary>
    int m_LastIndex = -1;

    /// <summary>
    /// maxType 0 makes IsMaxLevel treat a smaller curCount as better; CheckRanKing(false) fills
    /// curCount with the starting rank and broadcasts it without playing a voice line.
    /// </summary>
    public ChaseCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 0;
        gkType = pGKType;
        Init(pXmlNode);
        // 先检查自己是否在第一名 
        // 同时刷新自己的追击条件
        CheckRanKing(false);
    }

    /// <summary>
    /// Passing needs rank not above pass, then the medal comes from time where lower is better;
    /// e.g. pass 1, gold 60, silver 80, copper 100, rank 1 at 75 s gives silver, rank 2 gives
    /// notPass regardless of time.
    /// </summary>
    public override GKRewardLevel Grogress()
    {
        if (m_HasFinish)
        {
            return m_GKRewardLevel;
        }

        // curCount holds the player's rank here (1 is first), not a counter.
        curCount = NPCManager.GetRanking();

        if (curCount > pass)
        {
            m_GKRewardLevel = GKRewardLevel.notPass;
            return m_GKRewardLevel;
        }

        UIGame uiGame = UIManager.GetUI<UIGame>();
        // With no UIGame the time counts as 0, which passes the gold test whenever gold is 0 or
        // more.
        m_allTime = uiGame == null ? 0 : (int)uiGame.past;

        // 根据比赛用时评级
        if (m_allTime <= gold)
        {
            m_GKRewardLevel = GKRewardLevel.gold;
        }
        else if (m_allTime <= silver)
        {
            m_GKRewardLevel = GKRewardLevel.silver;
        }
        else if (m_allTime <= copper)
        {
            m_GKRewardLevel = GKRewardLevel.copper;
        }
        else
        {
            m_GKRewardLevel = GKRewardLevel.normal;
        }

        return m_GKRewardLevel;
    }

    public override string GetGKDescribe()
    {
        // {x} becomes pass, the worst rank that still clears the level.
        return cPDes.Replace("{x}", pass.ToString());
    }

    /// <summary>
    /// Grogress must run before m_HasFinish is set so it computes a fresh result; curCount is then
    /// swapped from rank to time so GetCurGrade and IsMaxLevel judge the finish time.
    /// </summary>
    public override void EndOfCondition()
    {
        GKRewardLevel rewardLevel = Grogress();
        curCount = m_allTime;
        m_HasFinish = true;

        // Time value handed to FinishGK; a failed run reports 0.
        float tNpcTime = m_allTime;
        if (rewardLevel == GKRewardLevel.notPass)
        {
            tNpcTime = 0;
        }
        // 成就
        if (rewardLevel != GKRewardLevel.notPass)
        {
            AchDispose.AchMatch();
        }
        // 剧情
        else
        {
            StoryManager.FailGK();
        }

        GKManager.FinishGK(rewardLevel, GetCurGrade(rewardLevel), tNpcTime, IsMaxLevel());
        // Stops the 0.5 s polling started in Start, so CheckRanKing no longer runs after the
        // result is fixed.
        GKTime.StopUpdate();
    }

    /// <summary>
    /// Recomputes and broadcasts the rank; with pReset the voice plays only when the rank changed
    /// to first, and m_LastIndex is updated only while a GirlVoiceControl instance exists.
    /// </summary>
    private void CheckRanKing(bool pReset = true)
    {
        Grogress();
        RefreshCondition();

        if (pReset && GirlVoiceControl.instance != null && curCount != m_LastIndex)
        {
            // 小女孩播放语音
            if (curCount == 1)
            {
                GirlVoiceControl.instance.Speak(GirlVoiceType.OverAllNpcInChase);
            }
            m_LastIndex = (int)curCount;
        }
    }

    public override void Start()
    {
        // The lambda calls with the default pReset true, so polled checks may play the voice line
        // while the constructor call does not.
        GKTime.StartUpdate(() => CheckRanKing(), 0.5f);
    }

}

/// <summary>
/// 连击
/// </summary>
public class ComboCtion : Condition
{
    /// <summary>
    /// maxType 1 means a larger curCount is better; targetCount mirrors pass so the description and
    /// failure text use it.
    /// </summary>
    public ComboCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 1;
        gkType = pGKType;
        Init(pXmlNode);
        targetCount = pass;
    }

    /// <summary>
    /// Thresholds rise from pass to gold; e.g. pass 10, copper 15, silver 20, gold 30: curCount 22
    /// gives silver, 12 gives normal, 9 gives notPass.
    /// </summary>
    public override GKRewardLevel Grogress()
    {
        if (curCount < targetCount)
        {
            return GKRewardLevel.notPass;
        }
        else if (curCount >= gold)
        {
            return GKRewardLevel.gold;
        }
        else if (curCount >= silver)
        {
            return GKRewardLevel.silver;
        }
        else if (curCount >= copper)
        {
            return GKRewardLevel.copper;
        }
        else
        {
            return GKRewardLevel.normal;
        }
    }

    public override string GetGKDescribe()
    {
        return cPDes.Replace("{x}", targetCount.ToString());
    }

    /// <summary>
    /// pCount is the current combo length and only a new maximum is kept, so curCount is the best
    /// combo; e.g. curCount 5 and pCount 3 is ignored.
    /// </summary>
    public override void OverTakeCar(int pCount)
    {
        if (pCount <= curCount)
        {
            return;
        }
        curCount = pCount;
        // Broadcasts directly instead of calling RefreshCondition, so Grogress is not re-run here.
        EventManager.TriggerEvent(EventKey.GKProgress, false, curCount);
    }

}

/// <summary>
/// 摧毁 关卡
/// </summary>
public class DestroyCtion : Condition
{
    // 摧毁的小车类型
    List<CarType> carTypeList;

    /// <summary>
    /// maxType 1 and targetCount = pass; the carType node lists the car types that count, separated
    /// by ';'.
    /// </summary>
    public DestroyCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 1;
        gkType = pGKType;
        Init(pXmlNode);
        targetCount = pass;
        // 读取小车
        carTypeList = new List<CarType>();
        string carTypeStr = XMLManager.GetNodeText(pXmlNode, "carType", string.Empty);
        // A text such as "1;3" yields ids 1 and 3, each cast to CarType.
        int[] carIds = CsvDispose.StringToInts(carTypeStr, ';');
        for (int i = 0; i < carIds.Length; i++)
        {
            carTypeList.Add((CarType)carIds[i]);
        }
    }

    public override GKRewardLevel Grogress()
    {
        if (curCount < targetCount)
        {
            return GKRewardLevel.notPass;
        }
        else if (curCount >= gold)
        {
            return GKRewardLevel.gold;
        }
        else if (curCount >= silver)
        {
            return GKRewardLevel.silver;
        }
        else if (curCount >= copper)
        {
            return GKRewardLevel.copper;
        }
        else
        {
            return GKRewardLevel.normal;
        }
    }

    public override string GetGKDescribe()
    {
        return cPDes.Replace("{x}", targetCount.ToString());
    }

    /// <summary>
    /// A kill counts when the list holds CarType.AllCar or the exact type; with an empty list
    /// nothing counts.
    /// </summary>
    public override void DestoryNpc(CarType pCarType)
    {
        if (!carTypeList.Contains(CarType.AllCar) &&
            !carTypeList.Contains(pCarType))
        {
            return;
        }
        curCount++;
        EventManager.TriggerEvent(EventKey.GKProgress, false, curCount);
    }
}

/// <summary>
/// 漂移
/// </summary>
public class DriftCtion : Condition
{
    /// <summary>
    /// Same larger-is-better setup as the other counting goals, with targetCount taken from pass.
    /// </summary>
    public DriftCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 1;
        gkType = pGKType;
        Init(pXmlNode);
        targetCount = pass;
    }

    public override GKRewardLevel Grogress()
    {
        if (curCount < targetCount)
        {
            return GKRewardLevel.notPass;
        }
        else if (curCount >= gold)
        {
            return GKRewardLevel.gold;
        }
        else if (curCount >= silver)
        {
            return GKRewardLevel.silver;
        }
        else if (curCount >= copper)
        {
            return GKRewardLevel.copper;
        }
        else
        {
            return GKRewardLevel.normal;
        }
    }

    public override string GetGKDescribe()
    {
        return cPDes.Replace("{x}", pass.ToString());
    }

    /// <summary>
    /// The caller's value replaces curCount instead of adding to it, so progress follows whatever
    /// running total the caller keeps.
    /// </summary>
    public override void ResetCurCount(float pValue)
    {
        curCount = pValue;
        EventManager.TriggerEvent(EventKey.GKProgress, false, curCount);
    }

}

/// <summary>
/// 闪避
/// </summary>
public class EludeCtion : Condition
{
    /// <summary>
    /// 撞车
    /// </summary>
    bool m_HitNpc;

    /// <summary>
    /// Hits counted since start or the last revive; Grogress fails once this exceeds targetCount.
    /// </summary>
    int m_HitCount;

    /// <summary>
    /// maxType 0: like the race goals, a lower time is the better result.
    /// </summary>
    public EludeCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 0;
        gkType = pGKType;
        Init(pXmlNode);
    }

    /// <summary>
    /// curCount becomes elapsed seconds before the hit check, so a failed run still reports its
    /// time; medals then use the same lower-is-better time bands as ChaseCtion.
    /// </summary>
    public override GKRewardLevel Grogress ()
    {
        curCount = (int)UIManager.GetUI<UIGame>().past;
        if (m_HitCount > targetCount)
        {
            return GKRewardLevel.notPass;
        }
        if (curCount <= gold)
        {
            return GKRewardLevel.gold;
        }
        else if (curCount <= silver)
        {
            return GKRewardLevel.silver;
        }
        else if (curCount <= copper)
        {
            return GKRewardLevel.copper;
        }
        else
        {
            return GKRewardLevel.normal;
        }
    }

    /// <summary>
    /// Hits are ignored while the post-revive grace flag is set; otherwise the hit is counted and
    /// DoStopGK is re-registered with TimeManager after removing any pending registration, so
    /// repeated hits leave one pending stop.
    /// </summary>
    public override void HitNpc()
    {
        if (m_HitNpc)
        {
            return;
        }
        m_HitCount++;
        TimeManager.RemoveTimeBack(DoStopGK);
        TimeManager.AddTimeBack(DoStopGK, 0, 1, 1);
    }

    /// <summary>
    /// Reports elapsed seconds as the value, or 0 when the level was failed.
    /// </summary>
    public override void EndOfCondition()
    {
        GKRewardLevel rewardLevel = Grogress();
        float tNeedValue = curCount;
        if (rewardLevel == GKRewardLevel.notPass)
        {
            tNeedValue = 0;
        }
        // 成就
        if (rewardLevel != GKRewardLevel.notPass)
        {
            AchDispose.AchMatch();
        }
        // 剧情
        else
        {
            StoryManager.FailGK();
        }
        GKManager.FinishGK(rewardLevel, GetCurGrade(rewardLevel), tNeedValue, IsMaxLevel());
    }

    /// <summary>
    /// 检查撞车
    /// </summary>
    void DoStopGK(params object[] pArgs)
    {
        // A revive between the hit and this callback sets the grace flag, which cancels the stop.
        if (m_HitNpc)
        {
            return;
        }
        GKManager.GKStop(true);
    }

    /// <summary>
    /// Clears the hit count and opens a grace period; ResetHitNpc, registered with TimeManager,
    /// later clears the flag so hits count again.
    /// </summary>
    public override void AfterRevive()
    {
        m_HitCount = 0;
        m_HitNpc = true;
        TimeManager.AddTimeBack(ResetHitNpc, 0, 1.5f, 1);
    }

    /// <summary>
    /// 重置撞车
    /// 
    /// 多此计时当成一次
    /// </summary>
    /// <param name="pArgs"></param>
    void ResetHitNpc(params object[] pArgs)
    {
        // Re-enables both hit counting in HitNpc and the stop in DoStopGK.
        m_HitNpc = false;
    }
}

/// <summary>
/// 收集建积木
/// </summary>
public class GatherCtion : Condition
{
    /// <summary>
    /// The getItem text is parsed into item id to required count pairs, one GatherItem each.
    /// </summary>
    public GatherCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 1;
        gkType = pGKType;
        Init(pXmlNode);
        gatherItemList = new List<GatherItem>();

        string getItem = XMLManager.GetStr(pXmlNode, "getItem", string.Empty);
        Dictionary<int, int> tGatherItemDict = CsvDispose.StrToDictIntInt(getItem);
        foreach (var item in tGatherItemDict)
        {
            GatherItem tGatherItem = new GatherItem(item.Key, item.Value);
            gatherItemList.Add(tGatherItem);
        }

        // Runs once so targetCount and curCount hold the summed totals before the first
        // description or progress request.
        Grogress();
    }

    public List<GatherItem> gatherItemList { get; private set; }

    public override string GetGKDescribe()
    {
        return cPDes.Replace("{x}", targetCount.ToString());
    }

    /// <summary>
    /// Raises every item whose id matches and broadcasts after each match; an unknown prop id
    /// changes nothing.
    /// </summary>
    public override void PickupProp(int pPropId)
    {
        foreach (var item in gatherItemList)
        {
            if (item.itemId != pPropId)
            {
                continue;
            }
            item.curCount++;

            RefreshCondition();
        }
    }

    /// <summary>
    /// Totals are rebuilt from the items on every call; e.g. items needing 3 and 2 with 2 and 2
    /// collected give target 5, current 4, so notPass.
    /// </summary>
    public override GKRewardLevel Grogress()
    {
        targetCount = 0;
        curCount = 0;
        foreach (var item in gatherItemList)
        {
            targetCount += item.targetCount;
            curCount += item.curCount;
        }
        if (curCount < targetCount)
        {
            return GKRewardLevel.notPass;
        }
        else if (curCount >= gold)
        {
            return GKRewardLevel.gold;
        }
        else if (curCount >= silver)
        {
            return GKRewardLevel.silver;
        }
        else if (curCount >= copper)
        {
            return GKRewardLevel.copper;
        }
        else
        {
            return GKRewardLevel.normal;
        }
    }
}

/// <summary>
/// 超车关卡
/// </summary>
public class OvertakeCtion : Condition
{
    /// <summary>
    /// targetCount is set for display and failure text, while Grogress compares against pass
    /// directly.
    /// </summary>
    public OvertakeCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 1;
        gkType = pGKType;
        Init(pXmlNode);
        targetCount = pass;
    }
    public override GKRewardLevel Grogress()
    {
        if (curCount < pass)
        {
            return GKRewardLevel.notPass;
        }
        else if (curCount >= gold)
        {
            return GKRewardLevel.gold;
        }
        else if (curCount >= silver)
        {
            return GKRewardLevel.silver;
        }
        else if (curCount >= copper)
        {
            return GKRewardLevel.copper;
        }
        else
        {
            return GKRewardLevel.normal;
        }
    }

    public override string GetGKDescribe()
    {
        return cPDes.Replace("{x}", pass.ToString());
    }

    /// <summary>
    /// Adds exactly one per call and ignores pCount, unlike ComboCtion which uses it as the value.
    /// </summary>
    public override void OverTakeCar(int pCount)
    {
        curCount++;
        RefreshCondition();
    }
}

/// <summary>
/// 排位关卡
/// </summary>
public class QualifyingCtion : Condition
{
    /// <summary>
    /// 已完成
    /// </summary>
    bool m_HasFinish = false;

    int m_allTime = 0;

    GKRewardLevel m_GKRewardLevel;

    int m_LastIndex = -1;

    /// <summary>
    /// Same rank-then-time scheme as ChaseCtion; the constructor check records the starting rank
    /// without voice.
    /// </summary>
    public QualifyingCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 0;
        gkType = pGKType;
        Init(pXmlNode);
        // 先检查自己的名次 
        // 同时刷新自己的排位条件
        CheckRanKing(false);
    }

    /// <summary>
    /// Passing needs a rank no worse than pass; medals then go by elapsed time, lower being better.
    /// </summary>
    public override GKRewardLevel Grogress()
    {
        if (m_HasFinish)
        {
            return m_GKRewardLevel;
        }

        curCount = NPCManager.GetRanking();

        if (curCount > pass)
        {
            m_GKRewardLevel = GKRewardLevel.notPass;
            return m_GKRewardLevel;
        }

        UIGame uiGame = UIManager.GetUI<UIGame>();
        m_allTime = uiGame == null ? 0 : (int)uiGame.past;

        // 根据比赛用时评级
        if (m_allTime <= gold)
        {
            m_GKRewardLevel = GKRewardLevel.gold;
        }
        else if (m_allTime <= silver)
        {
            m_GKRewardLevel = GKRewardLevel.silver;
        }
        else if (m_allTime <= copper)
        {
            m_GKRewardLevel = GKRewardLevel.copper;
        }
        else
        {
            m_GKRewardLevel = GKRewardLevel.normal;
        }

        return m_GKRewardLevel;
    }

    public override string GetGKDescribe()
    {
        return cPDes.Replace("{x}", pass.ToString());
    }

    public override void EndOfCondition()
    {
        GKRewardLevel rewardLevel = Grogress();
        // Swapping rank for time lets GetCurGrade and IsMaxLevel judge the finish time.
        curCount = m_allTime;
        m_HasFinish = true;

        float tNpcTime = m_allTime;
        if (rewardLevel == GKRewardLevel.notPass)
        {
            tNpcTime = 0;
        }
        // 成就
        if (rewardLevel != GKRewardLevel.notPass)
        {
            AchDispose.AchMatch();
        }
        // 剧情
        else
        {
            StoryManager.FailGK();
        }

        GKManager.FinishGK(rewardLevel, GetCurGrade(rewardLevel), tNpcTime, IsMaxLevel());
        GKTime.StopUpdate();
    }

    /// <summary>
    /// Unlike ChaseCtion, m_LastIndex is updated even without a voice instance, and the line plays
    /// on any rank improvement.
    /// </summary>
    private void CheckRanKing(bool pReset = true)
    {
        Grogress();
        RefreshCondition();
        // e.g. rank 3 to 2 plays the overtaking line and records 2; 2 to 3 only records 3. The
        // first polled check compares with -1, so it never plays.
        if (pReset && curCount != m_LastIndex)
        {
            // 小女孩播放语音
            if (GirlVoiceControl.instance != null && curCount < m_LastIndex)
            {
                GirlVoiceControl.instance.Speak(GirlVoiceType.OverOneNpcInQualifying);
            }

            m_LastIndex = (int)curCount;
        }
    }

    public override void Start()
    {
        GKTime.StartUpdate(() => CheckRanKing(), 0.5f);
    }

}

/// <summary>
/// 剧情关
/// </summary>
public class StoryCtion : Condition
{
    /// <summary>
    /// Story ids that end the level; ids of 0 or less from the config are dropped.
    /// </summary>
    List<int> m_EndStoryIdList;

    public StoryCtion(GKType pGKType, XmlNode pXmlNode)
    {
        // maxType is not set, so it keeps the default 0.
        gkType = pGKType;
        Init(pXmlNode);
        m_EndStoryIdList = new List<int>();

        int[] endStoryIds = CsvDispose.StringToInts(XMLManager.GetStr(pXmlNode, "endStoryId", string.Empty), ';');
        for (int i = 0; i < endStoryIds.Length; i++)
        {
            if (endStoryIds[i] <= 0)
            {
                continue;
            }
            m_EndStoryIdList.Add(endStoryIds[i]);
        }
    }

    /// <summary>
    /// Always normal, so this goal never fails through Grogress and EndOfCondition never reports
    /// notPass for it.
    /// </summary>
    public override GKRewardLevel Grogress()
    {
        return GKRewardLevel.normal;
        
    }

    /// <summary>
    /// The level stops when the finish is forced, when no end ids were configured (any story ends
    /// it), or when the finished story is listed.
    /// </summary>
    public override void FinishStory(int pStoryId, bool pFixFinish)
    {
        if (pFixFinish || m_EndStoryIdList.Count <= 0 || 
            m_EndStoryIdList.Contains(pStoryId))
        {
            GKManager.GKStop(true);
        }
    }

}

/// <summary>
/// 撞车关卡
/// </summary>
public class StrikeCtion : Condition
{
    // 摧毁的小车类型
    List<CarType> carTypeList;

    /// <summary>
    /// Reads its car filter the same way as DestroyCtion: ';'-separated ids cast to CarType.
    /// </summary>
    public StrikeCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 1;
        gkType = pGKType;
        Init(pXmlNode);
        targetCount = pass;
        // 读取小车
        carTypeList = new List<CarType>();
        string carTypeStr = XMLManager.GetNodeText(pXmlNode, "carType", string.Empty);
        int[] carIds = CsvDispose.StringToInts(carTypeStr, ';');
        for (int i = 0; i < carIds.Length; i++)
        {
            carTypeList.Add((CarType)carIds[i]);
        }
    }
    /// <summary>
    /// Larger is better; e.g. pass 5, copper 8, silver 12, gold 15 with 10 strikes gives copper.
    /// </summary>
    public override GKRewardLevel Grogress()
    {
        if (curCount < targetCount)
        {
            return GKRewardLevel.notPass;
        }
        else if (curCount >= gold)
        {
            return GKRewardLevel.gold;
        }
        else if (curCount >= silver)
        {
            return GKRewardLevel.silver;
        }
        else if (curCount >= copper)
        {
            return GKRewardLevel.copper;
        }
        else
        {
            return GKRewardLevel.normal;
        }
    }

    public override string GetGKDescribe()
    {
        return cPDes.Replace("{x}", targetCount.ToString());
    }

    /// <summary>
    /// Counts a strike when the type matches or AllCar is listed, then broadcasts the new total.
    /// </summary>
    public override void DestoryNpc(CarType pCarType)
    {
        if (!carTypeList.Contains(CarType.AllCar) &&
            !carTypeList.Contains(pCarType))
        {
            return;
        }
        curCount++;
        EventManager.TriggerEvent(EventKey.GKProgress, false, curCount);
    }
}

/// <summary>
/// 时间关卡
/// </summary>
public class TimeCtion : Condition
{
    /// <summary>
    /// 比赛全程时间
    /// </summary>
    int m_AllTime;

    /// <summary>
    /// 已完结，抛检查出结果
    /// </summary>
    bool m_HasFinish;

    /// <summary>
    /// Cached result returned once m_HasFinish is set.
    /// </summary>
    GKRewardLevel m_GKRewardLevel;

    public TimeCtion(GKType pGKType, XmlNode pXmlNode)
    {
        maxType = 0;
        gkType = pGKType;
        Init(pXmlNode);
    }

    /// <summary>
    /// Passing needs the distance reached; medals then go by m_AllTime, lower being better. A
    /// missing player is a failure.
    /// </summary>
    public override GKRewardLevel Grogress()
    {
        if (m_HasFinish)
        {
            return m_GKRewardLevel;
        }

        PlayerObject tPlayerController = PlayerManager.GetPlayer();
        if (tPlayerController == null)
        {
            m_GKRewardLevel = GKRewardLevel.notPass;
            return m_GKRewardLevel;
        }

        // The +5 lets a player count as arrived slightly early; e.g. position 995.4 truncates to
        // 995, plus 5 gives 1000, which meets a target of 1000.
        curCount = (int)tPlayerController.GetPosition() + 5;
        // 未跑到目标距离
        if (curCount < targetCount)
        {
            m_GKRewardLevel = GKRewardLevel.notPass;
            return m_GKRewardLevel;
        }

        if (m_AllTime <= gold)
        {
            m_GKRewardLevel = GKRewardLevel.gold;
        }
        else if (m_AllTime <= silver)
        {
            m_GKRewardLevel = GKRewardLevel.silver;
        }
        else if (m_AllTime <= copper)
        {
            m_GKRewardLevel = GKRewardLevel.copper;
        }
        else
        {
            m_GKRewardLevel = GKRewardLevel.normal;
        }
        return m_GKRewardLevel;
    }

    public override string GetGKDescribe()
    {
        return cPDes.Replace("{x}", pass.ToString());
    }

    /// <summary>
    /// Clears the finished flag and starts GKTime with the configured gameTime.
    /// </summary>
    public override void Start()
    {
        m_HasFinish = false;
        GKTime.Start(gameTime);
    }

    /// <summary>
    /// Called once per second; this count is the only source of m_AllTime.
    /// </summary>
    public override void DoEachSeconds()
    {
        m_AllTime++;
    }

    public override void EndOfCondition()
    {
        // The flag is cleared first to force a fresh computation, then set so later Grogress calls
        // return the same level.
        m_HasFinish = false;
        GKRewardLevel rewardLevel = Grogress();
        m_HasFinish = true;

        float tNeedValue = m_AllTime;
        if (rewardLevel == GKRewardLevel.notPass)
        {
            tNeedValue = 0;
        }

        if (rewardLevel != GKRewardLevel.notPass)
        {
            curCount = m_AllTime;
        }

        // On failure curCount still holds the distance, so the failure text shows targetCount
        // minus distance; on success curCount is already the time.
        string tGrade = GetCurGrade(rewardLevel);
        // After the grade text is built, curCount is the total time in every case, which
        // IsMaxLevel then compares.
        curCount = m_AllTime;

        // 成就
        if (rewardLevel != GKRewardLevel.notPass)
        {
            AchDispose.AchMatch();
        }
        // 剧情
        else
        {
            StoryManager.FailGK();
        }

        GKManager.FinishGK(rewardLevel, tGrade, tNeedValue, IsMaxLevel());
        GKTime.Stop();
    }

    public override void AfterRevive()
    {
        // Restarts GKTime with 0 after a revive instead of gameTime.
        GKTime.Start(0);
    }
}

/// <summary>
/// 关卡的基类
/// </summary>
public class Condition
{
    /// <summary>
    /// 通关条件最大值还是最小值
    /// 
    /// 0:最小
    /// 1:最大
    /// </summary>
    public int maxType;

    public Condition()
    {

    }

    /// <summary>
    /// An unknown GKType logs an error and returns null, so callers must handle a null condition.
    /// </summary>
    public static Condition CreateCondition(GKType pGKType, XmlNode pNode)
    {
        switch (pGKType)
        {
            case GKType.story:
                return new StoryCtion(pGKType, pNode);
            case GKType.gather:
                return new GatherCtion(pGKType, pNode);
            case GKType.chase:
                return new ChaseCtion(pGKType, pNode);
            case GKType.overtake:
                return new OvertakeCtion(pGKType, pNode);
            case GKType.time:
                return new TimeCtion(pGKType, pNode);

            case GKType.drifting:
                return new DriftCtion(pGKType, pNode);
            case GKType.elude:
                return new EludeCtion(pGKType, pNode);
            case GKType.destroy:
                return new DestroyCtion(pGKType, pNode);
            case GKType.combo:
                return new ComboCtion(pGKType, pNode);
            case GKType.strike:
                return new StrikeCtion(pGKType, pNode);
            case GKType.Qualifying:
                return new QualifyingCtion(pGKType, pNode);
            default:
                Debug.LogError("未定义关卡类型:" + pGKType.ToString());
                break;
        }
        return null;
    }

    /// <summary>
    /// 条件类型
    /// </summary>
    /// <value>The gk type.</value>
    public GKType gkType { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    /// <value>The describes.</value>
    public string cPDes { get; set; }

    /// <summary>
    /// Unit suffix, translated through LanguageManager, that GetRewardLevel and GetCurGrade append
    /// to numbers.
    /// </summary>
    public string unit { get; set; }

    /// <summary>
    /// 关卡目标
    /// </summary>
    /// <value>The target count.</value>
    public float targetCount { get; set; }

    /// <summary>
    /// 当前完成值
    /// </summary>
    /// <value>The cur count.</value>
    public float curCount { get; set; }

    /// <summary>
    /// 的时间
    /// </summary>
    /// <value>The game time.</value>
    public int gameTime { get; set; }

    /// <summary>
    /// 金牌
    /// </summary>
    /// <value>The gold.</value>
    public int gold { get; set; }

    /// <summary>
    /// 银牌
    /// </summary>
    /// <value>The silver.</value>
    public int silver { get; set; }

    /// <summary>
    /// 铜牌
    /// </summary>
    /// <value>The copper.</value>
    public int copper { get; set; }

    /// <summary>
    /// 通过条件
    /// </summary>
    /// <value>The pass.</value>
    public int pass { get; set; }

    /// <summary>
    /// A null node returns early, leaving the numbers at 0 and the texts null; missing entries fall
    /// back to 0 or an empty key before translation.
    /// </summary>
    public void Init(XmlNode pXmlNode)
    {
        if (pXmlNode == null)
        {
            return;
        }

        cPDes = LanguageManager.Instance.GetText(XMLManager.GetStr(pXmlNode, "cPDes", string.Empty));
        unit = LanguageManager.Instance.GetText(XMLManager.GetStr(pXmlNode, "unit", string.Empty));
        gold = XMLManager.GetInt(pXmlNode, "gold", 0);
        silver = XMLManager.GetInt(pXmlNode, "silver", 0);
        copper = XMLManager.GetInt(pXmlNode, "copper", 0);
        pass = XMLManager.GetInt(pXmlNode, "pass", 0);
        gameTime = XMLManager.GetInt(pXmlNode, "gameTime", 0);
    }

    public virtual string GetGKDescribe()
    {
        return cPDes;
    }

    /// <summary>
    /// Builds display text per medal; e.g. gold 60 with unit "s" gives "60s". notPass and normal
    /// have no entry.
    /// </summary>
    public Dictionary<GKRewardLevel, string> GetRewardLevel()
    {
        Dictionary<GKRewardLevel, string> rankDict = new Dictionary<GKRewardLevel, string>();
        rankDict.Add(GKRewardLevel.gold, gold.ToString() + unit);
        rankDict.Add(GKRewardLevel.silver, silver.ToString() + unit);
        rankDict.Add(GKRewardLevel.copper, copper.ToString() + unit);
        return rankDict;
    }

    public virtual void PickupProp(int pPropId)
    {
        // 道具
    }

    public virtual void OverTakeCar(int pCount)
    {
        // 超车
    }

    public virtual GKRewardLevel Grogress()
    {
        return GKRewardLevel.notPass;
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Grogress runs first so goals that derive curCount, such as gathering or ranking, broadcast a
    /// current value.
    /// </summary>
    public virtual void RefreshCondition()
    {
        Grogress();
        EventManager.TriggerEvent(EventKey.GKProgress, false, curCount);
    }

    public virtual void ResetCurCount(float pValue)
    {

    }

    /// <summary>
    /// Story goals skip the achievement check; the raw curCount is reported, unlike subclasses that
    /// report 0 on failure.
    /// </summary>
    public virtual void EndOfCondition()
    {
        // 先计算奖励等级
        GKRewardLevel rewardLevel = Grogress();
        // 成就
        if (rewardLevel != GKRewardLevel.notPass)
        {
            if (gkType != GKType.story)
            {
                AchDispose.AchMatch();
            }
        }
        // 剧情
        else
        {
            StoryManager.FailGK();
        }
        GKManager.FinishGK(rewardLevel, GetCurGrade(rewardLevel), curCount, IsMaxLevel());
    }

    /// <summary>
    /// 判断是否达成最大奖励等级
    /// </summary>
    /// <returns>The max level.</returns>
    public virtual bool IsMaxLevel()
    {
        // With no current level object there is no record to beat, so the result is false.
        if (GKManager.CurGKObject() == null)
        {
            return false;
        }

        // 没有最大评级的
        if (GKManager.CurGKObject().maxGrade <= 0)
        {
            // A maxGrade of 0 or less counts as no record yet, so any result is the best.
            return true;
        }

        // maxType 0 needs a strictly lower value and 1 a strictly higher one; e.g. maxType 1,
        // maxGrade 20, curCount 25 gives true, while 20 gives false.
        if (maxType == 0)
        {
            return curCount < GKManager.CurGKObject().maxGrade;
        }
        else
        {
            return curCount > GKManager.CurGKObject().maxGrade;
        }
    }

    public virtual string GetCurGrade(GKRewardLevel pGKRewardLevel)
    {
        // The failure text comes from the GKMsg row keyed by the GKType number, with {x} set to
        // the remaining amount; e.g. target 10 and current 7 gives 3.
        if (pGKRewardLevel == GKRewardLevel.notPass)
        {
            int gkTypeId = (int)gkType;
            GKMsg gkMsg = CsvTable<GKMsg>.GetRow(gkTypeId);
            string endStr = gkMsg != null ? gkMsg.FalseMsg : string.Empty;
            endStr = LanguageManager.Instance.GetText(endStr).Replace("{x}", (targetCount - curCount).ToString());
            return endStr;
        }
        // On success the grade is the current value plus unit, e.g. 22 and a translated unit give
        // "22" followed by that unit.
        return curCount.ToString() + unit;
    }

    public virtual void DoEachSeconds()
    {
    }

    public virtual void HitNpc()
    {

    }

    public virtual void DestoryNpc(CarType pCarType)
    {

    }

    /// <summary>
    /// 返回还需完成的值
    /// </summary>
    /// <returns>The need value.</returns>
    public float GetNeedValue()
    {
        // Can be zero or negative once the target is reached or passed.
        return targetCount - curCount;
    }

    /// <summary>
    /// 玩家复活之后触发
    /// </summary>
    public virtual void AfterRevive()
    {

    }

    public virtual void FinishStory(int pStoryId, bool pFixFinish)
    {
    }
}

/// <summary>
/// 关卡数据
/// </summary>
public class GKSaveData
{
    /// <summary>
    /// 是否已激活开始
    /// 
    /// 平时用于控制收集关卡
    /// </summary>
    public bool active;

    /// <summary>
    /// 关卡条件最佳分数
    /// </summary>
    public float maxGrade;

    /// <summary>
    /// 奖励等级
    /// </summary>
    public GKRewardLevel gkRLevel;

    /// <summary>
    /// 框框领取过
    /// </summary>
    public bool hen;

    /// <summary>
    /// Only the reward level is set; active, maxGrade and hen keep their defaults of false and 0.
    /// </summary>
    public void Init()
    {
        gkRLevel = GKRewardLevel.notPass;
    }
}

/// <summary>
/// 保存三大关卡数据
/// </summary>
public class GKData : SaveBase
{
    /// <summary>
    /// 第一次进入
    /// </summary>
    public bool firstEnter;

    /// <summary>
    /// Saved per-level data keyed by the level id as a string.
    /// </summary>
    public Dictionary<string, GKSaveData> gkDict;

    public override void Init()
    {
        firstEnter = true;
        gkDict = new Dictionary<string, GKSaveData>();
    }

    /// <summary>
    /// Looking up an unknown id creates and stores a new entry, so every lookup leaves a record in
    /// gkDict.
    /// </summary>
    public GKSaveData GetSaveData(int pGKId)
    {
        string tGKIDStr = pGKId.ToString();
        GKSaveData tGKSaveData = null;
        if (!gkDict.TryGetValue(tGKIDStr, out tGKSaveData))
        {
            tGKSaveData = new GKSaveData();
            tGKSaveData.Init();
            gkDict.Add(tGKIDStr, tGKSaveData);
        }
        return tGKSaveData;
    }

}

/// <summary>
/// 排位赛npc数据结构
/// </summary>
public class ActorNpc
{
    public int npcId;
    public float npcPoint;
    public ActorNpc(int pNpcId, float pNpcPoint)
    {
        this.npcId = pNpcId;
        this.npcPoint = pNpcPoint;
    }
}

/// <summary>
/// 收集关卡道具
/// </summary>
public class GatherItem
{
    public int itemId;

    public int targetCount;

    public int curCount;

    /// <summary>
    /// curCount starts at 0; a target of 0 makes Finish true immediately.
    /// </summary>
    public GatherItem(int pItemId, int pTarget)
    {
        curCount = 0;
        itemId = pItemId;
        targetCount = pTarget;
    }

    public bool Finish()
    {
        return curCount >= targetCount;
    }
}

/// <summary>
/// 奖励数据
/// </summary>
public class Reward
{
    /// <summary>
    /// Coins granted for any level other than notPass, including normal.
    /// </summary>
    public int baseCoin { get; private set; }

    /// <summary>
    /// 金币奖励
    /// </summary>
    public Dictionary<int, int> goldDict { get; private set; }

    /// <summary>
    /// 银币奖励
    /// </summary>
    public Dictionary<int, int> silverDict { get; private set; }

    /// <summary>
    /// 铜币奖励
    /// </summary>
    public Dictionary<int, int> copperDict { get; private set; }

    /// <summary>
    /// The gold, silver and copper texts are parsed into item id to count maps; baseCoin defaults
    /// to 0.
    /// </summary>
    public Reward(XmlNode pXmlReward)
    {
        m_GoldDict = new Dictionary<int, int>();
        m_SilverDict = new Dictionary<int, int>();
        m_CopperDict = new Dictionary<int, int>();
        baseCoin = XMLManager.GetInt(pXmlReward, "baseCoin", 0);

        string rewardStr = XMLManager.GetStr(pXmlReward, "gold", string.Empty);
        goldDict = CsvDispose.StrToDictIntInt(rewardStr);

        rewardStr = XMLManager.GetStr(pXmlReward, "silver", string.Empty);
        silverDict = CsvDispose.StrToDictIntInt(rewardStr);

        rewardStr = XMLManager.GetStr(pXmlReward, "copper", string.Empty);
        copperDict = CsvDispose.StrToDictIntInt(rewardStr);

    }

    /// <summary>
    /// normal and notPass get an empty item map; normal still receives baseCoin, notPass receives
    /// 0. The result goes out as a GKReward event.
    /// </summary>
    public void DoReward(GKRewardLevel pRewardLevel, string pGradeMsg, bool pIsMaxLevel)
    {
        Dictionary<int, int> rewardDict = null;
        switch (pRewardLevel)
        {
            case GKRewardLevel.gold:
                rewardDict = goldDict;
                break;
            case GKRewardLevel.silver:
                rewardDict = silverDict;
                break;
            case GKRewardLevel.copper:
                rewardDict = copperDict;
                break;
            default:
                rewardDict = new Dictionary<int, int>();
                break;
        }

        // 通知奖励
        int totalCoin = pRewardLevel != GKRewardLevel.notPass ? baseCoin : 0;
        EventManager.TriggerEvent(EventKey.GKReward, false, pRewardLevel, totalCoin, rewardDict, pGradeMsg, pIsMaxLevel);
    }

    Dictionary<int, int> m_GoldDict;
    Dictionary<int, int> m_SilverDict;
    Dictionary<int, int> m_CopperDict;

    /// <summary>
    /// 所有奖励数据
    /// </summary>
    /// <returns>The reward data all.</returns>
    public Dictionary<GKRewardLevel, List<int>> GetRewardDataAll()
    {
        Dictionary<GKRewardLevel, List<int>> allRewardDict = new Dictionary<GKRewardLevel, List<int>>();
        allRewardDict.Add(GKRewardLevel.gold, GetRewardPropList(goldDict));
        allRewardDict.Add(GKRewardLevel.silver, GetRewardPropList(silverDict));
        allRewardDict.Add(GKRewardLevel.copper, GetRewardPropList(copperDict));
        return allRewardDict;
    }

    /// <summary>
    /// 返回奖励等级为pRewardLevel的奖励列表
    /// </summary>
    /// <returns>The reward data.</returns>
    /// <param name="pGKRewardLevel">P GK reward level.</param>
    public List<int> GetRewardData(GKRewardLevel pGKRewardLevel)
    {
        Dictionary<int, int> tRewardDict = null;
        switch (pGKRewardLevel)
        {
            case GKRewardLevel.gold:
                tRewardDict = goldDict;
                break;
            case GKRewardLevel.silver:
                tRewardDict = silverDict;
                break;
            case GKRewardLevel.copper:
                tRewardDict = copperDict;
                break;
            default:
                tRewardDict = new Dictionary<int, int>();
                break;
        }
        return GetRewardPropList(tRewardDict);
    }

    /// <summary>
    /// Expands counts into repeated ids; e.g. {5:2, 8:1} gives [5, 5, 8], in the map's enumeration
    /// order.
    /// </summary>
    private List<int> GetRewardPropList(Dictionary<int, int> pDict)
    {
        List<int> list = new List<int>();
        foreach (var item in pDict)
        {
            for (int i = 0; i < item.Value; i++)
            {
                list.Add(item.Key);
            }
        }
        return list;
    }
}

/// <summary>
/// 复活的数据
/// </summary>
public class Revive
{
    /// <summary>
    /// Language key translated in the constructor and placed after addTime in GetDes.
    /// </summary>
    string secondStr = "秒";
    public Revive(XmlNode pNode)
    {
        // Missing or unparsable entries become 0.
        price = CsvDispose.StringToInt(XMLManager.GetNodeText(pNode, "price", string.Empty), 0);
        addTime = CsvDispose.StringToFloat(XMLManager.GetNodeText(pNode, "addTime", string.Empty), 0);
        buffId = CsvDispose.StringToInt(XMLManager.GetNodeText(pNode, "buffId", string.Empty), 0);
        des = LanguageManager.Instance.GetText(XMLManager.GetNodeText(pNode, "des", string.Empty));
        secondStr = LanguageManager.Instance.GetText(secondStr);
    }

    public int price { get; private set; }

    public float addTime { get; private set; }

    public int buffId { get; private set; }

    public string des { get; private set; }

    /// <summary>
    /// {x1} becomes the remaining value and {x2} the bonus text; e.g. addTime 10 and buff name B
    /// give "10" plus the seconds word, "+" and "B". With addTime 0 only the buff name is used.
    /// </summary>
    public string GetDes(float pNeedValue)
    {
        Buff tBuff = CsvTable<Buff>.GetRow(buffId);
        // A nonzero id with no Buff row is logged, and the buff name is left empty.
        if (tBuff == null && buffId != 0)
        {
            Debug.LogError("can not find buff id " + buffId);
        }
        string tBuffDes = tBuff != null ? LanguageManager.Instance.GetText(tBuff.BuffName) : string.Empty;
        string addTimeStr = addTime > 0 ? addTime.ToString() + secondStr + "+" : string.Empty;
        addTimeStr += tBuffDes;

        string tResultStr = des.Replace("{x1}", pNeedValue.ToString());
        tResultStr = tResultStr.Replace("{x2}", addTimeStr);
        return tResultStr;
    }

    public void DoRevive()
    {
        // Extra time is announced only when positive; the buff is applied in either case.
        if (addTime > 0)
        {
            EventManager.TriggerEvent(EventKey.GKAddTime, false, addTime);
        }

        BuffManager.Instance.UseBuff(buffId);
    }
}

/// <summary>
/// NPC出现控制
/// </summary>
public class NpcBirth
{
    /// <summary>
    /// firstTrack and firstDistance default to -1. distance must be "min;max"; with fewer parts the
    /// method returns early, leaving minDis, maxDis and maxCount at 0 and npcBDList null.
    /// </summary>
    public NpcBirth(XmlNode pNode)
    {
        firstTrack = XMLManager.GetInt(pNode, "firstTrack", -1);
        firstDistance = XMLManager.GetFloat(pNode, "firstDistance", -1f);
        string[] dis = XMLManager.GetStr(pNode, "distance", string.Empty).Split(';');
        if (dis.Length < 2)
        {
            return;
        }
        minDis = CsvDispose.StringToInt(dis[0], 0);
        maxDis = CsvDispose.StringToInt(dis[1], 0);
        maxCount = CsvDispose.StringToInt(pNode.SelectSingleNode("maxCount").InnerText, 0);
        npcBDList = GKDispose.GetNpcBD(XMLManager.GetStr(pNode, "npcId", string.Empty));
    }

    /// <summary>
    /// 第一次出现npc的赛道
    /// </summary>
    /// <value>The first track.</value>
    public int firstTrack { get; private set; }

    /// <summary>
    /// 第一次出现npc距离
    /// </summary>
    /// <value>The first distance.</value>
    public float firstDistance { get; private set; }

    public int minDis { get; private set; }

    public int maxDis { get; private set; }

    public List<NpcBD> npcBDList { get; private set; }

    /// <summary>
    /// 最大数量
    /// </summary>
    /// <value>The max count.</value>
    public int maxCount { get; private set; }
}
