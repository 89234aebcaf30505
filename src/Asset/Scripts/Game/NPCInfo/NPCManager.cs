/*
 * Keeps every live NPC in one shared instance, with each NPC under an id that counts up from 0. It
 * also pools reusable NPCs by template and queues new NPCs for model loading. CreateNPC takes a
 * pooled object or builds a new one; only new ones go on the wait list, which NpcLoadModel works
 * through one entry per call. DeleteOutViewNpc drops NPCs that are too far behind or ahead of the
 * player, releasing some and pooling others, while ClearAllNpc releases everything and restarts
 * the ids. Init must run first, because it creates every collection and attaches NPCRun to the
 * main camera. Actor NPCs are also kept in a separate list, which is used for ranking, visibility
 * and positions.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class NPCManager : ManagerBase
{
    /// <summary>
    /// Every static method goes through this instance, so none of them work until Init has created
    /// the collections.
    /// </summary>
    public static readonly NPCManager Instance = new NPCManager();

    /// <summary>
    /// Next id to hand out; it only goes back to 0 in ClearAllNpc, after the live dictionary has
    /// been emptied.
    /// </summary>
    private int m_NpcIndex;
    /// <summary>
    /// Live NPCs by id, actors included; an NPC leaves this dictionary when it is pooled or
    /// deleted.
    /// </summary>
    private Dictionary<int, NPCObject> m_NPCObjectDict;
    /// <summary>
    /// Scratch list for DeleteOutViewNpc, so that removals happen after the dictionary has been
    /// enumerated rather than during the foreach.
    /// </summary>
    private List<int> m_DeleteNpcList;
    /// <summary>
    /// Actors are also in m_NPCObjectDict; GetNormalNpcCount relies on this when it subtracts the
    /// two counts.
    /// </summary>
    private List<NPCObject> m_ActorNpcList;
    /// <summary>
    /// Buffer returned by GetActorPointList; every call overwrites it.
    /// </summary>
    private List<float> m_ActorNpcPointList;
    /// <summary>
    /// FIFO of ids whose model still has to be loaded; only newly built NPCs are queued.
    /// </summary>
    private List<int> m_WaitLoadModelList;
    /// <summary>
    /// Idle NPCs by template id; pooled objects keep their loaded model but are disabled.
    /// </summary>
    private Dictionary<int, List<NPCObject>> m_NpcPoolDict;

    public override void Init()
    {
        base.Init();
        m_DeleteNpcList = new List<int>();
        m_ActorNpcList = new List<NPCObject>();
        m_ActorNpcPointList = new List<float>();
        m_NPCObjectDict = new Dictionary<int, NPCObject>();
        m_WaitLoadModelList = new List<int>();
        m_NpcPoolDict = new Dictionary<int, List<NPCObject>>();

        // Needs Camera.main to exist; the added NPCRun then drives model loading and updates.
        Camera.main.gameObject.AddComponent<NPCRun>();
    }

    //创建NPC
    public static NPCObject CreateNPC(int pTemplateId, bool pIsActor = false)
    {
        // The id is used up even when the template lookup below fails, so ids can have gaps.
        // Actors also need AddToActorNpc, because this method does not add them to the actor list.
        int curNpcIndex = Instance.GetNextNPCId();
        Npc npcTable = CsvTable<Npc>.GetRow(pTemplateId);
        if (npcTable == null)
        {
            Debug.LogError("can not npc of id " + pTemplateId);
            return null;
        }
        // A pooled NPC already has its model, so it skips the load queue and only receives the new
        // id.
        NPCObject npc = GetNpcFromPool(pTemplateId);
        if (npc == null)
        {
            npc = new NPCObject(curNpcIndex, pTemplateId, pIsActor);
            // Until NpcLoadModel reaches this id, the NPC has no model and GetPosition returns its
            // stored road length.
            Instance.m_WaitLoadModelList.Add(curNpcIndex);
        }
        else
        {
            npc.ResetNpcId(curNpcIndex);
        }

        // Add throws on a duplicate key; ids stay unique because m_NpcIndex only grows between
        // clears.
        Instance.m_NPCObjectDict.Add(curNpcIndex, npc);

        return npc;
    }

    public static NPCObject GetNpcObject(int pNpcId)
    {
        NPCObject npc = null;
        // Returns null for ids that are unknown, deleted or pooled.
        Instance.m_NPCObjectDict.TryGetValue(pNpcId, out npc);
        return npc;
    }

    public static void DeleteOutViewNpc()
    {
        float npcPos = 0;
        // Without a player there is no reference point, so nothing is deleted.
        if (PlayerManager.GetPlayer() == null)
        {
            return;
        }
        float playerPos = PlayerManager.GetPlayer().GetPosition();
        foreach (NPCObject npc in Instance.m_NPCObjectDict.Values)
        {
            if(Instance.m_ActorNpcList.Contains(npc))
                continue;
            if(npc.IsPolice)
                continue;
            npcPos = npc.GetPosition();
            // An NPC is removed once it is at least 100 behind the player or at least
            // Config.NpcViewLen ahead. For example, with the player at 500, NPCs at 400 or less
            // go. Actors and police never reach this check.
            if (playerPos - npcPos >= 100f)
            {
                Instance.m_DeleteNpcList.Add(npc.NpcId);
            }
            else if (npcPos - playerPos >= Config.NpcViewLen)
            {
                Instance.m_DeleteNpcList.Add(npc.NpcId);
            }
        }

        NPCObject tarNpc = null;
        foreach (int npcId in Instance.m_DeleteNpcList)
        {
            // The ids come from the dictionary itself just above, so this indexer always finds
            // them.
            tarNpc = Instance.m_NPCObjectDict[npcId];
            // NPCs that are dying, police, or still without a model are destroyed; the rest go to
            // the pool for their template.
            if (!tarNpc.CanReUse())
            {
                tarNpc.Release();                
            }
            else
                AddNpcToPool(tarNpc);           
            Instance.m_NPCObjectDict.Remove(npcId);
        }
        Instance.m_DeleteNpcList.Clear();
    }

    private static void AddNpcToPool(NPCObject pNpcObject)
    {
        if(pNpcObject == null)
            return;
        // Pooled NPCs are stopped and hidden; SetEnable(false) also makes NPCObject.NpcUpdate skip
        // their AI.
        pNpcObject.StopMove();
        pNpcObject.SetEnable(false);
        List<NPCObject> npcList = null;
        if(!Instance.m_NpcPoolDict.TryGetValue(pNpcObject.TemplateId, out npcList))
            npcList = new List<NPCObject>();
        npcList.Add(pNpcObject);
        // Writing the list back stores it when it was newly created for this template.
        Instance.m_NpcPoolDict[pNpcObject.TemplateId] = npcList;
    }

    private static NPCObject GetNpcFromPool(int pTemplateId)
    {
        List<NPCObject> npcList = null;
        if (!Instance.m_NpcPoolDict.TryGetValue(pTemplateId, out npcList))
            return null;
        if(npcList.Count <= 0)
            return null;

        // Takes the oldest pooled NPC of this template.
        NPCObject npcObj = npcList[0];
        npcList.RemoveAt(0);
        Instance.m_NpcPoolDict[pTemplateId] = npcList;
        // Turns the model and AI updates back on; CreateNPC then gives the NPC its new id.
        npcObj.SetEnable(true);
        return npcObj;
    }

    public static int GetNpcCount()
    {
        return Instance.m_NPCObjectDict.Count;
    }

    public static int GetNormalNpcCount()
    {
        return Instance.m_NPCObjectDict.Count - Instance.m_ActorNpcList.Count;
    }

    public static void ClearAllNpc()
    {
        Instance.m_ActorNpcList.Clear();
        foreach (NPCObject npc in Instance.m_NPCObjectDict.Values)
        {
            // Only live NPCs are released here; pooled ones are not in the dictionary and are
            // released in the loop below.
            npc.Release();
        }
        Instance.m_NPCObjectDict.Clear();
        Instance.m_WaitLoadModelList.Clear();
        // Resetting after the dictionary is empty means new ids cannot collide with old entries.
        Instance.m_NpcIndex = 0;
        foreach (List<NPCObject> npcList in Instance.m_NpcPoolDict.Values)
        {
            foreach (NPCObject npc in npcList)
            {
                npc.Release();
            }
        }
        Instance.m_NpcPoolDict.Clear();
    }

    //暂停npc的移动
    public static void Pause(bool pIsPuase, bool pIsLoad = false)
    {
        // Births are allowed whenever pIsLoad is true; otherwise they are allowed exactly when the
        // game is not paused.
        NPCBirthMgr.SetInNpcBirth(pIsLoad?pIsLoad:!pIsPuase);
        foreach (NPCObject npcObj in Instance.m_NPCObjectDict.Values)
        {
            npcObj.Pause(pIsPuase);
        }
    }

    public static void DeleteNpc(int pNpcId)
    {
        NPCObject npcObject = null;
        Instance.m_NPCObjectDict.TryGetValue(pNpcId, out npcObject);
        if (npcObject == null)
        {
            return;
        }
        // Release destroys the model, and removing the NPC from the actor list keeps it out of
        // ranking and visibility checks; this path never pools.
        npcObject.Release();
        Instance.m_NPCObjectDict.Remove(pNpcId);
        Instance.m_ActorNpcList.Remove(npcObject);
    }

    public static void NpcUpdate()
    {
        foreach (NPCObject npcObj in Instance.m_NPCObjectDict.Values)
        {
            npcObj.NpcUpdate();
        }
    }

    //获取AI NPC的位置
    public static List<float> GetActorPointList()
    {
        // Callers receive the same list every time, rebuilt in actor order, so they should copy it
        // if they need it past the next call.
        Instance.m_ActorNpcPointList.Clear();
        foreach (NPCObject npcObj in Instance.m_ActorNpcList)
        {
            Instance.m_ActorNpcPointList.Add(npcObj.GetPosition());
        }
        return Instance.m_ActorNpcPointList;
    }

    private int GetNextNPCId()
    {
        // Post-increment, so the first id is 0.
        return m_NpcIndex++;
    }

    public static void AddToActorNpc(NPCObject pNpcObj)
    {
        // There is no duplicate check; adding the same NPC twice counts it twice in ranking and in
        // GetNormalNpcCount.
        Instance.m_ActorNpcList.Add(pNpcObj);
    }

    public static int GetRanking()
    {
        return NPCDispose.GetRanking(Instance.m_ActorNpcList);
    }

    public static void NpcLoadModel()
    {
        if(Instance.m_WaitLoadModelList.Count <= 0)
            return;
        // Loads one model per call, spreading the loads over NPCRun's ticks; an id whose NPC was
        // deleted in the meantime is dropped without loading.
        int npcId = Instance.m_WaitLoadModelList[0];
        Instance.m_WaitLoadModelList.RemoveAt(0);
        NPCObject npc = null;
        if (Instance.m_NPCObjectDict.TryGetValue(npcId, out npc))
        {
            npc.LoadNpcModel();
        }
    }

    public static bool HasPolice()
    {
        foreach (NPCObject npc in Instance.m_NPCObjectDict.Values)
        {
            if (npc.IsPolice)
                return true;
        }
        return false;
    }

    public static NPCObject GetFarstNpc()
    {
        // Returns the non-actor NPC with the greatest road position, or null if there is none.
        NPCObject npcObj = null;
        foreach (NPCObject npc in Instance.m_NPCObjectDict.Values)
        {
            if (npc.IsActor)
                continue;
            if (npcObj == null)
                npcObj = npc;
            else if (npc.GetPosition() > npcObj.GetPosition())
                npcObj = npc;
        }
        return npcObj;
    }

    public static void TryResetParam(int pNpcId)
    {
        // The NPC id travels as the callback argument; DoResetParam looks it up again because the
        // NPC may have been deleted by then.
        TimeManager.AddTimeBack(DoResetParam, 0, 3, 1, pNpcId);
    }

    private static void DoResetParam(object[] pArgs)
    {
        int npcId = (int)pArgs[0];
        NPCObject npc = GetNpcObject(npcId);
        if(npc == null)
            return;
        npc.ResetParam();
    }

    public static void RefreshActorNpcView()
    {
        if(PlayerManager.GetPlayer() == null)
            return;
        bool isShow = true;
        float len = 0;
        float playerPos = PlayerManager.GetPlayer().Position();
        foreach (NPCObject npcObj in Instance.m_ActorNpcList)
        {
            len = npcObj.GetPosition() - playerPos;
            // Actors are shown only from 20 behind to 300 ahead of the player. For example, with
            // the player at 1000, actors between 980 and 1300 are shown. Only the car body is
            // toggled, so hidden actors keep moving.
            isShow = len >= -20 && len <= 300;
            npcObj.Show(isShow);
        }
    }

    //让AI的NPC动起来
    public static void ActorNpcMove()
    {
        foreach (NPCObject npcObj in Instance.m_ActorNpcList)
        {
            // Unpauses only the actors; normal NPCs keep their pause state.
            npcObj.Pause(false);
        }
    } 
}
