/*
 * Holds the saved mission counters and the three daily mission slots. Init fills every dictionary
 * with zeroed keys so the mission classes can index them directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionData : SaveBase
{
    public Dictionary<string, int> DesCarDict;
    public int MatchCount;
    public Dictionary<string, int> FinishMatchDict;
    public Dictionary<string, int> CollectPropDict;
    public int Drift;
    public int OverTake;
    public int ConOverTake;
    public Dictionary<string, int> UsePropDict;
    public bool firstGame;
    public System.DateTime DateTime;
    /// <summary>
    /// Maps slot keys "0" to "2" to the mission in that slot, and MissionUIMgr parses each key as a
    /// row index.
    /// </summary>
    public Dictionary<string, MissionItemData> FinishDict;
    public override void Init()
    {
        base.Init();
        DesCarDict = new Dictionary<string,int>();
        foreach ( KeyValuePair<CarType, string> item in CarConst.CarTypeDict )
        {
            DesCarDict.Add( item.Key.ToString(), 0 );
        }
        CollectPropDict = new Dictionary<string, int>();
        foreach ( PropCanGat pType in AchDefine.PropCanGatList )
        {
            CollectPropDict.Add( pType.ToString(),0 );
        }
        FinishMatchDict = new Dictionary<string, int>();
        // Seeds GKType values 0 to 10, so a completion mission with any other ConitionId finds no
        // key.
        for (int i = 0; i < 11; i++)
        {
            FinishMatchDict.Add( ( ( GKType )i ).ToString(), 0 );
        }
        // "-1" holds the sum over all tracked props, because MissionDispose.UseProp adds each use
        // to it as well.
        UsePropDict = new Dictionary<string, int>(){
            {"-1",0},
            {"1001001",0},
            {"1001002",0},
            {"1001003",0},
        };
        MatchCount = 0;
        Drift = 0;
        ConOverTake = 0;
        OverTake = 0;
        // Stays true until CheckRefresh hands out the first missions.
        firstGame = true;
        FinishDict = new Dictionary<string, MissionItemData>()
        {
            {"0",new MissionItemData()},
            {"1",new MissionItemData()},
            {"2",new MissionItemData()}
        };
    }
}

public class MissionItemData
{
    /// <summary>
    /// 0 means the slot is empty, and the next refresh fills it.
    /// </summary>
    public int missionId;
    public bool finish;
    /// <summary>
    /// Starts true so the first progress change queues a notice, and is cleared once a completed
    /// notice is queued or the reward is claimed.
    /// </summary>
    public bool show = true;
}

public class ShowMissionData
{
    public string Des;
    public int Progress;
    public int Condition;
    public int ImgId;
}
