/*
 * Tracks a match-completion mission. A ConitionId of -1 follows the total MatchCount that
 * MissionDispose.WinMatch raises, and other values follow the FinishMatchDict entry for that
 * GKType, which MissionDispose.FinishMatch raises. SetAchPro copies the counter into Progress and
 * queues a notice when it changed, and ClearData zeroes the same counter.
 */
using UnityEngine;

public class MissionComplete : MissionBase
{
    public MissionComplete( int pMissionId )
    {
        Init( pMissionId );
        AddMissionToDict( this );
        SetAchPro();
    }
    public override void SetAchPro()
    {
        if ( ConitionId == -1 )
        {
            bool show = false;
            if ( Progress != Save.GetMissionData().MatchCount )
            {
                show = true;
            }
            Progress = Save.GetMissionData().MatchCount;
            if ( show )
            {
                MissionDispose.GetShowMission( MissionId );
            }
        }
        else
        {
            bool show = false;
            // The key must exist: MissionData.Init only creates entries for GKType values 0
            // through 10.
            if ( Progress != Save.GetMissionData().FinishMatchDict[((GKType)ConitionId).ToString()] )
            {
                show = true;
            }
            Progress = Save.GetMissionData().FinishMatchDict[((GKType)ConitionId).ToString()];
            if ( show )
            {
                MissionDispose.GetShowMission( MissionId );
            }
        }
    }

    public override void ClearData()
    {
        base.ClearData();
        if ( ConitionId == -1 )
        {
            Save.GetMissionData().MatchCount = 0;
        }
        else
        {
            Save.GetMissionData().FinishMatchDict[((GKType)ConitionId).ToString()] = 0;
        }
    }
}
