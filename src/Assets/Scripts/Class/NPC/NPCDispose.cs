/*
 * Provides static helpers for race order and NPC placement. GetRanking works out the player's
 * place among actor NPCs and writes a Ranking on each NPC, using SortOfNpc to order them by
 * position. GetNextIndex picks a random list index different from the last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCDispose
{
    /// <summary>
    /// The player's place is 1 plus the number of NPCs ahead. For example, with NPCs at 50, 30 and
    /// 10 and the player at 40, the player is 2nd, the NPC at 50 gets 1, and those at 30 and 10 get
    /// 3 and 4. Without a player it returns 1 and assigns nothing.
    /// </summary>
    public static int GetRanking(List<NPCObject> pActorNpcList)
    {
        int ranking = 1;

        PlayerObject player = PlayerManager.GetPlayer();
        if (player == null)
        {
            return ranking;
        }
        float curLen = player.GetPosition();

        List<NPCObject> minNpcL = new List<NPCObject>();
        List<NPCObject> maxNpcL = new List<NPCObject>();

        foreach (NPCObject npc in pActorNpcList)
        {
            // An NPC level with the player counts as behind.
            if (curLen < npc.GetPosition())
            {
                ranking++;
                minNpcL.Add(npc);
            }
            else
            {
                maxNpcL.Add(npc);
            }
        }

        SortOfNpc(ref minNpcL);
        SortOfNpc(ref maxNpcL);

        for (int i = 0; i < minNpcL.Count; i++)
        {
            minNpcL[i].Ranking = i + 1;
        }

        for (int i = 0; i < maxNpcL.Count; i++)
        {
            maxNpcL[i].Ranking = ranking + i + 1;
        }

        return ranking;
    }

    /// <summary>
    /// Pairwise swap sort into descending position order; equal positions are not swapped.
    /// </summary>
    private static void SortOfNpc(ref List<NPCObject> pNpcList)
    {
        if (pNpcList.Count < 2)
        {
            return;
        }

        int mixCount = pNpcList.Count;
        NPCObject tempObj;
        for (int i = 0; i < mixCount; i++)
        {
            for (int j = i + 1; j < mixCount; j++)
            {
                if (pNpcList[j].GetPosition() > pNpcList[i].GetPosition())
                {
                    tempObj = pNpcList[i];
                    pNpcList[i] = pNpcList[j];
                    pNpcList[j] = tempObj;
                }
            }
        }
    }

    /// <summary>
    /// Picks a random index other than pLastIndex and stores it back there; a one-element list
    /// always returns its only value. For example, five values with last index 2 choose among 0, 1,
    /// 3 and 4. An empty list leaves nothing to pick and fails on indexing.
    /// </summary>
    public static float GetNextIndex(ref int pLastIndex, List<float> pValueList)
    {
        List<int> cacheIndex = new List<int>();
        for (int i = 0; i < pValueList.Count; i++)
        {
            if (i != pLastIndex || pValueList.Count == 1)
            {
                cacheIndex.Add(i);
            }
        }

        pLastIndex = Random.Range(0, cacheIndex.Count);
        pLastIndex = cacheIndex[pLastIndex];

        return pValueList[pLastIndex];
    }
}
