/*
 * Spawns traffic NPCs ahead of the player for the current level. SetNpcBirthData loads the level's
 * spawn rules and SetInNpcBirth turns spawning on. Each UpdateNpcBirth call then removes
 * out-of-view NPCs and tops the normal NPC count up to the maximum. Normal NPCs, picked at random
 * by weight from the NpcBD list, are placed beyond the farthest existing NPC on one of five
 * lateral lanes, and at most one pursuing police NPC spawns beside the player. Actor NPCs for
 * cutscenes come from SetActorNpc, and CheckLoadNpc polls until their models have loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCBirthMgr : ManagerBase
{
    private int m_NpcMaxCount;
    private int m_MinDis;
    private int m_MaxDis;
    /// <summary>
    /// Index of the last lane used, so that the next random lane differs; -1 means none yet.
    /// </summary>
    private int m_BirthIndex = -1;
    /// <summary>
    /// Lane index forced for the first normal NPC, cleared to -1 after use.
    /// </summary>
    private int m_FirstTrack = -1;
    /// <summary>
    /// NpcId of the previous normal NPC, stored on the next one as pointLockNpdId.
    /// </summary>
    private int m_LastNpcId;

    private List<NpcBD> m_NpcBDList;

    private bool m_InNpcBirth;

    /// <summary>
    /// Lateral offsets of the five lanes.
    /// </summary>
    private List<float> m_NpcBirthPoint;

    /// <summary>
    /// Position of the last normal spawn; a new spawn must lie strictly beyond it.
    /// </summary>
    private float m_LastPoint;
    /// <summary>
    /// Extra lead for the first NPC of a level, used once and then set to -1.
    /// </summary>
    private float m_FirstDistance;
    private bool m_FinishLoadActorNpc;

    public static readonly NPCBirthMgr Instance = new NPCBirthMgr();

    public override void Init()
    {
        base.Init();
       
        m_NpcBDList = new List<NpcBD>();
        m_NpcBirthPoint = new List<float>()
        {
            -5.6f,
            -3,
            0,
            3,
            5.6f
        };
    }

    /// <summary>
    /// Resets per-level state. Only the upper bound of firstTrack is checked, and any value of -1
    /// or less later means no forced lane. The NpcBD list is kept as the same list object, so
    /// entries removed as quotas fill are also removed from the caller's list.
    /// </summary>
    public static void SetNpcBirthData(NpcBirth pNpcBirth)
    {
        Instance.m_LastNpcId = -1;
        Instance.m_LastPoint = 0;
        Instance.m_BirthIndex = -1;
        if (pNpcBirth.firstTrack >= Instance.m_NpcBirthPoint.Count)
        {
            Instance.m_FirstTrack = -1;
        }
        else
        {
            Instance.m_FirstTrack = pNpcBirth.firstTrack;
        }
        Instance.m_MinDis = pNpcBirth.minDis;
        Instance.m_MaxDis = pNpcBirth.maxDis;
        Instance.m_NpcMaxCount = pNpcBirth.maxCount;
        Instance.m_NpcBDList = pNpcBirth.npcBDList;
        Instance.m_FirstDistance = pNpcBirth.firstDistance;
    }

    public static void UpdateNpcBirth()
    {
        if (!Instance.m_InNpcBirth)
        {
            return;
        }

        if(PlayerManager.GetPlayer() == null)
        {
            return;
        }

        float curPlayerPos = PlayerManager.GetPlayer().GetPosition();

        //去掉视线外的Npc
        NPCManager.DeleteOutViewNpc();

        // Free slots: for example, a max of 6 with 4 normal NPCs present allows up to 2 spawns in
        // this update.
        int normalNpcCount = Instance.m_NpcMaxCount - NPCManager.GetNormalNpcCount();
        if (normalNpcCount <= 0)
        {
            return;
        }
        for (int i = 0; i < normalNpcCount; i++)
        {
            // The pick has already been counted against its NpcBD quota, so a candidate skipped or
            // rejected below still uses up one birth.
            int npcId = Instance.GetBirthNpcId();
            if(npcId <= -1)
            {
                return;
            }
            Npc npcTemplate = CsvTable<Npc>.GetRow(npcId);
            if(npcTemplate == null)
            {
                continue;
            }

            // Police are NPCs whose AIType includes Pursue.
            bool isPolice = ToolMath.IntInValues(npcTemplate.AIType, (int)NAType.Pursue);
            //如果是警察，并且已经有了一个，则不再出现
            if (isPolice && NPCManager.HasPolice())
            {
                continue;
            }

            float birthPos = 0;
            float armLen = 0;
            //如果是警察
            if (isPolice)
            {
                //直接生成在玩家背后
                birthPos = PlayerManager.GetPlayer().GetPosition();
                armLen = PlayerManager.GetPlayer().GetHorLen();
                // Shifts the lane by 5 toward the other side of zero: 3 becomes -2, -4 becomes 1,
                // and 0 becomes 5.
                armLen = armLen > 0 ? armLen - 5: armLen + 5;
            }
            else
            {
                //位置(相对于Player上一个生成的Npc)
                birthPos = GetNextBirthPoint();
                //位置不能比玩家近
                if ((birthPos - curPlayerPos) < Config.NpcMinLen)
                {
                    birthPos = curPlayerPos + Config.NpcMinLen;
                }
                //禁止在视线外生成生成
                if ((birthPos - curPlayerPos) >= Config.NpcViewLen)
                {
                    // Reaching the view length ends this whole update rather than skipping only
                    // this NPC.
                    return;
                }

                //横向轨道
                if (Instance.m_FirstTrack <= -1)
                {
                    // Picks a random lane other than the previous one; GetNextIndex writes the
                    // chosen index back into m_BirthIndex.
                    armLen = NPCDispose.GetNextIndex(ref Instance.m_BirthIndex, Instance.m_NpcBirthPoint);
                }
                else
                {
                    armLen = Instance.m_NpcBirthPoint[Instance.m_FirstTrack];
                    Instance.m_FirstTrack = -1;
                }
            }

            //这个判断是为了解决左右两路车同时判定车间距的错误
            if (!isPolice && Instance.m_LastPoint >= birthPos)
            {
                return;
            }
            if(!isPolice && (birthPos - curPlayerPos) >= Config.NpcViewLen)
            {
                return;
            }
            //创建Npc
            NPCObject npcObject = NPCManager.CreateNPC(npcId, false);
            // A failed creation is logged and ends the update.
            if (npcObject == null)
            {
                Debug.LogError("npc id is null:" + npcId);
                return;
            }

            //设置生成点
            if(!isPolice)
            {
                // Only normal NPCs update the chain of last position and id; police spawns leave
                // it unchanged.
                Instance.m_LastPoint = birthPos;
                npcObject.pointLockNpdId = Instance.m_LastNpcId;
                Instance.m_LastNpcId = npcObject.NpcId;
            }

            npcObject.SetToLen(birthPos, armLen);
        }
    }

    public static void SetInNpcBirth(bool pInNpcBirth)
    {
        Instance.m_InNpcBirth = pInNpcBirth;
    }

    /// <summary>
    /// Creates the level's actor NPCs at their given points in lane 0, paused, calls ShowHead on
    /// them in Head view, and registers them with NPCManager. Their model paths are batch-loaded
    /// asynchronously, and m_FinishLoadActorNpc records completion, set at once when the list is
    /// empty.
    /// </summary>
    public static void SetActorNpc(List<ActorNpc> pActorNpcList)
    {
        List<string> loadPath = new List<string>();
        ActorViewType viewType = GKManager.CurGKObject().actorView;

        foreach (ActorNpc ActorNpc in pActorNpcList)
        {
            NPCObject npcObject = NPCManager.CreateNPC(ActorNpc.npcId, true);
            if (npcObject == null)
            {
                continue;
            }
            npcObject.IsActor = true;
            npcObject.SetToLen(ActorNpc.npcPoint, 0);
            if(viewType == ActorViewType.Head)
            {
                npcObject.ShowHead();
            }
            npcObject.Pause(true);
            NPCManager.AddToActorNpc(npcObject);

            loadPath.Add(CsvTable<Model>.GetRow(npcObject.NpcRow.ModelID).AssetPath);
        }

        if (loadPath.Count <= 0)
        {
            Instance.m_FinishLoadActorNpc = true;
        }
        else
        {
            Instance.m_FinishLoadActorNpc = false;
            AssetManager.LoadBatchAsync(loadPath, 2, FinishLoadActor);
        }
    }

    private static void FinishLoadActor(float pProgress, params object[] pArgs)
    {
        // Progress below 1 is an intermediate report; only completion sets the flag.
        if (pProgress < 1)
        {
            return;
        }

        Instance.m_FinishLoadActorNpc = true;
    }

    /// <summary>
    /// Re-schedules itself through TimeManager with 0.2 until the actor models are loaded, then
    /// finishes the CG load. Its params signature lets it serve as that callback.
    /// </summary>
    public static void CheckLoadNpc(params object[] pArgs)
    {
        if (Instance.m_FinishLoadActorNpc)
        {
            SceneManager.FinishLoadCG();
        }
        else
        {
            TimeManager.AddTimeBack(CheckLoadNpc, 0, 0.2f);
        }
    }

    //获得下一个生成点
    public static float GetNextBirthPoint()
    {
        // Measures from the farthest NPC, or from the player when there is none.
        NPCObject npcObj = NPCManager.GetFarstNpc();
        float point = npcObj != null ? npcObj.GetPosition() : PlayerManager.GetPlayer().GetPosition();
        
        //如果是第一辆车
        if(npcObj == null)
        {
            // For the first car, the point is NpcMinLen ahead of the player, or 10 plus
            // m_FirstDistance when that is set. m_FirstDistance is then cleared, so it applies
            // only once.
            if(Instance.m_FirstDistance <= 0)
            {
                point += Config.NpcMinLen;
            }
            else
            {
                point += 10 + Instance.m_FirstDistance;
                Instance.m_FirstDistance = -1;
            }
        }
        else
        {
            // Integer range excluding the max: minDis 20 and maxDis 40 with the farthest NPC at
            // 120 give 140 to 159.
            point += Random.Range(Instance.m_MinDis, Instance.m_MaxDis);
        }

        return point; 
    }

    /// <summary>
    /// Makes a weighted random pick among the NpcBD entries, returning -1 when none qualifies.
    /// </summary>
    private int GetBirthNpcId()
    {
        int probCount = 0;
        foreach (NpcBD npcBd in m_NpcBDList)
        {
            probCount += npcBd.BirthProb;
        }
        // The roll falls in 1 to total-1 because the int max is excluded. For example, weights 3,
        // 5 and 2 give rolls 1 to 9; a roll of 4 passes the cumulative 3 and selects the second
        // entry, whose cumulative weight is 8.
        probCount = Random.Range(1, probCount);

        int prob = 0;
        NpcBD birthObj = null;
        foreach (NpcBD npcBd in m_NpcBDList)
        {
            prob += npcBd.BirthProb;
            // Finished entries, and police while one already exists, are skipped, falling through
            // to the next entry whose cumulative weight still covers the roll.
            if (prob >= probCount && !npcBd.FinishBirth())
            {
                Npc npc = CsvTable<Npc>.GetRow(npcBd.NpcTemplateId);
                if (NPCManager.HasPolice() && ToolMath.IntInValues(npc.AIType, (int)NAType.Pursue))
                {
                     continue;
                }
                birthObj = npcBd;
                break;
            }
        }

        if (birthObj == null)
        {
            return -1;
        }
        birthObj.AddBirth();
        // A quota that is now full removes its entry, so it no longer counts in later rolls.
        if (birthObj.FinishBirth())
        {
            m_NpcBDList.Remove(birthObj);
        }

        return birthObj.NpcTemplateId;
    }
}
