/*
 * Tracks a prop-use mission whose ConitionId is the UsePropDict key, with -1 meaning all tracked
 * props, so it must be one of the ids seeded in MissionData.Init. Progress mirrors that count, and
 * ClearData zeroes it.
 */
using UnityEngine;

public class MissionUseProp : MissionBase
{
    public MissionUseProp( int pMissionId )
    {
        Init( pMissionId );
        AddMissionToDict( this );
        SetAchPro();
    }
    public override void SetAchPro()
    {
        bool show = false;
        if ( Progress != Save.GetMissionData().UsePropDict[ConitionId.ToString()] )
        {
            show = true;
        }
        Progress = Save.GetMissionData().UsePropDict[ConitionId.ToString()];
        if ( show )
        {
            MissionDispose.GetShowMission( MissionId );
        }
    }
    public override void ClearData()
    {
        base.ClearData();
        Save.GetMissionData().UsePropDict[ConitionId.ToString()] = 0;
    }
}
