/*
 * Tracks an overtaking mission. ConitionId 1 follows the total OverTake count and 2 follows the
 * best streak ConOverTake, both fed by MissionDispose.OverTake. Any other ConitionId leaves
 * Progress unchanged and makes ClearData reset only the base data.
 */
using UnityEngine;
using System;

public class MissionOverTake : MissionBase
{
    public MissionOverTake( int pMissionId )
    {
        Init( pMissionId );
        AddMissionToDict( this );
        SetAchPro();
    }
    public override void SetAchPro()
    {
        if ( ConitionId == 1 )
        {
            bool show = false;
            if ( Progress != Save.GetMissionData().OverTake )
            {
                show = true;
            }
            Progress = Save.GetMissionData().OverTake;
            if ( show )
            {
                MissionDispose.GetShowMission( MissionId );
            }
        }
        else if ( ConitionId == 2 )
        {
            bool show = false;
            // The best streak only grows in MissionDispose.OverTake, so Progress here drops only
            // after ClearData zeroes it.
            if ( Progress != Save.GetMissionData().ConOverTake )
            {
                show = true;
            }
            Progress = Save.GetMissionData().ConOverTake;
            if ( show )
            {
                MissionDispose.GetShowMission( MissionId );
            }
        }
    }

    public override void ClearData()
    {
        base.ClearData();
        if ( ConitionId == 1 )
        {
            Save.GetMissionData().OverTake = 0;
        }
        else if ( ConitionId == 2 )
        {
            Save.GetMissionData().ConOverTake = 0;
        }
    }
}
