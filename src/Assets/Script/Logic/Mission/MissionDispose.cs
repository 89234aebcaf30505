/*
 * Records gameplay events into the mission save and turns mission progress into UI data. The event
 * methods only bump counters in MissionData. RefreshAllMission then makes each mission copy its
 * counter into Progress, and any change reaches GetShowMission, which queues a ShowMissionData on
 * MissionManager. The two static lists are claim queues shared by two classes: MissionItem appends
 * a completed row and its reward, and MissionUIMgr.GetReward pays out and removes the first entry
 * of each.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionDispose
{
    /// <summary>
    /// Filled alongside MissionItemList in MissionItem.SetReward, and index 0 of both lists is
    /// consumed together.
    /// </summary>
    public static List<RewardShowData> MissionRewardList = new List<RewardShowData>();
    public static List<MissionItem> MissionItemList = new List<MissionItem>();
    public static void DesCar( CarType pType, int pCount )
    {
        // Both branches also add to the AllCar entry, which holds the total over all car types;
        // calling DesCar(x, 2) twice adds 4 to both x and AllCar.
        if ( !Save.GetMissionData().DesCarDict.ContainsKey( pType.ToString() ) )
        {
            Save.GetMissionData().DesCarDict[pType.ToString()] = pCount;
            Save.GetMissionData().DesCarDict[CarType.AllCar.ToString()] += pCount;
        }
        else
        {
            Save.GetMissionData().DesCarDict[pType.ToString()] += pCount;
            Save.GetMissionData().DesCarDict[CarType.AllCar.ToString()] += pCount;
        }
    }

    public static void GatProp( PropCanGat pType, int pCount )
    {
        // Unknown prop kinds are ignored rather than added as new keys.
        if ( Save.GetMissionData().CollectPropDict.ContainsKey( pType.ToString() ) )
        {
            Save.GetMissionData().CollectPropDict[pType.ToString()] += pCount;
        }
    }

    public static void WinMatch()
    {
        Save.GetMissionData().MatchCount++;
    }

    public static void UseProp( int pId, int pCount )
    {
        // Only ids seeded in MissionData.Init count, and each use adds to both its own entry and
        // the "-1" total.
        if ( Save.GetMissionData().UsePropDict.ContainsKey( pId.ToString() ) )
        {
            Save.GetMissionData().UsePropDict[pId.ToString()] += pCount;
            Save.GetMissionData().UsePropDict["-1"] += pCount;
        }
    }

    public static void OverTake( int pCount )
    {
        // OverTake counts calls, not pCount, while pCount is taken as the current streak and
        // ConOverTake keeps the best one. For example, calls with 3, 5 and 2 add 3 to OverTake and
        // leave ConOverTake at 5.
        Save.GetMissionData().OverTake++;
        if ( pCount > Save.GetMissionData().ConOverTake )
        {
            Save.GetMissionData().ConOverTake = pCount;
        }
    }

    public static void DriftDis( float pDis )
    {
        // The cast truncates, so 2.9 adds 2 and the fraction is lost on every call.
        Save.GetMissionData().Drift += (int)pDis;
    }

    public static void FinishMatch( GKType pType )
    {
        if ( Save.GetMissionData().FinishMatchDict.ContainsKey( pType.ToString() ) )
        {
            Save.GetMissionData().FinishMatchDict[pType.ToString()]++;
        }
    }

    public static void RefreshAllMission()
    {
        foreach ( KeyValuePair<int, MissionBase> item in MissionManager.Instance.MissionDict )
        {
            item.Value.SetAchPro();
        }
    }

    /// <summary>
    /// Counts slots whose mission has reached its Condition but whose reward is not yet claimed,
    /// skipping empty slots with id 0.
    /// </summary>
    public static int GetFinishMissionCount()
    {
        int missionCount = 0;
        foreach ( KeyValuePair<string, MissionItemData> item in Save.GetMissionData().FinishDict )
        {
            if (item.Value.missionId == 0)
            {
                continue;
            }
            int Progress = MissionManager.Instance.MissionDict[item.Value.missionId].Progress;
            int Condition = MissionManager.Instance.MissionDict[item.Value.missionId].Condition;
            if ( Progress >= Condition && !item.Value.finish )
            {
                missionCount++;
            }
        }
        return missionCount;
    }

    /// <summary>
    /// Queues a notice only when the mission sits in a slot whose show flag is still true. A
    /// completed mission is shown once, with Progress clamped to Condition, and its show flag is
    /// cleared so later changes queue nothing. An unfinished mission is queued on every change.
    /// </summary>
    public static void GetShowMission( int pMissionId )
    {
        foreach ( KeyValuePair<string, MissionItemData> item in Save.GetMissionData().FinishDict )
        {
            if ( item.Value.missionId != pMissionId )
            {
                continue;
            }
            if ( !item.Value.show )
            {
                continue;
            }
            ShowMissionData DesShowMission = new ShowMissionData();
            MissionBase pMission = MissionManager.Instance.MissionDict[pMissionId];
            // The image comes from the first reward's Prop row, so RewardList must be non-empty
            // here.
            int Prop = pMission.RewardList[0].PropId;
            DesShowMission.Des = pMission.MissionDes;
            DesShowMission.Condition = pMission.Condition;
            DesShowMission.Progress = pMission.Progress;
            DesShowMission.ImgId = CsvTable<Prop>.GetRow( Prop ).ImgID;
            if ( pMission.Progress >= pMission.Condition )
            {
                DesShowMission.Progress = pMission.Condition;
                MissionManager.Instance.ShowMissionList.Add( DesShowMission );
                item.Value.show = false;
            }
            else
            {
                MissionManager.Instance.ShowMissionList.Add( DesShowMission );
            }
        }
    }
}
