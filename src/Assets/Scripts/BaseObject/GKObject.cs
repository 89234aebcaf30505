/*
 * Builds one level's runtime data from its XML node and ties it to the save record with the same
 * id. The constructor fetches that save record, then Reset parses the child nodes into typed
 * members such as type, condition, reward, props, NPCs, checkpoints and cutscene data. EnterGK
 * runs Reset again before pushing that data to NPC spawning, prop events and the road-progress UI.
 * During play most calls forward to the Condition object, which holds the counters. The persistent
 * values (active, maxGrade, reward level, the hen flag) live in the save object rather than in
 * this class.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class GKObject
{
    /// <summary>
    /// Save record for this level id, which the persistent properties below read and write.
    /// </summary>
    private GKSaveData m_GKSaveData;
    private int m_GKId;
    /// <summary>
    /// Kept so that Reset can parse the same node again each time the level is entered.
    /// </summary>
    private XmlNode m_XmlNode;

    public GKObject(int pGKId, XmlNode pNode)
    {
        m_GKId = pGKId;
        m_XmlNode = pNode;
        // Fetched before Reset runs, because Reset writes active into this record for unlocked
        // levels.
        m_GKSaveData = Save.GetGKData().GetSaveData(m_GKId);
        Reset();
    }

    #region 任务数据

    public GKType gkType { get; private set; }

    /// <summary>
    /// True only when the XML unlock value is exactly 1.
    /// </summary>
    public bool unlock { get; private set; }

    /// <summary>
    /// Road length, parsed with -1 as the fallback. A positive value enables the end prop,
    /// checkpoints and progress bar in EnterGK, and time levels use it as their target count.
    /// </summary>
    public int sceneEnd { get; private set; }

    public GKCheckPoint checkPoint { get; private set; }

    public float playerPoint { get; private set; }

    public List<ActorNpc> actorNpcList { get; private set; }

    public ActorViewType actorView { get; private set; }

    public float suggest { get; private set; }

    public Condition condition { get; private set; }

    public Reward reward { get; private set; }

    public Revive revive { get; private set; }

    public NpcBirth npcBirth { get; private set; }

    public PropPile propPile { get; private set; }

    public PropNormal propNormal { get; private set; }

    public PropFix propFix { get; private set; }

    public int[] storyIds { get; private set; }

    public CGData cgData { get; private set; }

    public int enterNextGK { get; private set; }

    #endregion

    /// <summary>
    /// 任务ID
    /// </summary>
    public int gkId
    {
        get { return m_GKId; }
    }

    public bool active
    {
        get { return m_GKSaveData.active; }
        set
        {
            // Sends the gk_<id> event only on a false-to-true change; setting true on a level that
            // is already active sends nothing.
            if (!m_GKSaveData.active && value)
            {
                Pay.SendEvent("gk_" + gkId.ToString());
            }
            m_GKSaveData.active = value;
        }
    }

    public float maxGrade
    {
        get { return m_GKSaveData.maxGrade; }
        set
        {
            m_GKSaveData.maxGrade = value;
        }
    }

    public string MyHistory
    {
        get 
        {
            // Gather levels show a fixed placeholder instead of a best grade.
            if (gkType == GKType.gather)
            {
                return "----";
            }

            // Best grade followed by the condition's unit text.
            return m_GKSaveData.maxGrade.ToString() + condition.unit;
        }
    }

    public GKRewardLevel MaxRLevel
    {
        get
        {
            return m_GKSaveData.gkRLevel;
        }
        set
        {
            m_GKSaveData.gkRLevel = value;
        }
    }

    public string GetGKDescribe()
    {
        return condition.GetGKDescribe();
    }

    public Dictionary<GKRewardLevel, string> GetRewardLevel()
    {
        return condition.GetRewardLevel();
    }

    public float targetCount
    {
        get { return condition.targetCount; }
    }

    public int GameTime
    {
        get { return condition.gameTime; }
    }

    public Dictionary<GKRewardLevel, List<int>> GetRewardData()
    {
        return reward.GetRewardDataAll();
    }

    public List<int> GetRewardData(GKRewardLevel pGKRewardLevel)
    {
        return reward.GetRewardData(pGKRewardLevel);
    }

    private void Reset()
    {
        // Text that does not parse as an int falls back to 0.
        gkType = (GKType)CsvDispose.StringToInt(m_XmlNode.SelectSingleNode("gkType").InnerText, 0);
        unlock = (XMLManager.GetInt(m_XmlNode, "unlock", 0) == 1);
        // This only ever sets active and never clears it. It writes the save record directly,
        // bypassing the active setter, so no event is sent.
        if (unlock)
        {
            m_GKSaveData.active = unlock;
        }
        
        sceneEnd = CsvDispose.StringToInt(XMLManager.GetNodeText(m_XmlNode, "sceneEnd", string.Empty), -1);
        // Story ids are separated by ';'.
        storyIds = CsvDispose.StringToInts(XMLManager.GetStr(m_XmlNode, "storyId", string.Empty), ';');

        actorNpcList = new List<ActorNpc>();
        string _actorNpcStr = XMLManager.GetNodeText(m_XmlNode, "actorNpc", string.Empty);
        if (!string.IsNullOrEmpty(_actorNpcStr))
        {
            int[] _naArray;
            int[] _scArray;
            // Entries are separated by ';' with ':' inside each entry, giving two parallel arrays.
            // The loop takes its length from _naArray and reads _scArray at the same index.
            CsvDispose.StrToIntInt(_actorNpcStr, out _naArray, out _scArray, ';', ':');

            for (int _index = 0; _index < _naArray.Length; _index++)
            {
                ActorNpc _actorNpcData = new ActorNpc(_naArray[_index], _scArray[_index]);
                actorNpcList.Add(_actorNpcData);
            }
        }

        checkPoint = new GKCheckPoint(m_XmlNode.SelectSingleNode("checkPoint"));

        int actView = CsvDispose.StringToInt(XMLManager.GetNodeText(m_XmlNode, "actorView", string.Empty), 0);
        actorView = (ActorViewType)actView;
        // Parsed as an int even though the property is a float.
        suggest = CsvDispose.StringToInt(XMLManager.GetNodeText(m_XmlNode, "suggest", string.Empty), 0);
        // The condition class depends on gkType, so gkType must be parsed first.
        condition = Condition.CreateCondition(gkType, m_XmlNode.SelectSingleNode("condition"));
        reward = new Reward(m_XmlNode.SelectSingleNode("reward"));

        XmlNode _reviveNode = m_XmlNode.SelectSingleNode("revive");
        // revive stays null when the node is missing or has no children. TryRevive then leaves the
        // level instead of offering a revive.
        if (_reviveNode != null && _reviveNode.ChildNodes.Count > 0)
            revive = new Revive(_reviveNode);

        npcBirth = new NpcBirth(m_XmlNode.SelectSingleNode("npcBirth"));
        propPile = new PropPile(m_XmlNode.SelectSingleNode("propPile"));
        propNormal = new PropNormal(m_XmlNode.SelectSingleNode("propNormal"));
        propFix = new PropFix(m_XmlNode.SelectSingleNode("propFix"));
        cgData = new CGData(m_XmlNode.SelectSingleNode("cg"));
        enterNextGK = XMLManager.GetInt(m_XmlNode, "enterNextGK", 0);

        // Runs last because it overwrites counters on the newly created condition, using
        // actorNpcList and sceneEnd.
        ResetTargetCount();
    }

  
    private void ResetTargetCount()
    {
        if (gkType == GKType.chase || gkType == GKType.Qualifying)
        {
            // Counts the player plus every NPC racer. For example, three actor NPCs give
            // targetCount 4 and curCount 4.
            condition.targetCount = actorNpcList.Count + 1;
            condition.curCount = condition.targetCount;
            condition.RefreshCondition();
        }
        else if (gkType == GKType.time)
        {
            // Time levels count up from 0 toward the road length.
            condition.curCount = 0;
            condition.targetCount = sceneEnd;
        }
        else if (gkType == GKType.drifting)
        {
            // Drifting only resets progress and keeps whatever target the condition already holds.
            condition.curCount = 0;
        }
    }

    /// <summary>
    /// 进入任务
    /// </summary>
    public void EnterGK()
    {
        // Parses the XML again so that each entry starts with fresh condition counters and prop
        // lists.
        Reset();
        // Reads npcBirth through GKManager's current level, which GKManager.EnterGK sets to this
        // object before it calls this method.
        NpcBirth _npcBirth = GKManager.CurGKObject().npcBirth;

        NPCBirthMgr.SetNpcBirthData(_npcBirth);
        NPCBirthMgr.SetActorNpc(actorNpcList);
        EventManager.TriggerEvent(EventKey.PropNormal, false, propNormal);
        EventManager.TriggerEvent(EventKey.PropPile, false, propPile);
        EventManager.TriggerEvent(EventKey.PropFix, false, propFix);

        // Only levels with a positive road length get the end prop, the checkpoint props, the
        // progress bar and the road-progress coroutine.
        if (sceneEnd > 0)
        {
            PBManager.SetFixProp(1005, sceneEnd);
            List<float> prePoints = new List<float>();
            foreach (PropFixData checkItem in checkPoint.checkPointList)
            {
                PBManager.SetFixProp(checkItem);
                // Checkpoint distances are collected in XML order and passed to the progress bar.
                prePoints.Add(checkItem.PropDis);
            }
            UIManager.GetUI<UIGame>().progress.OnLoad(sceneEnd, prePoints);
            GKTime.StartRunRoad();
        }
    }

    public void PickupProp(int pPropId)
    {
        condition.PickupProp(pPropId);
    }

    /// <summary>
    /// 尝试进入下一场景
    /// enterNextGK:{0:不会}{1:只有第一次}{2:重复刷}
    /// </summary>
    private void TryEnterNextGK()
    {
        if (enterNextGK == 0)
            return;
        // Mode 1 uses the saved hen flag so the after-story runs once per save. Mode 2 also sets
        // the flag but never checks it.
        if (enterNextGK == 1 && m_GKSaveData.hen)
            return;
        m_GKSaveData.hen = true;
        // 进入下一场景
        ResultControl.instance.GameAfterStory();
    }

    /// <summary>
    /// 任务结束
    /// </summary>
    public void EndOfCondition()
    {
        // 尝试进入下一场景
        TryEnterNextGK();
        condition.EndOfCondition();

        // Stops the road-progress updates that EnterGK started under the same sceneEnd test.
        if (sceneEnd > 0)
        {
            GKTime.StopRunRoad();
        }
    }

    public void Start()
    {
        condition.Start();
    }

    public void OverTake(int pCount)
    {
        condition.OverTakeCar(pCount);
    }

    public void DoEachSeconds()
    {
        condition.DoEachSeconds();
    }

    public void ResetCurCount(float pValue)
    {
        condition.ResetCurCount(pValue);
    }

    public void HitNpc()
    {
        condition.HitNpc();
    }

    public void DestoryNpc(CarType pCarType)
    {
        condition.DestoryNpc(pCarType);
    }

    public void TryRevive()
    {
        // Leaves at once when no revive is configured or when the condition no longer reports
        // notPass. Otherwise it pauses the game and shows the revive offer with its price.
        if (revive == null || condition.Grogress() != GKRewardLevel.notPass)
        {
            GKManager.LeaveGK();
            return;
        }
        string _reviveDes = revive.GetDes(condition.GetNeedValue());
        Main.Puase(true);
        ResultControl.instance.ShowRevive(_reviveDes, revive.price);
    }

    public void DoRevive()
    {
        if (revive != null)
        {
            revive.DoRevive();
        }
        // AfterRevive runs even when revive is null.
        condition.AfterRevive();
    }

    public void FinishStory(int pStoryId, bool pFixFinish = false)
    {
        condition.FinishStory(pStoryId, pFixFinish);
    }

    public void ActiveStory()
    {
        for (int _index = 0; _index < storyIds.Length; _index++)
        {
            StoryManager.ActiveStory(storyIds[_index]);
        }
        // Compares the enum with zero, so only the type whose value is 0 skips recording the car
        // used.
        if (gkType != 0)
            StoryManager.UseCarInGK(PlayerInfo.carModelId, gkId);
    }

    public void SetMaxLevel(GKRewardLevel pGKRewardLevel)
    {
        // Compares the enum integer values so the stored level can only rise. For example, a
        // stored 2 and a new 1 keeps 2.
        int _curLevel = (int)(MaxRLevel);
        int _setLevel = (int)pGKRewardLevel;
        if (_setLevel > _curLevel)
        {
            MaxRLevel = pGKRewardLevel;
        }
    }
}
